/*
 * Declares nine static 3D signed-distance shape definitions. Each definition pairs a
 * ShaderShapeType with the named properties and default values that the shape exposes. The static
 * constructor creates all of them once, before the type is first used. GetCode returns the SDF
 * library include whatever the phase.
 */
using Godot;
using System.Collections.Generic;

namespace Welnevio
{
  public partial class ShaderShapes3D : ShaderGenerationModule
  {
    /// <summary>
    /// These fields hold shared singletons that are assigned only in the static constructor;
    /// callers read them and do not create them.
    /// </summary>
    public static ShaderShape3DDefinition Point;
    public static ShaderShape3DDefinition Sphere;
    public static ShaderShape3DDefinition Box;
    public static ShaderShape3DDefinition RoundBox;
    public static ShaderShape3DDefinition Line;
    public static ShaderShape3DDefinition Capsule;
    public static ShaderShape3DDefinition RoundCone;
    public static ShaderShape3DDefinition Triangle;
    public static ShaderShape3DDefinition Quad;

    public List<ShaderCode> GetCode( ShaderGenerationContext context )
    {
      // Both branches return the same include, so the includes phase and the code phase receive
      // identical code.
      if ( context.isIncludesPhase )
      {
        return IncludeSDFLibrary();
      }

      return IncludeSDFLibrary();
    }

    static ShaderShapes3D()
    {
      // Each shape's type comes from this running integer cast to ShaderShapeType, so Point is 0,
      // Sphere 1 and so on up to Quad, which is 8.
      int type = 0;

      Point = new ShaderShape3DDefinition( (ShaderShapeType)type,
      new List<ShaderProperty>()
      {
        Vector3Property.Create( "point", Vector3.Zero )
      });

      type = 1;
      
      Sphere = new ShaderShape3DDefinition( (ShaderShapeType)type,
      new List<ShaderProperty>()
      {
        Vector3Property.Create( "sphereCenter", Vector3.Zero ),
        FloatProperty.Create( "sphereRadius", 1.0f )
      });

      type = 2;
      
      // Box and RoundBox share the property name boxDimensions; RoundBox adds only boxRadius,
      // which defaults to 0.1.
      Box = new ShaderShape3DDefinition( (ShaderShapeType)type,
      new List<ShaderProperty>()
      {
        Vector3Property.Create( "boxDimensions", Vector3.One )
      });

      type = 3;
      
      RoundBox = new ShaderShape3DDefinition( (ShaderShapeType)type,
      new List<ShaderProperty>()
      {
        Vector3Property.Create( "boxDimensions", Vector3.One ),
        FloatProperty.Create( "boxRadius", 0.1f )
      });

      type = 4;
      
      Line = new ShaderShape3DDefinition( (ShaderShapeType)type,
      new List<ShaderProperty>()
      {
        Vector3Property.Create( "lineStart", Vector3.Zero ),
        Vector3Property.Create( "lineEnd", Vector3.One )
      });
      
      type = 5;

      Capsule = new ShaderShape3DDefinition( (ShaderShapeType)type,
      new List<ShaderProperty>()
      {
        Vector3Property.Create( "capsuleStart", Vector3.Zero ),
        Vector3Property.Create( "capsuleEnd", Vector3.One ),
        FloatProperty.Create( "capsuleRadius", 0.1f )
      });

      type = 6;
      
      // The round cone defaults to a start radius of 0.1 and an end radius of 0.2, tapering out
      // from the origin toward (1,1,1).
      RoundCone = new ShaderShape3DDefinition( (ShaderShapeType)type,
      new List<ShaderProperty>()
      {
        Vector3Property.Create( "roundConeStart", Vector3.Zero ),
        Vector3Property.Create( "roundConeEnd", Vector3.One ),
        FloatProperty.Create( "roundConeStartRadius", 0.1f ),
        FloatProperty.Create( "roundConeEndRadius", 0.2f )
      });

      type = 7;

      // The default triangle lies in the z = 0 plane with a right angle at B (1,0,0).
      Triangle = new ShaderShape3DDefinition( (ShaderShapeType)type,
      new List<ShaderProperty>()
      {
        Vector3Property.Create( "triangleA", new Vector3( 0, 0, 0 ) ),
        Vector3Property.Create( "triangleB", new Vector3( 1, 0, 0 ) ),
        Vector3Property.Create( "triangleC", new Vector3( 1, 1, 0 ) )
      });

      type = 8;
      
      // The default quad is the unit square in the z = 0 plane, with its corners listed in order
      // around the edge from (0,0) through (1,0) and (1,1) to (0,1).
      Quad = new ShaderShape3DDefinition( (ShaderShapeType)type,
      new List<ShaderProperty>()
      {
        Vector3Property.Create( "quadA", new Vector3( 0, 0, 0 ) ),
        Vector3Property.Create( "quadB", new Vector3( 1, 0, 0 ) ),
        Vector3Property.Create( "quadC", new Vector3( 1, 1, 0 ) ),
        Vector3Property.Create( "quadD", new Vector3( 0, 1, 0 ) )
      });
    }
  }
}
