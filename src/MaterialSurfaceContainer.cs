/*
 * Wraps a MeshInstance3D or a MultiMeshInstance3D so callers can read, set and clear materials by
 * MaterialSlot without branching on the node type. From picks the concrete container from the
 * node's runtime type. Each container stands either for one mesh surface (index 0 and up) or, with
 * index -1, for the whole node. Only a whole-node container can duplicate its resources or hand
 * out per-surface containers. The static helpers build a short-lived container on every call, so
 * the only lasting state is what gets written to the node and its mesh.
 */
using Godot;
using System;
using System.Collections.Generic;

namespace Welnevio;

public abstract class MaterialSurfaceContainer
{
  protected Node3D _owner;
  /// <summary>
  /// -1 marks a whole-node container; 0 and up selects one mesh surface.
  /// </summary>
  protected int    _surfaceIndex;

  protected MaterialSurfaceContainer( Node3D owner, int surfaceIndex )
  {
    _owner = owner;
    _surfaceIndex = surfaceIndex;
  } 

  /// <summary>
  /// Reports which slot currently decides how the surface is drawn, or None when no slot holds a
  /// material.
  /// </summary>
  public abstract MaterialSlot GetActiveMaterialSlot();
  public abstract T GetMaterialInSlot<T>( MaterialSlot slot ) where T:Material ;
  public abstract void SetMaterialInSlot( MaterialSlot slot, Material material );
  public abstract void RemoveMaterialInSlot( MaterialSlot slot );
  protected abstract void _MakeUnique( bool materials );
  /// <summary>
  /// -1 when there is no mesh to count.
  /// </summary>
  public abstract int numSurfaces{ get; }
  public int surfaceIndex => _surfaceIndex;
   
  /// <summary>
  /// These static helpers default to surface 0, while From defaults to -1 (the whole node).
  /// </summary>
  public static Material GetActiveFrom( Node3D owner, int surfaceIndex = 0 )
  => From( owner, surfaceIndex ).GetActiveMaterial<Material>();

  public static T GetActiveFrom<T>( Node3D owner, int surfaceIndex = 0 ) where T: Material
  => From( owner, surfaceIndex ).GetActiveMaterial<T>();

  public static void SetMaterialInSlot( Node3D owner, int surfaceIndex, MaterialSlot slot, Material material )
  => From( owner, surfaceIndex ).SetMaterialInSlot( slot, material );

  public static T GetMaterialInSlot<T>( Node3D owner, int surfaceIndex, MaterialSlot slot ) where T:Material
  => From( owner, surfaceIndex ).GetMaterialInSlot<T>( slot );

  /// <summary>
  /// If the active slot is None, the concrete setters ignore the call, so a surface with no
  /// material in any slot stays unchanged.
  /// </summary>
  public void SetActiveMaterial( Material material )
  => SetMaterialInSlot( GetActiveMaterialSlot(), material );

  public T GetActiveMaterial<T>() where T:Material
  => GetMaterialInSlot<T>( GetActiveMaterialSlot() ) ;

  /// <summary>
  /// Per-surface containers return without doing anything, so duplication happens once per node
  /// rather than once per surface.
  /// </summary>
  public void MakeUnique( bool materials )
  {
    if ( !isOwner )
    {
      return;
    }

    _MakeUnique( materials );
  }

  public bool isOwner => _surfaceIndex == -1;

  /// <summary>
  /// Returns null for a per-surface container. When the node has no mesh, numSurfaces is -1, the
  /// loop never runs, and the list comes back empty.
  /// </summary>
  public virtual List<MaterialSurfaceContainer> GetOwnedSurfaceContainers()
  {
    if ( !isOwner )
    {
      return null;
    }

    int num = numSurfaces;

    Type type = GetType();

    List<MaterialSurfaceContainer> result = new List<MaterialSurfaceContainer>(); 

    for ( int i = 0; i < num; i ++ )
    {
      // Builds a container of this same runtime type, so a MultiMeshSurfaceContainer yields
      // MultiMeshSurfaceContainers, with surface index i.
      var msc = ReflectionHelper.Create<MaterialSurfaceContainer>( type, _owner, i );
      result.Add( msc );
    }

    return result;
  }

  /// <summary>
  /// On a per-surface container the list is null, so the action never runs.
  /// </summary>
  public virtual void ForAllSurfaces( Action<MaterialSurfaceContainer> action )
  {
   GetOwnedSurfaceContainers()?.ForEach( (  s) => 
    {
     action( s ); 
    });
  }

  /// <summary>
  /// Unlike the overload above, this one returns quietly when From finds no supported node type.
  /// </summary>
  public static void SetMaterialInSlot( Node3D owner, MaterialSlot slot, Material material, int surfaceIndex = 0  )
  {
    var msc = From( owner, surfaceIndex );

    if ( msc == null )
    {
      return;
    }

    msc.SetMaterialInSlot( slot, material );

  }

  public static T GetMaterialInSlot<T>( Node3D owner, MaterialSlot slot, int surfaceIndex = 0 ) where T:Material
  {
    var msc = From( owner, surfaceIndex );

    if ( msc == null )
    {
      return null;
    }

    return msc.GetMaterialInSlot<T>( slot );
    
  }


