/*
 * Walks a node tree and records each visited node's name, parent index, type and non-internal
 * properties as strings, then saves the result as JSON when the SerializeScene action triggers.
 * Node indices follow visit order, so each node's index equals its position in the nodes list.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Godot;

namespace Welnevio
{
	public class MemberData
	{
		public string m;
		public string v;
	}

	public class SerializedBase
	{
		/// <summary>
		/// A property counts as internal only when it has neither the ScriptVariable flag nor the
		/// value-2 usage bit; having either one keeps it.
		/// </summary>
		public static bool isInteral( int usage )
		{
			return ( usage & (int) PropertyUsageFlags.ScriptVariable ) == 0 &&
			        ( usage & 2 ) == 0;
		}

		public string t; // type
		
		public List<MemberData> m = new List<MemberData>();

		public void Serialize( GodotObject obj)
		{
			Script script = obj.GetScript().AsGodotObject() as Script;

			if ( script != null)
			{
				RJLog.Log( script );
				// Scripted objects are typed by the numeric resource UID of their script, as a
				// string; plain engine objects use their class name.
				t = ResourceLoader.GetResourceUid(script.ResourcePath) + "";
			}
			else
			{
				t = obj.GetClass();
			}

			foreach (Godot.Collections.Dictionary property in obj.GetPropertyList() )
			{
				if ( property.ContainsKey("name") && property.ContainsKey( "usage" ) )
				{
					String name = property["name"].AsString();

					if ( isInteral( (int)property["usage"] ) )
						continue;
					
					Variant v = obj.Get( name );
					
					MemberData data = new MemberData();
					// Holds the property name and its variant type, joined by a single space,
					// while v holds the value's string form.
					data.m = name + " " + v.VariantType;
					data.v = v + "";
					m.Add( data );
				}
			}
		}		
	}

	public class SerializedResource:SerializedBase
	{
		
	}
	public class SerializedNode:SerializedBase
	{
		public int p;
		public string n;
		
		public void Serialize( int serializationID , int parentID, Node node)
		{
			n = node.Name;
			p = parentID;
			Serialize( node );
		}
	}

	public class SerializedScene
	{
		public List<SerializedResource> resources = new List<SerializedResource>();
		public List<SerializedNode> nodes = new List<SerializedNode>();

		public void Serialize( Node rootNode, params Node[] skip )
		{
			int serializationID = 0;
			Dictionary<Node,int> _nodeToIDMap = new Dictionary<Node,int>();

			Nodes.Iterate( [rootNode], ( n )=>
			{
				if ( n == null || skip.Contains( n ) )
					return;

				int id = serializationID;
				var serializedNode = new SerializedNode();
				// The id is stored before the parent lookup, so children visited after this node
				// can find it.
				_nodeToIDMap[ n ] = id;
				
				nodes.Add( serializedNode );

				serializationID++;

				// A parent that has not been recorded, because it is skipped or was not visited
				// earlier, yields -1.
				int parentID = _nodeToIDMap.ContainsKey( n.GetParent() ) ? _nodeToIDMap[ n.GetParent() ] :-1;
				
				serializedNode.Serialize( id, parentID, n );
			});

			RJLog.Log( "Num Nodes:", nodes.Count );
		}
		

	}

	[Tool]
	[GlobalClass]
	public partial class SerializeScene:Action
	{
		[Export] public Node root;
		[Export] public string outputPath;

		protected override void _OnTrigger()
		{	
			var serializedScene = new SerializedScene();

			// Passing this action as a skip entry leaves the action's own node out of the output.
			serializedScene.Serialize( root, this );

			FilesSync.SaveJSON( outputPath, serializedScene );

		}
	}
}
