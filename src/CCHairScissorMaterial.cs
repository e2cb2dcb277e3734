/*
 * Binds a Godot material to the hair scissor shader and exposes each of its parameters as a typed,
 * read-only handle. The constructor first points the inherited Shader at the cached shader
 * resource from CCHairScissorShader. It then builds one CustomMaterialProperty per field, giving
 * each this material and the matching descriptor from CCHairScissorShader. Each handle pairs one
 * C# value type (bool, Color, Texture2D, Vector3 or float) with one shader parameter. The Tool
 * attribute lets Godot run this class inside the editor as well as in a running game.
 */
using Godot;

namespace Welnevio
{
	[Tool]
	public partial class CCHairScissorMaterial : CustomMaterial
	{	
		/// <summary>
		/// Being readonly, each handle can only be assigned in the constructor below, so adding a
		/// parameter needs both a field here and a matching assignment there; a field with no
		/// assignment stays null.
		/// </summary>
		public readonly CustomMaterialProperty<bool> enabled;
		public readonly CustomMaterialProperty<Godot.Color> albedo;
		public readonly CustomMaterialProperty<Godot.Texture2D> textureAlbedo;
		/// <summary>
		/// hslOffset is a Vector3 rather than a Color, so its three components are set as plain
		/// numbers; the generic argument is what fixes the value type a caller passes.
		/// </summary>
		public readonly CustomMaterialProperty<Godot.Vector3> hslOffset;
		public readonly CustomMaterialProperty<Godot.Texture2D> textureBlend;
		public readonly CustomMaterialProperty<float> blendAmount;
		public readonly CustomMaterialProperty<float> naturalColors;
		public readonly CustomMaterialProperty<Godot.Texture2D> textureOpacity;
		public readonly CustomMaterialProperty<float> opacity;
		public readonly CustomMaterialProperty<float> opacityGamma;
		/// <summary>
		/// alphaScissorTreshold appears here but has no entry among the shadow variant's
		/// descriptors; its spelling must match the CCHairScissorShader member it wraps, since the
		/// constructor refers to that member by the same name.
		/// </summary>
		public readonly CustomMaterialProperty<float> alphaScissorTreshold;
		/// <summary>
		/// rootMap, flowMap and idMap are Texture2D handles like the texture fields above, even
		/// though their names lack the texture prefix.
		/// </summary>
		public readonly CustomMaterialProperty<Godot.Texture2D> rootMap;
		public readonly CustomMaterialProperty<Godot.Texture2D> flowMap;
		public readonly CustomMaterialProperty<Godot.Texture2D> idMap;
		public readonly CustomMaterialProperty<float> diffuseStrength;
		public readonly CustomMaterialProperty<float> vertexColorStrength;
		public readonly CustomMaterialProperty<Godot.Color> vertexGreyToColor;
		/// <summary>
		/// activateHairColor and enabled are the only bool handles; values whose names suggest a
		/// toggle, such as highlightAInvert or rootBasedOcclusion, are typed float, so they take
		/// numbers rather than true or false.
		/// </summary>
		public readonly CustomMaterialProperty<bool> activateHairColor;
		public readonly CustomMaterialProperty<float> baseColorMapStrength;
		public readonly CustomMaterialProperty<Godot.Color> strandRootColor;
		public readonly CustomMaterialProperty<float> strandRootStrength;
		public readonly CustomMaterialProperty<Godot.Color> strandEndColor;
		public readonly CustomMaterialProperty<float> strandEndStrength;
		public readonly CustomMaterialProperty<float> strandGamma;
		public readonly CustomMaterialProperty<float> maximumHighlightAmount;
		public readonly CustomMaterialProperty<float> highlightFadeOutStart;
		public readonly CustomMaterialProperty<float> highlightFadeOutEnd;
		public readonly CustomMaterialProperty<float> highlightFadeOutPower;
		public readonly CustomMaterialProperty<float> highlightFadeOutAmount;
		/// <summary>
		/// The A and B highlight groups have the same five members in the same order: color,
		/// strength, range, overlap end and invert, so a change to one group usually needs the same
		/// change to the other.
		/// </summary>
		public readonly CustomMaterialProperty<Godot.Color> highlightAColor;
		public readonly CustomMaterialProperty<float> highlightAStrength;
		/// <summary>
		/// Both highlight ranges are Vector3 handles, so each carries three numbers in a single
		/// parameter.
		/// </summary>
		public readonly CustomMaterialProperty<Godot.Vector3> highlightARange;
		public readonly CustomMaterialProperty<float> highlightAOverlapEnd;
		public readonly CustomMaterialProperty<float> highlightAInvert;
		public readonly CustomMaterialProperty<Godot.Color> highlightBColor;
		public readonly CustomMaterialProperty<float> highlightBStrength;
		public readonly CustomMaterialProperty<Godot.Vector3> highlightBRange;
		public readonly CustomMaterialProperty<float> highlightBOverlapEnd;
		public readonly CustomMaterialProperty<float> highlightBInvert;
		/// <summary>
		/// Roughness and metallic each come as a scalar, an offset and a texture handle, declared
		/// in that order.
		/// </summary>
		public readonly CustomMaterialProperty<float> roughness;
		public readonly CustomMaterialProperty<float> roughnessOffset;
		public readonly CustomMaterialProperty<Godot.Texture2D> textureRoughness;
		public readonly CustomMaterialProperty<float> metallic;
		public readonly CustomMaterialProperty<float> metallicOffset;
		public readonly CustomMaterialProperty<Godot.Texture2D> textureMetallic;
		public readonly CustomMaterialProperty<float> specular;
		public readonly CustomMaterialProperty<float> specularOpacityAmount;
		public readonly CustomMaterialProperty<float> specularOpacityGamma;
		/// <summary>
		/// anisotropyRatio wraps a descriptor whose shader-side string is snake_case in the sibling
		/// shadow class, while the C# field here stays camelCase; only the string in the shader
		/// class decides which parameter is addressed.
		/// </summary>
		public readonly CustomMaterialProperty<float> anisotropyRatio;
		public readonly CustomMaterialProperty<Godot.Texture2D> textureEmission;
		public readonly CustomMaterialProperty<Godot.Color> emission;
		public readonly CustomMaterialProperty<float> emissionEnergy;
		public readonly CustomMaterialProperty<Godot.Color> backlight;
		public readonly CustomMaterialProperty<float> albedoToBacklightAmount;
		public readonly CustomMaterialProperty<Godot.Texture2D> textureBacklight;
		public readonly CustomMaterialProperty<float> subsurfaceScatteringStrength;
		public readonly CustomMaterialProperty<Godot.Texture2D> textureAmbientOcclusion;
		public readonly CustomMaterialProperty<float> aoLightAffect;
		public readonly CustomMaterialProperty<float> ambientOcclusion;
		public readonly CustomMaterialProperty<float> aoGamma;
		public readonly CustomMaterialProperty<float> rootOcclusionAmount;
		public readonly CustomMaterialProperty<float> rootOcclusionRange;
		public readonly CustomMaterialProperty<float> endOcclusionAmount;
		public readonly CustomMaterialProperty<float> endOcclusionRange;
		public readonly CustomMaterialProperty<float> rootBasedOcclusion;
	
