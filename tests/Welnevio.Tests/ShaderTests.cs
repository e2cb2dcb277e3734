/*
 * xUnit tests that pin the exact shader text produced by the generation helpers. They cover
 * declaration snippets, code pieces and their sortable flag, the order of texture hints, alpha
 * fade fragments and includes, mask combining formulas, chains between transform spaces, and how
 * variant lists merge. Each test calls a static helper and compares strings, often through Text.
 */
using System.Collections.Generic;
using Godot;
using Xunit;

namespace Welnevio.Tests;

public class ShaderTests
{
	/// <summary>
	/// Joins the GetCode output of every piece with no separator, so pieces "a" and "b" read as
	/// "ab".
	/// </summary>
	static string Text( List<ShaderCode> code ) => string.Join( "", code.ConvertAll( c => c.GetCode() ) );

	[Fact]
	public void SnippetHelpersWriteShaderDeclarations()
	{
		Assert.Equal( "uniform float a:hint_range( 0.0, 1.0) = 0.5;", ShaderGenerationModule.Uniform01( "a", 0.5f ) );
		Assert.Equal( "uniform vec4 c:source_color = vec4( 1.0, 0.5, 0.0, 1.0);", ShaderGenerationModule.Uniform( "c", new Color( 1, 0.5f, 0, 1 ) ) );
		Assert.Equal( "varying vec2 v;", ShaderGenerationModule.VaryingVec2( "v" ) );
		Assert.Equal( "uniform sampler2D depthTexture:hint_depth_texture, repeat_disable, filter_nearest;", ShaderGenerationModule.DepthTextureUniform() );
		Assert.Equal( "#include \"res://addons/welnevio_action_library/Runtime/Shading/Library/Noise.gdshaderinc\"\n", Text( ShaderGenerationModule.IncludeNoiseLibrary() ) );
	}

	[Fact]
	public void CodeFromSeveralStringsIsOnePieceAndUnsortableCodeIsMarked()
	{
		var code = ShaderGenerationModule.ToCode( "a", "b" );

		Assert.Single( code );
		Assert.Equal( "ab", code[ 0 ].GetCode() );
		// Code built with ToCode is sortable, while ToUnsortableCode clears the flag, as the next
		// assertion checks.
		Assert.True( code[ 0 ].sortableCode );
		Assert.False( ShaderGenerationModule.ToUnsortableCode( "UV = UV;" )[ 0 ].sortableCode );
	}

	[Fact]
	public void TextureHintsPutNormalBeforeDefaultColour()
	{
		Assert.Equal( "source_color, hint_default_white, repeat_enable, filter_linear_mipmap_anisotropic",
			string.Join( ", ", TextureModule.GetTextureHints( true, false, true, TextureModule.TextureFilter.Linear_MipMap_Anisotropic, TextureModule.TextureDefault.White ) ) );
		// With the normal flag set, the expected list holds hint_normal and no default hint for
		// Black.
		Assert.Equal( "hint_normal, repeat_disable, filter_nearest",
			string.Join( ", ", TextureModule.GetTextureHints( false, true, false, TextureModule.TextureFilter.Nearest, TextureModule.TextureDefault.Black ) ) );
	}

	[Fact]
	public void AlphaFadeWritesAlphaOrDiscardsBelowItsThreshold()
	{
		Assert.Equal( "  ALPHA *= a;\n", AlphaFade.Fragment( "a", AlphaFadeMode.Alpha ) );
		// The zero mode discards at or below 0.001 rather than exactly 0.0.
		Assert.Contains( "if ( a <= 0.001 )", AlphaFade.Fragment( "a", AlphaFadeMode.DiscardTresholdZero ) );
		Assert.Contains( "if ( a <= 0.5 )", AlphaFade.Fragment( "a", AlphaFadeMode.DiscardTresholdHalf ) );
		// The one mode uses a strict comparison, so only a value of exactly 1.0 or more is kept.
		Assert.Contains( "if ( a < 1.0 )", AlphaFade.Fragment( "a", AlphaFadeMode.DiscardTresholdOne ) );
		// The empty mode returns null, not an empty string.
		Assert.Null( AlphaFade.Fragment( "a", AlphaFadeMode.___ ) );
	}

