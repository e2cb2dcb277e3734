using System.Collections.Generic;

using Godot;

namespace Welnevio;

/// <summary>
/// Holds the baking passes a MultiBaker runs; subclasses register them in _IntitializePasses. It
/// runs at construction, where the enabled states it sets are the defaults of a new baker, and
/// again whenever the passes are asked for, so the list follows the passes the exported fields
/// hold (a loaded scene replaces them) and keeps the enabled states set on them.
/// </summary>
[Tool]
[GlobalClass]
public abstract partial class _XX_MultiTextureBaker:Node
{
	public MultiBaker multiBaker;

	List<_XX_BakingPass> _passes = new List<_XX_BakingPass>();
	List<bool> _enabledStates = new List<bool>();

	public _XX_MultiTextureBaker()
	{
		_IntitializePasses();
	}

	public List<_XX_BakingPass> passes
	{
		get
		{
			_IntitializePasses();

			for ( int i = 0; i < _passes.Count; i++ )
			{
				if ( _passes[ i ] != null )
				{
					_passes[ i ].isEnabled = _enabledStates[ i ];
				}
			}

			return _passes;
		}
	}

	protected abstract void _IntitializePasses();

	public void _SetPasses( params _XX_BakingPass[] passes )
	{
		_passes = new List<_XX_BakingPass>( passes );
		_enabledStates = _passes.ConvertAll( p => p != null && p.isEnabled );
		_passes.ForEach( p => { if ( p != null ){ p.textureBaker = this; } } );
	}
}
