/*
 * Builds, from an editor button, a readable table of how many screen pixels one metre covers at
 * distances from startDistance to endDistance, and stores it in distanceToPixelSize for
 * inspection.
 */
using System.Collections.Generic;
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class PixelDensityTool:Node
{
	[Export]
	public float fovDegrees = 60;

	[Export]
	public Vector2 screenSize = new Vector2(1920, 1080);

	[Export]
	public float startDistance = 1;

	[Export]
	public float endDistance = 4000;

	[Export]
	public int numEntries = 20;

	[Export]
	public float densityTablePower = 2;

	[Export]
	public string[] distanceToPixelSize;

	[ExportToolButton( "Compute Pixel Density Tables" )]
	public Callable ExecuteButton
  {
    get =>Callable.From( ()=>
    {
      var entries = new List<string>();

      for ( int i= 0; i < numEntries; i++ )
      {
        float v = i / (numEntries -1f);
        // With the default power of 2 and 20 entries, samples cluster near startDistance: i = 10
        // gives 10/19 ≈ 0.526, squared ≈ 0.277.
        v = Mathf.Pow( v, densityTablePower );
        var d = Mathf.Lerp( startDistance , endDistance, v );
        var pd = Cameras.ComputePixelDensityVertical( fovDegrees, d, screenSize );
        // Metres covered by one pixel; below one metre it is formatted with _CM, otherwise with
        // _M.
        var ps = 1.0f/pd;

        entries.Add( "["+ RegexUtility._M( d ) + "] density: " +RegexUtility._FF( pd )+ "px/m  -  size:"+ (ps <1 ?RegexUtility._CM( ps ):RegexUtility._M( ps ) ) +" ");
      }

      distanceToPixelSize = entries.ToArray();
    });
  }
}
