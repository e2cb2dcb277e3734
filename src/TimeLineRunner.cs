/*
 * Advances a playhead for one TimeLine each frame and fires the scheduled events, spans and
 * callbacks that the playhead passes. UpdateTimeLine is the per-frame entry point. It returns
 * early when not playing or when paused without executesInPause, scales the delta by an optional
 * modulation curve and moves position. When speed is not negative it then runs events, spans and
 * callbacks in that order. Scheduled callbacks and event removals by id are queued and applied at
 * the start of their processing step. The rest of the file holds array helpers, frame-budget
 * timing helpers, boolean operator evaluation and two Resource value wrappers.
 */
using System.Collections.Generic;
using Godot;
using System;
using System.Threading.Tasks;

namespace Welnevio
{
	public class TimeLineRunner
	{
		/// <summary>
		/// Fixed and looping events; a non-persistent one is dropped on the first frame it is out
		/// of range after having fired.
		/// </summary>
		private List<TimeLineEvent> events = new List<TimeLineEvent>();
		private List<TimeLineSpan> spans = new List<TimeLineSpan>();
		/// <summary>
		/// Holds only callbacks merged from _callbackAdditions; scheduling never writes here
		/// directly.
		/// </summary>
		private List<TimeLineCallback> callbacks = new List<TimeLineCallback>();

		/// <summary>
		///		1 = realtime
		/// </summary>
		public float deltaScale = 1.0f;

		/// <summary>
		///		1 = normal speed, 0 = stop
		/// </summary>
		public float speed = 1.0f;
		
		/// <summary>
		/// Last sampled curve value, reset to 1 when no curve is active; feeds modulatedSpeed.
		/// </summary>
		private float _lastModulation = 1.0f;
		private float _currentDelta = 1.0f;

		/// <summary>
		/// Example: speed 2, modulation 0.5, deltaScale 1 gives 1.
		/// </summary>
		public float modulatedSpeed => (float)(speed * _lastModulation * deltaScale);
		public float currentDelta => _currentDelta;

		public TimeLine timeLine;
		public TimeLineManager manager;
		/// <summary>
		/// lastPosition and position bound the playhead range tested during the current frame.
		/// </summary>
		public float lastPosition;
		public float position;
		public bool playing;

		/// <summary>
		/// Staging list: List.ForEach throws if the list changes while it runs, so callbacks
		/// scheduled from inside a callback wait here until the next merge.
		/// </summary>
		List<TimeLineCallback> _callbackAdditions = new List<TimeLineCallback>();
        /// <summary>
        /// Event ids queued by RemoveEvent, applied at the next ProcessEvents.
        /// </summary>
        private List<int> requestedRemovalIDs = new();

		/// <summary>
		/// Initial speed and playing state come from the TimeLine's startSpeed and autoStart.
		/// </summary>
		public TimeLineRunner( TimeLine timeLine, TimeLineManager manager)
		{
			this.timeLine = timeLine;
			this.manager= manager;
			this.speed = timeLine.startSpeed;

			playing = timeLine.autoStart;
		}

		/// <summary>
		/// Modulator state; a null curve means no modulation is active.
		/// </summary>
		AnimationCurve modulatorCurve = null;
		float modulatorTime = 0.0f;
		Vector3 modulatorRandomization = Vector3.Zero;
		Action<bool> modulatorOnReady = null;

		/// <summary>
		/// Replaces any active modulation; the replaced one's onReady gets false. The randomization
		/// vector from curve.Randomize is kept for both sampling and the end time.
		/// </summary>
		public void Modulate( AnimationCurve curve, Action<bool> onReady )
		{
			if( modulatorOnReady != null )
			{
				modulatorOnReady( false );
			}

			modulatorCurve = curve;
			modulatorTime = 0.0f;
			modulatorRandomization = curve.Randomize();
			modulatorOnReady = onReady;
		}


