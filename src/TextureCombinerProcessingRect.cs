using Godot;

namespace Welnevio;

/// <summary>
/// A rectangle of an output buffer that a layer fills. Positions passed in are relative to the
/// rectangle; UVs are over the whole output, at pixel centres.
/// </summary>
public class TextureCombinerProcessingRect
{
	public TextureCombinerBuffer output;
	public int processingX;
	public int processingY;
	public int processingWidth;
	public int processingHeight;

	public static TextureCombinerProcessingRect Create( TextureCombinerBuffer output, int x, int y, int width, int height )
	{
		return new TextureCombinerProcessingRect()
		{
			output = output, processingX = x, processingY = y, processingWidth = width, processingHeight = height
		};
	}

	public Vector2 GetRelativeUV( int x, int y )
	{
		return new Vector2( ( processingX + x + 0.5f ) / output.width, ( processingY + y + 0.5f ) / output.height );
	}

	public void SetOutputRelative( int x, int y, Color color )
	{
		output.SetAt( processingX + x, processingY + y, color );
	}
}
