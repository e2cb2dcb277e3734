using System.Collections.Generic;
using Godot;

namespace Welnevio;

/// <summary>
/// Records when sounds of each AudioFlag last played, so a flag can be kept from playing again
/// within a duration.
/// </summary>
[Tool]
[GlobalClass]
public partial class AudioManager:Node
{
  [Export]
  public AudioManagerData data = new AudioManagerData();

  Dictionary<AudioFlag, float> _lastPlayed = new Dictionary<AudioFlag, float>();

  /// <summary>
  /// True when the flag never played or its last play is at least duration seconds ago.
  /// </summary>
  public bool CanPlay( AudioFlag flag, float duration )
  {
    if ( ! _lastPlayed.ContainsKey( flag ) )
    {
      return true;
    }

    return TimeLine.osTime - _lastPlayed[ flag ] >= duration;
  }

  public void RecordSoundPlaying( AudioFlag flag )
  {
    _lastPlayed[ flag ] = TimeLine.osTime;
  }
}
