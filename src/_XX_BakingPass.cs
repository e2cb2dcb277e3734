/*
 * Base resource for bake passes: a subclass declares its outputs, fills them in _Bake, and says
 * through two flags whether the baker's target and compositors must be flagged dirty afterwards.
 * Bake runs that sequence; the static Get overloads search a list of passes for a baked texture by
 * target type and optional custom name. textureBaker must be assigned before Bake,
 * GrabDilatedTexture or multiBaker are used.
 */
using Godot;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;




namespace Welnevio;

[Tool]
[GlobalClass]
public partial class _XX_BakingPass:Resource
{
    public _XX_MultiTextureBaker textureBaker;

    [Export] public bool isEnabled = true;

    [Export] public BakingOutput[] bakingOutputs = System.Array.Empty< BakingOutput >();

    /// <summary>
    /// Calls the subclass override, so bakingOutputs already holds the pass's outputs on
    /// construction.
    /// </summary>
    public _XX_BakingPass()
    {
        CreateBakingOutputs();
    }

    protected virtual bool KeepsOriginalState()
        =>false;

    protected virtual bool KeepsCompositors()
        =>false;

    protected virtual void CreateBakingOutputs()
    {   
    }

    protected virtual async Task _Bake()
    {

    }

    public async Task Bake()
    {
        // Rebuilds outputs if the array was emptied or set to null, so the Set calls in _Bake have
        // something to write to.
        if ( bakingOutputs == null || bakingOutputs.Length == 0 )
        {
            CreateBakingOutputs();
        }

        await _Bake();

        // Passes that leave altered materials or state behind return false here and flag the
        // multiBaker's target dirty.
        if ( !KeepsOriginalState() )
        {
            textureBaker.multiBaker.SetTargetDirty();
        }

        if ( !KeepsCompositors () )
        {
            textureBaker.multiBaker.SetCompositorsDirty();
        }
    }

    public async Task< Texture2D > GrabDilatedTexture( bool srgb, bool alpha, bool mipmaps = true )
        => await textureBaker.multiBaker.GrabDilatedTexture( srgb, alpha, mipmaps );

    public MultiBaker multiBaker =>textureBaker.multiBaker;

    public static Texture2D Get( List< _XX_BakingPass > passes, params BakingTargetType[] bakingTargetType )
    {
        // Types are tried in order and the first non-null texture wins; e.g. (ORM, UV) returns the
        // UV bake only when no ORM texture is found.
        for ( int i = 0; i < bakingTargetType.Length; i++ )
        {
            if ( Get( passes, bakingTargetType[ i ]) is Texture2D texture2D )
            {
                return texture2D;
            }   
        }

        return null;
    }

    /// <summary>
    /// Uses the custom-name overload, so with a null name only outputs matching type and null name
    /// are cleared.
    /// </summary>
    protected void Clear( BakingTargetType type, string customType = null )
        =>Set( type, customType, null  );
   

    protected void Set( BakingTargetType type, Texture2D texture2D  )
    {
        // Matches by type only; a pass without such an output ignores the call.
        var output = Array.Find( bakingOutputs, (b)=>b.IsType( type ) );

        if ( output == null )
        {
            return;
        }

        output.bakedTexture = texture2D;
    }

    protected void Set( BakingTargetType type, string customType, Texture2D texture2D )
    {
        var output = Array.Find( bakingOutputs, (b)=>b.IsType( type, customType ) );

        if ( output == null )
        {
            return;
        }

        output.bakedTexture = texture2D;
    }
   
    public static Texture2D Get( List< _XX_BakingPass > passes, string customType = null )
        => Get( passes, BakingTargetType.Custom, customType );
    
    public static Texture2D Get( List< _XX_BakingPass > passes, BakingTargetType bakingTargetType, string customType = null   )
    {
        // Only the first pass holding a matching output is consulted; if its texture is still
        // null, null is returned even when a later pass matches.
        var pass = passes.Find( (p)=>p.ContainsBakingOutput( bakingTargetType, customType ) );

        if ( pass == null )
        {
            return null;
        }

        var output = Array.Find( pass.bakingOutputs, (p)=>p.IsType( bakingTargetType, customType ) );

        if ( output == null )
        {
            return null;
        }

        return output.bakedTexture;
    }

    public bool ContainsBakingOutput( BakingTargetType bakingTargetType, string customType = null )
    {
        for ( int i = 0; i < bakingOutputs.Length; i++ )
        {
            // Custom outputs must also match the custom name; other outputs of the type are
            // still checked.
            if ( bakingOutputs[ i ].IsType( bakingTargetType, customType ) )
            {
                return true;
            }
        }

        return false;
    }
}
