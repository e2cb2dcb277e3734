/*
 * Builds a Voronoi diagram from 2D points with Triangle.NET by triangulating the points and
 * deriving a StandardVoronoi from the mesh. Each face becomes a Cell whose boundary vertex ids and
 * neighbor ids come from walking its half-edge cycle. Shared vertex positions and undirected edges
 * are gathered in maps keyed by vertex id, so each is stored once, and then copied into flat
 * lists.
 */
using TriangleNet;
using TriangleNet.Voronoi;
using TriangleNet.Geometry;
using TriangleNet.Topology.DCEL;
using Godot;
using System.Collections.Generic;
using System.Linq;

namespace Welnevio
{
 public class Voronoi2D
  {
    public class Edge
    {
      public int start;
      public int end;
    }

    public class Cell
    {
      public int index;
      public List<int> neighbors = new List<int>();
      public List<int> boundaries = new List<int>();

      protected Voronoi2D _voronoi2D;

      /// <summary>
      /// index is the face generator's ID, used both to read the center from cellPoints and as the
      /// value neighbors refer to.
      /// </summary>
      public Cell( Voronoi2D v, int index)
      {
        _voronoi2D = v;
        this.index = index;
      }

      public List<Vector2> GetBoundaryPositions()
      {
        return Lists.Map( boundaries, b => _voronoi2D.boundaryPoints[ b ] );
      }

      public Vector2 center
      {
        get
        {
          return _voronoi2D.cellPoints[ index ];
        }
      }

      public Box2 GetBounds()
      {
        return Box2.FromPoints( GetBoundaryPositions() );
      }
    }

    public List<Vector2> boundaryPoints = new List<Vector2>();
    public List<Vector2> cellPoints;
    public List<Cell> cells = new List<Cell>();
    public List<Edge> edges = new List<Edge>();

    public static Voronoi2D CreateFromCellPoints( List<Vector2> cellPoints )
    {
      Polygon polygon = new Polygon();

      cellPoints.ForEach
      (
        c => polygon.Add( new Vertex( (double) c.X, (double) c.Y ) )
      );

      // Conversion from Triangle::Mesh
      var mesh = (TriangleNet.Mesh) polygon.Triangulate();

      Voronoi2D v = new Voronoi2D();
      v.cellPoints = cellPoints;

      var voronoi = new StandardVoronoi( mesh );

      var boundaryMap = new Dictionary<int, Vector2>();
      var edgeMap = new Dictionary<string, Edge>(); 

      // A face without an edge adds no cell.
      foreach( Face face in voronoi.Faces )
      {
      	Point p = face.generator;
        Cell cell = new Cell( v, p.ID );

      	var first = face.edge;

        if ( first == null )
        {
          continue;
        }
        
        var edge = first;

        AddEdge( cell, edge, boundaryMap, edgeMap );

        var e = edge.next;

        // Walks the next links until it returns to the first half-edge, compared by reference, or
        // reaches null on an open face.
        while ( (object) e != (object) edge && e != null )
        {
          AddEdge( cell, e, boundaryMap, edgeMap );
          e = e.next;
        }

        v.cells.Add( cell );
      }

      // Reads ids 0 to Count-1 in order, so a list position matches a vertex id when the ids are
      // contiguous.
      for (int i = 0; i < boundaryMap.Count; i ++)
      {
        if ( ! boundaryMap.ContainsKey( i ) )
        {
          RJLog.Log("Invalid index for boundary", i );
          continue;
        }

        v.boundaryPoints.Add( boundaryMap[ i ] );
      }

      foreach( KeyValuePair<string, Edge> kv in edgeMap )
      {
        v.edges.Add( kv.Value );
      }

      return v;
    }


    /// <summary>
    /// Stores a vertex's position the first time its id is seen. The edge key puts the smaller id
    /// first, so ids 7 and 3 give "3 7" and both half-edges of a pair share one Edge, which keeps
    /// the direction of the first one seen.
    /// </summary>
    private static void AddEdge(Cell cell, HalfEdge halfEdge, Dictionary<int,Vector2> boundaryMap, Dictionary<string, Edge> edgeMap )
    {
      if ( halfEdge == null )
      {
        return;
      }

      if ( ! boundaryMap.ContainsKey( halfEdge.origin.id ) )
      {
        boundaryMap[ halfEdge.origin.id ] = new Vector2( (float)halfEdge.origin.x, (float)halfEdge.origin.y );
      }

      if ( halfEdge.next != null )
      {
        int[] a = new int[]{ halfEdge.origin.id, halfEdge.next.origin.id };

        if ( a [ 0 ] > a[1 ])
        {
          int t = a[ 0 ];
          a[ 0 ] = a[ 1 ];
          a[ 1 ] = t;
        }

        string id = a[ 0 ] + " " + a [1 ];

        if ( ! edgeMap.ContainsKey( id ) )
        {
          Edge edge = new Edge();
          edge.start = halfEdge.origin.id;
          edge.end = halfEdge.next.origin.id;
          edgeMap[ id ] = edge;
        }
      }

      // The twin half-edge bounds the neighbouring cell, so its face gives that cell's index.
      cell.neighbors.Add( halfEdge.Twin.face.generator.ID );
      // Boundary ids follow the cycle order, so GetBoundaryPositions returns the polygon in
      // traversal order.
      cell.boundaries.Add( halfEdge.origin.id );
    }
  }
}