		public void UpdateTimeLine( float realtimeDelta )
		{
			if( !playing || ( manager.paused && !timeLine.executesInPause ) )
			{
				return;
			}

			float modulation = 1;

			if( modulatorCurve != null )
			{
				// Sampled before modulatorTime advances, so the first frame uses time 0 and the
				// final sample still scales this frame's delta.
				modulation = modulatorCurve.Sample( modulatorTime, modulatorRandomization );
				_lastModulation = modulation;

				modulatorTime += realtimeDelta;

				if( modulatorTime >= modulatorCurve.GetRandomizedEndTime( modulatorRandomization ) )
				{
					// State is cleared before cb runs, so cb may call Modulate to chain a new
					// curve without it being erased or receiving false.
					Action<bool> cb = modulatorOnReady;

					modulatorOnReady = null;
					modulatorCurve = null;
					modulatorTime = 0.0f;
					modulatorRandomization = Vector3.Zero;

					if( cb != null )
					{
						cb( true );
					}
				}
			}
			else
			{
				_lastModulation = 1;
			}

			// Example: realtimeDelta 0.016, deltaScale 1, speed 2, modulation 0.5 gives 0.016.
			_currentDelta = realtimeDelta * deltaScale * speed * modulation;

			lastPosition = position;
			position += _currentDelta;

			// With negative speed the position still moves, but no events, spans or callbacks are
			// processed.
			if( speed >= 0 )
			{
				ProcessForward();
				return;
			}
		}

		/// <summary>
		/// Events and spans run before callbacks, so a callback scheduled from an event or span
		/// callback gets its first run in the same frame.
		/// </summary>
		private void ProcessForward()
		{
			ProcessEvents();
			ProcessSpans();
			ProcessCallbacks();
		}

		private void ProcessCallbacks()
		{
			if( _callbackAdditions.Count > 0 )
			{
				callbacks.AddRange( _callbackAdditions );
				_callbackAdditions.Clear();
			}

			// Every registered callback runs each forward frame until it is flagged done.
			callbacks.RemoveAll( c => c.done );
			callbacks.ForEach( c => c.callback( c ) );
		}

		private void ProcessEvents()
		{
			// Removal by id drops every event carrying that id.
			if (requestedRemovalIDs.Count > 0)
			{
				requestedRemovalIDs.Sort();
				RJLog.Log("Removing:", requestedRemovalIDs, "From:", events);
				events = Lists.Filter(events, e => !requestedRemovalIDs.Contains(e.id));
				requestedRemovalIDs.Clear();
            }
            
			// Created only when needed; indices are added in increasing order because i only
			// grows, which RemoveIncreasingSortedIndices relies on.
			List<int> removeIndices = null;

			for( int i = 0; i < events.Count; i += 1 )
			{
				float eventPosition = events[ i ].position;

				// Only when both loop lookups return the same position is that position tested
				// against the frame's range; otherwise the event is skipped for this frame.
				if( events[ i ].looping )
				{
					float next   = events[ i ].GetNextLoopPosition( lastPosition );
					float prev 	= events[ i ].GetPreviousLoopPosition( position );

					if( prev != next )
					{
						continue;
					}

					eventPosition = next;
				}

				if( !RangeDouble.ContainsExclusiveMax( lastPosition, position, eventPosition ) )
				{
					// An event that fired and has now left the range is queued for removal unless
					// persistent; a persistent one stays and may fire again.
					if( events[ i ].wasInside )
					{
						removeIndices = AddRemoval( events[ i ].persistent, i, removeIndices );
					}

					continue;
				}
				
				// Events added by this callback are seen later in this same loop, since
				// events.Count is read on every pass.
				events[ i ].callback( events[ i ] );
				events[ i ].wasInside = true;
			}

			// Removal waits until after the loop so the indices stay valid while iterating.
			if( removeIndices != null )
			{
				Lists.RemoveIncreasingSortedIndices(events, removeIndices );
			}
		}

