/*
 * Feeds each non-null modifier, in array order, the previous one's output, then lerps from the
 * input to that result by amount/100, so amount 0 returns the input.
 */
using Godot;
using System;

namespace Welnevio
{
    [ Tool ]
    [ GlobalClass ]
    public partial class ColorCorrectionPreset : Resource
    {
        [ Export ] public _XX_ColorCorrectionModifier[] modifiers = Array.Empty< _XX_ColorCorrectionModifier >();

        [ Export( PropertyHint.Range, "0,100 suffix:%" ) ]
        public float amount = 100F;

        public Color Process( Color color )
        {
            // Holds the input, because the lambda overwrites the captured parameter.
            var c = color;

            modifiers.ForEach
            ( 
                ( m ) => 
                { 
                    if( m == null ) return; color = m.Apply( color ); 
                }
            );

            return ColorX.Lerp( c, color, amount / 100F );
        }
    }
}
