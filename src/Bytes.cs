using System;
using System.Buffers.Binary;
using System.Collections.Generic;

namespace Welnevio
{
	public static class Bytes
	{
		/// <summary>
		/// 4 little-endian bytes per value, in order.
		/// </summary>
		public static byte[] Convert( List<float> values )
		{
			var bytes = new byte[ values.Count * 4 ];

			for ( int i = 0; i < values.Count; i++ )
			{
				BinaryPrimitives.WriteSingleLittleEndian( bytes.AsSpan( i * 4 ), values[ i ] );
			}

			return bytes;
		}

		/// <summary>
		/// 4 little-endian bytes per value, in order.
		/// </summary>
		public static byte[] Convert( List<int> values )
		{
			var bytes = new byte[ values.Count * 4 ];

			for ( int i = 0; i < values.Count; i++ )
			{
				BinaryPrimitives.WriteInt32LittleEndian( bytes.AsSpan( i * 4 ), values[ i ] );
			}

			return bytes;
		}
	}
}
