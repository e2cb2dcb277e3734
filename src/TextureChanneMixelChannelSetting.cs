/*
 * Produces one output channel value: a fixed value when unassigned, otherwise a chosen source
 * channel that may be converted to linear, reshaped by a curve and converted to sRGB.
 */
using Godot;

namespace Welnevio
{
    [ Tool ]
    [ GlobalClass ]
    public partial class TextureChanneMixelChannelSetting : Resource
    {
        [ Export ] public bool isAssigned = true;
        [ Export ] public float notAssignedValue;
        [ Export ] public bool output_sRGB = true;
        [ Export ] public ColorSource source_channel;
        [ Export ] public bool source_sRGB = true;
        [ Export ] public Curve source_modifier;

        public enum ColorSource{ Red, Green, Blue, Alpha }

        private float GetChannel( Color color, ColorSource colorSource )
        {
            if( colorSource == ColorSource.Red ) { return color.R; }
            if( ColorSource.Green == colorSource ) { return color.G; }
            if( ColorSource.Blue == colorSource ) { return color.B; }
            if( ColorSource.Alpha == colorSource ) { return color.A; }

            // Reached only for values outside the four enum members.
            return 0;
        }

        public float GetValue( Color sourceColor )
        {
            if( ! isAssigned )
            {
                return notAssignedValue;
            }

            var value = GetChannel( sourceColor, source_channel );

            // With no curve and matching spaces, the raw channel is returned and the conversion to
            // linear and back is skipped.
            if( source_modifier == null && source_sRGB == output_sRGB )
            {
                return value;
            }

            if( source_sRGB )
            {
                // With an sRGB source, linear output and no curve, only this step runs and yields
                // the linear value.
                value = value.SRGBtoLinear();
            }

            if( source_modifier != null )
            {
                value = source_modifier.Sample( value );
            }

            if( output_sRGB )
            {
                value = value.LinearToSRGB();
            }

            return value;
        }
    }
}
