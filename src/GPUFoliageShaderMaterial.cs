/*
 * Binds the foliage shader to a material and exposes each of its uniforms as a typed property
 * object. The constructor first sets Shader from GPUFoliageShaderShader, then builds one
 * CustomMaterialProperty per field from the matching uniform descriptor on that same class,
 * passing this material as owner. The fields are readonly, so the constructor is the only place
 * they are assigned. Callers keep these objects and change uniform values through them. Fields
 * come in groups (position, rotation, scale, occupancy, discard, colour, map), mirrored one for
 * one in the constructor.
 */
using Godot;
using Godot.Collections;

namespace Welnevio
{
	[Tool]
	public partial class GPUFoliageShaderMaterial: CustomMaterial
  {
	/// <summary>
	/// Each field's generic argument is the C# type its uniform takes, and the field declaration
	/// and its constructor call must name the same type for the assignment to compile. Changing a
	/// uniform's type therefore touches both lines.
	/// </summary>
	public readonly CustomMaterialProperty<Vector3> cameraPosition;
    public readonly CustomMaterialProperty<float> yaw;
    public readonly CustomMaterialProperty<float> cellSize;

    // Optimization

    public readonly CustomMaterialProperty<int> width;
    /// <summary>
    /// width and height are the only int-typed properties; every other scalar here is a float, so
    /// only these two take whole numbers.
    /// </summary>
    public readonly CustomMaterialProperty<int> height;

    // Position

    public readonly CustomMaterialProperty<Texture2D> positionVariance;

    /// <summary>
    /// The position group pairs its variance texture with its own UV scale and offset. Rotation,
    /// scale and occupancy repeat this texture, scale and offset pattern with separate fields, so
    /// changing one group's UV pair leaves the other groups' values untouched.
    /// </summary>
    public readonly CustomMaterialProperty<Vector3> maxPositionOffset;
    public readonly CustomMaterialProperty<Vector3> positionOffset;
    public readonly CustomMaterialProperty<Vector2> positionUvScale;
    public readonly CustomMaterialProperty<Vector2> positionUvOffset;

    public readonly CustomMaterialProperty<float> heightOffset;
    /// <summary>
    /// The height map and its min/max pair are separate properties. Nothing in this class keeps
    /// minHeight below maxHeight, and the same holds for every min/max pair below.
    /// </summary>
    public readonly CustomMaterialProperty<Texture2D> heightMap;
    public readonly CustomMaterialProperty<float> minHeight;
    public readonly CustomMaterialProperty<float> maxHeight;

    // Rotation
    
    public readonly CustomMaterialProperty<Texture2D> rotationVariance;
    public readonly CustomMaterialProperty<Vector3> minRotation;
    public readonly CustomMaterialProperty<Vector3> maxRotation;
    public readonly CustomMaterialProperty<Vector2> rotationUvScale;
    public readonly CustomMaterialProperty<Vector2> rotationUvOffset;
    
    // Scale
    
    public readonly CustomMaterialProperty<Texture2D> scaleVariance;
    /// <summary>
    /// The contrast scale and centre exist only in the scale group; rotation and occupancy have no
    /// matching contrast properties here.
    /// </summary>
    public readonly CustomMaterialProperty<float> scaleVarianceContrastScale;
    public readonly CustomMaterialProperty<float> scaleVarianceContrastCenter;
    public readonly CustomMaterialProperty<Vector3> minScale;
    public readonly CustomMaterialProperty<Vector3> maxScale;
    /// <summary>
    /// Scale has two ranges, each set independently: the per-axis Vector3 minScale/maxScale and the
    /// single-float uniScaleMin/uniScaleMax pair.
    /// </summary>
    public readonly CustomMaterialProperty<float> uniScaleMin;
    public readonly CustomMaterialProperty<float> uniScaleMax;
    public readonly CustomMaterialProperty<Vector2> uniScaleUvOffset;
    public readonly CustomMaterialProperty<Vector2> scaleUvScale;
    public readonly CustomMaterialProperty<Vector2> scaleUvOffset;

