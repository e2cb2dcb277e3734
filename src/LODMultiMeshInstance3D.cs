/*
 * Each frame, even in the editor, thins this multimesh by the active camera's distance, mapped
 * over the band from cullDistance minus cullRange to cullDistance and optionally reshaped by
 * cullCurve.
 */
namespace Welnevio;

using Godot;

[Tool]
[GlobalClass]
public partial class LODMultiMeshInstance3D:MultiMeshInstance3D
{
	[Export]
	public float cullDistance = 5000;

	[Export]
	public float cullRange = 2000;

	[Export]
	public Curve cullCurve = MathX.Curve( 0, 1, 0, 1, 0, 1 ); 

	public override void _Process( double delta )
	{
		var camera = GetViewport().GetCamera3D();

		if ( camera == null )
		{
			return;
		}

		var d = (camera.GlobalPosition - GlobalPosition ).Length();
		var f1 = MathX.NormalizeClamped( d, cullDistance - cullRange , cullDistance );
		var f2 = cullCurve == null ? f1 : cullCurve.Sample( f1 );

		// f2 is the hidden share: 100 instances with f2 at 0.25 leave 75 visible.
		Multimesh.VisibleInstanceCount = Mathf.RoundToInt( Multimesh.InstanceCount * ( 1.0 - f2 ) );
	}
}
