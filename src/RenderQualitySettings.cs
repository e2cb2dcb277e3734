/*
 * Editor helper that switches a set of rendering project settings between a high and a low quality
 * preset and saves them to the project.
 */
using Godot;

namespace Welnevio;

[Tool][GlobalClass]
public partial class RenderQualitySettings:Node
{
    /// <summary>
    /// Each local picks its value from the flag, and all of them are then written to the project
    /// settings under fixed keys. Some values are shared by more than one key.
    /// </summary>
    public static void SetQuick( bool high )
    {
        var anti_aliasing_enum           = high ? 3 : 0;
        var shadow_soft_shadow_filter_level = high ? 5 : 0;
        var anisotropic_filtering_level = high ? 4 : 0;
        var apply_debanding = high;
        // The low choice here is 3 rather than 0, so low quality does not bottom out decal
        // filtering.
        var decals_quality = high ? 5 : 3;
        var dof_bokeh_quality = high ? 3 : 0;
        var dof_bokeh_shape = high ? 2 : 0;
        var ssao_quality = high ? 4 : 0;
        var ssil_quality = high ? 4 : 0;
        var glow_quality = high ? 1 : 0;
        var sss_quality = high ? 3 : 0;
        
        ProjectSettings.SetSetting( "rendering/anti_aliasing/quality/msaa_3d", anti_aliasing_enum );
        ProjectSettings.SetSetting( "rendering/anti_aliasing/quality/use_debanding", apply_debanding );
        ProjectSettings.SetSetting( "rendering/lights_and_shadows/positional_shadow/soft_shadow_filter_quality", shadow_soft_shadow_filter_level );
        // Positional and directional shadows get the same soft-shadow filter level.
        ProjectSettings.SetSetting( "rendering/lights_and_shadows/directional_shadow/soft_shadow_filter_quality", shadow_soft_shadow_filter_level );
        ProjectSettings.SetSetting( "rendering/textures/default_filters/anisotropic_filtering_level", anisotropic_filtering_level );

        ProjectSettings.SetSetting( "rendering/textures/decals/filter", decals_quality );
        // Light projectors reuse the decal filter value.
        ProjectSettings.SetSetting( "rendering/textures/light_projectors/filter", decals_quality );

        ProjectSettings.SetSetting( "rendering/camera/depth_of_field/depth_of_field_bokeh_quality", dof_bokeh_quality );
        ProjectSettings.SetSetting( "rendering/camera/depth_of_field/depth_of_field_bokeh_shape", dof_bokeh_shape );

        ProjectSettings.SetSetting( "rendering/environment/ssao/quality", ssao_quality );
        ProjectSettings.SetSetting( "rendering/environment/glow/upscale_mode", glow_quality );
        ProjectSettings.SetSetting( "rendering/environment/subsurface_scattering/subsurface_scattering_quality", sss_quality );

        ProjectSettings.SetSetting( "rendering/environment/ssil/quality", ssil_quality );



        // Saves the project settings file; without this call the changes would last only for the
        // running session.
        ProjectSettings.Save();
    }

    /// <summary>
    /// Each property builds a fresh Callable that the editor shows as a button, which runs SetQuick
    /// with the matching flag.
    /// </summary>
    [ExportToolButton("Set High")] public Callable setHighButton => Callable.From( ()=>{ SetQuick( true ); } );
    [ExportToolButton("Set Low")] public Callable setLowButton => Callable.From( ()=>{ SetQuick( false ); } );
}
