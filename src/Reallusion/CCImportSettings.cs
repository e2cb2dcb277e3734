using System;
using Godot;

namespace Welnevio.Reallusion;

/// <summary>
/// Per-import settings built by CCImporter.Import: one entry per mesh and material of the export.
/// </summary>
[Tool]
[GlobalClass]
public partial class CCImportSettings:Resource
{
	[Export] public CCImportConfiguration configuration;
	[Export] public CCMeshSettings[] meshes = Array.Empty<CCMeshSettings>();
}
