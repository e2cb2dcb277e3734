/*
 * Spatial index that lays a grid of equal square root cells over a rectangle, with each root cell
 * splitting on demand into four quadrant children down to a fixed maximum depth. Inserts descend
 * from a root cell to a leaf, and only leaves store items: a point insert uses the position
 * delegate and a box insert goes into every leaf the box overlaps. Queries collect the values of
 * every cell whose box overlaps the query box. Combine fills a parent's values from its children
 * through the combiner delegate, and SmoothDown rewrites children from their parent through the
 * smoother. QuadTreeWalker treats the tree as the parent of its root cells, so generic tree walks
 * can cover the whole structure.
 */
using System;
using Godot;
using System.Collections.Generic;
using System.Linq;

namespace Welnevio
{
  /// <summary>
  /// Derives from QuadTreeNode so a walk can start at the tree itself, above its root cells.
  /// </summary>
  public class QuadTree<T,D>:QuadTreeNode<T,D>
  {
    public int maxDepth
    {
      get
      {
        return _maxDepth;
      }
    }

    protected Func<T, Vector2> _getPosition;
    protected Func<List<T>, List<T>> _combinePoints;
    protected Func<List<T>, List<T>, float, List<T>> _smoothPoints;
    protected Vector2 _min;
    protected Vector2 _max;
    protected float _rootCellSize;
    protected int _maxDepth = 64;
    private List<QuadTreeCell<T,D>> _rootCells = new List<QuadTreeCell<T, D>>();
    private Vector2 _startOffset = Vector2.Zero;
    /// <summary>
    /// Grid size in root cells; lookups turn it into a flat list index and return null outside the
    /// grid.
    /// </summary>
    private Vector2I _rootCellDimensions = Vector2I.Zero;

    public QuadTree(Func<T,Vector2> getPosition, Vector2 min, Vector2 max, float rootCellSize, int maxDepth)
    {
      _getPosition = getPosition;
      _min = min;
      _max = max;
      _rootCellSize = rootCellSize;
      _maxDepth = maxDepth;
      CreateRootCells();
    }

    /// <summary>
    /// The grid covers one root cell's extent around the center, and no position delegate is set
    /// here.
    /// </summary>
    public QuadTree(Vector2 center, float rootCellSize, int maxDepth)
    {
      _min = center - Vector2.One * rootCellSize/2f;
      _max = center + Vector2.One * rootCellSize/2f;
      _rootCellSize = rootCellSize;
      _maxDepth = maxDepth;
      CreateRootCells();
    }

    public void SetCombiner( Func<List<T>, List<T>> combinePoints )
    {
      _combinePoints = combinePoints;
    }

    public void SetSmoother( Func<List<T>, List<T>, float, List<T>> smoothPoints )
    {
      _smoothPoints = smoothPoints;
    }

    public List<T> CombinePoints( List<T> values )
    {
      return _combinePoints( values );
    }

    public List<T> SmoothPoints( List<T> targetValues, List<T> sourceSmoothing, float amount)
    {
      return _smoothPoints( targetValues, sourceSmoothing, amount);
    }

    public List<QuadTreeCell<T,D>> rootCells
    {
      get
      {
        return _rootCells;
      }
    }

    /// <summary>
    /// Because of the short-circuit &amp;&amp;, after the first failed insert the later items are
    /// not inserted, and the result is false.
    /// </summary>
    public bool Insert( List<T> data )
    {      
      bool result = true;
      data.ForEach
      (
        d => result = result && Insert( d ) 
      );

      return result;
    }

    /// <summary>
    /// The caller's list, if given, also gets the duplicates. The returned list is a new list with
    /// duplicates removed, for example an item placed by BoxInsert into several leaves, and it does
    /// not keep the order of the caller's list.
    /// </summary>
    public List<T> GetInsideBox( Box2 box, List<T> list = null )
    {
      list = list == null ? new List<T>() : list;
      GetInsideBoxWithDuplicates( box, list );

      return new HashSet<T>( list.ToArray() ).ToList();
    }

