/*
 * Base scatter step that sets each point's visibility from an IsInside test that subclasses
 * override. The base IsInside counts every position as inside.
 */
using Godot;
using System.Collections.Generic;

namespace Welnevio;

[ Tool ]
public partial class Discarder:Scatterer
{
	[Export] public DiscardMode mode = DiscardMode.DiscardOutside; 

	[Export] public DiscardBooleanCombinator combinator = DiscardBooleanCombinator.Overwrite; 
	[Export] public BooleanLogicBinaryOperator discordOperator = BooleanLogicBinaryOperator.AND; 

	public virtual bool IsInside( Vector3 position)
	{
		return true; 
	}

	protected override List<ScatterPoint> _Scatter( List<ScatterPoint> points, Scatterer root )
	{
		points.ForEach( (p) => 
		{
			var isInside = IsInside( p.globalPosition );
			var isOutside = ! isInside; 
			// True means keep the point: DiscardInside keeps outside points, and DiscardOutside
			// keeps inside ones.
			var isDiscordant = ( ( DiscardMode.DiscardInside == mode && isOutside ) || (mode == DiscardMode.DiscardOutside && isInside) );

		
			if ( combinator == DiscardBooleanCombinator.Overwrite  )
			{	
				p.visible = isDiscordant;
			}
			else
			{
				// Merges the result with the visibility left by earlier steps instead of replacing
				// it.
				var combinedValue = BooleanLogic.Binary( discordOperator, p.visible, isDiscordant );
				p.visible = combinedValue;					
			}	
		} );

		// Points are changed in place, and the same list is returned.
		return points; 		
	}
}