		private void ProcessSpans()
		{
			if( spans.Count == 0)
			{
				return;
			}

			List<int> removeIndices = null;

			// Both ranges are built once; spanRange is overwritten per span instead of allocated
			// each time.
			RangeDouble playheadRange = new RangeDouble( lastPosition, position );
			RangeDouble spanRange = new RangeDouble( 0, 1 );

			for( int i = 0; i < spans.Count; i += 1 )
			{
				spanRange.min = spans[ i ].start;
				spanRange.max = spans[ i ].end;

				if( !playheadRange.Overlaps( spanRange ) )
				{
					if( spans[ i ].wasInside )
					{
						// Same removal rule as events: after having been inside, a span out of
						// range is dropped unless persistent.
						removeIndices = AddRemoval( spans[ i ].persistent, i, removeIndices );
					}

					continue;
				}

				var isStartInSpan = playheadRange.Contains( spans[ i ].start );
				var isEndInSpan = playheadRange.Contains( spans[ i ].end );

				// The type depends on which span edges fall inside this frame's playhead range:
				// both edges gives CompletelyInside (followed by End), only start gives Start, only
				// end gives End, and neither gives InSpan.
				var updateType = TimeLineSpanUpdateType.InSpan;

				if( isStartInSpan && isEndInSpan )
				{
					updateType = TimeLineSpanUpdateType.CompletelyInside;
				}
				else
				if( isStartInSpan )
				{
					updateType = TimeLineSpanUpdateType.Start;
				}
				else
				if( isEndInSpan )
				{
					updateType = TimeLineSpanUpdateType.End;
				}

				// wasInside is set before the callback, so the span counts as entered even if the
				// callback throws.
				spans[ i ].wasInside = true;
				spans[ i ].callback( spans[ i ], updateType );

				if( updateType == TimeLineSpanUpdateType.CompletelyInside )
				{
					spans[ i ].callback( spans[ i ], TimeLineSpanUpdateType.End );
				}
			}

			if( removeIndices != null )
			{
				Lists.RemoveIncreasingSortedIndices(spans, removeIndices );
			}
		}

		/// <summary>
		/// Persistent entries are never queued; the list is created lazily, so null comes back when
		/// nothing was queued.
		/// </summary>
		List<int> AddRemoval( bool isPersistent, int index, List<int> list )
		{
			if( isPersistent )
			{
				return list;
			}

			if( list == null )
			{
				list = new List<int>();
			}

			list.Add( index );

			return list;
		}

		/// <summary>
		/// Affects events only, not spans or callbacks, and takes effect on the next forward
		/// update.
		/// </summary>
		public void RemoveEvent(int eventID)
		{
			requestedRemovalIDs.Add(eventID);
			RJLog.Log("requestedRemovals add:", eventID);
        }

		/// <summary>
		/// The callback first runs on the next ProcessCallbacks and keeps running each forward
		/// frame until its done flag is set.
		/// </summary>
		public TimeLineCallback _ScheduleCallback( Action<TimeLineCallback> callback, int eventID )
		{
			var c = new TimeLineCallback();

			c.id = eventID;
			c.callback = callback;
			c.timeLine = this.timeLine;

			_callbackAdditions.Add( c );
			
			return c;
		}

		public TimeLineEvent _ScheduleEvent( float position, int eventID,  bool isPersistent, Action<TimeLineEvent> callback )
		{
			var e = new TimeLineEvent();

			e.position   = position;
			e.id     = eventID;
			e.persistent = isPersistent;
			e.callback   = callback;
			e.timeLine   = this.timeLine;

			events.Add( e );
			
			return e;
		}

		/// <summary>
		/// position holds loopOffset, which the loop position lookups start from.
		/// </summary>
		public TimeLineEvent _ScheduleLoopEvent( float loopDuration, float loopOffset, int eventID, bool isPersistent, Action<TimeLineEvent> callback )
		{
			var e = new TimeLineEvent();

			e.position   = loopOffset;
			e.looping 	= true;
			e.loopDuration = loopDuration;
			e.id     = eventID;
			e.persistent = isPersistent;
			e.callback   = callback;
			e.timeLine   = this.timeLine;

			events.Add( e );
			
			return e;
		}

		/// <summary>
		/// wasInside starts false, so a span is removed only after the playhead has once overlapped
		/// it.
		/// </summary>
		public TimeLineSpan _ScheduleSpan( float start, float end, int eventID, bool isPersistent, Action<TimeLineSpan, TimeLineSpanUpdateType> callback )
		{
			var e = new TimeLineSpan();

			e.start   = start;
			e.end = end;

			e.id     = eventID;
			e.persistent = isPersistent;
			e.wasInside  = false;
			
			e.callback   = callback;
			e.timeLine   = this.timeLine;

			spans.Add( e );
			
			return e;
		}
	}

