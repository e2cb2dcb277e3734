/*
 * Drives a set of timelines from one Godot node and gives static helpers for scheduling timed work
 * on them. On the first ready call it builds one TimeLineRunner per exported timeline. Each frame
 * it measures unscaled real time, sets the engine time scale from the game-time runner's speed,
 * advances every runner by the unscaled delta, and then runs the registered process callbacks. The
 * static Schedule methods resolve a null timeline to the manager's game-time timeline, take IDs
 * from a counter, and hand the work to that timeline's runner. In the editor, events and spans run
 * on async frame waits instead of a runner.
 */
using Godot;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using System.Threading.Tasks;

namespace Welnevio
{
    [Icon("res://addons/welnevio_action_library/Icons/TimeLineManager.svg")]
	[GlobalClass, Tool]
    public partial class TimeLineManager:NetworkNode
    {
        [Export()] public TimeLine[] timeLines = new TimeLine[]{};
		[Export()] public TimeLine gametimeTimeline;
		[Export()] public TimeLine realtimeTimeline;
		[Export()] public bool computeRealtimeWithEngineDelta = false;

        /// <summary>
        /// Filled once by Initialize from timeLines, in the same order, so a timeLines index also
        /// selects the matching runner.
        /// </summary>
        List<TimeLineRunner> _runners = new List<TimeLineRunner>();
        int _idCounter = 0;
        bool _initialized = false;
		
		DateTime lastUpdated = DateTime.Now;
		float _lastUpdate = 0;
		/// <summary>
		/// Smoothed wall-clock frame time, used as the unscaled delta unless engine deltas are
		/// chosen.
		/// </summary>
		float _estimatedDelta = 0;
		float _estimatedDeltaFilter = 0.9f;
		float _unscaledDelta = 0;

		double _lastRealtimePosition = 0;
		double _realtimePosition = 0;
		
		float _lastTimeScale = 1f;

		/// <summary>
		/// Run every frame after all runners have updated; entries are added and removed only
		/// through the queued insert and removal calls below.
		/// </summary>
		QueueList<System.Action> _processCallbacks = new QueueList<System.Action>();

		public override void _Ready()
		{
			Initialize();
		}

		public static TimeLineManager Get()
			=> Unique<TimeLineManager>.Get(null);

		/// <summary>
		/// True only while _Process is running, so callers can tell whether they are inside the
		/// update pass.
		/// </summary>
		public bool inProcess { get => _inProcess; }	
		bool _inProcess = false;
		public bool paused { get => _paused; }			
		bool _paused = false;

		public override void _Process(double delta)
		{
			_inProcess = true;
			_paused = GetTree().Paused;
			UpdateRealTime(delta);

			// Set before the runners advance; outside the editor, game-time speed changes such as
			// slowdowns reach the engine as a time scale.
			if(!Engine.IsEditorHint() && gametimeTimeline != null)
				Engine.TimeScale = GetRunner(gametimeTimeline).modulatedSpeed;
			
			// Runners advance by unscaled time and apply their own speed, so engine time scaling
			// does not affect them twice.
			_runners.ForEach( r => r.UpdateTimeLine( unscaledTimeDelta ) );

			_processCallbacks.IterateAndResolve( t => t() );

			_inProcess = false;
		}

		public void AddProcessCallback( System.Action a )
		{
			_processCallbacks.QueueInsert( a );
		}

		public void RemoveProcessCallback( System.Action a )
		{
			_processCallbacks.QueueRemoval( a );
		}

		public int GetTimeLineIndex(TimeLine timeLine)
		{
			if(timeLines != null)
				return Arrays.IndexOf( timeLines, timeLine );

			return -1;
		}

		public void Modulate( TimeLine timeline, AnimationCurve c, Action<bool> onReady)
		{
			// Looks the runner up by its index in timeLines; a timeline not in that array gives
			// index -1.
			GetRunner(GetTimeLineIndex(timeline)).Modulate( c, onReady );
		}