    /// <summary>
    /// Matching works on cell boxes, not item positions: every value in an overlapping cell is
    /// added, even if its own position lies outside the box.
    /// </summary>
    public List<T> GetInsideBoxWithDuplicates( Box2 box, List<T> list = null )
    {
      list = list == null ? new List<T>() : list;
           
      Vector2I from = PositionToRootIndex( box.min );
      Vector2I to = PositionToRootIndex( box.max );

      for (int x = from.X; x <= to.X; x++)
      for (int y = from.Y; y <= to.Y; y++)
      {
        Vector2I index = new Vector2I(x,y);
        QuadTreeCell<T,D> rootCell = GetRootCellByRootIndex( index );

        if ( rootCell == null )
        {
          continue;
        }
        
        rootCell.GetInsideBox( box, list );
        
      }      

      return list;
    }

    public bool Insert(T data)
    {
      QuadTreeCell<T,D> rootCell = GetRootCell( _getPosition( data ) );

      if ( rootCell == null )
      {
        return false;
      }
      
      // The item is still inserted after this log, but the child lookup may then find no cell and
      // return false.
      if( ! rootCell.box.ContainsPoint( GetPosition( data ) ) )
      {
        RJLog.Log("Box not containing point", rootCell.rootCellIndex);
      }
      return rootCell.Insert( data );
    }

    /// <summary>
    /// The item is added to every leaf that overlaps the box, in every root cell the box touches.
    /// </summary>
    public void BoxInsert( T data, Box2 box )
    {      
      Vector2I from = PositionToRootIndex( box.min );
      Vector2I to = PositionToRootIndex( box.max );
    
      for (int x = from.X; x <= to.X; x++)
      for (int y = from.Y; y <= to.Y; y++)
      {
        Vector2I index = new Vector2I(x,y);
        QuadTreeCell<T,D> rootCell = GetRootCellByRootIndex( index );

        if ( rootCell == null )
        {
          continue;
        }
        
        rootCell.BoxInsert( data, box );
        
      }      

    }

    /// <summary>
    /// Counts the halvings of the root size needed to reach size. With root size 16 and size 3, it
    /// halves to 8, 4 and 2 and returns 3.
    /// </summary>
    public int GetLevelForSize( float size )
    {
      int level = 0;

      for (float levelSize = _rootCellSize; levelSize > size; levelSize /= 2f)
      {
        level ++;
      }

      return level;
    }

    /// <summary>
    /// Inverse of GetLevelForSize: root size 16 at level 3 gives 16/2/2/2 = 2.
    /// </summary>
    public float GetSizeForLevel( int  level )
    {
      int iLevel = 0;
      float size = _rootCellSize;

      for(; iLevel < level; iLevel ++)
      {
        size /= 2f;
      }

      return size;
    }

    public void CombineUntilSize( float size )
    {
      CombineUntilLevel( GetLevelForSize(size) );
    }

    /// <summary>
    /// The deepest level present comes from the level map, and a tree with no cells makes Last
    /// throw. Combining goes from the deepest parents upward, so each level merges values its
    /// children already combined. With maxLevel 5 and minLevel 2, depths 4 and then 3 are combined;
    /// smoothing then runs top down over depths minLevel+1 to maxLevel-2, which here is depth 3
    /// only.
    /// </summary>
    public void CombineUntilLevel( int minLevel, float smoothDown = 0.2f)
    {
      var map = GetLevelMap();
      var list = map.Keys.ToList();
      list.Sort();
      int maxLevel = list.Last();

      for (int i = maxLevel - 1; i > minLevel; i--)
      {                        
        map[i].ForEach( c => c.Combine() );
      }

      if ( smoothDown > 0 )
      {
      for (int i = minLevel + 1; i < maxLevel -1; i ++)
        {          
          map[i].ForEach
          (
            c => c.SmoothDown( smoothDown )
          );
        }
      }
    }

