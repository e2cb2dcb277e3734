/*
 * Runs in the editor as a [Tool] node and writes C# source for a subclass "RJ"+testClass of the
 * Godot class named by testClass. _Process polls exportFlag, ExportFiles calls CreateClass and
 * saves the text under outputPath. CreateClass finds the type by reflection over the Godot
 * assembly. It then turns each public instance event into an exported Action field and a handler
 * hooked up in the generated _Ready.
 */
using Godot;
using System.Text;
using System;
using System.Reflection;

namespace Welnevio
{

  [Tool]
  [GlobalClass]
  public partial class GodotClassGenerator:Node
  {
    [Export(PropertyHint.None)]
    public string outputPath;

    [Export(PropertyHint.None)]
    public bool exportFlag;

    [Export(PropertyHint.None)]
    public string testClass;

    public override void _Process(double delta)
    {
      if (exportFlag)
      {
        // The flag is cleared before exporting, so one tick in the inspector yields one export
        // rather than one per frame.
        exportFlag = false;
        ExportFiles();
      }
    }

    void ExportFiles()
    {
      RJLog.Log("Exporting:" , testClass);
      var content = CreateClass( testClass );

      FilesSync.SaveUTF8( outputPath + "RJ" + testClass + ".cs" , content );

    }

    public string CreateClass( string name )
    {
      var builder = new StringBuilder();

      builder.Append("using Godot;\n");
      builder.Append("\n");
      builder.Append("namespace Welnevio\n");
      builder.Append("{\n");
      builder.Append("\n");
        
      builder.Append("  [GlobalClass]\n");
      builder.Append("  public partial class RJ"+name+":"+ name +"\n" );
      builder.Append("  {\n");
      var godotTypeName  =   "Godot."+ name ;
      // For example, "Button" becomes "Godot.Button", searched in the assembly that defines
      // Godot.Node.
      var type = ReflectionHelper.GetTypeByNameFromAssembly( godotTypeName , typeof( Godot.Node ).Assembly );

      if ( type == null )
      {
        RJLog.Log("Type is null");
        // The header already built is discarded.
        return "";
      }

      builder.Append("  \n");

      var flags = BindingFlags.Instance | BindingFlags.Public;

      var events = type.GetEvents( flags );


      for ( int i = 0; i < events.Length; i++ )
      {
        var eventInfo = events[ i ];
        var name2 = eventInfo.Name;
        builder.Append("  \n");

        builder.Append("  [Export]\n");
        builder.Append("  public Action On"+name2+";\n");
      }

      builder.Append("  \n");

      builder.Append("  public override void _Ready()\n");
      builder.Append("  {\n");

      
      for ( int i = 0; i < events.Length; i++ )
      {
        var eventInfo = events[ i ];
        var name2 = eventInfo.Name;

        var methodInfo = type.GetEvent( name2 ).EventHandlerType.GetMethod( "Invoke" );

        var parameters = methodInfo.GetParameters();

        
        // Lambda parameters are named p0, p1 and so on from the delegate's Invoke signature. Two
        // parameters give "( p0, p1 )", and none gives "(  )".
        var code = "( ";

        for ( int p = 0; p < parameters.Length; p ++ )
        {
          if ( p != 0 )
          {
            code += ", ";
          }
          code += "p" + p;
        }
        code += " )";

        // Each event yields one line such as "Pressed += (  ) => { Action.Trigger( OnPressed );
        // };", which matches the field emitted by the first loop.
        builder.Append("    "+ name2 + " += " + code+" => { Action.Trigger( On"+name2 + " ); }; \n");
      }
      
      builder.Append("  }\n");

      builder.Append("  }\n");

      builder.Append("}\n");

      RJLog.Log( builder.ToString() );

      return builder.ToString();
    }
  }  
}
