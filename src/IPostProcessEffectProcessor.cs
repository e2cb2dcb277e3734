/*
 * Receives volumes with their effects, clears for stack updates, applies to a WorldEnvironment.
 */
using System.Collections.Generic;

using Godot;

namespace Welnevio;

public interface IPostProcessEffectProcessor
{
	void ClearForStackUpdate();
	void OnVolumeUpdate( PostProcessVolume volume, List<PostProcessVolumeEffect> effects );
	void Apply( WorldEnvironment environment );
}