    /// <summary>
    /// Groups every cell by depth and skips the tree node, which has no depth.
    /// </summary>
    public MapList<int, QuadTreeCell<T,D>> GetLevelMap()
    {
      var walker = new QuadTreeWalker<T, D>();
      var levelMap = new MapList<int, QuadTreeCell<T,D>>();

      walker.Iterate
      (
        this,
        n =>
        {
          if ( n is QuadTree<T, D> )
          {
            return;
          }

          QuadTreeCell<T,D> cell = n as QuadTreeCell<T,D>;

          levelMap.Add( cell.depth, cell );
        },
        false 
      );

      return levelMap;
    }

    /// <summary>
    /// Position relative to the grid's snapped start, divided by the root size and floored into a
    /// grid index.
    /// </summary>
    public Vector2I PositionToRootIndex( Vector2 position )
    {
      position -= _startOffset;

      return Math2D.FloorToInt( position / ( Vector2.One * _rootCellSize ) );
    }

    public Vector2 GetPosition( T data )
    {
      return _getPosition( data );
    }

    public QuadTreeCell<T,D> GetRootCell( Vector2 position )
    {
      Vector2I index = PositionToRootIndex( position );

      return GetRootCellByRootIndex( index );
    }

    public QuadTreeCell<T,D> GetRootCellByRootIndex( Vector2I rootCellIndex )
    {
      int flatIndex = MathX.MultiIndexToFlatIndex( rootCellIndex, _rootCellDimensions );

      if ( flatIndex < 0 || flatIndex >= _rootCells.Count )
      {
        return null;
      }

      return _rootCells[ flatIndex ];
    }

    /// <summary>
    /// Root cells are added x outer and y inner, so a lookup depends on MultiIndexToFlatIndex using
    /// the same layout. The cell's list index is stored as its root index.
    /// </summary>
    private void CreateRootCells()
    {
      Vector2 cell = Vector2.One * _rootCellSize;      
      Vector2 minStart = Math2D.SnapFloored( _min, cell );
      Vector2 maxStart = Math2D.SnapCeiled( _max,cell );
      Vector2 normalizedDiff = ( maxStart - minStart )/ cell;
      Vector2I cellCount = Math2D.RoundToInt( normalizedDiff );

      _rootCellDimensions = cellCount;
      _startOffset = minStart;

      for(int x = 0; x < cellCount.X; x ++)
        for(int y = 0; y < cellCount.Y; y ++)
        {
          Vector2I index = new Vector2I( x, y);          
          Vector2 start = (Vector2) index * cell + minStart;
          Vector2 end = start + cell;

          var node = QuadTreeCell<T,D>.Create( this, start, end, _rootCells.Count );

          _rootCells.Add( node );
        }
    }
  }

  /// <summary>
  /// A cell is a leaf when its depth equals the tree's maxDepth. Children are created only by Nest,
  /// and values are stored at leaves or written by Combine and SmoothDown.
  /// </summary>
  public class QuadTreeCell<T,D>:QuadTreeNode<T,D>
  {
    public QuadTreeCell<T,D> parent
    {
      get
      {
        return _parent;
      }
    }

    public QuadTree<T,D> tree
    {
      get
      {
        return _tree;
      }
    }

    public List<QuadTreeCell<T,D>> cells
    {
      get
      {
        return _cells;
      }
    }

    public int numCells
    {
      get
      {
        if ( _cells != null )
        {
          return cells.Count;
        }

        return 0;
      }
    }

    public List<T> values
    {
      get
      {
        return _values;
      }
    }

    public int depth
    {
      get
      {
        return _depth;
      }
    }

    public Vector2 center
    {
      get
      {
        return _center;
      }
    }

