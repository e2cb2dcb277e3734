/*
 * Builds a triangle mesh from SVG path data in a file and assigns it to a MeshInstance3D, from the
 * editor as well. _Process calls Load when the loadFile flag is set, or sets that flag itself when
 * autoReload has counted enough frames. Load parses the file into an XML document, collects all
 * path elements, and turns the chosen path's "d" data into a filled shape at the given resolution.
 */
using Godot;

namespace Welnevio
{
[Tool]
[GlobalClass]
public partial class XMLReaderTest:Node
{
  [Export] public string path;
  [Export] public bool loadFile;
  [Export] public MeshInstance3D meshInstance3D;
  [Export] public bool selectRandom;
  [Export] public string selectorAttribute;
  [Export] public string selectorValue;

  [Export] public float resolution;

  [Export] public bool autoReload;
  [Export] public int reloadFrames = 10;

  /// <summary>
  /// This counts frames only while no load is requested, and it is reset each time a reload fires.
  /// </summary>
  private int reloadCounter;

  private string loadedPath;


  private XMLDocument doc;

  public override void _Process(double delta)
  {
    if( !loadFile )
    {
      if( autoReload )
      {
        reloadCounter ++;

        // The comparison is strict, so with reloadFrames 10 the reload fires on the 11th frame.
        if( reloadCounter > reloadFrames)
        {
          reloadCounter = 0;
          loadFile = true;
        }
      }

      return;
    }

    Load();
  }

  private void Load()
  {
    // The flag is cleared first, so each request gives exactly one load.
    loadFile = false;

    if( path != loadedPath )
    {
      var content = FilesSync.LoadUTF8( path );
      var reader = new XMLReader();

      doc = reader.Read( content );
    }

    var paths = doc.querySelectorAll( SVGElementName.path );

    XMLElementNode randomPath = null;

    if( selectRandom )
    {
      randomPath = GodotRandom.Get().From( paths );
    }


    XMLWalker.instance.Iterate(
      doc,
      (n)=>
      {
        if( !(n is XMLElementNode ) )
        {
          return;
        }

        var element = n as XMLElementNode;

      }
    );

    
    var attributeSelector = XMLAttributeName.Create( selectorAttribute );

    paths.ForEach(
      (p)=>
      {
        XMLAttributeName.id.Selects( p );
        var pathData = SVGAttributeName.d.Get( p );
        
        if( pathData == null)
        {
          RJLog.Log( "No path data found:", p );
          return;
        }

        // A random pick overrides the attribute filter. Otherwise each path whose selector
        // attribute equals selectorValue is meshed, and each later match replaces the mesh set by
        // an earlier one.
        if( randomPath == p || ( randomPath == null && attributeSelector.Selects( p ) && attributeSelector.Get( p ) == selectorValue ) )
        {
          var shape = Shape2.FromSVGPath( pathData, resolution );
          
          if( meshInstance3D != null )
          {
            var meshData = shape.CreateFillMeshGeometry();

            if( meshData != null )
            {
              meshInstance3D.Mesh = meshData.GenerateMesh(  Godot.Mesh.PrimitiveType.Triangles ); 
            }

          }
          
        }

      }
    );

  }

}

}
