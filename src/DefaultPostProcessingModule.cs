/*
 * Applies a fixed post-processing look to a scene's WorldEnvironment, with each effect group
 * switched by an exported flag. In the Structure pass it may only turn on the main module's
 * world-environment option. In the Process pass it finds the WorldEnvironment under the root and
 * writes the chosen settings into its Environment and Compositor. A group whose flag is false is
 * left as it already was, not turned off.
 */
using Godot;
using System.Threading.Tasks;

namespace Welnevio;

[Tool][GlobalClass]
public partial class DefaultPostProcessingModule:FeatureModule
{
    [Export] public bool ao = true;
    [Export] public bool ssil = true;
    [Export] public bool glow = true;
    [Export] public bool fog = true;
    [Export] public bool adjustments = true;
    [Export] public Environment.ToneMapper toneMapping = Environment.ToneMapper.Filmic;
    [Export] public bool postFX = true;

    public override async Task ProcessPass( PresetContext presetContext )
    {
        if( presetContext.pass == PresetPass.Structure )
        {
            // The flag is only changed when the preset's error handling is Automatic_Fix; in any
            // other mode the main module is left alone.
            if( presetContext.appPreset.errorHandling == AppPreset.PresetErrorHandlingMode.Automatic_Fix )
            {
                presetContext.appPreset.mainModule.worldEnvironment = true;
            }        
        }
        else if ( PresetPass.Process == presetContext.pass )
        {
            var worldEnvironment = Nodes.Get<WorldEnvironment>( presetContext.root );

            SetupPostProcessing( worldEnvironment );
        }
    }


    void SetupPostProcessing( WorldEnvironment worldEnvironment )
    {
        // Settings are written straight into the existing Environment resource, so they change
        // that shared resource and not a copy.
        var environment = worldEnvironment.Environment;


        if( ao )
        {
            environment.SsaoEnabled = true;
            environment.SsaoAOChannelAffect = 1.0f;
            environment.SsaoLightAffect = 1.0f;
            environment.SsaoIntensity = 2.5f;
        }

        if( ssil )
        {
            environment.SsilEnabled = true;
            environment.SsilRadius = 2.5f;
            environment.SsilIntensity = 2.0f;
            environment.SsilNormalRejection = 0.5f;
        }


        if( glow )
        {
            environment.GlowEnabled = true;

            // Sets the seven glow levels, indices 0 to 6. Indices 0 and 1 are fixed, and the rest
            // come from 2^(6-i), giving 4, 8, 16, 8, 4, 2, 1.
            for( int i = 0; i < 7; ++i )
            {
                float value = 0;
                
                switch( i )
                {
                    case 0:
                        value = 4.0f;
                        break;
                    case 1:
                        value = 8.0f;
                        break;
                    default:
                        value = Mathf.Pow( 2.0f, 6 - i );
                        break;
                }

                environment.SetGlowLevel( i, value );
            }


            environment.GlowNormalized = true;
            environment.GlowIntensity = 1.0f;
            environment.GlowBlendMode = Environment.GlowBlendModeEnum.Screen;
        }


        if( fog )
        {
            environment.FogEnabled = true;
            // Each color component is written as 0–255 and divided by 255.0f to get the 0–1 range
            // that Color expects.
            environment.FogLightColor = new Color( 160/255.0f, 169/255.0f, 174/255.0f ); 
            environment.FogSunScatter = 0.5f;
            environment.FogAerialPerspective = 0.5f;
            environment.FogSkyAffect = 0.0f;
            environment.FogDensity = 0.005f;
        }
        

        if( adjustments )
        {
            environment.AdjustmentEnabled = true;
            environment.AdjustmentContrast = 0.9f;
            environment.AdjustmentSaturation = 1.1f;
        }


        // The tone mapper is always written, even though the flagged groups above may be skipped.
        environment.TonemapMode = toneMapping;

        // Reads the mode back after setting it, so exposure and white are only set when Filmic was
        // chosen. Other tone mappers keep their current exposure and white.
        if( Environment.ToneMapper.Filmic == environment.TonemapMode )
        {
            environment.TonemapExposure = 1.5f;
            environment.TonemapWhite = 1.5f;
        }

        if( postFX )
        {
            // Creates a Compositor only if there is none, so an existing one is reused.
            if( worldEnvironment.Compositor == null )
            {
                worldEnvironment.Compositor = new Compositor();
            }

            var compositor =  worldEnvironment.Compositor;

            var vignette = new VignetteEffect();
            vignette.amount = 0.5f;

            // Replaces the whole effect list, so any effects already on the compositor are dropped
            // and only the vignette is left.
            compositor.CompositorEffects = new Godot.Collections.Array<CompositorEffect>()
            {
                vignette
            };
        }
    }



}
