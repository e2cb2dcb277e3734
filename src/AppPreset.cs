/*
 * Builds an app scene tree from the editor: the Create button starts an asynchronous build that
 * either creates a new App root under this node's parent or uses the exported one. It then runs
 * five preset passes in fixed order, and within each pass the main module runs before each
 * non-null feature module. All modules share one PresetContext whose pass field is moved forward
 * each round. After the passes it may apply render quality settings and delete itself.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass][Icon("res://addons/welnevio_action_library/Icons/App.svg")]
public partial class AppPreset:Node
{

    public enum RenderQualitySettingsMode
    {
        Keep,
        High,
        Low
    }

    public enum RootMode
    {
        Create_Root,
        Use_Existing_Root
    }

    public enum PresetErrorHandlingMode
    {
        Automatic_Fix,
        Ignore
    }

    [Export] public MainModule mainModule;
    [Export] public FeatureModule[] features = System.Array.Empty< FeatureModule >();


    [ExportGroup("Options")]

    [Export] public RenderQualitySettingsMode renderQualitySettings = RenderQualitySettingsMode.High;
    [Export] public RootMode rootMode = RootMode.Create_Root;
    
    [Export] public App existingRoot;
    [Export] public bool removeSelf = false;

    [Export] public PresetErrorHandlingMode errorHandling = PresetErrorHandlingMode.Automatic_Fix;

    [ExportToolButton( "Create" )]
    public Callable createButton => Callable.From
    (
        () =>
        {
            // The task is discarded, so the button handler returns at once while awaited passes
            // may still be running.
            _ = Create();
        }
    );

    private async Task Create()
    {   
        // With Use_Existing_Root the exported existingRoot is passed on unchanged, even when it is
        // null.
        var root = existingRoot;

        if ( rootMode == RootMode.Create_Root )
        {
            root = Nodes.CreateChild< App >( GetParent(), "App" );
        }

        var context = new PresetContext()
        {
            root = root,
            appPreset = this
        };

        // Every module sees every pass before the next one begins, so nodes added in an earlier
        // pass such as Structure already exist when a later pass such as Process runs.
        var passes = new List< PresetPass >(){ PresetPass.Prefly, PresetPass.Prepare, PresetPass.Structure, PresetPass.Process, PresetPass.Post };

        foreach( PresetPass pass in passes)
        {
            context.pass = pass;

            if ( mainModule != null )
            {
               await mainModule.ProcessPass( context );
            }

            if ( features != null )
            {
                foreach( FeatureModule f in features )
                {
                    if ( f != null )
                    { 
                        await f.ProcessPass( context );
                    }
                }
            }
        }

        if ( renderQualitySettings != RenderQualitySettingsMode.Keep )
        {
            // Keep skips this call; High passes true and Low passes false.
            RenderQualitySettings.SetQuick( RenderQualitySettingsMode.High == renderQualitySettings );
        }

        if ( removeSelf )
        {
            // Runs last so every pass has finished with this node before it is removed.
            Nodes.SelfDestroy( this, true );
        }
    }
    
}
