/*
 * Fills the transparent pixels of a texture by spreading colour outward from its opaque pixels,
 * then returns a new texture. A first pass sorts pixel indices into processed, edge and
 * unprocessed sets. The main loop then takes a random edge pixel, copies the colour of its nearest
 * coloured neighbour while keeping its own alpha, and marks it processed. It then moves that
 * pixel's unprocessed neighbours into the edge set, so the fill advances one ring at a time until
 * no edges remain.
 */
using System;
using Godot;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Welnevio
{
  public class CPUTextureDilater
  {
    /// <summary>
    /// Alpha above this counts as coloured, so at 250/255 only nearly opaque pixels seed the fill.
    /// </summary>
    public float alphaTreshold = 250f / 255f;
    /// <summary>
    /// Indices already coloured, either initially or by dilation.
    /// </summary>
    HashSet<int> _processed = new HashSet<int>();
    /// <summary>
    /// Transparent indices that the fill has not reached yet.
    /// </summary>
    HashSet<int> _unprocessed = new HashSet<int>();
    /// <summary>
    /// Indices queued for a visit; the initial edges are also in the processed set.
    /// </summary>
    HashSet<int> _edges = new HashSet<int>();

    TextureCombinerBuffer _buffer;
    Func<Task> waiting;

    /// <summary>
    /// Each call builds a fresh instance, so all three sets start empty; waiting is awaited
    /// periodically during the loop.
    /// </summary>
    public static async Task< Texture2D > Dilate( Texture2D texture, Func<Task> waiting, float alphaTreshold = 250f / 255f )
    {
      return await ( new CPUTextureDilater( ) { alphaTreshold = alphaTreshold, waiting = waiting} )._Dilate( texture );
    }

    async Task<Texture2D> _Dilate( Texture2D texture )
    {
      _buffer = TextureCombinerBuffer.From( texture );
      await _Process();
      return _buffer.CreateImageTexture( true, false );
    }

    async Task _Process()
    {
      _buffer.UnblendBlack( 10f / 255f );
      GrabInitialPixels();


      // With no coloured pixel nothing can spread, so the buffer is returned with only the unblend
      // applied.
      if( _unprocessed.Count == _buffer.numPixels )
      {
        return;
      }

      int limit = 0;
      int messageLimit = 200000;

      // Caps the loop at one million passes; if edges remain at that point, the abort is logged
      // below.
      int max = 1000000;
      int it = 0;

      // The fixed seed gives the same edge order, and so the same result, on every run.
      var rnd = LCG.WithSeed( 1984 );

      while( _edges.Count > 0 && it < max )
      {
        it++;

        // Every 200000 passes the loop awaits waiting and logs the processed percentage.
        if( limit >= messageLimit )
        {
          await waiting();
          limit = 0;

          RJLog.Log( RegexUtility._FF( (100f * _processed.Count / _buffer.numPixels)) + "%"
          ,"Valid: ", _processed.Count + _edges.Count + _unprocessed.Count == _buffer.numPixels
          , "P", _processed.Count, "E", _edges.Count, "U", _unprocessed.Count );
        }
        else
        {
          limit++;
        }

        var i = _edges.ElementAt( rnd.IntegerExclusive(_edges.Count) );

        _edges.Remove(i);

        // Initial edge pixels are already processed and keep their colour; they only seed their
        // neighbours.
        if( ! _processed.Contains( i ) )
        {
          var color = ComputeColor( i );

          _processed.Add( i );
          _buffer.SetIndexed( i, color);
        }

        // This also runs for pixels that were already processed, which is how the initial edges
        // reach their transparent neighbours.
        AddEdgeNeighbors( i );
      }

      if( _edges.Count > 0 && it == max)
      {
        RJLog.Log("Aborted, too many entries");
      }
    }

    void GrabInitialPixels()
    {
      for( int i = 0; i < _buffer.numPixels; i++)
      {   
        if( HasColor( i ) )
        {
          if( IsEdge( i ) )
          {
            _edges.Add( i );
          }
          _processed.Add( i );

          continue;
        }

        _unprocessed.Add( i );
      }
    }

    void AddEdgeNeighbors( int i )
    {
      var p = _buffer.ComputePositionFromIndex( i );
      
      for( int x = -1; x <= 1; x++)
      for( int y = -1; y <= 1; y++)
      {
        if( x == 0 && y == 0) continue;

        // Out-of-range indices are skipped, and only unprocessed neighbours are moved, so each
        // pixel is queued at most once.
        var i2 = _buffer.ComputeIndexFromPosition( p.X + x, p.Y + y );

        if( i2 < 0 || i2 >= _buffer.numPixels )
        {
          continue;
        }

        if( ! _unprocessed.Contains( i2 ) )
        {
          continue;
        }
        _unprocessed.Remove( i2);
        _edges.Add( i2 );
      }
    }

    bool HasColor( int x, int y)
    {
      var i = _buffer.ComputeIndexFromPosition(x, y);
      return HasColor( i);
    }

    bool HasColor( int i )
    {
      if( i < 0 || i >= _buffer.numPixels )
      {
        return false;
      }

      var color = _buffer.GetIndexed( i );
      
      if( color.A > alphaTreshold )
      {
        return true;
      }

      // A dilated pixel keeps its low alpha, so being in the processed set is what marks it as
      // coloured for later checks.
      return _processed.Contains( i );
    }
   
    bool IsEdge( int i )
    {
      if( ! HasColor( i ) )
      {
        return false;
      }

      var p = _buffer.ComputePositionFromIndex( i );

      for( int x = -1; x <= 1; x++)
      for( int y = -1; y <= 1; y++)
      {
        if( x == 0 && y == 0) continue;

        if( ! HasColor( p.X + x, p.Y + y ) )
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Uses the closest coloured neighbour: orthogonal ones at distance 1 beat diagonals at about
    /// 1.414, and on a tie the first found in x-then-y order wins, because equal distances are
    /// skipped. The pixel that queued this one is processed, so a coloured neighbour is normally
    /// present. The result takes that neighbour's RGB and this pixel's own alpha.
    /// </summary>
    Color ComputeColor( int i )
    {
      Vector2I IJ = _buffer.ComputePositionFromIndex( i );
      var color = _buffer.GetIndexed( i );

      // Starts above any neighbour distance, so the first coloured neighbour always replaces it.
      float minPow = 10;
      int minIndex = -1;
      Color colorParent;

      for( int x = -1; x <= 1; x++)
      for( int y = -1; y <= 1; y++)
      {
        if( x == 0 && y == 0) continue;

        if( ! HasColor( IJ.X + x, IJ.Y + y ) )
        {
          continue;
        }

        var dist = new Vector2(x, y).Length();

        if( dist >= minPow) continue;

        minPow = dist;
        minIndex = _buffer.ComputeIndexFromPosition( IJ.X + x,  IJ.Y + y );
      }

      colorParent = _buffer.GetIndexed( minIndex );

      return new Color(colorParent.R, colorParent.G, colorParent.B, color.A);
    }
  }
}