		/// <summary>
		/// Takes no arguments, so every instance is set up the same way whether Godot creates it in
		/// the editor, loads it from a scene, or code constructs it directly.
		/// </summary>
		public CCHairScissorMaterial()
		{
			// The shader is assigned before any handle is built, so each wrapper receives a
			// material that already uses the hair scissor shader; Get on the cached resource
			// supplies the Shader instance.
			Shader = CCHairScissorShader.shader.Get();
			// Target-typed new takes the type from the field, so each line creates a
			// CustomMaterialProperty of that field's value type; pairing a field with the
			// descriptor of another parameter still compiles when the types agree, so the names on
			// both sides must be kept in step by hand.
			enabled = new ( this,  CCHairScissorShader.enabled );
			albedo = new ( this,  CCHairScissorShader.albedo );
			textureAlbedo = new ( this,  CCHairScissorShader.textureAlbedo );
			hslOffset = new ( this,  CCHairScissorShader.hslOffset );
			textureBlend = new ( this,  CCHairScissorShader.textureBlend );
			blendAmount = new ( this,  CCHairScissorShader.blendAmount );
			naturalColors = new ( this,  CCHairScissorShader.naturalColors );
			textureOpacity = new ( this,  CCHairScissorShader.textureOpacity );
			opacity = new ( this,  CCHairScissorShader.opacity );
			opacityGamma = new ( this,  CCHairScissorShader.opacityGamma );
			alphaScissorTreshold = new ( this,  CCHairScissorShader.alphaScissorTreshold );
			rootMap = new ( this,  CCHairScissorShader.rootMap );
			flowMap = new ( this,  CCHairScissorShader.flowMap );
			idMap = new ( this,  CCHairScissorShader.idMap );
			diffuseStrength = new ( this,  CCHairScissorShader.diffuseStrength );
			vertexColorStrength = new ( this,  CCHairScissorShader.vertexColorStrength );
			vertexGreyToColor = new ( this,  CCHairScissorShader.vertexGreyToColor );
			activateHairColor = new ( this,  CCHairScissorShader.activateHairColor );
			baseColorMapStrength = new ( this,  CCHairScissorShader.baseColorMapStrength );
			strandRootColor = new ( this,  CCHairScissorShader.strandRootColor );
			strandRootStrength = new ( this,  CCHairScissorShader.strandRootStrength );
			strandEndColor = new ( this,  CCHairScissorShader.strandEndColor );
			strandEndStrength = new ( this,  CCHairScissorShader.strandEndStrength );
			strandGamma = new ( this,  CCHairScissorShader.strandGamma );
			maximumHighlightAmount = new ( this,  CCHairScissorShader.maximumHighlightAmount );
			highlightFadeOutStart = new ( this,  CCHairScissorShader.highlightFadeOutStart );
			highlightFadeOutEnd = new ( this,  CCHairScissorShader.highlightFadeOutEnd );
			highlightFadeOutPower = new ( this,  CCHairScissorShader.highlightFadeOutPower );
			highlightFadeOutAmount = new ( this,  CCHairScissorShader.highlightFadeOutAmount );
			highlightAColor = new ( this,  CCHairScissorShader.highlightAColor );
			highlightAStrength = new ( this,  CCHairScissorShader.highlightAStrength );
			highlightARange = new ( this,  CCHairScissorShader.highlightARange );
			highlightAOverlapEnd = new ( this,  CCHairScissorShader.highlightAOverlapEnd );
			highlightAInvert = new ( this,  CCHairScissorShader.highlightAInvert );
			highlightBColor = new ( this,  CCHairScissorShader.highlightBColor );
			highlightBStrength = new ( this,  CCHairScissorShader.highlightBStrength );
			highlightBRange = new ( this,  CCHairScissorShader.highlightBRange );
			highlightBOverlapEnd = new ( this,  CCHairScissorShader.highlightBOverlapEnd );
			highlightBInvert = new ( this,  CCHairScissorShader.highlightBInvert );
			roughness = new ( this,  CCHairScissorShader.roughness );
			roughnessOffset = new ( this,  CCHairScissorShader.roughnessOffset );
			textureRoughness = new ( this,  CCHairScissorShader.textureRoughness );
			metallic = new ( this,  CCHairScissorShader.metallic );
			metallicOffset = new ( this,  CCHairScissorShader.metallicOffset );
			textureMetallic = new ( this,  CCHairScissorShader.textureMetallic );
			specular = new ( this,  CCHairScissorShader.specular );
			specularOpacityAmount = new ( this,  CCHairScissorShader.specularOpacityAmount );
			specularOpacityGamma = new ( this,  CCHairScissorShader.specularOpacityGamma );
			anisotropyRatio = new ( this,  CCHairScissorShader.anisotropyRatio );
			textureEmission = new ( this,  CCHairScissorShader.textureEmission );
			emission = new ( this,  CCHairScissorShader.emission );
			emissionEnergy = new ( this,  CCHairScissorShader.emissionEnergy );
			backlight = new ( this,  CCHairScissorShader.backlight );
			albedoToBacklightAmount = new ( this,  CCHairScissorShader.albedoToBacklightAmount );
			textureBacklight = new ( this,  CCHairScissorShader.textureBacklight );
			subsurfaceScatteringStrength = new ( this,  CCHairScissorShader.subsurfaceScatteringStrength );
			textureAmbientOcclusion = new ( this,  CCHairScissorShader.textureAmbientOcclusion );
			aoLightAffect = new ( this,  CCHairScissorShader.aoLightAffect );
			ambientOcclusion = new ( this,  CCHairScissorShader.ambientOcclusion );
			aoGamma = new ( this,  CCHairScissorShader.aoGamma );
			rootOcclusionAmount = new ( this,  CCHairScissorShader.rootOcclusionAmount );
			rootOcclusionRange = new ( this,  CCHairScissorShader.rootOcclusionRange );
			endOcclusionAmount = new ( this,  CCHairScissorShader.endOcclusionAmount );
			endOcclusionRange = new ( this,  CCHairScissorShader.endOcclusionRange );
			// The assignment order matches the field declaration order above, which makes a
			// missing or misplaced pairing easy to spot when the lists are compared side by side.
			rootBasedOcclusion = new ( this,  CCHairScissorShader.rootBasedOcclusion );
		}
	}
}
