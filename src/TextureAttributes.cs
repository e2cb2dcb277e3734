/*
 * Keeps a square Image and its ImageTexture as a grid addressed by a single index in row-major
 * order. Pixel edits are queued as actions and applied together by Flush, which _Process calls
 * each frame while autoUpdate is on and edits are pending. Create must run first so that image,
 * texture and the size exist.
 */
using System;
using System.Collections.Generic;
using Godot;

namespace Welnevio
{
	[Tool]
	[GlobalClass]
	public partial class TextureAttributes : Node
	{
		/// <summary>
		/// UpdateSize maps each option to 16 times two to the power of its ordinal, so _64 (ordinal
		/// 2) gives 64.
		/// </summary>
		public enum Size{ _16,_32,_64,_128,_256,_512,_1024,_2048}
		[Export] public Size sizeType = Size._64;
		public int size => _size;
		
		[Export] public Image image;
		[Export] public Image.Format format = Image.Format.Rgb8;
		[Export] public ImageTexture texture;
		[Export] public Color fillColor;

		List<Action<Image>> _updates = new List<Action<Image>>();

		[ExportToolButton( "Create")]
		public Callable createButton => Callable.From( ()=> Create() );
		
		[Export] public bool autoUpdate = true;

		[ExportGroup( "Testing")]
		[Export] public int testIndex = 0;
		[Export] public Color allValue = new Color(0,0,0,1);
		[Export] public Color testValue = new Color(1,1,1,1);
		[ExportToolButton( "Test")]
		public Callable testButton => Callable.From( ()=> Test() );

		/// <summary>
		/// Fills the whole image with allValue, then writes testValue at the pixel for testIndex
		/// and uploads the result.
		/// </summary>
		public void Test()
		{
			UpdateSize();
			image.Fill( allValue );
			Vector2I uv = GetUV(testIndex);
			this.LogInfo( "index", testIndex, "uv", uv, "value:",testValue );
			image.SetPixelv( uv, testValue );
			texture.Update( image );
		}

		/// <summary>
		/// Stays -1 until UpdateSize runs through Create, Test or _Process.
		/// </summary>
		int _size = -1;
		public override void _Process(double delta)
		{
			if (!autoUpdate)
				return;

			if ( _updates.Count > 0 )
			{
				UpdateSize();
				Flush();
			}
		}

		void UpdateSize()
		{
			const int MIN_SIZE = 16;
			// Only _size changes here; the image keeps its old dimensions until Create runs again.
			_size = Mathf.RoundToInt( MIN_SIZE * Mathf.Pow(2, (int)(sizeType) ) );
		}

		public void Create()
		{
			UpdateSize();
			
			image = Image.CreateEmpty( _size, _size, false, format );
			// Cleared to transparent black, so unwritten pixels read zero in every channel.
			image.Fill( new Color(0,0,0,0) );
			texture = ImageTexture.CreateFromImage( image ); 
		}

		public Vector2I GetUV( int index )
		{		
			// With a size of 64, index 70 maps to column 6, row 1.
			return new Vector2I( index % _size, index / _size );
		}
		
		public void SetColor( int index, Color value )
		{
			Update( (i)=>
			{
				Vector2I uv = GetUV( index );
				i.SetPixelv( uv, value );
			});
		}

		public enum Channel{ Red, Green, Blue, Alpha }
		public enum OperatorType{ Set, Add, Subtract, Multiply }

		/// <summary>
		/// Set ignores leftValue; any other operator value returns leftValue unchanged.
		/// </summary>
		float ApplyOperator(float leftValue, float rightValue, OperatorType operatorType )
		{
			if ( operatorType == OperatorType.Set )
				return rightValue;
			if ( OperatorType.Add == operatorType )
				return leftValue + rightValue;
			if ( OperatorType.Subtract == operatorType )
				return leftValue - rightValue;
			if ( OperatorType.Multiply == operatorType )
				return leftValue*rightValue;	

			return leftValue;
		}

		public void SetChannel(int index, float value, Channel channel, OperatorType operatorType = OperatorType.Set )
		{
			Update( ( i )=>
			{
				Vector2I uv = GetUV( index );
				// Reads the current pixel so the other channels are kept, and it sees earlier
				// edits queued in the same flush: two Add 0.25 edits on a red value of 0 give 0.5.
				Color c = i.GetPixelv( uv );
				if ( channel == Channel.Red )
					c.R = ApplyOperator( c.R, value, operatorType);
				else if ( channel == Channel.Green )
					c.G = ApplyOperator( c.G, value, operatorType);
				else if ( channel == Channel.Blue )
					c.B = ApplyOperator( c.B, value, operatorType);
				else if ( channel == Channel.Alpha )
					c.A = ApplyOperator( c.A, value, operatorType);

				i.SetPixelv( uv, c );
			});
		}

		public void Update( Action<Image> action )
		{
			_updates.Add( action );
		}

		public void Flush()
		{
			// Runs the queued edits in insertion order, clears the queue, then uploads the whole
			// image once.
			_updates.ForEach( (u)=> u(image) );
			_updates.Clear();
			
			texture.Update( image ); 
		}	
	}
}
