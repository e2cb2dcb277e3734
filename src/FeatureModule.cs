using Godot;

namespace Welnevio;

[Tool][GlobalClass]
public abstract partial class FeatureModule:PresetModule
{
    
}
