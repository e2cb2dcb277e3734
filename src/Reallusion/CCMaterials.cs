/*
 * Pushes tuning values onto groups of materials. While applyProperties is set, every frame hands
 * the three hair values to each hair material and the two skin noise values to each skin material,
 * hair first. Because the class is a Godot tool script, this also runs inside the editor, so edits
 * show up live. Clear drops the root and both material lists.
 */
using System;
using Godot;

namespace Welnevio.Reallusion
{    
    
    [Tool]
    [GlobalClass]
    public partial class CCMaterials:Node
    {        
        [ExportGroup( "Hair" )]
        [Export] public Material[] hairMaterials = Array.Empty<Material>();
        [Export] public FloatProperty hairSpecular       = FloatProperty.Create( "specular"      , 0 );
        [Export] public FloatProperty hairMetallic       = FloatProperty.Create( "metallic"      , 0 );
        [Export] public FloatProperty hairRoughness      = FloatProperty.Create( "roughness"     , 0 );

        [ExportGroup( "Skin" )]
        [Export] public Material[] skinMaterials = Array.Empty<Material>();
        [Export] public FloatProperty skinAlbedoNoise       = FloatProperty.Create( "albedoNoise"       , 0.0f );
        [Export] public FloatProperty skinAlbedoNoiseOffset = FloatProperty.Create( "albedoNoiseOffset" , 0.0f );

        [Export] public Node3D root;
        [Export] public bool applyProperties;
        
        void ApplyHairProperties()
        {
            Apply( hairMaterials , hairSpecular );
            Apply( hairMaterials , hairMetallic );
            Apply( hairMaterials , hairRoughness );
        }

        void ApplySkinProperties()
        {
            Apply( skinMaterials, skinAlbedoNoise );
            Apply( skinMaterials, skinAlbedoNoiseOffset );
        }        

        public void Clear()
        {
            root = null;
            // Empty arrays instead of null keep Apply's Length loop from throwing on the next
            // frame.
            hairMaterials = Array.Empty<Material>();
            skinMaterials = Array.Empty<Material>();            
        }

        public override void _Process( double delta )
        {
            // With the flag off, nothing is written, and the materials keep whatever values they
            // last received.
            if(!applyProperties)
            {
                return;
            }

            ApplyHairProperties();
            ApplySkinProperties();
        }

        void Apply( Material[] materials , ShaderProperty sp )
        {
            for( int i=0; i<materials.Length; i++ )
            {
                sp.Apply( materials[ i ] );
            }
        }
    }
}
