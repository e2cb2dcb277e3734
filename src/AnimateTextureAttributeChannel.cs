/*
 * Animates one channel of a TextureAttributes target over a timeline span: each update samples
 * animationCurve at the span phase and writes it through SetChannel. On trigger the target falls
 * back to the Unique instance, any running run is cancelled, and the new run's action ID is
 * captured for the scheduled callback.
 */
using System.Runtime.CompilerServices;
using Godot;
using Godot.Collections;

using Welnevio;


namespace Welnevio;

[Tool,GlobalClass]
public partial class AnimateTextureAttributeChannel:SequenceAction, Animator
{
	[Export]
	public TextureAttributes textureAttributes;
	[Export]
	public int index;
	[Export]
	public Curve animationCurve;
	[Export]
	public Duration duration;
	[Export] 
	public TextureAttributes.Channel channel;
	[Export] 
	public TextureAttributes.OperatorType operatorType;
	[Export]
	public bool interruptCurrent=true;

	private bool _running=false;

	public void OnAnimatorStart(){}
	public void OnAnimatorEnd(){}
	public void OnAnimatorCancel(){}

	/// <summary>
	/// With interruptCurrent off, a trigger while a run is active is ignored.
	/// </summary>
	protected override void _OnTrigger()
	{
		if( !interruptCurrent && _running )
		{
			return;
		}

		var ta= textureAttributes??Unique<TextureAttributes>.Get();

		if( ta==null )
		{
			Nodes.LogInfo( this, "No attributes found...");
			return;
		}

		// A retrigger cancels the running run, which then stops writing.
		if( _running )
		{
			DispatchCancelled( GetLastSequenceActionID() );
		}

		var actionID= DispatchStart();

		_running=true;

		var tl= TimeLineManager.Ensure( duration.timeLine );

		// The channel name as a string is the key for StartAnimation, IsAnimating and EndAnimation
		// alike.
		AnimationManager.StartAnimation( this, ta, channel+"" );    

		TimeLineManager.ScheduleSpanIn( tl, 0, duration.GetDurationInSeconds(), (span,type)=>
		{
			// A cancelled run (-1) or one a later trigger interrupted does nothing on later updates.
			if( actionID != GetLastSequenceActionID() )
			{
				return;
			}

			// A freed target cancels the run and clears _running.
			if( !IsInstanceValid( ta ) )
			{
				DispatchCancelled( actionID );
				actionID = -1;
				_running=false;
				return;
			}

			var a= animationCurve.Sample( span.phase );            

			// Writes happen only while AnimationManager reports this animator animating that
			// target channel.
			if( AnimationManager.IsAnimating( this, ta, channel+"" ) )
			{
				ta.SetChannel( index, a, channel, operatorType );                
			}

			// On the End update, clearing _running lets the next trigger start without a cancel.
			if( type == TimeLineSpanUpdateType.End )
			{
				AnimationManager.EndAnimation( this, ta, channel+"" );
				
				DispatchEnd( actionID );
				_running=false;
			}
		}, this );
	}
}
