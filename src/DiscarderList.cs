/*
 * Combines the IsInside answers of its direct Discarder children into one answer chosen by
 * listMode. Children that fail the visibility or processing check are skipped.
 */
using Godot;
namespace Welnevio;

[ Tool ]
[ GlobalClass ]
public partial class DiscarderList:Discarder
{
	[Export] public DiscardListMode listMode = DiscardListMode.At_Least_Inside_One; 
	[Export] public bool childrenNeedToBeVisible   = true;
	[Export] public bool childrenNeedToBeProcessing = false; 


	public override bool IsInside( Vector3 position )
	{
		var inside = 0; 
		var numNodes = 0; 

		Nodes.ForEachDirectChild<Discarder>( this, (d) =>
		{
			if ( ! IsChildEnabled( d, childrenNeedToBeVisible, childrenNeedToBeProcessing ) )
			{
				return; 
			}

			if ( d.IsInside( position )) 
			{
				inside ++; 
			}
			
			// Only enabled children are counted, so Must_Be_Inside_All with no enabled children
			// returns true (0 == 0).
			numNodes ++; 

		} );

		if ( DiscardListMode.At_Least_Inside_One == listMode )
		{
			return inside > 0; 
		}

		if ( DiscardListMode.Only_Inside_One == listMode )
		{
			// Two overlapping children that both contain the point give false.
			return inside == 1; 
		}

		if ( DiscardListMode.Must_Be_Inside_All == listMode )
		{
			return numNodes == inside; 
		}

		// Any other listMode counts as outside.
		return false; 
	}
}
