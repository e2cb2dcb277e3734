using System;
using System.Collections.Generic;

using Godot;

namespace Welnevio;

/// <summary>
/// An RGBA float pixel buffer on the CPU, row by row from the top left: index = y * width + x.
/// Textures are read in and written out through Images; everything else works on the buffer.
/// </summary>
public class TextureCombinerBuffer
{
	int _width;
	int _height;
	Color[] _pixels;

	public int width => _width;
	public int height => _height;
	public int numPixels => _pixels.Length;

	public static TextureCombinerBuffer Create( int width, int height )
	{
		var buffer = new TextureCombinerBuffer();
		buffer._width = width;
		buffer._height = height;
		buffer._pixels = new Color[ width * height ];
		return buffer;
	}

	/// <summary>
	/// Reads the texture's image (decompressed, as 32-bit float RGBA). frame is the mipmap level.
	/// </summary>
	public static TextureCombinerBuffer From( Texture2D texture, int frame = 0 )
	{
		var image = texture.GetImage();

		if ( image.IsCompressed() )
		{
			image.Decompress();
		}

		if ( frame > 0 && image.HasMipmaps() )
		{
			image = image.Duplicate() as Image;
			for ( int i = 0; i < frame; i++ )
			{
				image.Resize( Mathf.Max( 1, image.GetWidth() / 2 ), Mathf.Max( 1, image.GetHeight() / 2 ), Image.Interpolation.Bilinear );
			}
		}

		image.Convert( Image.Format.Rgbaf );

		var buffer = Create( image.GetWidth(), image.GetHeight() );
		var bytes = image.GetData();
		var floats = new float[ bytes.Length / 4 ];
		Buffer.BlockCopy( bytes, 0, floats, 0, bytes.Length );

		for ( int i = 0; i < buffer.numPixels; i++ )
		{
			var f = i * 4;
			buffer._pixels[ i ] = new Color( floats[ f ], floats[ f + 1 ], floats[ f + 2 ], floats[ f + 3 ] );
		}

		return buffer;
	}

	/// <summary>
	/// An 8-bit texture of the buffer, RGBA with alpha and RGB without.
	/// </summary>
	public Texture2D CreateImageTexture( bool alpha = true, bool mipmaps = false )
	{
		var floats = new float[ numPixels * 4 ];

		for ( int i = 0; i < numPixels; i++ )
		{
			var f = i * 4;
			var c = _pixels[ i ];
			floats[ f ] = c.R;
			floats[ f + 1 ] = c.G;
			floats[ f + 2 ] = c.B;
			floats[ f + 3 ] = c.A;
		}

		var bytes = new byte[ floats.Length * 4 ];
		Buffer.BlockCopy( floats, 0, bytes, 0, bytes.Length );

		var image = Image.CreateFromData( _width, _height, false, Image.Format.Rgbaf, bytes );
		image.Convert( alpha ? Image.Format.Rgba8 : Image.Format.Rgb8 );

		if ( mipmaps )
		{
			image.GenerateMipmaps();
		}

		return ImageTexture.CreateFromImage( image );
	}

	/// <summary>
	/// Fills a width x height atlas: texture i goes into grid cell i of alignment (row by row from
	/// the top left, like TextureMerger.GetUVAlignmentBoxFor); a cell whose texture is null gets
	/// fillColors[i]; the rest keeps the background.
	/// </summary>
	public static Texture2D GridMerge( int width, int height, Color background, bool alpha, bool mipmaps, Vector2I alignment, List<Texture2D> textures, List<Color> fillColors )
	{
		var output = Create( width, height );
		Array.Fill( output._pixels, background );

		for ( int t = 0; t < textures.Count; t++ )
		{
			var source = textures[ t ] == null ? null : From( textures[ t ] );
			var box = TextureMerger.GetUVAlignmentBoxFor( alignment, t );

			var startX = Mathf.RoundToInt( box.min.X * width );
			var startY = Mathf.RoundToInt( box.min.Y * height );
			var endX = Mathf.Min( width, Mathf.RoundToInt( box.max.X * width ) );
			var endY = Mathf.Min( height, Mathf.RoundToInt( box.max.Y * height ) );

			for ( int y = startY; y < endY; y++ )
			for ( int x = startX; x < endX; x++ )
			{
				var uv = new Vector2( ( x - startX + 0.5f ) / ( endX - startX ), ( y - startY + 0.5f ) / ( endY - startY ) );
				var color = source == null ? fillColors[ t ] : source.SampleBilinearUV( uv );
				output.SetAt( x, y, color );
			}
		}

		return output.CreateImageTexture( alpha, mipmaps );
	}

	/// <summary>
	/// -1 for positions outside the buffer.
	/// </summary>
	public int ComputeIndexFromPosition( int x, int y )
	{
		if ( x < 0 || y < 0 || x >= _width || y >= _height )
		{
			return -1;
		}

		return y * _width + x;
	}

	public Vector2I ComputePositionFromIndex( int index )
	{
		return new Vector2I( index % _width, index / _width );
	}

	public Color GetIndexed( int index )
	{
		return _pixels[ index ];
	}

	public void SetIndexed( int index, Color color )
	{
		_pixels[ index ] = color;
	}

	Color GetAt( int x, int y )
	{
		return _pixels[ y * _width + x ];
	}

	public void SetAt( int x, int y, Color color )
	{
		_pixels[ y * _width + x ] = color;
	}

	/// <summary>
	/// Bilinear sample with pixel centres at (x + 0.5) / width; positions past the border take the
	/// border pixels.
	/// </summary>
	public Color SampleBilinearUV( Vector2 uv )
	{
		var px = uv.X * _width - 0.5f;
		var py = uv.Y * _height - 0.5f;

		var x0 = Mathf.FloorToInt( px );
		var y0 = Mathf.FloorToInt( py );
		var fx = px - x0;
		var fy = py - y0;

		var x1 = Mathf.Clamp( x0 + 1, 0, _width - 1 );
		var y1 = Mathf.Clamp( y0 + 1, 0, _height - 1 );
		x0 = Mathf.Clamp( x0, 0, _width - 1 );
		y0 = Mathf.Clamp( y0, 0, _height - 1 );

		var top = GetAt( x0, y0 ).Lerp( GetAt( x1, y0 ), fx );
		var bottom = GetAt( x0, y1 ).Lerp( GetAt( x1, y1 ), fx );

		return top.Lerp( bottom, fy );
	}

	/// <summary>
	/// Undoes blending over black: pixels with alpha above treshold get their colour divided by
	/// their alpha, so an edge pixel (0.25, 0, 0, 0.5) becomes (0.5, 0, 0, 0.5).
	/// </summary>
	public void UnblendBlack( float treshold )
	{
		for ( int i = 0; i < _pixels.Length; i++ )
		{
			var c = _pixels[ i ];

			if ( c.A <= treshold )
			{
				continue;
			}

			_pixels[ i ] = new Color( c.R / c.A, c.G / c.A, c.B / c.A, c.A );
		}
	}
}