    public Vector2 size
    {
      get
      {
        return _size;
      }
    }

    public bool isCombined
    {
      get
      {
        return _isCombined;
      }
    }

    public bool canBeCombined
    {
      get
      {
        return !isLeaf && !isCombined && numCells > 0;
      }
    }

    public bool isRoot
    {
      get
      {
        return _parent == null;
      }
    }

    /// <summary>
    /// Refers to child cells only; a cell with values but no children is still empty.
    /// </summary>
    public bool isEmpty
    {
      get
      {
        return _cells == null || _cells.Count == 0;
      }
    }

    public bool isLeaf
    {
      get
      {
        return _depth == tree.maxDepth;
      }
    }

    public Box2 box
    {
      get
      {
        return _box;
      }
    }

    public int rootCellIndex
    {
      get
      {
        return _rootCellIndex;
      }
    }
    

    private QuadTreeCell<T,D> _parent;
    private QuadTree<T,D> _tree;
    private List<QuadTreeCell<T,D>> _cells;
    private List<T> _values;
    private int _depth;
    private Vector2 _center;
    private Vector2 _size;
    private bool _isCombined;
    private Box2 _box;
    private int _rootCellIndex = -1;

    /// <summary>
    /// Pruning relies on children lying inside their parent's box, so a cell that misses the query
    /// also skips its children.
    /// </summary>
    public void GetInsideBox( Box2 box, List<T> list )
    {
      if ( ! _box.Overlaps( box ) )
      {
        return;
      }

      if ( _values != null )
      {
        list.AddRange( _values );
      }

      if ( _cells == null )
      {
        return;
      }


      _cells.ForEach( c => c.GetInsideBox( box, list ) );
    }

    /// <summary>
    /// Root cells have depth 0 and no parent, so isRoot is true for them.
    /// </summary>
    public static QuadTreeCell<T,D> Create( QuadTree<T,D> tree, Vector2 min, Vector2 max, int rootIndex )
    {   
        var result = new QuadTreeCell<T,D>();

        result._tree = tree;        
        result._center = ( max + min ) /2f;
        result._size = max - min;
        result._depth = 0;
        result._box = Box2.Create( min, max );
        result._rootCellIndex = rootIndex;

        return result;
    }

    public static QuadTreeCell<T,D> Create(
      QuadTreeCell<T,D> parent, 
      int depth, 
      Vector2 min, 
      Vector2 max )
    {
        var result = new QuadTreeCell<T,D>();

        result._parent = parent;        
        result._tree = parent.tree;
        result._center = ( max + min ) /2f;
        result._size = max - min;
        result._depth = depth;
        result._box = Box2.Create( min, max );
        // Every descendant keeps its root cell's grid index.
        result._rootCellIndex = parent.rootCellIndex;

        return result;
    }

    /// <summary>
    /// Maps coordinates from -1 to 1 onto the cell box: (-1,-1) gives the min corner, (0,0) the
    /// center and (1,1) the max corner.
    /// </summary>
    public Vector2 GetPointWithPolarUV( Vector2 polarUV )
    {
      Vector2 scaledDiff = _size/2f;

      return _center + scaledDiff * polarUV;
    }

    public void BoxInsert( T data, Box2 box )
    {            
      if ( ! _box.Overlaps( box ) )
      {
        return;
      }

      if (isLeaf)
      {
        if ( _values == null )
        {
          _values = new List<T>();
        }
        values.Add( data );
        return;
      }

      Nest();

      
      cells.ForEach( c => c.BoxInsert( data, box ) );

    }
    public bool Insert(T data)
    {  

      if ( isLeaf )
      {
        if ( _values == null )
        {
          _values = new List<T>();
        }
        values.Add( data );
        return true;
      }

      // Splits the cell if needed before picking the child, since values are stored only at leaf
      // depth.
      Nest();

      Vector2 position = tree.GetPosition( data );
      QuadTreeCell<T,D> childCell = GetChildCellFor( position );

      if ( childCell == null )
      {
        RJLog.Log("No cell found in:", depth, center, ">> for: ", position );
        return false;
      }
      
      return childCell.Insert( data );
    }

