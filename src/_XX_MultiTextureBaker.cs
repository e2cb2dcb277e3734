using System.Collections.Generic;

using Godot;

namespace Welnevio;

/// <summary>
/// Holds the baking passes a MultiBaker runs; subclasses register them in _IntitializePasses,
/// which runs once, the first time the passes are asked for.
/// </summary>
[Tool]
[GlobalClass]
public abstract partial class _XX_MultiTextureBaker:Node
{
	public MultiBaker multiBaker;

	List<_XX_BakingPass> _passes;

	public List<_XX_BakingPass> passes
	{
		get
		{
			if ( _passes == null )
			{
				_passes = new List<_XX_BakingPass>();
				_IntitializePasses();
			}

			return _passes;
		}
	}

	protected abstract void _IntitializePasses();

	public void _SetPasses( params _XX_BakingPass[] passes )
	{
		_passes = new List<_XX_BakingPass>( passes );
		_passes.ForEach( p => p.textureBaker = this );
	}
}
