/*
 * Builds a flat leaf outline and turns it into a filled mesh on the output node whenever update is
 * set or updateAlways stays on. CreateStrandPart makes each strand as a closed outline along +X.
 * Create rotates each strand, lifts it to its height from curve samples, and adds a mirrored copy.
 * It then adds a center strand that is symmetric around X = 0 and jitters every path with one
 * seeded generator. Finally it unions all the paths into a single shape, and that shape's fill
 * geometry becomes the mesh.
 */
using System.Collections.Generic;

using Godot;

namespace Welnevio
{
    [Tool]
    [GlobalClass]
    [Icon("res://addons/welnevio_action_library/Icons/Spline.svg")]
    public partial class LeafMesh:Node3D
    {
        [Export] public MeshInstance3D output;
        [Export] public int seed;
        [Export] public bool update = false;
        [Export] public bool updateAlways = false;
        [Export] public float height;

        [Export] public Curve centerStrandShape;
        [Export] public float centerStrandShapeTopOffset;
        [Export] public float centerStrandShapeBottomOffset;

        [Export] public int numStrands;
        [Export] public Curve strandHeightPositions;
        [Export] public Curve strandShape;
        [Export] public Curve strandSize;
        [Export] public Curve strandWidth;
        [Export] public Curve strandLength;
        [Export] public Curve strandAngles;
        [Export] public int strandResolution = 20;

        [Export] public float positionJitterMax;
        [Export] public Vector2 positionJitterScale;
        [Export] public Vector2 positionJitterOffset;

        public override void _Process( double delta )
        {
            if( !update && !updateAlways )
            {
                return;
            }

            // Cleared before building, so a one-shot request runs only once even if Create throws.
            update = false;

            try
            {
                Create();    
            }
            catch( System.Exception e )
            {
              RJLog.Error( e );  
              // A failure also stops continuous rebuilding, so the same error isn't raised again
              // every frame.
              updateAlways = false;
            }
            
            
        }

        private void Create()
        {
            var paths = new List<Path2>();

            for( var i = 0 ; i < numStrands ; i++ )
            {
                var strandPart  = CreateStrandPart( i );
                // 5 strands give 0, 0.25, 0.5, 0.75, 1; a single strand uses 0.
                var normalizedI = numStrands > 1 ? ( i ) / (float) ( numStrands - 1 ) : 0f;

                var pos         = strandHeightPositions.Sample( normalizedI ) * height;
                // The curve gives whole turns rather than degrees, so a sample of 0.25 becomes 90
                // degrees.
                var rot         = Mathf.DegToRad( strandAngles.Sample( normalizedI ) * 360 );

                var transform   = new Transform2D(rot, new Vector2( 0, pos ) );

                strandPart.ApplyTransform( transform );

                paths.Add( strandPart );

                var mirrored    = strandPart.Clone();

                mirrored.MirrorX();

                paths.Add( mirrored );
            } 

            var centerStrand = new List<Vector2>();

            for( var i = 0 ; i < strandResolution ; i++ )
            {
                var normalizedI = i / (float) ( strandResolution - 1 );
                var pos         = strandHeightPositions.Sample( normalizedI );
                var positionX   = centerStrandShape.Sample( normalizedI );
                var totalHeight = height + centerStrandShapeTopOffset + centerStrandShapeBottomOffset;
                
                // For example, height 10 with top offset 1 and bottom offset 2 gives a total of
                // 13, so samples 0 and 1 map to Y values of -2 and 11.
                var  centerStrandVertex = new Vector2( positionX, pos * totalHeight - centerStrandShapeBottomOffset );
            
                centerStrand.Add( centerStrandVertex );
            }

            // Walking the first half backwards with X negated closes the outline on the other
            // side; a resolution of 3 yields six vertices.
            for( var i = 0 ; i < strandResolution ; i++ )
            {
                var index = strandResolution - 1 - i;

                var vertex = centerStrand[index];
                vertex.X = -vertex.X;

                centerStrand.Add( vertex );
            }

            var centerPath  = new Path2( centerStrand );

            paths.Add( centerPath );

            // A new generator is seeded on each build, so the jitter always starts from the seed;
            // paths draw from it in list order.
            var random = new LCG();
            random.SetSeed( seed );

            paths.ForEach( p => {
                p.PositionJitter( positionJitterMax, positionJitterScale, positionJitterOffset, random );
            });

            var shape   = Shape2.UnionAll( paths );
            var geo     = shape.CreateFillMeshGeometry();
            var mesh    = geo.GenerateMesh( Mesh.PrimitiveType.Triangles );

            output.Mesh = mesh;
        }


        /// <summary>
        /// Returns one closed strand outline lying along +X from 0 to length, with its half-width
        /// set by the strandShape sample times width.
        /// </summary>
        private Path2 CreateStrandPart( int index )
        {
            var vertices    = new List<Vector2>();

            var normalizedX = numStrands > 1 ? index / (float) ( numStrands - 1 ) : 0f;
            // Size scales both width and length; for example, size 2 with a width sample of 0.5
            // and a length sample of 3 gives a width of 1 and a length of 6.
            var size        = strandSize.Sample( normalizedX );

            var width       = strandWidth.Sample( normalizedX ) * size;
            var length      = strandLength.Sample( normalizedX ) * size;

            for( var i = 0 ; i < strandResolution ; i++ )
            {
                var normalizedI     = i / (float) ( strandResolution - 1 );

                var vertex          = new Vector2(
                    normalizedI * length,
                    strandShape.Sample( normalizedI ) * width
                );

                vertices.Add( vertex );
            }

            // The lower edge reuses the upper vertices in reverse with Y negated, so the outline
            // runs out along the top and back along the bottom.
            for( var i = 0 ; i < strandResolution ; i++ )
            {
                var index_2   = strandResolution - 1 - i;

                var vertex    = vertices[index_2];
                vertex.Y      = -vertex.Y;

                vertices.Add( vertex );
            }


            var path    = new Path2( vertices );
            
           
            return path;
        }

        
    }
}
