using Godot;

namespace Welnevio
{
	/// <summary>
	/// An item together with the transform it is placed with.
	/// </summary>
	public class Transformable<T>
	{
		public T item;
		public Transform3D transform = Transform3D.Identity;
	}
}
