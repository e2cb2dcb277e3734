/*
 * Plays a 3D audio player when the action triggers. An audio manager can refuse the play for a
 * flag, a pool of duplicated players can let sounds overlap, and playback can start at a random
 * whole slice of the stream. In that case a timeline span stops the player after the slice, and
 * each play under a flag is recorded for later checks.
 */
using System;
using Godot;
using System.Collections.Generic;
namespace Welnevio;

[Tool]
[GlobalClass]
[Icon("res://addons/welnevio_action_library/Icons/PlaySound.svg")]
public partial class PlaySound:Action
{
  [Export]
  public AudioStreamPlayer3D player;

  [ExportToolButton("Set Reference Name")]
  public Callable setReferencedNameButton => Callable.From
  
      (( )=>{ 

        if( player == null )
          base.Name = "Play (nothing)";
        else 
        
          base.Name = "Play " + player.Name;
        
        
      }
  );

  [Export]
  public AudioFlag overdrivePreventionFlag;

  [Export]
  public Duration overdrivePreventionDuration;
  
  [ExportGroup("Randomize Playback Position")]

  [Export]
  public bool randomizePlaybackPosition;

  [Export]
  public Duration durationPerSound;
  
  [Export]
  public float cutBufferLengths;

  [Export(PropertyHint.None)]
  public bool generatePools = true;

   List<AudioStreamPlayer3D> players = new List<AudioStreamPlayer3D>();

  /// <summary>
  /// The pool starts with the exported player. It returns the first idle member, or else duplicates
  /// the exported player under its parent, so the pool only grows.
  /// </summary>
  AudioStreamPlayer3D GetFreePlayer()
  {
    if ( players.Count == 0 )
    {
       players.Add( player );
    }

    var p = players.Find( p => ! p.Playing );

    if ( p != null )
      return p;

    var clone = Nodes.CreateChildFromDuplicate( player.GetParent(), player, null ) as AudioStreamPlayer3D;

    players.Add( clone );

    return clone;
  }

  protected override void _OnTrigger()
  {
    var aud = Unique<AudioManager>.Get();


    // The check applies only when the duration, the flag and the manager are all present.
    if ( overdrivePreventionDuration != null && 
          overdrivePreventionFlag != null &&
         aud != null && 
         ! aud.CanPlay( overdrivePreventionFlag, overdrivePreventionDuration.GetDurationInSeconds() ) 
        )
    {
       Nodes.LogInfo( this, "Can't play sound, prevention" );
       return;
    }

    float offset = 0;

    var player = generatePools ? GetFreePlayer() : this.player;


    if ( ! GodotObject.IsInstanceValid( player ) )
    {
      Nodes.LogInfo( this, "Can't play sound, invalid");
      return;
    }

    if ( randomizePlaybackPosition )
    {
       var random = LCG.WithSeed( networkSeed );

       // A 10 s stream with 2 s slices gives 5 whole slices, so the offset is a multiple of 2 s.
       var numLengths = Mathf.FloorToInt
       (
           player.Stream.GetLength() / durationPerSound.GetDurationInSeconds()         
       );

       offset = random.IntegerExclusive( numLengths ) * durationPerSound.GetDurationInSeconds();
    }

    player.Play( offset ); 

    if ( overdrivePreventionFlag != null && aud != null )
    {
      aud.RecordSoundPlaying( overdrivePreventionFlag);
    }

    if ( aud != null && randomizePlaybackPosition )
    {
      // The stop time trims buffer cuts and divides by pitch. A 2 s slice with a 0.05 s buffer
      // cut, 2 lengths and pitch 2 gives (2 - 0.1) / 2 = 0.95 s.
      var stop = (
          durationPerSound.GetDurationInSeconds()

            - aud.data.bufferCutDuration * cutBufferLengths

      ) /  player.PitchScale ;

      var tl = TimeLineManager.Ensure( durationPerSound.timeLine );

      var start = tl.position;

      
      // Only the span's End update acts, stopping the player so the pool sees it as idle again.
      TimeLineManager.ScheduleSpanIn( durationPerSound.timeLine, 0.0f, stop,( span, type ) =>{
        var delta = tl.position - start;

        var phase = span.phase;

        if ( type == TimeLineSpanUpdateType.End )
        {
          player.Stop();
          player.Playing = false;
        }
      });
    }
  }
}
