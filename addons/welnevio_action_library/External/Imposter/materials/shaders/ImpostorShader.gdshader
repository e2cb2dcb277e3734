// Octahedral imposter on a camera-facing quad. The atlas holds imposterFrames views; the frame
// whose baking direction is closest to the direction from the object to the camera is drawn.
// Frame (x, y) of the atlas (y from the top) was baked from OctahedralMapping.Map(frame / (n - 1)).
shader_type spatial;
render_mode cull_disabled;

uniform bool isFullSphere = false;
uniform vec2 imposterFrames = vec2( 4.0 );
uniform sampler2D imposterTextureAlbedo : source_color, hint_default_white;
uniform sampler2D imposterTextureNormal : hint_normal;
uniform sampler2D imposterTextureOrm : hint_default_white;
uniform sampler2D imposterTextureDepth : hint_default_white;

varying flat vec2 frame;

vec2 directionToOctahedralUV( vec3 direction )
{
	direction /= abs( direction.x ) + abs( direction.y ) + abs( direction.z );

	if ( ! isFullSphere )
	{
		return vec2( direction.x + direction.z + 1.0, direction.z - direction.x + 1.0 ) * 0.5;
	}

	vec2 uv = direction.xz;

	if ( direction.y < 0.0 )
	{
		uv = vec2( sign( direction.x ) * ( 1.0 - abs( direction.z ) ), sign( direction.z ) * ( 1.0 - abs( direction.x ) ) );
	}

	return uv * 0.5 + 0.5;
}

void vertex()
{
	vec3 cameraDirection = ( inverse( MODEL_MATRIX ) * vec4( CAMERA_POSITION_WORLD, 1.0 ) ).xyz;

	if ( ! isFullSphere )
	{
		cameraDirection.y = max( cameraDirection.y, 0.0 );
	}

	cameraDirection = length( cameraDirection ) > 0.0 ? normalize( cameraDirection ) : vec3( 0.0, 1.0, 0.0 );

	frame = clamp( round( directionToOctahedralUV( cameraDirection ) * ( imposterFrames - 1.0 ) ), vec2( 0.0 ), imposterFrames - 1.0 );

	MODELVIEW_MATRIX = VIEW_MATRIX * mat4(
		INV_VIEW_MATRIX[ 0 ] * length( MODEL_MATRIX[ 0 ].xyz ),
		INV_VIEW_MATRIX[ 1 ] * length( MODEL_MATRIX[ 1 ].xyz ),
		INV_VIEW_MATRIX[ 2 ] * length( MODEL_MATRIX[ 2 ].xyz ),
		MODEL_MATRIX[ 3 ]
	);
	MODELVIEW_NORMAL_MATRIX = mat3( MODELVIEW_MATRIX );
}

void fragment()
{
	vec2 atlasUV = ( frame + UV ) / imposterFrames;

	vec4 albedo = texture( imposterTextureAlbedo, atlasUV );
	vec3 orm = texture( imposterTextureOrm, atlasUV ).rgb;

	ALBEDO = albedo.rgb;
	ALPHA = albedo.a;
	ALPHA_SCISSOR_THRESHOLD = 0.5;
	NORMAL_MAP = texture( imposterTextureNormal, atlasUV ).rgb;
	AO = orm.r;
	ROUGHNESS = orm.g;
	METALLIC = orm.b;
}
