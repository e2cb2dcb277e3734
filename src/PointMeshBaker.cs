/*
 * Bakes a pixelsX by pixelsY grid into a point mesh. Each point's position comes from its grid
 * coordinate shifted by pivot, then scaled and offset. Its colour and normal are sampled from the
 * albedo and normal textures at that coordinate. The resulting Points mesh is assigned to output,
 * which becomes a new child node when unset.
 */
using Godot;
using Godot.Collections;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class PointMeshBaker:Node
{
	[Export]
	public Texture2D albedo;

	[Export]
	public Texture2D normal;

	[Export]
	public MeshInstance3D output;

	[Export]
	public int pixelsX;

	[Export]
	public int pixelsY;

	[Export]
	public Vector2 pivot;

	[Export]
	public Vector3 offset;

	[Export]
	public Vector3 scale;

	[ExportToolButton( "Bake" )]
	public Callable BakeButton
	{
		get => Callable.From(()=>
		{
			BakePointMesh();
		});
	}

	public void BakePointMesh()
	{
		var geometry = new MeshGeometry( true, false, true, false );
		geometry.customMeshAttributes.Add( new MeshAttributeVector4List(0) );
		geometry.normals = null;

		var albedoImage = albedo.GetImage();
		var normalImage = normal.GetImage();

		var pixelCount = 0;

		for ( var x= 0; x < pixelsX; x++ )
		{
			for ( var y= 0; y < pixelsY; y++ )
			{
				var vu = x / (float)pixelsX;
				// V is flipped, so y = 0 gives vv = 1, which floors to the image height and is
				// clamped to its last row below; vu never reaches 1 because x stays below pixelsX.
				var vv = 1-(y / (float)pixelsY);

				var position = new Vector3( vu , vv, 0 ) - new Vector3( pivot.X, pivot.Y, 0 );
				var pPos = position * scale + offset;
				var ai = Mathf.FloorToInt( vu * albedoImage.GetSize().X );
				var aj = Mathf.Min( Mathf.FloorToInt( vv * albedoImage.GetSize().Y ), albedoImage.GetSize().Y - 1 );

				var color = albedoImage.GetPixel( ai , aj );
				var ni = Mathf.FloorToInt( vu * normalImage.GetSize().X );
				var nj = Mathf.Min( Mathf.FloorToInt( vv * normalImage.GetSize().Y ), normalImage.GetSize().Y - 1 );

				var np = normalImage.GetPixel( ni , nj );
				// Maps colour channels from 0..1 to a -1..1 normal, so a channel value of 0.5
				// becomes 0.
				var n = np.ToVector3() * 2 - Vector3.One;

				// Albedo is converted from sRGB to linear before it is stored as the point colour.
				geometry.AddPoint( pPos, color.SRGBtoLinear(), n, 0 );
				pixelCount ++;
			}
		}

		output ??= this.CreateChild<MeshInstance3D>();
		output.Mesh = geometry.GenerateMesh( Mesh.PrimitiveType.Points );
	}
}
