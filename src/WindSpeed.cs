/*
 * An abstract resource that wind sources subclass to report a speed in km/h and a normalized
 * texture offset per frame.
 */
using Godot;


namespace Welnevio
{
    [Tool]
    [GlobalClass]
    [ Icon("res://addons/welnevio_action_library/Icons/WindManager.svg") ]
    public abstract partial class WindSpeed: Resource
    {
        public abstract Vector2 GetNormalizedWindSpeedOffset( double delta, float minKMH, float maxKMH);
        public abstract float GetKMH();

        

    }
}
