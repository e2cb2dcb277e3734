/*
 * Bakes a UV texture: each Node3D under the baker's target container gets a UVBaker shader
 * material, then after a frame the dilated capture is stored in the UV output. Replaced materials
 * stay on the nodes, so the base pass marks the target dirty but keeps compositors.
 */
using Godot;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;





namespace Welnevio;

[Tool]
[GlobalClass]
public partial class UVBakingPass:_XX_BakingPass
{
    public static readonly CachedResource< Shader > shader = new CachedResource<Shader>( "res://addons/welnevio_action_library/Runtime/Shading/Shaders/Baking/UVBaker.gdshader");

    protected override void CreateBakingOutputs()
        =>bakingOutputs = new BakingOutput[]{ BakingOutput.UV() };


    protected override bool KeepsOriginalState()
        =>false;

    protected override bool KeepsCompositors()
        =>true;

    protected override async Task _Bake()
    {
        Clear( BakingTargetType.UV  ); 
        SetMaterial();

        await Nodes.RequestNextFrame( multiBaker );
        
        // Both flags false request a non-sRGB capture without alpha; mipmaps take the default
        // true.
        Texture2D texture2D = await GrabDilatedTexture( false, false );

        Set( BakingTargetType.UV, texture2D ); 
    }

    public void SetMaterial()
    {
        // Caches one replacement per distinct source material for this call, so nodes sharing a
        // material share one ShaderMaterial.
        Dictionary< Material, Material > materials = new Dictionary< Material, Material>();

        Nodes.ForEach< Node3D >( multiBaker.X_bakingTargetContainer,
            (n)=>
            {
                SetMaterial( n, materials );
            }
        );
    }

    private void SetMaterial( Node3D n, Dictionary< Material, Material > materials )
    {
        var material = Materials.Get< Material >( n, 0 );

        if ( material == null ) 
        {
            return;
        }

        if ( !materials.ContainsKey( material ) )
        {
            ShaderMaterial shaderMaterial = new ShaderMaterial();
            shaderMaterial.Shader = shader.Get();

            // Only StandardMaterial3D sources pass their UV1 scale and offset; other materials get
            // no UV parameters set.
            if ( material is StandardMaterial3D std )
            {
                shaderMaterial.SetShaderParameter( "uv1_scale", std.Uv1Scale );
                shaderMaterial.SetShaderParameter( "uv1_offset", std.Uv1Offset );
            }

            materials[ material ] = shaderMaterial;
        }

        Materials.Set( n, materials[ material ], 0 );
    }
}
