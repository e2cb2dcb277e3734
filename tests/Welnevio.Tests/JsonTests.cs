/*
 * Exercises the JSON parser and writers: Parse turns text into a value tree, or returns null on
 * malformed input, and the tree is read through typed accessors and paths. Stringify and
 * StringifyObject then write that tree, or an object's fields, as indented text.
 */
using Xunit;

namespace Welnevio.Tests;

public class JsonTests
{
	[Fact]
	public void ParseReadsNestedValues()
	{
		var json = JSON.Parse( "{ \"a\": [ 1, -2.5e+1, \"x\\n\\u0041\" ], \"b\": { \"c\": true, \"d\": null }, \"e\": {} }" ).AsObject();

		var a = json.GetArray( "a" );
		Assert.Equal( 1, a.Get( 0 ).intValue );
		Assert.Equal( -25.0, a.Get( 1 ).numberValue );
		Assert.Equal( "x\nA", a.Get( 2 ).stringValue );
		Assert.True( json.ByPath<JSONValue>( "b", "c" ).booleanValue );
		Assert.Equal( JSONDataType.NULL, json.ByPath<JSONValue>( "b", "d" ).dataType );
		// ByPath yields null rather than throwing in three cases: a step into a boolean, a
		// non-numeric step into an array, and index 3 of a three-element array.
		Assert.Null( json.ByPath<JSONValue>( "b", "c", "x" ) );
		Assert.Null( json.ByPath<JSONValue>( "a", "x" ) );
		Assert.Null( json.ByPath<JSONValue>( "a", "3" ) );
		Assert.Equal( 0, json.GetObject( "e" ).size );

		Assert.Equal( 100000.0, JSON.Parse( "[1e5]" ).AsArray().Get( 0 ).numberValue );
		Assert.Equal( "a\\", JSON.Parse( "[\"a\\\\\"]" ).AsArray().Get( 0 ).stringValue );
	}

	[Theory]
	[InlineData( "{ \"a\": tru }" )]
	[InlineData( "{ \"a\" 1 }" )]
	[InlineData( "[ 1, ]" )]
	[InlineData( "[ 1 2 ]" )]
	[InlineData( "{ \"a\": \"x }" )]
	[InlineData( "[ 1 ] 2" )]
	[InlineData( "" )]
	public void ParseRejectsBadJson( string source )
	{
		Assert.Null( JSON.Parse( source ) );
	}

	[Fact]
	public void ParseRejectsOverlongStringsWithoutThrowing()
	{
		Assert.Null( JSON.Parse( "[\"" + new string( 'a', 10000 ) + "\"]" ) );
	}

	[Fact]
	public void StringifyWritesIndentedJson()
	{
		var json = JSON.Parse( "{\"a\":[1,\"q\\\"\"],\"b\":{},\"c\":[]}" );

		// Nesting indents two spaces per level, and empty containers stay on one line as {} and
		// [].
		Assert.Equal( "{\n  \"a\": [\n    1,\n    \"q\\\"\"\n  ],\n  \"b\": {},\n  \"c\": []\n}", json.Stringify( new StringifyOptions() ) );
	}

	class Sample
	{
		public string name = "n";
		public float size = 1.5f;
		public bool on = true;
		public JSONDataType type = JSONDataType.ARRAY;
		public object none;
	}

	[Fact]
	public void StringifyObjectWritesPublicFields()
	{
		// Public fields come out in declaration order, the enum by its name, and the null field as
		// null.
		Assert.Equal( "{\n  \"name\": \"n\",\n  \"size\": 1.5,\n  \"on\": true,\n  \"type\": \"ARRAY\",\n  \"none\": null\n}", JSON.StringifyObject( new Sample() ) );
	}
}
