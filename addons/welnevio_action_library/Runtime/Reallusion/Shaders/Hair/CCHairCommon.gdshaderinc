// Uniforms and surface of the character hair shaders; each variant in Variants/ adds how the
// opacity is used (discard, scissor, blend, shadow).

uniform bool enabled = true;

group_uniforms Color;
uniform vec4 albedo : source_color = vec4( 1.0 );
uniform sampler2D texture_albedo : source_color, hint_default_white, filter_linear_mipmap_anisotropic, repeat_enable;
uniform vec3 hslOffset = vec3( 0.0 );
uniform sampler2D texture_blend : source_color, hint_default_white, filter_linear_mipmap, repeat_enable;
uniform float blendAmount : hint_range( 0.0, 1.0 ) = 0.0;
uniform float naturalColors : hint_range( 0.0, 1.0 ) = 0.0;
uniform sampler2D texture_opacity : hint_default_white, filter_linear_mipmap_anisotropic, repeat_enable;
uniform float opacity : hint_range( 0.0, 1.0 ) = 1.0;
uniform float opacityGamma : hint_range( 0.01, 4.0 ) = 1.0;

group_uniforms Maps;
uniform sampler2D rootMap : hint_default_white, filter_linear_mipmap, repeat_enable;
uniform sampler2D flowMap : hint_default_black, filter_linear_mipmap, repeat_enable;
uniform sampler2D idMap : hint_default_black, filter_linear_mipmap, repeat_enable;
uniform float diffuseStrength : hint_range( 0.0, 2.0 ) = 1.0;
uniform float vertexColorStrength : hint_range( 0.0, 1.0 ) = 0.0;
uniform vec4 vertexGreyToColor : source_color = vec4( 1.0 );

group_uniforms Strands;
uniform bool activateHairColor = false;
uniform float baseColorMapStrength : hint_range( 0.0, 1.0 ) = 1.0;
uniform vec4 strandRootColor : source_color = vec4( 0.2, 0.15, 0.1, 1.0 );
uniform float strandRootStrength : hint_range( 0.0, 2.0 ) = 1.0;
uniform vec4 strandEndColor : source_color = vec4( 0.5, 0.4, 0.3, 1.0 );
uniform float strandEndStrength : hint_range( 0.0, 2.0 ) = 1.0;
uniform float strandGamma : hint_range( 0.01, 4.0 ) = 1.0;

group_uniforms Highlights;
uniform float maximumHighlightAmount : hint_range( 0.0, 1.0 ) = 1.0;
uniform float highlightFadeOutStart : hint_range( 0.0, 1.0 ) = 0.0;
uniform float highlightFadeOutEnd : hint_range( 0.0, 1.0 ) = 1.0;
uniform float highlightFadeOutPower : hint_range( 0.01, 4.0 ) = 1.0;
uniform float highlightFadeOutAmount : hint_range( 0.0, 1.0 ) = 0.0;
uniform vec4 highlightAColor : source_color = vec4( 1.0 );
uniform float highlightAStrength : hint_range( 0.0, 1.0 ) = 0.0;
uniform vec3 highlightARange = vec3( 0.0, 0.5, 1.0 );
uniform float highlightAOverlapEnd : hint_range( 0.0, 1.0 ) = 1.0;
uniform float highlightAInvert : hint_range( 0.0, 1.0 ) = 0.0;
uniform vec4 highlightBColor : source_color = vec4( 1.0 );
uniform float highlightBStrength : hint_range( 0.0, 1.0 ) = 0.0;
uniform vec3 highlightBRange = vec3( 0.0, 0.5, 1.0 );
uniform float highlightBOverlapEnd : hint_range( 0.0, 1.0 ) = 1.0;
uniform float highlightBInvert : hint_range( 0.0, 1.0 ) = 0.0;

group_uniforms Surface;
uniform float roughness : hint_range( 0.0, 1.0 ) = 0.6;
uniform float roughnessOffset : hint_range( -1.0, 1.0 ) = 0.0;
uniform sampler2D texture_roughness : hint_roughness_r, filter_linear_mipmap, repeat_enable;
uniform float metallic : hint_range( 0.0, 1.0 ) = 0.0;
uniform float metallicOffset : hint_range( -1.0, 1.0 ) = 0.0;
uniform sampler2D texture_metallic : hint_default_white, filter_linear_mipmap, repeat_enable;
uniform float specular : hint_range( 0.0, 1.0 ) = 0.5;
uniform float specularOpacityAmount : hint_range( 0.0, 1.0 ) = 0.0;
uniform float specularOpacityGamma : hint_range( 0.01, 4.0 ) = 1.0;
uniform float anisotropy_ratio : hint_range( -1.0, 1.0 ) = 0.5;

group_uniforms Emission;
uniform sampler2D texture_emission : source_color, hint_default_black, filter_linear_mipmap, repeat_enable;
uniform vec4 emission : source_color = vec4( 0.0, 0.0, 0.0, 1.0 );
uniform float emission_energy : hint_range( 0.0, 16.0 ) = 1.0;
uniform vec4 backlight : source_color = vec4( 0.0, 0.0, 0.0, 1.0 );
uniform float albedoToBacklightAmount : hint_range( 0.0, 1.0 ) = 0.0;
uniform sampler2D texture_backlight : hint_default_white, filter_linear_mipmap, repeat_enable;
uniform float subsurface_scattering_strength : hint_range( 0.0, 1.0 ) = 0.0;

