/*
 * Builds an HDR color: every channel scales by colorMultiply, then RGB by rgbMultiply and alpha by
 * alphaMultiply.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class HDRColor: Resource
{
    [Export]
    public Color color;

    [Export]
    public float colorMultiply = 1.0f;

    [Export]
    public float rgbMultiply = 1.0f;

    [Export]
    public float alphaMultiply = 1.0f;

    public Color GetHDRColor()
    {
        var c = ColorX.ToVector4( color ) * colorMultiply;

        // Red 0.5 with colorMultiply 2 and rgbMultiply 3 ends at 3.
        c.X *= rgbMultiply;
        c.Y *= rgbMultiply;
        c.Z *= rgbMultiply;

        c.W *= alphaMultiply;
            
        return ColorX.FromVector4( c );
    }
    
}