  /// <summary>
  /// Returns null for any Node3D that is neither a MeshInstance3D nor a MultiMeshInstance3D.
  /// </summary>
  public static MaterialSurfaceContainer From( Node3D owner, int surfaceIndex = -1 )
  {
    if ( owner is MeshInstance3D mi )
    { 
      return new MeshSurfaceContainer( mi, surfaceIndex );
    }

    if ( owner is MultiMeshInstance3D mmi )
    {
      return new MultiMeshSurfaceContainer( mmi, surfaceIndex );
    }

    return null;
  }
}


public abstract class MaterialSurfaceContainer<T> : MaterialSurfaceContainer  where T:Node3D
{
 /// <summary>
 /// Casts the stored owner back to the node type the subclass was built for.
 /// </summary>
 public T node => ( T )_owner; 

 protected MaterialSurfaceContainer( Node3D owner, int surfaceIndex ):base( owner, surfaceIndex  )
 {}  
}

public class MeshSurfaceContainer : MaterialSurfaceContainer<MeshInstance3D>
{
  public MeshSurfaceContainer( MeshInstance3D owner, int surfaceIndex = -1  ) : base( owner, surfaceIndex )
  {}

  public override int numSurfaces
  {
    get
    {
      if ( node != null && node.Mesh  != null )
      {
       return node.Mesh.GetSurfaceCount();
      }

     return -1;
    }
  }

  /// <summary>
  /// The check order sets the priority. A node-wide MaterialOverride wins even for a whole-node
  /// container, then the per-surface override, then the mesh's own surface material. For example,
  /// surface 1 with only a mesh material yields MeshSurface. Overlay is never reported as active.
  /// </summary>
  public override MaterialSlot GetActiveMaterialSlot()
  {
    if ( node.MaterialOverride != null )
    {
      return MaterialSlot.Override;
    }

    // A whole-node container has no surface to inspect below the node-wide override.
    if ( node.Mesh == null || surfaceIndex == -1 )
    {
      return MaterialSlot.None;
    }

    if ( node.GetSurfaceOverrideMaterial( surfaceIndex ) != null )
    {
      return MaterialSlot.MeshSurfaceOverride;
    }

    if ( node.Mesh.SurfaceGetMaterial( surfaceIndex ) != null )
    {
      return MaterialSlot.MeshSurface;
    }

    return MaterialSlot.None;
  }

  /// <summary>
  /// Clearing writes null into the chosen slot; as with setting, whole-node containers and None are
  /// ignored.
  /// </summary>
  public override void RemoveMaterialInSlot( MaterialSlot slot )
  {
    if ( surfaceIndex == -1 || slot == MaterialSlot.None || node == null )
    {
      return ;
    }

    Material material = null;

    if ( slot == MaterialSlot.MeshSurface )
    {
      node.Mesh.SurfaceSetMaterial( surfaceIndex, material );
      return;
    }

    if ( slot == MaterialSlot.MeshSurfaceOverride )
    {
      node.SetSurfaceOverrideMaterial( surfaceIndex, material );
      return ;
    }

    if ( slot == MaterialSlot.Override )
    {
      node.MaterialOverride = material;
      return ;
    }

    if ( slot == MaterialSlot.Overlay )
    {
      node.MaterialOverlay = material;
    }

  }


  /// <summary>
  /// A null material is ignored here, so clearing a slot has to go through RemoveMaterialInSlot.
  /// </summary>
  public override void SetMaterialInSlot( MaterialSlot slot, Material material )
  {
    if ( surfaceIndex == -1 || slot == MaterialSlot.None || material == null || node == null )
    {
      return ;
    }

    if ( slot == MaterialSlot.MeshSurface )
    {
      // This writes into the Mesh resource, so every node sharing that mesh sees the change unless
      // MakeUnique ran first.
      node.Mesh.SurfaceSetMaterial( surfaceIndex, material );
      return;
    }

    if ( slot == MaterialSlot.MeshSurfaceOverride )
    {
      node.SetSurfaceOverrideMaterial( surfaceIndex, material );
      return ;
    }

    if ( slot == MaterialSlot.Override )
    {
      node.MaterialOverride = material;
      return ;
    }

    if ( slot == MaterialSlot.Overlay )
    {
      node.MaterialOverlay = material;
    }
  }

  /// <summary>
  /// The explicit cast to T throws if the stored material is a different Material subclass. An
  /// empty slot gives null.
  /// </summary>
  public override T GetMaterialInSlot<T>( MaterialSlot slot ) 
  {
    if ( slot == MaterialSlot.None )
    {
      return null;
    }
    
    if ( slot == MaterialSlot.MeshSurface )
    {
      return ( T )node.Mesh.SurfaceGetMaterial( surfaceIndex );
    }

    if ( slot == MaterialSlot.MeshSurfaceOverride )
    {
      return ( T )node.GetSurfaceOverrideMaterial( surfaceIndex );
    }

    if ( slot == MaterialSlot.Override )
    {
      return ( T )node.MaterialOverride;
    }

    if ( slot == MaterialSlot.Overlay )
    {
      return ( T )node.MaterialOverlay;
    }

    return null;
  }

