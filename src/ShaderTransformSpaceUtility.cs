namespace Welnevio
{
  public static class ShaderTransformSpaceUtility
  {
    /// <summary>
    /// Wraps the point expression in the Transform library calls that take it one space at a time
    /// from "from" to "to", using the matrices Godot provides in the vertex and fragment functions.
    /// </summary>
    public static string FromPoint( ShaderTransformSpace from, ShaderTransformSpace to, string point )
    {
      var current = (int) from;
      var target = (int) to;

      while ( current < target )
      {
        point = ToNext( (ShaderTransformSpace) current, point );
        current ++;
      }

      while ( current > target )
      {
        point = ToPrevious( (ShaderTransformSpace) current, point );
        current --;
      }

      return point;
    }

    static string ToNext( ShaderTransformSpace space, string point )
    {
      if ( ShaderTransformSpace.Object == space )
      {
        return "localToWorld( " + point + ", MODEL_MATRIX )";
      }

      if ( ShaderTransformSpace.World == space )
      {
        return "worldToView( " + point + ", VIEW_MATRIX )";
      }

      return "viewToClip( " + point + ", PROJECTION_MATRIX )";
    }

    static string ToPrevious( ShaderTransformSpace space, string point )
    {
      if ( ShaderTransformSpace.Clip == space )
      {
        return "clipToView( " + point + ", INV_PROJECTION_MATRIX )";
      }

      if ( ShaderTransformSpace.View == space )
      {
        return "viewToWorld( " + point + ", INV_VIEW_MATRIX )";
      }

      return "worldToLocal( " + point + ", MODEL_MATRIX )";
    }
  }
}
