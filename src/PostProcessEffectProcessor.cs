using System.Collections.Generic;

using Godot;

namespace Welnevio;

/// <summary>
/// Collects the effects of type T from the volumes and applies their average, weighted by each
/// volume's current weight, to the environment. Volumes without weight change nothing, so with no
/// weighted volume the environment keeps its settings.
/// </summary>
public class PostProcessEffectProcessor<T>:IPostProcessEffectProcessor where T:PostProcessVolumeEffect
{
	protected List<PostProcessVolume> _volumes = new List<PostProcessVolume>();
	protected List<T> _effects = new List<T>();

	public void ClearForStackUpdate()
	{
		_volumes.Clear();
		_effects.Clear();
	}

	public void OnVolumeUpdate( PostProcessVolume volume, List<PostProcessVolumeEffect> effects )
	{
		effects.ForEach( e =>
		{
			if ( e is T effect )
			{
				_volumes.Add( volume );
				_effects.Add( effect );
			}
		});
	}

	/// <summary>
	/// A running average: each effect moves the result toward itself by its weight over the
	/// weight summed so far, so weights 1 and 3 end at 1/4 of the first and 3/4 of the second.
	/// </summary>
	public void Apply( WorldEnvironment environment )
	{
		if ( environment == null )
		{
			return;
		}

		var sum = 0f;

		for ( int i = 0; i < _effects.Count; i++ )
		{
			var weight = _volumes[ i ].currentWeight;

			if ( weight <= 0 )
			{
				continue;
			}

			sum += weight;
			_effects[ i ].Apply( environment, weight / sum );
		}
	}
}
