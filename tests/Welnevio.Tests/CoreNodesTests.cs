using System;
using System.Collections.Generic;
using Godot;
using Xunit;

namespace Welnevio.Tests;

public class CoreNodesTests
{
	class Item
	{
		public string name;
		public Item parent;
		public List<Item> children = new List<Item>();

		public Item Add( string childName )
		{
			var child = new Item(){ name = childName, parent = this };
			children.Add( child );
			return child;
		}
	}

	class ItemWalker:TreeWalker<Item>
	{
		public override Item Parent( Item node ) => node.parent;
		public override int NumChildren( Item node ) => node.children.Count;
		public override Item ChildAt( Item node, int index ) => node.children[ index ];
	}

	// root( a( a1, a2 ), b( b1 ) )
	static Item CreateTree()
	{
		var root = new Item(){ name = "root" };
		var a = root.Add( "a" );
		a.Add( "a1" );
		a.Add( "a2" );
		root.Add( "b" ).Add( "b1" );
		return root;
	}

	// TreeWalker as XMLQuery, XMLSerializer, UISelector and UIStyle use it: parents before
	// children, childrenOnly, pruning, depths and ancestor distances.
	[Fact]
	public void TreeWalkerVisitsParentsFirstAndPrunes()
	{
		var root = CreateTree();
		var walker = new ItemWalker();

		var visited = new List<string>();
		walker.Iterate( root, n => visited.Add( n.name ) );
		Assert.Equal( new[] { "root", "a", "a1", "a2", "b", "b1" }, visited );

		Assert.Equal( "a2", walker.Find( root, n => n.name.EndsWith( "2" ) ).name );
		Assert.Null( walker.Find( root, n => n.name == "root", true ) );

		var pruned = new List<string>();
		walker.PruneChildTraversal( root, n => { pruned.Add( n.name ); return n.name != "a"; } );
		Assert.Equal( new[] { "root", "a", "b", "b1" }, pruned );

		var depths = new List<string>();
		walker.DepthIterate( root.children[ 0 ], ( n, d ) => depths.Add( n.name + d ) );
		Assert.Equal( new[] { "a1", "a12", "a22" }, depths );

		var a1 = root.children[ 0 ].children[ 0 ];
		Assert.Equal( 2, walker.GetAncestorDistance( a1, root ) );
		Assert.Equal( -1, walker.GetAncestorDistance( a1, root.children[ 1 ] ) );

		var parents = new List<string>();
		walker.GetInParents( a1, n => { parents.Add( n.name ); return n.name == "a"; } );
		Assert.Equal( new[] { "a" }, parents );
	}

	// FlagSelector's loop over the direct children with a TreeIterator.
	[Fact]
	public void TreeIteratorGoesOverDirectChildren()
	{
		var root = CreateTree();
		var it = TreeIterator<Item>.GetIterator( TreeIteratorType.DirectChildren, root, new ItemWalker() );
		var names = new List<string>();

		while ( it.HasNext() )
		{
			it.MoveToNext();
			names.Add( it.Current().name );
		}

		Assert.Equal( new[] { "a", "b" }, names );
	}

	// The sequence protocol (Parallel, SequenceActionReference, RepeatSequence) rests on
	// EventSlot: Once listeners get one event, RemoveAction also removes them, and listeners added
	// during a dispatch wait for the next event.
	[Fact]
	public void EventSlotOnceRemoveAndAddDuringDispatch()
	{
		var slot = new EventSlot<SequenceActionFinishedEvent>();
		var received = new List<string>();

		System.Action<SequenceActionFinishedEvent> removed = e => received.Add( "removed" );
		slot.Once( removed );
		slot.RemoveAction( removed );

		slot.Once( e => received.Add( "once" + e.id ) );
		slot.AddAction( e => 
		{ 
			received.Add( "always" + e.id ); 

			if ( e.id == 1 )
			{
				slot.AddAction( e2 => received.Add( "late" + e2.id ) );
			}
		} );

		slot.DispatchEvent( new SequenceActionFinishedEvent(){ id = 1, success = true } );
		slot.DispatchEvent( new SequenceActionFinishedEvent(){ id = 2, success = true } );

		Assert.Equal( new[] { "once1", "always1", "always2", "late2" }, received );
	}

	class Target
	{
		public Inner inner = new Inner();
	}

	class Inner
	{
		public double amount = 1.5;
		public Color tint { get; set; } = new Color( 1, 0, 0 );
	}

	// TweenFloat/TweenColor: the full path resolves to the holder of the last member, which is
	// then read and written by name, with numbers converted to the member's type.
	[Fact]
	public void ReflectionPathResolvesHolderOfLastMember()
	{
		var target = new Target();

		var holder = ReflectionHelper.GetMemberByPath<object>( target, "inner/amount".Split( "/" ), false );
		Assert.Same( target.inner, holder );
		Assert.Null( ReflectionHelper.GetMemberByPath<object>( target, "missing/amount".Split( "/" ), false ) );

		Assert.Equal( 1.5f, ReflectionHelper.GetValue<float>( holder, "amount" ) );
		ReflectionHelper.SetValue( holder, "amount", 2.5f );
		Assert.Equal( 2.5, target.inner.amount );

		ReflectionHelper.SetValue( holder, "tint", new Color( 0, 1, 0 ) );
		Assert.Equal( new Color( 0, 1, 0 ), ReflectionHelper.GetValue<Color>( holder, "tint" ) );
	}

	// CCImportFile.directory and the texture lookups of CCCustomShader/CCMaterialInfo.
	[Fact]
	public void FilePathParentAndRelative()
	{
		var directory = FilePath.Absolute( "C:\\exports\\hero\\hero.json" ).CreateAbsoluteParent();
		Assert.Equal( "C:/exports/hero", directory.fullPath );

		Assert.Equal( "C:/exports/shared/skin.png", directory.MakeRelative( "./../shared/skin.png" ).fullPath );
		Assert.Equal( "res://textures/a.png", directory.MakeRelative( "res://textures/a.png" ).fullPath );
		Assert.Equal( "res://", FilePath.Absolute( "res://file.json" ).CreateAbsoluteParent().fullPath );
	}

	// DebugAction's status line and the ToString of sensors.
	[Fact]
	public void LogStringsJoinValuesWithSpaces()
	{
		Assert.Equal( "Errors: 1, [ 2, null ]", RJLog.Stringify( "Errors:", "1,", new List<object>{ 2, null } ) );
		Assert.Equal( "Item( a 3 )", RJLog.GetInfo( new Item(), "a", 3 ) );
	}

	// ShaderPropertyName's C# member lookup and PixelDensityTool's table.
	[Fact]
	public void NameAndPixelDensityConversions()
	{
		Assert.Equal( "AlbedoTextureForceSrgb", GDScriptNames.ToCS( "albedo_texture_force_srgb" ) );
		Assert.Equal( 540f, Cameras.ComputePixelDensityVertical( 90, 1, new Vector2( 1920, 1080 ) ), 3 );
	}
}
