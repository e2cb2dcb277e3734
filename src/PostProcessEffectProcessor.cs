using System.Collections.Generic;

using Godot;

namespace Welnevio;

/// <summary>
/// Collects the effects of type T from the volumes and blends their average, weighted by each
/// volume's current weight, into the environment's own settings by the total weight (capped at 1):
/// one volume at weight 0.25 moves a setting a quarter of the way, and with no weighted volume the
/// environment is back to its own settings. These are taken the first time effects of type T are
/// applied to an environment; without such effects the environment is left alone.
/// </summary>
public class PostProcessEffectProcessor<T>:IPostProcessEffectProcessor where T:PostProcessVolumeEffect, new()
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

	protected WorldEnvironment _environment;
	protected T _own;
	protected bool _blended;

	/// <summary>
	/// Restores the environment's own settings, then lerps toward each effect in turn. The amounts
	/// make the row end at own × (1 − total) + Σ weight / sum × total × effect: the last effect is
	/// lerped by its share, each earlier one by its share over what the later ones leave.
	/// </summary>
	public void Apply( WorldEnvironment environment )
	{
		// Without effects of this type the environment is left alone, once its own settings are back.
		if ( environment == null || ( _effects.Count == 0 && ! _blended ) )
		{
			return;
		}

		_blended = _effects.Count > 0;

		if ( _environment != environment )
		{
			_environment = environment;
			_own = new T();
			_own.TakeFrom( environment );
		}

		_own.Apply( environment, 1 );

		var sum = 0f;
		_volumes.ForEach( v => sum += Mathf.Max( v.currentWeight, 0 ) );

		var total = Mathf.Min( sum, 1 );
		var applied = 0f;

		for ( int i = 0; i < _effects.Count; i++ )
		{
			var weight = _volumes[ i ].currentWeight;

			if ( weight <= 0 )
			{
				continue;
			}

			var share = weight / sum * total;
			applied += share;
			_effects[ i ].Apply( environment, share / ( 1 - total + applied ) );
		}
	}
}
