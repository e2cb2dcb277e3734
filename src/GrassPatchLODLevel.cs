/*
 * Defines a Godot resource, editable in the inspector, that holds one level's grass-patch
 * settings: blade segments, scale and width multipliers, filter, turbulence scale, triangle-end
 * option and edge-length scale.
 */
using Godot;

namespace Welnevio
{
    [Tool]
    [GlobalClass]
    public partial class GrassPatchLODLevel:Resource
    {
        [Export                    ] public int    bladeSegments                  = 3;
        [Export                    ] public float  bladeScaleMultiplier           = 1f;
        [Export                    ] public float  bladeWidthMultiplier           = 1f;

        /// <summary>
        /// The range hint limits the inspector value to 0 through 1; the default is 1.
        /// </summary>
        [Export(PropertyHint.Range, "0,1") ] public float  filter                 = 1;

        
        [Export                    ] public float  turbulenceScale;

        [Export                    ] public Trillean allowTrianglesOnEnd;

        [Export                    ] public float lodEdgeLengthScale              = 1;
    }
}