    /// <summary>
    /// Replaces each child's values with the smoother's result from the child's values and this
    /// cell's values; a child's values can be null.
    /// </summary>
    public void SmoothDown( float amount )
    {
      if ( isLeaf || cells == null)
      {
        return;
      }

      cells.ForEach
      (

        c => c._values = tree.SmoothPoints( c.values, values, amount)

      );
    }
    /// <summary>
    /// A cell with no children is marked combined and keeps its values; otherwise non-null child
    /// values are merged and replace this cell's values.
    /// </summary>
    public void Combine()
    {
      if ( isLeaf || isCombined)
      {
        return;
      }      

      if ( numCells == 0)
      {
        _isCombined = true;
        return;
      }

      var cellPoints = new List<T>();

      cells.ForEach
      (
        c =>
        {
          if ( c.values == null )
          {
            return;
          }
          cellPoints.AddRange( c.values );
        }
      );

      _values = tree.CombinePoints( cellPoints );
      _isCombined = true;
    }

    /// <summary>
    /// Returns the first child in child order whose box contains the position, or null.
    /// </summary>
    public QuadTreeCell<T,D> GetChildCellFor( Vector2 position )
    {
      return _cells.Find
      (
        c => c.box.ContainsPoint( position )
      );
    }

    /// <summary>
    /// Any child list that does not already hold four cells is replaced. The x and y loops over -1
    /// and 0 give quadrants in the order lower-left, upper-left, lower-right, upper-right, and each
    /// child is one quarter of this cell.
    /// </summary>
    public void Nest()
    {
      if ( _cells != null && _cells.Count == 4 )
      {
        return;
      }

      _cells = new List<QuadTreeCell<T, D>>();

      for(int x = -1; x < 1; x ++)
      {
        int minX = x;
        int maxX = x + 1;

        for(int y = -1; y < 1; y ++)
        {
          int minY = y;
          int maxY = y + 1;

          Vector2 min = GetPointWithPolarUV( new Vector2( minX, minY ) );
          Vector2 max = GetPointWithPolarUV( new Vector2( maxX, maxY ) );
          
          _cells.Add( Create( this, depth + 1, min, max ) );  
        }
      }
    }
   
  }

  public class QuadTreeNode<T,D>
  {
    public D nodeData;
  }

  public class QuadTreeWalker<T, D>:TreeWalker<QuadTreeNode<T,D>>
  {
    /// <summary>
    /// A root cell's parent is the tree and the tree's parent is null, so upward walks end at the
    /// tree.
    /// </summary>
    public override QuadTreeNode<T, D> Parent( QuadTreeNode<T, D> node )
    {
      if ( node is QuadTree<T, D> )
      {
        return null;
      }

      QuadTreeCell<T,D> cell = node as QuadTreeCell<T,D>;

      if ( ! cell.isRoot )
      {
        return cell.parent;
      }

      return cell.tree;
    }

    public override int NumChildren( QuadTreeNode<T, D> node )
    {
      if ( node is QuadTree<T, D> tree )
      {
        return tree.rootCells.Count;
      }  

      return  ( node as QuadTreeCell<T,D> ).numCells;
    }

    /// <summary>
    /// Indices out of range give null instead of throwing.
    /// </summary>
    public override QuadTreeNode<T, D> ChildAt( QuadTreeNode<T, D> node, int index )
    {
      if ( index < 0 || index >= NumChildren( node ) )
      {
        return null;
      }

      if ( node is QuadTree<T, D> tree )
      {
        return tree.rootCells[ index ];
      }  

      return  ( node as QuadTreeCell<T,D> ).cells[ index ];
    }
  }
}
