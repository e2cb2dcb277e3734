/*
 * Stores a width × height grid of floats in row-major order and samples it in several ways. Get
 * clamps its coordinates to the border, GetLerped blends four Get samples bilinearly, and
 * GetNormal builds a surface normal from the eight neighbours. GenerateMeshGeometry feeds these
 * samplers into a UV-driven mesh. CreateLowerResolution halves the grid by merging each 2×2 block.
 */
using Godot;

namespace Welnevio;

public class HeightMapData
{
  private int width;
  private int height;

  /// <summary>
  /// A supplied array is used as it is and is expected to hold w * h values, while null allocates a
  /// zero-filled grid.
  /// </summary>
  public static HeightMapData Create( int w, int h, float[] data = null )
  {
    return new HeightMapData()
    {
      width = w,
      height = h,
      data = ( data == null ? new float[ w * h ] : data )
    };
  }

  public float Get( int x, int y )
  {
    // Clamping repeats the border samples, so reads outside the grid return the nearest edge
    // value.
    x = Mathf.Clamp( x, 0, width - 1 );
    y = Mathf.Clamp( y, 0, height - 1 );

    // Row-major indexing: x = 2, y = 1, width = 4 gives index 6.
    return data[ x + y * width ];
  }

  public float GetLerped( float x, float y )
  {
    var xi = Mathf.FloorToInt( x );
    var xi2 = xi + 1;
    var yi = Mathf.FloorToInt( y );
    var yi2 = yi + 1;

    // For x = 2.25, xi = 2 and localX = 0.25, so xTop = 0.75·h(2) + 0.25·h(3).
    var localX = x - xi;
    var localY = y - yi;

    var xTop = Mathf.Lerp( Get( xi, yi ), Get( xi2, yi ), localX );
    var xBottom = Mathf.Lerp( Get( xi, yi2 ), Get( xi2, yi2 ), localX );

    return Mathf.Lerp( xTop, xBottom, localY );
  }

  public void Set( int x, int y, float value )
  {
    // Unlike Get, writes outside the grid are dropped silently.
    if ( x < 0 || y < 0 || x >= width || y >= height )
    {
      return;
    }

    data[ x + y * width ] = value;
  }

  public Vector3 GetNormal( int x, int y, float strength = 8 )
  {
    var topleft = Get( x - 1, y - 1 );
    var left = Get( x - 1, y );
    var bottomLeft = Get( x - 1, y + 1 );

    var top = Get( x, y - 1 );
    var bottom = Get( x, y + 1 );
    var topRight = Get( x + 1, y - 1 );

    var right = Get( x + 1, y );
    var bottomRight = Get( x + 1, y + 1 );

    // These are Sobel kernels, which weight the direct neighbours twice as much as the diagonal
    // ones.
    var dX = ( topRight + 2 * right + bottomRight ) - ( topleft + 2 * left + bottomLeft );
    var dY = ( bottomLeft + 2 * bottom + bottomRight ) - ( topleft + 2 * top + topRight );

    // A larger strength shrinks the up component, so slopes tilt the normal more. With strength 8
    // the up component before normalising is 0.125.
    var s =  1f / ( float ) ( strength );

    var normal = new Vector3( -dX, s, -dY ).Normalized();

    return normal;    
  }

  /// <summary>
  /// The coordinates are truncated rather than interpolated, and the default strength is 1 instead
  /// of 8. The mesh normals therefore use strength 1.
  /// </summary>
  public Vector3 GetNormal( float x, float y, float strength = 1 )
  {
    return GetNormal( (int) x, (int) y, strength );
  }
  
  public MeshGeometry GenerateMeshGeometry( Vector3 scale )
  {
    return MeshGeometry.CreateFromUVFunction(
      ( uv ) => 
      {
        var pose = new Pose();

        // uv 0..1 spans the samples 0 to width - 1 (height - 1).
        var x = uv.X * ( width - 1 );
        var y = uv.Y * ( height - 1 );

        var h = GetLerped( x, y );

        pose.position = new Vector3( x * scale.X, h * scale.Y, y * scale.Z );
        pose.up = GetNormal( x, y );

        return pose;
      },
      width - 1,
      height - 1
    );
  }

  private float[] data = new float[ 0 ];

  public HeightMapData CreateLowerResolution( float averageVsMaxFilter = 0.5f )
  {
    // Integer division drops an odd last row or column, so a width of 5 gives 2.
    var nw = width / 2;
    var nh = height / 2;

    var map = Create( nw, nh, null );

    for ( var x = 0; x < nw; ++ x )
    {
      for ( var y = 0; y < nh; ++ y )
      {
        var screenX = x * 2;
        var screenX2 = screenX + 1;

        var screenY = y * 2;
        var screenY2 = screenY + 1;

        var topLeft = Get( screenX, screenY );
        var topRight = Get( screenX2, screenY );
        var bottomLeft = Get( screenX, screenY2 );
        var bottomRight = Get( screenX2, screenY2 );

        var maxHeight = MathX.Max( topLeft, topRight, bottomLeft, bottomRight );
        var averageHeight = ( topLeft + topRight + bottomLeft + bottomRight ) / 4;

        // A filter of 0 yields the block average, 1 yields its maximum, and 0.5 lands midway
        // between them.
        var filteredHeight = Mathf.Lerp( averageHeight, maxHeight, averageVsMaxFilter );

        map.Set( x, y , filteredHeight );
      }
    }

    return map;
  }
}
