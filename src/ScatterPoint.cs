/*
 * Carries a scattered point's instancing settings, together with the scatterer that created it and
 * an ID, and turns the point into a scene instance placed under its parent.
 */
using Godot;

namespace Welnevio
{
	public class ScatterPoint:PointData
	{
		protected Scatterer _creator;

		public Scatterer creator
		{
			get => _creator;
		}

		protected int _creatorID;

		public int creatorID
		{
			get => _creatorID;
		}

		public bool instanced = false;

		public PackedScene scene;
		public float instanceCullDistance = 200;
		public float instanceCullRange = 100;

		public float instanceSplitSize = 25;

		public Vector3 instancingSplitScatterNoiseAmount = Vector3.Zero;
		public Vector3 instancingSplitScatterNoiseFrequency = Vector3.Zero;

		public GeometryInstance3D.ShadowCastingSetting shadowCasting = GeometryInstance3D.ShadowCastingSetting.On;
		
		public ScatterPoint( Scatterer creator, int id )
		{
			_creator = creator;
			_creatorID = id;
		}

		public bool CanBeReusedBy( ScatterPoint other )
		{
			// Only parent and scene are compared, and a reused node then receives the new
			// transform through UpdateInstantiated.
			return parent == other.parent && scene == other.scene;
		}

		public void UpdateInstantiated( Node3D node )
		{
			ApplyTransform( node );
		}

		public Node3D Instantiate()
		{
			if( (!visible) || scene == null || parent == null )
			{
				return null;
			}
			
			var instance = scene.Instantiate<Node3D>();
			
			parent.AddChild( instance );
			// Owner is set after AddChild so the instance shares the parent's owner, which Godot
			// uses when saving the edited scene.
			instance.Owner = parent.Owner;

			ApplyTransform( instance );

			return instance;
		}
	
	
	}
}
