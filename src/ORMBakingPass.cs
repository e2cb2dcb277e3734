/*
 * Bakes an ORM texture by putting a channel-copy shader material on each Node3D under the baker's
 * target container, waiting a frame and storing the dilated capture in the ORM output. Replaced
 * materials stay on the nodes, so the base pass marks the target dirty but keeps compositors.
 */
using Godot;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;





namespace Welnevio;

[Tool]
[GlobalClass]
public partial class ORMBakingPass:_XX_BakingPass
{
    public static readonly CachedResource< Shader > shader = new CachedResource<Shader>( "res://addons/welnevio_action_library/Runtime/Shading/Shaders/Baking/ChannelCopy.gdshader");

    protected override void CreateBakingOutputs()
        =>bakingOutputs = new BakingOutput[]{ BakingOutput.ORM() };


    protected override bool KeepsOriginalState()
        =>false;

    protected override bool KeepsCompositors()
        =>true;

    protected override async Task _Bake()
    {
        // Clearing first means a grab that throws leaves no stale texture from an earlier bake.
        Clear( BakingTargetType.ORM );

        SetMaterial();

        await Nodes.RequestNextFrame( multiBaker );
        
        Texture2D texture2D = await GrabDilatedTexture( false, false );

        Set( BakingTargetType.ORM, texture2D ); 
    }

    public void SetMaterial()
    {
        // One replacement per distinct source material, so nodes sharing a material also share one
        // ShaderMaterial for this bake.
        Dictionary< Material, Material > materials = new Dictionary< Material, Material>();

        Nodes.ForEach< Node3D >( multiBaker.X_bakingTargetContainer,
            (n)=>
            {
                SetMaterial( n, materials );
            }
        );
    }

    private void SetChannel( string channel, ShaderMaterial material, Texture2D texture2D, int index )
    {
        material.SetShaderParameter( "channelTexture" + channel, texture2D );
        material.SetShaderParameter( "gamma" + channel, 1.0f ); 

        // A null texture leaves the matrix all zero; otherwise only column index is set, e.g.
        // index 1 (roughness) gives column (0,1,0,1).
        Projection colorMatrix = Projection.Zero;

        if ( texture2D != null )
        {
            colorMatrix[ index ] = new Vector4( index == 0 ? 1 : 0, index == 1 ? 1 : 0, index == 2 ? 1 : 0, 1.0f );
        }

        material.SetShaderParameter( "colorMatrix" + channel, colorMatrix ); 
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

            // AO, roughness and metallic go to channels A, B and C; other material types get the
            // shader with no channel or UV parameters set.
            if ( material is StandardMaterial3D std )
            {
               SetChannel( "A", shaderMaterial, std.AOTexture, 0 );
               SetChannel( "B", shaderMaterial, std.RoughnessTexture, 1 );
               SetChannel( "C", shaderMaterial, std.MetallicTexture, 2 );


                shaderMaterial.SetShaderParameter( "uv1_scale", std.Uv1Scale );
                shaderMaterial.SetShaderParameter( "uv1_offset", std.Uv1Offset );
            }

            materials[ material ] = shaderMaterial;
        }

        Materials.Set( n, materials[ material ], 0 );
    }
}
