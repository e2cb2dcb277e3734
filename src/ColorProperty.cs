/*
 * Pairs a color shader parameter name with a color value. It can write that value to a material
 * directly or blended from another color, read it back, and report itself as a Color global shader
 * parameter.
 */
using Godot;
using System.Reflection.Metadata;

namespace Welnevio
{
    [GlobalClass]
    [Tool]
    public partial class ColorProperty:ShaderProperty
    {
        [Export]public ColorPropertyName propertyName;
        [Export]public Color color;


        public override ShaderPropertyName GetPropertyName()
        {
            return propertyName;
        }

        public override Variant GetValue()
        {
            return color;
        }

        public override RenderingServer.GlobalShaderParameterType GetParameterType()
        {
            return RenderingServer.GlobalShaderParameterType.Color;
        }

        public override void Apply( Material material )
        {
            propertyName.Set( material, color );
        }

        /// <summary>
        /// Overwrites the stored color with the material's current value, so a later Apply writes
        /// back what was read.
        /// </summary>
        public void ReadFrom( Material material )
        {
            color = propertyName.Get( material );
        }

        /// <summary>
        /// A lerpState of 0 writes from unchanged and 1 writes the stored color; from black, color
        /// white and 0.25 gives gray at 0.25 per channel. The stored field itself is not changed.
        /// </summary>
        public void ApplyLerped( Material material, Color from, float lerpState )
        {
            var fromColor = from.Lerp( color, lerpState );
            
            propertyName.Set( material, fromColor );
        }

        public static ColorProperty Create( string name, Color color )
        {
            return new ColorProperty{ propertyName = ColorPropertyName.Create( name ), color = color };
        }
    }
}
