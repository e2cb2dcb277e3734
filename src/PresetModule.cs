/*
 * Defines the context handed to modules for each pass, and a base module whose ProcessPass does
 * nothing. Subclasses override it to act on the passes they need.
 */
using Godot;
using System.Threading.Tasks;

namespace Welnevio;

public class PresetContext
{
    public Node                root;
    public AppPreset    appPreset;
    public PresetPass          pass;
} 

[Tool][GlobalClass][Icon("res://addons/welnevio_action_library/Icons/SensorManager.svg")]
public partial class PresetModule:Resource
{
    public virtual async Task ProcessPass( PresetContext context )
    {
       
    }
}
