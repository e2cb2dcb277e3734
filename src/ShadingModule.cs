/*
 * Builds the comma-separated render mode list for a generated Godot shader from the exported
 * material settings. GetVariants acts only in the render mode phase. It appends one token each for
 * the shading, diffuse and specular modes, then one token per enabled flag. It then strips the
 * trailing separator and wraps the text through ToCode and ToVariants.
 */
using Godot;
using System;
using System.Collections.Generic;

namespace Welnevio;

[GlobalClass][Tool]
public partial class ShadingModule:ShaderGenerationModule
{
    [Export]
    public BaseMaterial3D.ShadingModeEnum shadingMode = BaseMaterial3D.ShadingModeEnum.PerPixel;

    [Export]
    public BaseMaterial3D.DiffuseModeEnum diffuseMode;

    [Export]
    public BaseMaterial3D.SpecularModeEnum specularMode;

    [Export]
    public bool disableAmbientLight;

    [Export]
    public bool disableFog;

    [Export]
    public bool disableReceivingShadows;

    [Export]
    public bool shadowToOpacity;

    [Export]
    public bool wireFrameMode;

    public override List<ShaderVariant> GetVariants( ShaderGenerationContext context )
    {
        // In any other phase this module returns null and contributes nothing.
        if ( context.phase != ShaderPhase.RenderMode )
        {
            return null;
        }

        String renderModeCode = "";

        // PerPixel maps to an empty string because it adds no token; an enum value missing from
        // any of these tables would make its lookup throw KeyNotFoundException.
        Dictionary<BaseMaterial3D.ShadingModeEnum,String> shadingModeCode = new Dictionary<BaseMaterial3D.ShadingModeEnum, String>
        {
            { BaseMaterial3D.ShadingModeEnum.Unshaded, "unshaded, " },
            { BaseMaterial3D.ShadingModeEnum.PerPixel, "" },
            { BaseMaterial3D.ShadingModeEnum.PerVertex, "vertex_lighting, " }
        };

        renderModeCode += shadingModeCode[ shadingMode ];


        Dictionary<BaseMaterial3D.DiffuseModeEnum,String> diffuseModeCode = new Dictionary<BaseMaterial3D.DiffuseModeEnum, String>
        {
            { BaseMaterial3D.DiffuseModeEnum.Burley, "diffuse_burley" },
            { BaseMaterial3D.DiffuseModeEnum.Lambert, "diffuse_lambert" },
            { BaseMaterial3D.DiffuseModeEnum.LambertWrap, "diffuse_lambert_wrap" },
            { BaseMaterial3D.DiffuseModeEnum.Toon, "diffuse_toon" }
        };

        // The diffuse and specular tokens are always appended, so the list is never empty and
        // always ends with ", " at this point.
        renderModeCode += diffuseModeCode[ diffuseMode ] + ", ";

        Dictionary<BaseMaterial3D.SpecularModeEnum,String> specularModeCode = new Dictionary<BaseMaterial3D.SpecularModeEnum, String>
        {
            { BaseMaterial3D.SpecularModeEnum.Disabled, "specular_disabled" },
            { BaseMaterial3D.SpecularModeEnum.SchlickGgx, "specular_schlick_ggx" },
            { BaseMaterial3D.SpecularModeEnum.Toon, "specular_toon" }
        };

        renderModeCode += specularModeCode[ specularMode ] + ", ";


        if ( disableAmbientLight )
        {
            renderModeCode += "ambient_light_disabled, ";
        }

        if ( disableFog )
        {
            renderModeCode +=  "fog_disabled, ";
        }

        if ( disableReceivingShadows )
        {
            renderModeCode += "shadows_disabled, ";
        }

        if ( shadowToOpacity )
        {
            renderModeCode += "shadow_to_opacity, ";
        }

        if ( wireFrameMode )
        {
            // Unlike the other flags, wireframe carries no trailing separator.
            renderModeCode += "wireframe";
        }

        // Removes the final comma and any whitespace after it, e.g. "diffuse_burley,
        // specular_toon, fog_disabled, " becomes "diffuse_burley, specular_toon, fog_disabled".
        renderModeCode = RegexUtility.Replace( renderModeCode, @"\,\s*$", "" );

        return ToVariants( ToCode( renderModeCode ) );
    }
}