		void UpdateRealTime(double engineDelta)
		{
			DateTime now = DateTime.Now;
			
			float delta = (float)(now-lastUpdated).TotalSeconds;
			
			lastUpdated = now;

			// Frames of 0.05 s or more, such as hitches, are not fed to the filter, so the
			// previous estimate is kept. Otherwise the estimate moves 90% toward the new sample,
			// for example 0.016 with a 0.020 sample becomes 0.016 + 0.9 * 0.004 = 0.0196.
			if(delta < 0.05f)
			{
				_estimatedDelta += _estimatedDeltaFilter*(delta-_estimatedDelta);
			}

			// Undoes engine scaling: a 0.008 delta at time scale 0.5 gives 0.016. A time scale of
			// 0 falls back to the estimate so it never divides by zero.
			if(computeRealtimeWithEngineDelta)
				_unscaledDelta = (float)( Engine.TimeScale == 0 ? _estimatedDelta : engineDelta/Engine.TimeScale );
			else
				_unscaledDelta = _estimatedDelta;

			_lastRealtimePosition = _realtimePosition;
			_realtimePosition += _unscaledDelta;
		}

		public float unscaledTimeDelta { get => _unscaledDelta; }
		public double realtime { get => _realtimePosition; }

		void Initialize()
		{
			// Runs once, so runners reflect timeLines only as it was at the first ready call.
			if(_initialized)
				return;

			_initialized = true;

			_runners = Lists.Map( timeLines, tl => new TimeLineRunner(tl, this), null );			
		}

		public static TimeLine Ensure(TimeLine timeline)
		{
			if(timeline != null)
				return timeline;

			TimeLineManager m = Get();

			// With no manager, a fresh unmanaged timeline is returned so callers still get a
			// non-null value.
			if(m == null )
				return new TimeLine();
			
			return m.gametimeTimeline;
		}

		public TimeLineRunner GetRunner(TimeLine timeline)
			=> GetRunner( _runners.FindIndex( r => r.timeLine == timeline ) );

		public TimeLineRunner GetRunner(int index )
		{
			// Also covers FindIndex returning -1 for an unknown timeline, which gives null.
			if(index < 0 || index >= _runners.Count )
				return null;
			
			return _runners[index];
		}

		int _CreateID()
		{
			// Increments before returning, so the first ID is 1.
			_idCounter++;
			return _idCounter;
		}

		public static int CreateID()
		{
			return Get()._CreateID();
		}

		public static void RemoveEvent(TimeLine timeline, int id )
		{
			RJLog.Log("Removing tick:", timeline,id);
			timeline = Ensure( timeline );
			timeline.runner.RemoveEvent( id );
		}

		

		public static TimeLineCallback ScheduleCallback(TimeLine timeline, Action<TimeLineCallback> callback)
		{
			timeline = Ensure( timeline );
			TimeLineRunner r = timeline.runner;
			int id = CreateID();

			return r._ScheduleCallback( callback, id );
		}

		static async Task RunLater(float delay, TimeLineEvent te, Action<TimeLineEvent> callback, Node context = null)
		{
			await Nodes.RequestNextFrame(context);
			await Nodes.WaitForAsyncTimer(context, delay);
			callback(te);
		}

		public static TimeLineEvent ScheduleEvent(TimeLine timeline, float position , Action<TimeLineEvent> callback, Node context = null)
		{
			timeline = Ensure( timeline );
			
			// In the editor there is no runner update, so the wait is position minus current
			// position, after one frame, and the returned event is not attached to any runner.
			if(Engine.IsEditorHint() )
			{
				TimeLineEvent te = new TimeLineEvent();
				float p = timeline.position;
				RunLater(position-p,te,callback,context);
				return te;
			}
			
			TimeLineRunner r = timeline.runner;
			int id = CreateID();
			return r._ScheduleEvent(position, id, false, callback );
		}

