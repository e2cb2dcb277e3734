/*
 * Adjusts one color in HSL: it shifts hue, adds saturation, boosts saturation by vibrance, applies
 * contrast and brightness to lightness, then applies a gamma exponent in RGB. When a gradient is
 * set, the result is then blended toward a gradient sample that is picked by lightness.
 */
using Godot;
using System;

namespace Welnevio
{
    [ Tool ]
    [ GlobalClass ]
    public partial class ColorAdjustments : _XX_ColorCorrectionModifier
    {
        [ Export( PropertyHint.Range, "-180,180 suffix:°" ) ] public float hue = 0;
        [ Export( PropertyHint.Range, "-100,100 suffix:%" ) ] public float saturation = 0;
        [ Export( PropertyHint.Range, "-100,100 suffix:%" ) ] public float vibrance = 0;
        [ Export( PropertyHint.Range, "-100,100 suffix:%" ) ] public float contrast = 0;
        [ Export( PropertyHint.Range, "-100,100 suffix:%" ) ] public float brightness = 0;
        [ Export( PropertyHint.Range, "-100,100 suffix:%" ) ] public float gamma = 0;
        [ Export ] public Gradient gradient;
        [ Export( PropertyHint.Range, "0,100 suffix:%" ) ] public float gradientStrength = 50;
        [ Export( PropertyHint.Range, "-1,1" ) ] public float gradientLumaType = 0;
        

        protected override Color _Modify( Color sourceColor )
        {
            var hsl = HSLColor.FromRGBA( sourceColor );
            // The lightness from before any adjustment is kept so the gradient lookup can use it.
            var gradientLuma = hsl.l;
            hsl.h = ( hsl.h + hue ).Repeat( 360 ) ;
            hsl.s = ( hsl.s + saturation / 100F ).Clamp01();
            var vibranceWeight = 1F;

            var saturationWeight = (Math.Abs( MathX.AngleDelta( hsl.h, 0 ) ) / 180 ).Clamp01();
            var animJump = 1F - hsl.l;
            

            // The weight is saturationWeight times darkness (1 - l) plus 0.1, clamped to 0..1;
            // saturationWeight 0.5 and l 0.5 give 0.35, so vibrance 100 lerps saturation 35% of
            // the way to 1.
            vibranceWeight = ( saturationWeight * animJump + 0.1F ) .Clamp01(); 
            hsl.s = Mathf.Lerp( hsl.s, 1, vibrance / 100 * vibranceWeight ).Clamp01();

            // Scales lightness's distance from 0.5 by 2^(contrast/100): contrast 100 turns l 0.75
            // into 1.0; it stays unclamped until brightness is added.
            hsl.l = ( hsl.l - 0.5F ) * Mathf.Pow( 2, contrast / 100 ) + 0.5F;
            hsl.l = ( hsl.l + brightness / 100 ).Clamp01();
            hsl.ClampToLimits();
            
            var result = hsl.ToRGBA();
            // The exponent is 2.2^(gamma/100): gamma 0 gives 1, 100 gives 2.2, and -100 gives
            // 1/2.2.
            result = result.Gamma( Mathf.Pow( 2.2F, gamma / 100F ) );
            
            result = result.Clamp();
            if( gradient != null )
            {
                var rh = HSLColor.FromRGBA( result);
                // gradientLumaType -1 uses the adjusted lightness, 1 uses the original, and 0 uses
                // their midpoint.
                var gradientValue = Mathf.Lerp( rh.l, gradientLuma, gradientLumaType * 0.5F + 0.5F );
                var gc = gradient.Sample( gradientValue );

                var gh = HSLColor.FromRGBA( gc );

                
                var lerpWeight = new Vector4( 1 * gh.s, 0.2F, 0.1F, 1F );
                // Strength 50 with sample alpha 1 gives weights (0.5 × sample saturation, 0.1,
                // 0.05, 0.5).
                lerpWeight *= ( gradientStrength / 100F ) * gc.A;
                
                var hslResult = HSLColor.LerpWithHueInRGB( rh, gh, lerpWeight );
                hslResult.ClampToLimits();
                result = hslResult.ToRGBA();
                result = result.Clamp();
            }
            return result;
        }
    }
}
