/*
 * Groups several feature modules into one. Each pass is forwarded to the entries in array order,
 * and each is awaited before the next one starts.
 */
using Godot;
using System.Threading.Tasks;

namespace Welnevio;

[Tool][GlobalClass]
public partial class FeatureModuleList:FeatureModule
{
    [Export]
    public FeatureModule[] features = System.Array.Empty<FeatureModule>();

    public override async Task ProcessPass( PresetContext context )
    {
        // A null array or null entries are skipped, not treated as errors.
        if( features == null )
        {
            return;
        }

        foreach( var feature in features )
        {
            if( feature == null )
            {
                continue;
            }

            await feature.ProcessPass( context );
        }
    }


}