		public static TimeLineEvent ScheduleEventIn(TimeLine timeline, float offset , Action<TimeLineEvent> callback, Node context = null)
		{
			timeline = Ensure( timeline );
			// Turns a relative offset into an absolute position, for example position 2 plus
			// offset 1.5 schedules at 3.5.
			float p = timeline.position + offset;
			
			return ScheduleEvent( timeline, p, callback, context );
		}

		public static TimeLineEvent ScheduleEventWith( Duration duration , Action<TimeLineEvent> callback, Node context = null)
		=> ScheduleEventIn( duration.timeLine, duration.GetDurationInSeconds(), callback, context );
		

		

		public static TimeLineEvent ScheduleLoopEvent(TimeLine timeline, float duration, float offset, Action<TimeLineEvent> callback)
		{
			timeline = Ensure( timeline );
			TimeLineRunner r = timeline.runner;
			int id = CreateID();
			return r._ScheduleLoopEvent(duration, offset, id, false, callback);	
		}	

		public static TimeLineSpan ScheduleSpan(TimeLine timeline, 
													float start, 
													float end, 
													Action<TimeLineSpan, TimeLineSpanUpdateType> callback, Node context = null
													)
		{
			timeline = Ensure( timeline );
			// Converts absolute bounds to relative ones: position 10 with start 12 and end 15
			// gives delay 2 and duration 3, which ScheduleSpanIn turns back into 12 and 15.
			float delay = start - timeline.position;
			float duration = end - start;

			return ScheduleSpanIn(timeline, delay, duration, callback, context);
		}



		public static TimeLineSpan ScheduleSpanWith(Duration duration, Action<TimeLineSpan, TimeLineSpanUpdateType> callback, Node context = null)
			=> ScheduleSpanIn( duration.timeLine, 0, duration.GetDurationInSeconds(), callback, context );

		static async Task RunSpanInEditor(TimeLineSpan span,float duration, Action<TimeLineSpan, TimeLineSpanUpdateType> callback, Node context = null)
		{
			if(context == null)
				return;
			
			// Waits three frames before starting, then measures time from engine ticks in seconds.
			for(int i=0;i<3;i++)
				await Nodes.RequestNextFrame(context);

			float t = 0;
			bool isFirst = true;
			float startTime = (float)(Time.GetTicksMsec())/1000f;

			span.start = startTime;
			span.end = startTime + duration;
			span.wasInside = true;
			span.timeLine = new TimeLine();

			// Start is sent on the first pass and Update on later ones. A duration of 0 skips the
			// loop, so only End is sent.
			while(t < duration)
			{
				var state = isFirst ? TimeLineSpanUpdateType.Start : TimeLineSpanUpdateType.Update;
				isFirst = false;

				callback(span, state);

				await Nodes.RequestNextFrame(context);
				t = (float)(Time.GetTicksMsec())/1000f - startTime;
			}

			callback( span, TimeLineSpanUpdateType.End );
		}

		public static TimeLineSpan ScheduleSpanIn(TimeLine timeline, float delay, float duration, Action<TimeLineSpan, TimeLineSpanUpdateType> callback, Node context = null)
		{
			timeline = Ensure( timeline );

			if(Engine.IsEditorHint() )
			{
				// Editor spans get a random ID in 0 to 1000000 rather than one from the counter.
				TimeLineSpan ts = new TimeLineSpan(){ id = GodotRandom.Get().IntegerInclusive( 0, 1000000 ) };

				RunSpanInEditor(ts,duration,callback,context);

				return ts;
			}

			TimeLineRunner r = timeline.runner;

			// Returns null when the timeline has no runner, so callers must check for null.
			if(r == null)
				return null;

			float start = timeline.position + delay ;
			float end = start + duration;

			int id = CreateID();

			return r._ScheduleSpan( start, end, id, false, callback);			
		}
		

		
		
    }
}