group_uniforms Occlusion;
uniform sampler2D texture_ambient_occlusion : hint_default_white, filter_linear_mipmap, repeat_enable;
uniform float ao_light_affect : hint_range( 0.0, 1.0 ) = 0.0;
uniform float ambientOcclusion : hint_range( 0.0, 1.0 ) = 1.0;
uniform float aoGamma : hint_range( 0.01, 4.0 ) = 1.0;
uniform float rootOcclusionAmount : hint_range( 0.0, 1.0 ) = 0.0;
uniform float rootOcclusionRange : hint_range( 0.0, 1.0 ) = 0.2;
uniform float endOcclusionAmount : hint_range( 0.0, 1.0 ) = 0.0;
uniform float endOcclusionRange : hint_range( 0.0, 1.0 ) = 0.2;
uniform float rootBasedOcclusion : hint_range( 0.0, 1.0 ) = 0.0;
group_uniforms;

vec3 hairRgbToHsv( vec3 c )
{
  vec4 k = vec4( 0.0, -1.0 / 3.0, 2.0 / 3.0, -1.0 );
  vec4 p = mix( vec4( c.bg, k.wz ), vec4( c.gb, k.xy ), step( c.b, c.g ) );
  vec4 q = mix( vec4( p.xyw, c.r ), vec4( c.r, p.yzx ), step( p.x, c.r ) );
  float d = q.x - min( q.w, q.y );
  return vec3( abs( q.z + ( q.w - q.y ) / ( 6.0 * d + 0.0000000001 ) ), d / ( q.x + 0.0000000001 ), q.x );
}

vec3 hairHsvToRgb( vec3 c )
{
  vec3 p = abs( fract( c.xxx + vec3( 1.0, 2.0 / 3.0, 1.0 / 3.0 ) ) * 6.0 - 3.0 );
  return c.z * mix( vec3( 1.0 ), clamp( p - 1.0, 0.0, 1.0 ), c.y );
}

// How much of a highlight band (start, peak, end of range over the id map) covers the id.
float hairHighlight( float id, vec3 range, float overlapEnd, float invert )
{
  float band = smoothstep( range.x, range.y, id ) * ( 1.0 - smoothstep( range.y, range.z, id ) * overlapEnd );
  return mix( band, 1.0 - band, invert );
}

struct HairSurface
{
  vec3 albedo;
  float alpha;
  float roughness;
  float metallic;
  float specular;
  vec3 emission;
  vec3 backlight;
  float ao;
};

// root is 1 at the strand root and 0 at its tip.
HairSurface hairSurface( vec2 uv, vec4 vertexColor )
{
  HairSurface s;

  vec4 baseColor = texture( texture_albedo, uv ) * albedo;
  vec3 color = baseColor.rgb;
  float root = texture( rootMap, uv ).r;

  if ( enabled )
  {
    vec3 hsv = hairRgbToHsv( color );
    hsv = vec3( fract( hsv.x + hslOffset.x ), clamp( hsv.y + hslOffset.y, 0.0, 1.0 ), max( hsv.z + hslOffset.z, 0.0 ) );
    color = hairHsvToRgb( hsv );

    color = mix( color, color * texture( texture_blend, uv ).rgb, blendAmount );
    color = mix( color, pow( color, vec3( 1.2 ) ) * vec3( 1.0, 0.96, 0.9 ), naturalColors );

    if ( activateHairColor )
    {
      vec3 strand = mix( strandEndColor.rgb * strandEndStrength, strandRootColor.rgb * strandRootStrength, pow( root, strandGamma ) );
      color = mix( strand, strand * color, baseColorMapStrength );
    }

    vec3 greyTinted = mix( vertexGreyToColor.rgb, vec3( 1.0 ), vertexColor.r );
    color = mix( color, color * greyTinted, vertexColorStrength );
    color *= diffuseStrength;

    float id = texture( idMap, uv ).r;
    float fadeOut = pow( clamp( ( root - highlightFadeOutStart ) / max( highlightFadeOutEnd - highlightFadeOutStart, 0.0001 ), 0.0, 1.0 ), highlightFadeOutPower );
    float highlightFade = mix( 1.0, fadeOut, highlightFadeOutAmount );
    float a = min( hairHighlight( id, highlightARange, highlightAOverlapEnd, highlightAInvert ) * highlightAStrength, maximumHighlightAmount ) * highlightFade;
    float b = min( hairHighlight( id, highlightBRange, highlightBOverlapEnd, highlightBInvert ) * highlightBStrength, maximumHighlightAmount ) * highlightFade;
    color = mix( color, highlightAColor.rgb, a );
    color = mix( color, highlightBColor.rgb, b );
  }

  s.albedo = color;
  s.alpha = pow( clamp( texture( texture_opacity, uv ).r * baseColor.a * opacity, 0.0, 1.0 ), opacityGamma );

  s.roughness = clamp( texture( texture_roughness, uv ).r * roughness + roughnessOffset, 0.0, 1.0 );
  s.metallic = clamp( texture( texture_metallic, uv ).r * metallic + metallicOffset, 0.0, 1.0 );
  s.specular = specular * mix( 1.0, pow( s.alpha, specularOpacityGamma ), specularOpacityAmount );

  s.emission = ( emission.rgb + texture( texture_emission, uv ).rgb ) * emission_energy;
  s.backlight = mix( backlight.rgb, color, albedoToBacklightAmount ) * texture( texture_backlight, uv ).rgb;

  float ao = mix( 1.0, pow( texture( texture_ambient_occlusion, uv ).r, aoGamma ), ambientOcclusion );
  float rootOcclusion = 1.0 - rootOcclusionAmount * ( 1.0 - smoothstep( 0.0, rootOcclusionRange, 1.0 - root ) );
  float endOcclusion = 1.0 - endOcclusionAmount * ( 1.0 - smoothstep( 0.0, endOcclusionRange, root ) );
  s.ao = ao * rootOcclusion * endOcclusion * mix( 1.0, 1.0 - root, rootBasedOcclusion );

  return s;
}
