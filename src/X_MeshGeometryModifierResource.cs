using Godot;

namespace Welnevio
{
	/// <summary>
	/// Base of resources that change a MeshGeometry; MeshGeometry.Apply runs them in order.
	/// </summary>
	[Tool, GlobalClass]
	public abstract partial class X_MeshGeometryModifierResource : Resource
	{
		public abstract MeshGeometry Modify( MeshGeometry mg );
	}
}
