/*
 * Base resource with an empty Transfer that subclasses override to move material data.
 */
using Godot;

namespace Welnevio
{
	[GlobalClass][Tool]
	public partial class CustomMaterialTransfer:Resource
	{
		public virtual void Transfer( Material a, Material b )
		{

		}
	};
}