    // Occupancy

    public readonly CustomMaterialProperty<float> occupancyAmount;
    public readonly CustomMaterialProperty<float> occupancyPower;
    public readonly CustomMaterialProperty<float> occupancyTreshold;
    public readonly CustomMaterialProperty<float> occupancyHideOffset;
    public readonly CustomMaterialProperty<float> occupancyHideScale;
    public readonly CustomMaterialProperty<Texture2D> occupancyVariance;
    public readonly CustomMaterialProperty<Vector2> occupancyUvScale;
    public readonly CustomMaterialProperty<Vector2> occupancyUvOffset;

    // Discard
    
    public readonly CustomMaterialProperty<float> hideStart;
    public readonly CustomMaterialProperty<float> hideMax;
    public readonly CustomMaterialProperty<float> hideOffset;
    public readonly CustomMaterialProperty<float> discardTreshold;
    public readonly CustomMaterialProperty<float> discardOffset;

    // Color

    public readonly CustomMaterialProperty<Texture2D> coverageMap;
    /// <summary>
    /// Like heightMap, coverageMap and colorMap have no UV scale or offset field of their own.
    /// </summary>
    public readonly CustomMaterialProperty<Texture2D> colorMap;

    // Map

    public readonly CustomMaterialProperty<Vector2> mapSize;
	public readonly CustomMaterialProperty<Vector2> mapCenter;
	
