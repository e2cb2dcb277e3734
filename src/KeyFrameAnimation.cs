using System.Collections.Generic;
using System.Linq;

namespace Welnevio;

/// <summary>
/// Key frames ordered by time. GetKeyFrameAt gives the last key frame at or before a time.
/// </summary>
public class KeyFrameAnimation<T>
{
	public List<KeyFrame<T>> keyFrames = new List<KeyFrame<T>>();

	bool _sorted = false;

	/// <summary>
	/// Tells the animation that keyFrames is already in time order, so it is not sorted again.
	/// </summary>
	public void FlagSorted()
	{
		_sorted = true;
	}

	public void Add( float time, T data )
	{
		keyFrames.Add( new KeyFrame<T>(){ time = time, data = data } );
		_sorted = false;
	}

	void EnsureSorted()
	{
		if ( _sorted )
		{
			return;
		}

		// OrderBy is stable, so key frames with equal times keep the order they were added in.
		keyFrames = keyFrames.OrderBy( k => k.time ).ToList();
		_sorted = true;
	}

	/// <summary>
	/// The last key frame whose time is at or before the given time; the first key frame for
	/// earlier times, and null when there are none.
	/// </summary>
	public KeyFrame<T> GetKeyFrameAt( float time )
	{
		EnsureSorted();

		if ( keyFrames.Count == 0 )
		{
			return null;
		}

		var low = 0;
		var high = keyFrames.Count - 1;

		// Binary search for the last index whose time is <= time.
		while ( low < high )
		{
			var middle = ( low + high + 1 ) / 2;

			if ( keyFrames[ middle ].time <= time )
			{
				low = middle;
			}
			else
			{
				high = middle - 1;
			}
		}

		return keyFrames[ low ];
	}
}