  /// <summary>
  /// The mesh is duplicated first so that the later SurfaceSetMaterial calls write into this node's
  /// own copy and not into a resource shared with other nodes.
  /// </summary>
  protected override void _MakeUnique( bool materials )
  {
    if ( node.Mesh == null )
    {
      return ;
    }

    // Duplicate(false) copies the mesh without duplicating its subresources, so surface materials
    // are still shared until the loop below replaces them.
    node.Mesh = ( Mesh )node.Mesh.Duplicate( false );

    if ( !materials )
    {
      return ;
    }

    // Surfaces without a material are skipped; each other surface gets its own copy of its
    // material.
    for ( int i = 0; i < numSurfaces; i ++ )
    {
      Material material = node.Mesh.SurfaceGetMaterial( i);

      if ( material == null )
      {
        continue;
      }

      node.Mesh.SurfaceSetMaterial( i, ( Material )material.Duplicate( false ) );
    }
  }
}


/// <summary>
/// A MultiMesh has no per-surface override, so the MeshSurfaceOverride slot is never reported,
/// read, set or cleared here.
/// </summary>
public class MultiMeshSurfaceContainer : MaterialSurfaceContainer<MultiMeshInstance3D>
{
  public MultiMeshSurfaceContainer( MultiMeshInstance3D mi, int surfaceIndex = -1  ) : base( mi, surfaceIndex )
  {}

  public override int numSurfaces
  {
    get
    {
      if ( node != null && node.Multimesh != null && node.Multimesh.Mesh  != null )
      {
       return node.Multimesh.Mesh.GetSurfaceCount();
      }

     return -1;
    }
  }

  public override MaterialSlot GetActiveMaterialSlot()
  {
    if ( node.MaterialOverride != null )
    {
      return MaterialSlot.Override;
    }

    // Both the MultiMesh and its Mesh must exist before a surface material can be read.
    if ( node.Multimesh == null || node.Multimesh.Mesh == null || surfaceIndex == -1 )
    {
      return MaterialSlot.None;
    }

    if ( node.Multimesh.Mesh.SurfaceGetMaterial( surfaceIndex ) != null )
    {
      return MaterialSlot.MeshSurface;
    }

    return MaterialSlot.None;
  }

  public override void RemoveMaterialInSlot( MaterialSlot slot  )
  {
    if ( surfaceIndex == -1 || slot == MaterialSlot.None )
    {
      return ;
    }

    Material material = null;

    if ( slot == MaterialSlot.MeshSurface )
    {
      node.Multimesh.Mesh.SurfaceSetMaterial( surfaceIndex, material );
      return;
    }

    if ( slot == MaterialSlot.Override )
    {
      node.MaterialOverride = material;
      return ;
    }

    if ( slot == MaterialSlot.Overlay )
    {
      node.MaterialOverlay = material;
    }

  }


  /// <summary>
  /// No null check on material here, so passing null clears the slot just as RemoveMaterialInSlot
  /// would.
  /// </summary>
  public override void SetMaterialInSlot( MaterialSlot slot, Material material)
  {
    if ( surfaceIndex == -1 || slot == MaterialSlot.None )
    {
      return ;
    }

    if ( slot == MaterialSlot.MeshSurface )
    {
      node.Multimesh.Mesh.SurfaceSetMaterial( surfaceIndex, material );
      return;
    }

    if ( slot == MaterialSlot.Override )
    {
      node.MaterialOverride = material;
      return ;
    }

    if ( slot == MaterialSlot.Overlay )
    {
      node.MaterialOverlay = material;
    }
  }

  public override T GetMaterialInSlot<T>( MaterialSlot slot ) 
  {
    if ( slot == MaterialSlot.None )
    {
      return null;
    }

    if ( slot == MaterialSlot.MeshSurface )
    {
      return ( T )node.Multimesh.Mesh.SurfaceGetMaterial( surfaceIndex );
    }

    if ( slot == MaterialSlot.Override )
    {
      return ( T )node.MaterialOverride;
    }

    if ( slot == MaterialSlot.Overlay )
    {
      return ( T )node.MaterialOverlay;
    }

    return null;
  }

  protected override void _MakeUnique( bool materials  )
  {
    if ( node.Multimesh == null || node.Multimesh.Mesh == null  )
    {
      return ;
    }

    // The duplicated mesh is assigned back into the MultiMesh resource itself, so other nodes
    // sharing that MultiMesh also pick up the copy.
    node.Multimesh.Mesh = ( Mesh )node.Multimesh.Mesh.Duplicate( false );

    if ( !materials )
    {
      return ;
    }

    for ( int i = 0; i < numSurfaces; i ++ )
    {
      Material material = node.Multimesh.Mesh.SurfaceGetMaterial( i);

      if ( material == null )
      {
        continue;
      }

      node.Multimesh.Mesh.SurfaceSetMaterial( i, ( Material )material.Duplicate( false ) );
    }    
  }

}
