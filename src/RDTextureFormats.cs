using System.Collections.Generic;

using Godot;

namespace Welnevio;

public static class RDTextureFormats
{
	/// <summary>
	/// The device format that holds a viewport's image data byte for byte: half or full float RGBA
	/// for HDR viewports, 8-bit RGBA otherwise.
	/// </summary>
	public static RenderingDevice.DataFormat GetDataFormat( Viewport viewport )
	{
		var format = viewport.GetTexture().GetImage().GetFormat();

		if ( format == Image.Format.Rgbah )
		{
			return RenderingDevice.DataFormat.R16G16B16A16Sfloat;
		}

		if ( format == Image.Format.Rgbaf )
		{
			return RenderingDevice.DataFormat.R32G32B32A32Sfloat;
		}

		return RenderingDevice.DataFormat.R8G8B8A8Unorm;
	}

	/// <summary>
	/// The image format with the same pixel layout as a device format.
	/// </summary>
	public static Image.Format GetImageFormat( RenderingDevice.DataFormat format )
	{
		switch ( format )
		{
			case RenderingDevice.DataFormat.R8Unorm: return Image.Format.R8;
			case RenderingDevice.DataFormat.R8G8Unorm: return Image.Format.Rg8;
			case RenderingDevice.DataFormat.R8G8B8Unorm: return Image.Format.Rgb8;
			case RenderingDevice.DataFormat.R8G8B8A8Unorm: return Image.Format.Rgba8;
			case RenderingDevice.DataFormat.R8G8B8A8Srgb: return Image.Format.Rgba8;
			case RenderingDevice.DataFormat.R16Sfloat: return Image.Format.Rh;
			case RenderingDevice.DataFormat.R16G16Sfloat: return Image.Format.Rgh;
			case RenderingDevice.DataFormat.R16G16B16A16Sfloat: return Image.Format.Rgbah;
			case RenderingDevice.DataFormat.R32Sfloat: return Image.Format.Rf;
			case RenderingDevice.DataFormat.R32G32Sfloat: return Image.Format.Rgf;
			case RenderingDevice.DataFormat.R32G32B32A32Sfloat: return Image.Format.Rgbaf;
		}

		return Image.Format.Rgba8;
	}

	/// <summary>
	/// The names of the set usage bits, e.g. "StorageBit | SamplingBit".
	/// </summary>
	public static string UsageInfo( RenderingDevice.TextureUsageBits bits )
	{
		var names = new List<string>();

		foreach ( var flag in System.Enum.GetValues<RenderingDevice.TextureUsageBits>() )
		{
			if ( flag != 0 && ( bits & flag ) == flag )
			{
				names.Add( flag.ToString() );
			}
		}

		return Lists.Join( names, " | " );
	}
}
