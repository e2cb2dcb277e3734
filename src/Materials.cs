using Godot;
using System.Collections.Generic;

namespace Welnevio
{
  public static class Materials
  {
    /// <summary>
    /// The material the surface is drawn with, or null when it has none, is no T, or the node is no
    /// mesh node.
    /// </summary>
    public static T Get<T>( Node3D node, int surfaceIndex = 0 ) where T:Material
    {
      var container = MaterialSurfaceContainer.From( node, surfaceIndex );

      if ( container == null )
      {
        return null;
      }

      return container.GetActiveMaterial<Material>() as T;
    }

    /// <summary>
    /// Replaces the material the surface is drawn with. A surface without one gets it as its
    /// surface override, or on the mesh surface of a MultiMeshInstance3D, which has no overrides.
    /// </summary>
    public static void Set( Node3D node, Material material, int surfaceIndex = 0 )
    {
      var container = MaterialSurfaceContainer.From( node, surfaceIndex );

      if ( container == null )
      {
        return;
      }

      var slot = container.GetActiveMaterialSlot();

      if ( MaterialSlot.None == slot )
      {
        slot = node is MultiMeshInstance3D ? MaterialSlot.MeshSurface : MaterialSlot.MeshSurfaceOverride;
      }

      container.SetMaterialInSlot( slot, material );
    }

    /// <summary>
    /// Puts the material into the node's overlay slot, which draws over every surface. With
    /// forAllSurfaces it is set through each surface of the mesh, otherwise through the first.
    /// </summary>
    public static void AddOverlay( Node3D node, Material material, bool forAllSurfaces = false )
    {
      var container = MaterialSurfaceContainer.From( node, forAllSurfaces ? -1 : 0 );

      if ( container == null )
      {
        return;
      }

      if ( ! forAllSurfaces )
      {
        container.SetMaterialInSlot( MaterialSlot.Overlay, material );
        return;
      }

      container.ForAllSurfaces( s => s.SetMaterialInSlot( MaterialSlot.Overlay, material ) );
    }

    /// <summary>
    /// Clears the overlay slot only while it still holds this material, so an overlay set later by
    /// someone else stays.
    /// </summary>
    public static void RemoveOverlay( Node3D node, Material material, bool forAllSurfaces = false )
    {
      var container = MaterialSurfaceContainer.From( node, forAllSurfaces ? -1 : 0 );

      if ( container == null )
      {
        return;
      }

      var surfaces = forAllSurfaces ? container.GetOwnedSurfaceContainers() : new List<MaterialSurfaceContainer>{ container };

      surfaces.ForEach( s =>
      {
        if ( s.GetMaterialInSlot<Material>( MaterialSlot.Overlay ) == material )
        {
          s.RemoveMaterialInSlot( MaterialSlot.Overlay );
        }
      });
    }

    /// <summary>
    /// Shader materials match when they use the same shader, other materials when they are of the
    /// same class.
    /// </summary>
    public static bool HaveSameShaderType( Material a, Material b )
    {
      if ( a is ShaderMaterial sa && b is ShaderMaterial sb )
      {
        return sa.Shader == sb.Shader;
      }

      return a.GetType() == b.GetType();
    }

    /// <summary>
    /// The material followed by every material of its next-pass chain.
    /// </summary>
    public static List<Material> ResolveNextPasses( Material material )
    {
      var list = new List<Material>();

      while ( material != null )
      {
        list.Add( material );
        material = material.NextPass;
      }

      return list;
    }
  }
}