	/// <summary>
	/// Runs for every new instance, including ones made in the editor since the class is a [Tool].
	/// Each property receives this instance, so property objects are never shared between
	/// materials.
	/// </summary>
	public GPUFoliageShaderMaterial()
    {
        // Shader is set before any property is built, so each CustomMaterialProperty created below
        // is bound to a material that already carries the foliage shader. Moving this line after
        // them would change that order.
        Shader = GPUFoliageShaderShader.shader.Get();

		// cameraPosition, yaw and cellSize sit outside the named groups and are created first. The
		// constructor follows the field declaration order throughout, so a missing assignment is
		// easy to spot.
		cameraPosition = new CustomMaterialProperty<Vector3>( this, GPUFoliageShaderShader.cameraPosition );
        yaw = new CustomMaterialProperty<float>( this, GPUFoliageShaderShader.yaw );
        cellSize = new CustomMaterialProperty<float>( this, GPUFoliageShaderShader.cellSize );

        // Optimization
        width = new CustomMaterialProperty<int>( this, GPUFoliageShaderShader.width );
        height = new CustomMaterialProperty<int>( this, GPUFoliageShaderShader.height );
        
        // Position

        positionVariance = new CustomMaterialProperty<Texture2D>( this, GPUFoliageShaderShader.positionVariance );

        maxPositionOffset = new CustomMaterialProperty<Vector3>( this, GPUFoliageShaderShader.maxPositionOffset );
        positionOffset = new CustomMaterialProperty<Vector3>( this, GPUFoliageShaderShader.positionOffset );
        positionUvScale = new CustomMaterialProperty<Vector2>( this, GPUFoliageShaderShader.positionUvScale );
        positionUvOffset = new CustomMaterialProperty<Vector2>( this, GPUFoliageShaderShader.positionUvOffset );

        heightOffset = new CustomMaterialProperty<float>( this, GPUFoliageShaderShader.heightOffset );
        heightMap = new CustomMaterialProperty<Texture2D>( this, GPUFoliageShaderShader.heightMap );
        minHeight = new CustomMaterialProperty<float>( this, GPUFoliageShaderShader.minHeight );
        maxHeight = new CustomMaterialProperty<float>( this, GPUFoliageShaderShader.maxHeight );

        // Rotation
        
        rotationVariance = new CustomMaterialProperty<Texture2D>( this, GPUFoliageShaderShader.rotationVariance );
        minRotation = new CustomMaterialProperty<Vector3>( this, GPUFoliageShaderShader.minRotation );
        maxRotation = new CustomMaterialProperty<Vector3>( this, GPUFoliageShaderShader.maxRotation );
        rotationUvScale = new CustomMaterialProperty<Vector2>( this, GPUFoliageShaderShader.rotationUvScale );
        rotationUvOffset = new CustomMaterialProperty<Vector2>( this, GPUFoliageShaderShader.rotationUvOffset );
        
        // Scale
        
        scaleVariance = new CustomMaterialProperty<Texture2D>( this, GPUFoliageShaderShader.scaleVariance );
        scaleVarianceContrastScale = new CustomMaterialProperty<float>( this, GPUFoliageShaderShader.scaleVarianceContrastScale );
        scaleVarianceContrastCenter = new CustomMaterialProperty<float>( this, GPUFoliageShaderShader.scaleVarianceContrastCenter );
        minScale = new CustomMaterialProperty<Vector3>( this, GPUFoliageShaderShader.minScale );
        maxScale = new CustomMaterialProperty<Vector3>( this, GPUFoliageShaderShader.maxScale );
        uniScaleMin = new CustomMaterialProperty<float>( this, GPUFoliageShaderShader.uniScaleMin );
        uniScaleMax = new CustomMaterialProperty<float>( this, GPUFoliageShaderShader.uniScaleMax );
        uniScaleUvOffset = new CustomMaterialProperty<Vector2>( this, GPUFoliageShaderShader.uniScaleUvOffset );
        scaleUvScale = new CustomMaterialProperty<Vector2>( this, GPUFoliageShaderShader.scaleUvScale );
        scaleUvOffset = new CustomMaterialProperty<Vector2>( this, GPUFoliageShaderShader.scaleUvOffset );

        // Occupancy

        occupancyAmount = new CustomMaterialProperty<float>( this, GPUFoliageShaderShader.occupancyAmount );
        occupancyPower = new CustomMaterialProperty<float>( this, GPUFoliageShaderShader.occupancyPower );
        occupancyTreshold = new CustomMaterialProperty<float>( this, GPUFoliageShaderShader.occupancyTreshold );
        occupancyHideOffset = new CustomMaterialProperty<float>( this, GPUFoliageShaderShader.occupancyHideOffset );
        occupancyHideScale = new CustomMaterialProperty<float>( this, GPUFoliageShaderShader.occupancyHideScale );
        occupancyVariance = new CustomMaterialProperty<Texture2D>( this, GPUFoliageShaderShader.occupancyVariance );
        occupancyUvScale = new CustomMaterialProperty<Vector2>( this, GPUFoliageShaderShader.occupancyUvScale );
        occupancyUvOffset = new CustomMaterialProperty<Vector2>( this, GPUFoliageShaderShader.occupancyUvOffset );

        // Discard
        hideStart = new CustomMaterialProperty<float>( this, GPUFoliageShaderShader.hideStart );
        hideMax = new CustomMaterialProperty<float>( this, GPUFoliageShaderShader.hideMax );
        hideOffset = new CustomMaterialProperty<float>( this, GPUFoliageShaderShader.hideOffset );
        discardTreshold = new CustomMaterialProperty<float>( this, GPUFoliageShaderShader.discardTreshold );
        discardOffset = new CustomMaterialProperty<float>( this, GPUFoliageShaderShader.discardOffset );
        
        // Color
        coverageMap = new CustomMaterialProperty<Texture2D>( this, GPUFoliageShaderShader.coverageMap );
        colorMap = new CustomMaterialProperty<Texture2D>( this, GPUFoliageShaderShader.colorMap );
        
        // map
        mapSize = new CustomMaterialProperty<Vector2>( this, GPUFoliageShaderShader.mapSize );
        // mapCenter is the last property. Adding a uniform needs both a new readonly field and a
        // new assignment here, or that field stays null.
        mapCenter = new CustomMaterialProperty<Vector2>( this, GPUFoliageShaderShader.mapCenter );
    }
    

  }
}
