using System.Threading.Tasks;
using Godot;

namespace Welnevio;

/// <summary>
/// Lists how long FrameSmoothing takes to settle for each smoothing value, so a value can be picked
/// for a wanted settling time.
/// </summary>
public static class FrameSmoothingTable
{
	const int NumEntries = 100;

	/// <summary>
	/// Computes ComputeDuration() for smoothing 0, 0.01 … 0.99 and writes a JSON object with the
	/// arrays "smoothing" and "duration" (seconds) to path. It waits a frame every ten entries so the
	/// editor stays responsive.
	/// </summary>
	public static async Task ComputeAndSaveTable( Node context, string path )
	{
		if ( string.IsNullOrEmpty( path ) )
		{
			context.LogError( "No path to save the frame smoothing table to" );
			return;
		}

		var smoothingValues = new Godot.Collections.Array();
		var durations = new Godot.Collections.Array();

		var frameSmoothing = new FrameSmoothing();

		for ( int i = 0; i < NumEntries; i++ )
		{
			frameSmoothing.smoothing = i / (float) NumEntries;

			smoothingValues.Add( frameSmoothing.smoothing );
			durations.Add( frameSmoothing.ComputeDuration() );

			if ( i % 10 == 9 )
			{
				await context.RequestNextFrame();
			}
		}

		var table = new Godot.Collections.Dictionary();
		table[ "smoothing" ] = smoothingValues;
		table[ "duration" ] = durations;

		FilesSync.SaveUTF8( path, Godot.Json.Stringify( table, "\t" ) );
		context.LogInfo( "Saved frame smoothing table:", path );
	}
}
