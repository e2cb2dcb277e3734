using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class AudioManagerData:Resource
{
  /// <summary>
  /// Length of one audio buffer in seconds; PlaySound stops sliced sounds this much earlier per
  /// cut buffer length.
  /// </summary>
  [Export]
  public float bufferCutDuration = 0.015f;
}