	/// <summary>
	/// Data passed to span callbacks; phase reads the TimeLine's position, not the runner's.
	/// </summary>
	public class TimeLineSpan
	{
		public int     id;
		public bool    persistent;

		public float start;
		public float end;
		public bool wasInside;

		public TimeLine timeLine;

		public float duration => end - start;
		/// <summary>
		/// Clamped to 0..1. A span with start == end is at 1 once its start is reached.
		/// </summary>
		public float phase => duration <= 0 ? ( timeLine.position >= start ? 1 : 0 ) : Mathf.Clamp( ( timeLine.position - start ) / duration, 0, 1 );
		public Action<TimeLineSpan, TimeLineSpanUpdateType> callback;
	}

	/// <summary>
	/// Add, AddEntry, Remove and RemoveIndex return new arrays and leave the input unchanged;
	/// Remove returns the same array when the value is absent.
	/// </summary>
	public static class Arrays
	{
		public static T[] Concat<T>( T[] a, T[] b )
		{
			T[] c = new T[a.Length + b.Length];

			a.CopyTo(c, 0);
			b.CopyTo(c, a.Length);

			return c;
		}

		public static int IndexOf<T>( this T[] values, T other )
		{
			return Array.IndexOf(values, other);
		}

		public static U[] Map<T, U>( this T[] values, Func<T, U> mapper )
		{
			var result = new U[ values.Length ];
			
			for( int i = 0; i < values.Length; i += 1 )
			{
				result[ i ] = mapper( values[ i ] );
			}

			return result;
		}

		/// <summary>
		/// A null array gives -1 instead of throwing.
		/// </summary>
		public static int FindIndex<T>(this T[] values, Func<T, bool> predicate)
		{
			if(values == null)
			{
				return -1;
			}

			int indices = values.Length;
			
			for (int i = 0; i < indices; i++)
			{
				if(predicate(values[i]))
				{
					return i;
				}
			}

			return -1;
		}
		
		public static T Find<T>(this T[] values, Func<T, bool> predicate)
		{
			int index = FindIndex<T>( values, predicate );

            if (index != -1)
			{
				return values[index];
			}

			return default;
		}
		
		public static bool Has<T>(this T[] values, Func<T, bool> predicate)
		{
			return Find(values, predicate) != null;
		}

		/// <summary>
		/// Null entries are skipped before the predicate runs, so the predicate never sees null.
		/// </summary>
		public static T FindNonNull<T>(this T[] values, Func<T, bool> predicate)
		{
			if(values == null)
			{
				return default;
			}

			int index = FindIndex(values, (T v) => v != null && predicate(v) );

            if (index != -1)
			{
				return values[index];
			}

			return default;
		}

		public static bool HasNonNull<T>(this T[] values, Func<T, bool> predicate)
		{
			return FindNonNull(values, predicate) != null;
		}
		
		
		public static bool Contains<T>(T[] values, T other)
		{
			return Array.IndexOf(values, other) != -1;
		}

