/*
 * A resource holding the manager's settings: rendering priorities, stencil layers, and global
 * shader properties in blocks plus a loose list. Blocks and loose list are read as one flat
 * sequence, blocks first in order, and the count and index accessors must agree on it.
 */
using Godot;
using Godot.Collections;

using Welnevio;
namespace Welnevio;

[Tool]
[GlobalClass]
public partial class RenderingManagerData:Resource
{
    [Export]
    public RenderingPriority[] renderingPriorities = new RenderingPriority[0];

    [Export]
    public StencilLayer[] stencilLayers = new StencilLayer[0];

    [Export]
    public ShaderPropertyBlock[] globalShaderPropertyBlocks =  new ShaderPropertyBlock[0];

    [Export]
    public ShaderProperty[] globalShaderProperties = new ShaderProperty[0];

    public ShaderProperty GetGlobalPropertyByName ( ShaderPropertyName name )
    {
        var count = numGlobalShaderProperties;

        for ( var i = 0; i < count; i++)
        {
            var p = GetGlobalShaderPropertyAt(i);

            // Compares ShaderPropertyName values with ==, not their propertyName strings as the
            // manager's lookup does.
            if ( p != null && p.GetPropertyName() == name ) return p;
        }

        return null;
    }

    public int numGlobalShaderProperties
    {
        get
        {
            var num = 0;
            Arrays.ForEach
            (
                globalShaderPropertyBlocks,
                b =>
                {
                    // Null blocks add nothing, matching how the index lookup skips them.
                    if ( b == null ) return;
                    num += b.shaderProperties.Length;
                }
            );

            num += globalShaderProperties.Length;

            return num;
        }
    }

    public ShaderProperty GetGlobalShaderPropertyAt( int index )
    {
        var id = 0;

        for (int i = 0; i < globalShaderPropertyBlocks.Length; i++) 
        {
            if ( globalShaderPropertyBlocks[i] != null )
            {
                var blockNum = globalShaderPropertyBlocks[i].shaderProperties.Length;

                // For example, with blocks of 2 and 3 and a loose list of 4, index 4 is item 2 of
                // the second block, and index 6 passes both blocks (id becomes 5) and gives loose
                // item 1.
                if ( id <= index && index < id + blockNum )
                {
                    return globalShaderPropertyBlocks[i].shaderProperties[ index - id ];
                }

                id += blockNum;
            }
        }

        // An index beyond the total count makes this array access throw.
        return globalShaderProperties[ index - id ];
    }

}
