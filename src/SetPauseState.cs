/*
 * Sets the scene tree's pause flag when triggered, to pause, resume or flip it, then fires
 * onPausing or onResuming to match the new state.
 */
using Godot;

namespace Welnevio;

[Tool, GlobalClass]
public partial class SetPauseState:Action
{
	public enum Mode{ Pause, Resume, Toggle }

	[Export] public Mode mode;
	[Export] public bool onlyTriggerOnChange = true;

	[Export] public Action onPausing;
	[Export] public Action onResuming;
	
	protected override void _OnTrigger()
	{
		bool tryingToBePaused = GetTree().Paused;

		// Toggle inverts the current flag; otherwise Pause gives true and Resume gives false.
		var newPauseState = mode == Mode.Toggle ? !tryingToBePaused : mode == Mode.Pause;

		Nodes.LogInfo(this, "SetPauseState", tryingToBePaused, ">>", newPauseState);
		

		// With onlyTriggerOnChange set, Pause while already paused returns here, so no follow-up
		// action fires.
		if( tryingToBePaused == newPauseState && onlyTriggerOnChange )
		{
		return;
		}


		Nodes.LogInfo(this, "Setting Pause State", newPauseState);

		GetTree().Paused = newPauseState;

		if ( newPauseState )
		{
          Action.Trigger(onPausing);
		  return;
		}

		Action.Trigger(onResuming);
	}
}
