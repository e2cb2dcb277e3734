/*
 * Holds one channel setting for each output channel, red through alpha; it has no logic, and any
 * field left unset is null.
 */
using Godot;

namespace Welnevio
{
    [ Tool ]
    [ GlobalClass ]
    public partial class TextureChannelMixerPreset : Resource
    {
        [Export] public TextureChanneMixelChannelSetting red;
        [Export] public TextureChanneMixelChannelSetting green;
        [Export] public TextureChanneMixelChannelSetting blue;
        [Export] public TextureChanneMixelChannelSetting alpha;
    }
}
