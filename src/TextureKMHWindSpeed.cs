/*
 * A wind speed resource with a fixed km/h value, turned into a per-frame offset in texture space.
 */
using Godot;


namespace Welnevio
{
    [Tool]
    [GlobalClass]
    [ Icon("res://addons/welnevio_action_library/Icons/WindManager.svg") ]
    public partial class TextureKMHWindSpeed: WindSpeed
    {

        [Export]
        public float km_hour = 10;

        [Export]
        public Vector2 textureSizeInMeters = new Vector2( 2048, 2048 );

        
        public override float GetKMH()
        {
            return km_hour;
        }

        public override Vector2 GetNormalizedWindSpeedOffset( double delta, float minKMH, float maxKMH )
        {
            float range = Mathf.Clamp( km_hour, minKMH, maxKMH );

            // Example: 10 km/h is 10/3600 km/s. Over 0.016 s that gives about 0.044 m, or about
            // 0.0000217 of a 2048 m texture on each axis.
            float v = range / 60f / 60f;
            float offset = (float) (delta * v) * 1000 ;

            return Vector2.One * offset / textureSizeInMeters;
        }

    }
}
