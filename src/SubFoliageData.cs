using Godot;

namespace Welnevio
{
	[Tool][GlobalClass][Icon("res://addons/welnevio_action_library/Icons/Scatterer.svg")]
  public partial class SubFoliageData: Resource
	{
    /// <summary>
    /// Multiplies the parent foliage cell size, so the default of 2 gives sub cells twice as large.
    /// </summary>
    [ExportGroup("Visibility"), Export] public float relativeCellSize = 2f; // This is relative to the Foliage Data
		[Export] public float cellSizeOffset;
		/// <summary>
		/// Measured in sub cells, so with the defaults visibility reaches two sub cell sizes plus
		/// the additional range.
		/// </summary>
		[Export] public float relativeVisibilityRange = 2.0f; // This is relative to the subFoliage Cell Size
		[Export] public float additionalVisibilityRange;
		[Export] public float visibilityFadeRelative = 0.5f; // This is relative to the subFoliage Cell Size
		[Export] public float visibilityFadeAbsolute;
		[Export] public float additionalVisibilityFadeHidingOffset;

		

    [ExportGroup("Renderer"), Export] public bool shadows = true;
    [Export] public bool sort = false;


		[ExportGroup("Position"), Export] public Vector3 subPositionOffset = Vector3.Zero;
  }
}