		public static bool ContainsAll<T>(T[] values, T[] other)
		{
			for(int i=0; i < other.Length; i ++)
			{
				if(!Contains(values, other[i]))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Uses other.Equals rather than Array.IndexOf, so other must be non-null.
		/// </summary>
		public static bool ContainsEqual<T>(T[] values, T other)
		{
			for(int i=0; i < values.Length; i++)
			{
				if(other.Equals(values[i]))
				{
					return true;
				}
			}
			
			return false;
		}

		public static T[] AddEntry<T>( this T[] values, T other )
		{
			var newValues = new T[values.Length + 1];

			Array.Copy(values, newValues, values.Length);

			newValues[newValues.Length - 1] = other;

			return newValues;
		}
		
		public static T[] Add<T>( this T[] values, T other )
		{
			return AddEntry(values, other);
		}
		
		public static T[] Remove<T>( this T[] values, T value)
		{
			int index = IndexOf(values, value);

			if(index == -1)
			{
				return values;
			}

			return values.RemoveIndex(index);
		}
		
		/// <summary>
		/// An out-of-range index returns the same array. Example: [a,b,c,d] at index 1 copies a,
		/// then two entries from index 2 into slot 1, giving [a,c,d].
		/// </summary>
		public static T[] RemoveIndex<T>(  this T[] values, int index)
		{
			if(index <= -1 || index >= values.Length)
			{
				return values;
			}

			if(values.Length == 1 && index == 0)
			{
				return new T[ 0 ];
			}

			var result = new T[ values.Length - 1 ];

			if(index != 0)
			{
				Array.Copy( values, result, index );
			}

			if(index != values.Length - 1)
			{
				Array.Copy( values, index + 1, result, index, values.Length - 1 - index );
			}

			return result;
		}

		public static void ForEach<T>( this T[] values, Action<T> callback )
		{
			foreach( var v in values )
			{
				callback( v );
			}
		}

		/// <summary>
		/// Both arguments must be non-null arrays; entries are compared in order through Lists.
		/// </summary>
		public static bool AreArraysAndEntriesEqual( object objA, object objB )
		{
			if( ! objA.GetType().IsArray || ! objB.GetType().IsArray )
			{
				return false;
			}

			return Lists.AreEntriesEqual( Lists.FromEnumerable<object>(objA as System.Collections.IEnumerable), Lists.FromEnumerable<object>(objB as System.Collections.IEnumerable));
		}

		/// <summary>
		/// Equal only with the same length and entries equal in order under the default comparer.
		/// </summary>
		public static bool AreEntriesEqual<T>( T[] a, T[] b )
		{
			if( a.Length != b.Length )
			{
				return false;
			}

			for( int i = 0; i < a.Length; i += 1 )
			{
				if( ! EqualityComparer<T>.Default.Equals( a[ i ], b[ i ]) )
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Index of the entry whose value is nearest to value; -1 for an empty array.
		/// </summary>
		public static int ClosestIndex<T>( this T[] values, float value, Func<T, float> getValue )
		{
			// Passing -1 as closestIndex excludes no entry.
			return SecondClosestIndex( values, -1, value, getValue );
		}

		/// <summary>
		/// Index of the entry nearest to value other than closestIndex; -1 if there is none.
		/// </summary>
		public static int SecondClosestIndex<T>( this T[] values, int closestIndex, float value, Func<T, float> getValue )
		{
			// Strict < keeps the first of equal distances. Example: values 1,4,6 and value 5 give
			// distances 4,1,1, so index 1; excluding 1 gives index 2.
			int index = -1;
			float distance = float.PositiveInfinity;

			for( int i = 0; i < values.Length; i += 1 )
			{
				var d = Math.Abs( getValue( values[ i ] ) - value );

				if( i != closestIndex && ( index == -1 || d < distance ) )
				{
					index = i;
					distance = d;
				}
			}

			return index;
		}
	}

	/// <summary>
	/// Timers here are in seconds from engine ticks, except GetTimeMS and PrintAndUpdateMS, which
	/// use milliseconds.
	/// </summary>
	public class Async
	{
		public const double waitTime = 1.0 / 60.0;

		public static async Task Wait( double waitTime = Async.waitTime )
		{
			// Milliseconds are truncated: 1/60 second becomes a 16 ms delay.
			await Task.Delay( (int)( waitTime * 1000 ) );
		}

		public static double StartTimer()
		{
			return Time.GetTicksMsec() / 1000.0;
		}

		public static double GetTimeMS()
		{
			return Time.GetTicksMsec();
		}

		/// <summary>
		/// Returns now so the caller can pass it back in as ms to time the next section.
		/// </summary>
		public static double PrintAndUpdateMS( double ms, string info = null )
		{
			var now = GetTimeMS();
			var elapsed = now - ms;

			if( info != null && info != "" )
			{
				RJLog.Log( "Info:", info, "| Elapsed:", RegexUtility._DDD( elapsed ), "Time:", RegexUtility._DDD( now ) );
			}
			else
			{
				RJLog.Log( "| Elapsed:", RegexUtility._DDD( elapsed ), "Time:", RegexUtility._DDD( now ) );
			}

			return now;
		}

		/// <summary>
		/// Lets long loops yield only after more than waitTime seconds since last; the new
		/// timestamp starts the next budget.
		/// </summary>
		public static async Task<double> WaitIfExceeded( double last, double waitTime = Async.waitTime )
		{
			if( Time.GetTicksMsec() / 1000.0 - last > waitTime )
			{
				await Task.Delay( (int)( waitTime * 1000 ) );
				return Time.GetTicksMsec() / 1000.0;
			}

			return last;
		}

		public static async Task<double> WaitIfExceeded( double last, Node node, double waitTime = Async.waitTime )
		{
			if( Time.GetTicksMsec() / 1000.0 - last > waitTime )
			{
				// Yields until the next frame of the given node rather than a fixed delay.
				await Nodes.RequestNextFrame( node );
				return Time.GetTicksMsec() / 1000.0;
			}

			return last;
		}

		public static double DoIfExceeded( double last, System.Action action, double waitTime = Async.waitTime )
		{
			if( Time.GetTicksMsec() / 1000.0 - last > waitTime )
			{
				action();
				return Time.GetTicksMsec() / 1000.0;
			}

			// A fresh time is returned only when the action ran; otherwise last is returned so
			// elapsed time keeps adding up.
			return last;
		}
	}

	public class BooleanLogic
	{
		/// <summary>
		/// XOR is true for exactly one true input; an operator without a case gives false.
		/// </summary>
		public static bool Binary( BooleanLogicBinaryOperator op, bool l, bool r )
		{
			switch ( op )
			{
				case BooleanLogicBinaryOperator.AND: return l && r;
				case BooleanLogicBinaryOperator.OR: return l || r;
				case BooleanLogicBinaryOperator.XOR: return ( l || r ) && ! ( l && r );
				case BooleanLogicBinaryOperator.NOR: return ! ( l || r );
				case BooleanLogicBinaryOperator.NAND: return ! ( l && r );
				case BooleanLogicBinaryOperator.XNOR: return ( ! l && ! r ) || ( l && r );
			}

			return false;
		}
	}
	
	[Tool]
	[GlobalClass]
	public partial class BoxedFloatValue : Resource
	{
		/// <summary>
		/// Base value is always 0 and SetFloatValue does nothing; subclasses override both to hold
		/// a real value.
		/// </summary>
		public virtual float GetFloatValue()
		{
			return 0.0f;
		}

		public virtual void SetFloatValue( float value )
		{
		}

		public override string ToString()
		{
			return GetType().Name + "( " + RegexUtility.NumberToString( GetFloatValue() ) + " )";		
		}

		public static void Lerp( BoxedFloatValue a, BoxedFloatValue b, float amount, BoxedFloatValue output )
		{
			if( a == null || b == null || output == null )
			{
				return;
			}

			// Does nothing if any argument is null. Example: 2 and 6 at amount 0.25 write 3.
			output.SetFloatValue( Mathf.Lerp( a.GetFloatValue(), b.GetFloatValue(), amount ) );
		}
	}
	
	[Tool]
	[GlobalClass]
	public partial class ColorValue: Resource
	{
		[Export] public Color value;

		public override string ToString()
		{
			return "ColorValue( " + value.ToString() + " )";
		}

		public static ColorValue Create( Color value )
		{
			return new( ){ value = value};
		}

		public static ColorValue Create( ColorValue value )
		{
			if( value == null )
			{
				return null;
			}
			
			return new( ){ value = value.value};
		}

		/// <summary>
		/// Without deepClone the same instance is returned; with it a new ColorValue copies the
		/// Color.
		/// </summary>
		public static ColorValue Clone( ColorValue value, bool deepClone )
		{
			if( deepClone )
			{
				return value == null ? null : Create(value.value);
			}

			return value;
		}

		public static void Lerp( ColorValue a, ColorValue b, float amount, ColorValue output )
		{
			if( a == null || b == null || output == null )
			{
				return;
			}

			// The result goes into output, which may be a or b itself.
			output.value = ColorX.Lerp( a.value, b.value, amount );
		}
	}
}