	[Fact]
	public void DitherDiscardNeedsTheNoiseLibraryAndOtherModesNone()
	{
		Assert.Contains( "ditherDiscard( a, FRAGCOORD )", AlphaFade.Fragment( "a", AlphaFadeMode.NoiseDitherDiscard ) );
		Assert.Contains( "Library/Noise.gdshaderinc", Text( AlphaFade.Includes( "a", AlphaFadeMode.NoiseDitherDiscard ) ) );
		// Modes other than dither give null includes, so only dither pulls in the noise library.
		Assert.Null( AlphaFade.Includes( "a", AlphaFadeMode.Alpha ) );
	}

	[Fact]
	public void MasksCombineByAddOrMultiplyAndNoMasksGiveOne()
	{
		// Names are built as prefix + "Mask" + index and joined by the operator; no semicolon is
		// appended.
		Assert.Equal( "float m = mMask0 + mMask1 + mMask2", SpatialMaskFormulaTypeUtility.GetCombiningCode( SpatialMaskFormulaType.Add, null, "m", "m", 3 ) );
		Assert.Equal( "float c = pMask0 * pMask1", SpatialMaskFormulaTypeUtility.GetCombiningCode( SpatialMaskFormulaType.Multiply, null, "c", "p", 2 ) );
		// With zero masks the result is 1.0, which leaves both add and multiply chains unchanged.
		Assert.Equal( "float c = 1.0", SpatialMaskFormulaTypeUtility.GetCombiningCode( SpatialMaskFormulaType.Add, null, "c", "p", 0 ) );
	}

	[Fact]
	public void CustomMaskFormulaReplacesOnlyExistingPlaceholders()
	{
		// With a count of 2, only _m0_ and _m1_ are replaced; _m2_ stays as written.
		Assert.Equal( "float c = max( pMask0, pMask1 ) * _m2_",
			SpatialMaskFormulaTypeUtility.GetCombiningCode( SpatialMaskFormulaType.Custom, "max( _m0_, _m1_ ) * _m2_", "c", "p", 2 ) );
		// A custom type whose formula is still unset adds nothing instead of throwing.
		Assert.Equal( "float c = ", SpatialMaskFormulaTypeUtility.GetCombiningCode( SpatialMaskFormulaType.Custom, null, "c", "p", 2 ) );
	}
	[Fact]
	public void PointsMoveThroughTheSpacesBetweenOneStepAtATime()
	{
		// View to Object passes through World: viewToWorld uses INV_VIEW_MATRIX, then worldToLocal
		// uses MODEL_MATRIX.
		Assert.Equal( "worldToLocal( viewToWorld( VERTEX, INV_VIEW_MATRIX ), MODEL_MATRIX )",
			ShaderTransformSpaceUtility.FromPoint( ShaderTransformSpace.View, ShaderTransformSpace.Object, "VERTEX" ) );
		// When both spaces match, the expression comes back unchanged.
		Assert.Equal( "VERTEX", ShaderTransformSpaceUtility.FromPoint( ShaderTransformSpace.View, ShaderTransformSpace.View, "VERTEX" ) );
	}

	[Fact]
	public void CombinedVariantsAppendCodeAndKeepTheOtherListWhenOneIsMissing()
	{
		var a = ShaderGenerationModule.ToVariants( "a" );
		var b = ShaderGenerationModule.ToVariants( "b" );

		// A null or empty list returns the other list instance itself, as Assert.Same shows.
		Assert.Same( b, ShaderVariant.CombineVariants( null, b ) );
		Assert.Same( a, ShaderVariant.CombineVariants( a, new List<ShaderVariant>() ) );
		// Two single variants merge into one variant whose code is a's followed by b's.
		Assert.Equal( "ab", Text( Assert.Single( ShaderVariant.CombineVariants( a, b ) ).shaderCode ) );
	}
}
