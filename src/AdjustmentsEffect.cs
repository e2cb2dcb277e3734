using Godot;

namespace Welnevio;

[Tool, GlobalClass]
public partial class AdjustmentsEffect:PostProcessVolumeEffect
{

}
