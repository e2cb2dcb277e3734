/*
 * Builds a flat plane mesh as a square grid of cells, each maxCellSize wide, whose vertex density
 * falls with distance from the origin as set by a curve. GetMeshGeometries fills the shared
 * geometries list and then calls Add for every grid cell. Add picks a division count through
 * CellSize and CellDivisions, compares it with the four neighbours, and snaps edge vertices onto a
 * coarser neighbour's grid so shared edges line up. Each cell goes into a center geometry or into
 * one of meshDivisions angular sector geometries.
 */
using Godot;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welnevio
{
    [Tool]
    [GlobalClass]
    public partial class ClipMapPlaneMeshType:PlaneMeshType
    {
        [Export] public float maxCellSize = 100.0f;
        [Export] public float minCellSize = 10.0f;
        [Export] public float centerMeshRadius = 100.0f;
        [Export] public ClipMapCellConstraints cellConstrains;

        [Export] public int meshDivisions = 8; 

        [Export] public Curve cellSizeOverDistance = MathX.Curve
        (
            0.0f, 1.0f,
            0.0f, 1.0f,
            0.0f, 1.0f
        );

        /// <summary>
        /// Tolerance for deciding that a UV coordinate lies on 0 or 1.
        /// </summary>
        static float edgeTreshold = 0.000001f;

        float xUnits;
        float zUnits;

        float sizeX;
        float sizeZ;

        Vector2 size;
        Vector2 offset;
        
        float maxDistance;

        /// <summary>
        /// Only set while GetMeshGeometries runs, so Add and GetMeshGeometry must only be called
        /// from inside it.
        /// </summary>
        List<MeshGeometry> geometries;

        public override List<MeshGeometry> GetMeshGeometries(float sizeX, float sizeZ)
        {
            // Slot 0 is the center geometry; sector i sits at slot i + 1 and is named by its start
            // angle, e.g. 0, 45, ... 315 for 8 divisions.
            geometries = new List<MeshGeometry>();

            geometries.Add( new MeshGeometry("Center"));
            
            for (int i = 0; i < meshDivisions; i++)
            {
                float angle = ((float) i / (float) meshDivisions) * 360;
                geometries.Add( new MeshGeometry("Angle " + angle));
            }

            this.sizeX = sizeX;
            this.sizeZ = sizeZ;

            // Cell counts are rounded up to an even number, e.g. sizeX 350 and maxCellSize 100
            // give ceil(1.75) * 2 = 4 cells, spanning 400.
            xUnits = Mathf.Ceil( sizeX / 2 / maxCellSize ) * 2;
            zUnits = Mathf.Ceil( sizeZ / 2 / maxCellSize ) * 2;

            size = new Vector2( xUnits * maxCellSize, zUnits * maxCellSize );
            offset = size /-2;
            // Distance at which the curve input reaches 1, half the shorter requested side.
            maxDistance = Mathf.Min( sizeX, sizeZ) / 2;
             
            this.LogInfo( xUnits, zUnits);

            for (int x = 0 ; x < xUnits; x++)
            {
                for (int z = 0 ; z < zUnits; z++)
                {
                    Add( x, z);
                }
            }

            var result = geometries;

            geometries = null;

            return result;
        }

        bool InRange( float value, float target)
        {
            float t = edgeTreshold;

            // True when value lies within edgeTreshold of target.
            return Range.Contains( -t + target, t + target, value ); 
        }

        bool IsEdge( float value )
        {
            return InRange( value, 0 ) || InRange( value, 1 );
        }

        Vector2 CellOffset( int x, int z)
        {
            return offset + new Vector2(x * maxCellSize, z * maxCellSize ); 

        }

        /// <summary>
        /// Normalises the cell's distance from the origin by maxDistance, passes it through the
        /// curve if one is set, then maps it from minCellSize to maxCellSize, e.g. 0.5 gives 55
        /// with the defaults 10 and 100.
        /// </summary>
        float CellSize( int x, int z )
        {
            int xo = 0;

            Vector2 cellPosition = CellOffset( x - xo, z - xo );
            float relative = cellPosition.Length() / maxDistance;

            if( cellSizeOverDistance != null )
            {
                relative = cellSizeOverDistance.Sample( relative );
            }

            relative = Mathf.Lerp( minCellSize, maxCellSize, relative );

            return relative;
        }

        int CellDivisions( int x, int z)
        {
            float csize = CellSize( x, z);
            
            // Number of sub-cells per side that reach the wanted size, e.g. size 55 gives
            // ceil(1.82) = 2.
            int desiredCells =  Mathf.CeilToInt( maxCellSize / csize );

            if(cellConstrains == ClipMapCellConstraints.Rounded_Integer_Divisions)
            {
                return desiredCells;
            }

            if( desiredCells == 1 || desiredCells == 2 )
            {
                return desiredCells;
            }

            // Any other constraint turns counts above 2 into 1 << exponent, so the result is a
            // power of two.
            int exponent = MathX.NextPowerOfTwoExponent( desiredCells );
            int power = 1 << exponent;

            return power;
        }


        bool IsEdge(Vector2 value)
        {
            return IsEdge( value.X ) || IsEdge( value.Y );
        }

        /// <summary>
        /// Rounds value in 0..1 to the nearest multiple of 1 / lowDivs, e.g. 0.375 with 2 divisions
        /// becomes 0.5.
        /// </summary>
        static float SnapToClosest( float value, int lowDivs )
        {
            var step = 1.0f / (float) lowDivs;
            return Mathf.Round( value / step) * step;
        }

        MeshGeometry GetMeshGeometry( Vector2 center )
        {
            if( center.Length() < centerMeshRadius )
            {
                return geometries[0];
            }

            // Converts the angle to a sector index; the -0.5 shifts the rounding so each sector
            // covers its start angle up to the next, e.g. 100 degrees with 8 sectors gives 1.72,
            // rounded to 2.
            int index = Mathf.RoundToInt( Mathf.RadToDeg( center.Angle() ) / 360.0f * (float) meshDivisions - 0.5f );

            index = MathX.Repeat( index, meshDivisions );

            return geometries[ index + 1 ];
        }

        void Add(int x, int z)
        {
            Vector2 center = CellOffset( x, z);
            float csize = CellSize( x, z);
            
            MeshGeometry geometry = GetMeshGeometry( center);

            int divs = CellDivisions(x, z);

            // -1 marks a missing neighbour at the grid border so that side never snaps.
            int leftDivisions = x == 0 ? -1 : CellDivisions( x - 1, z);
            int rightDivisions = x == xUnits - 1 ? -1 : CellDivisions( x + 1, z);
            int topDivisions = z == 0 ? -1 : CellDivisions( x, z - 1);
            int bottomDivisions = z == zUnits - 1 ? -1 : CellDivisions( x, z + 1);

            // Only a neighbour with fewer divisions forces snapping; the coarser cell keeps its
            // own vertices.
            bool snapToLeft = leftDivisions != -1 && leftDivisions < divs;
            bool snapToRight = rightDivisions != -1 && rightDivisions < divs;
            bool snapToTop = topDivisions != -1 && topDivisions < divs;
            bool snapToBottom = bottomDivisions != -1 && bottomDivisions < divs;

            var mgeometry = MeshGeometry.CreateFromUVFunction
            (

                ( uv ) =>
                {
                    Pose pose = new Pose();

                    

                    pose.position =  Math3D.XYasXZ(uv) * maxCellSize + Math3D.XYasXZ( center );

                    if(!IsEdge( uv ) )
                    {
                        return pose;
                    }

                    var initialPosition = pose.position;
                    var corrected = uv;

                    // Corner vertices, where the other coordinate is 0 or 1, are already on every
                    // grid and are not moved.
                    if( !InRange( uv.Y, 0) && !InRange( uv.Y, 1) )
                    {
                        if( snapToLeft && InRange( uv.X, 0) )
                        {
                            corrected.Y = SnapToClosest( corrected.Y, leftDivisions);
                        }

                        if( snapToRight && InRange( uv.X, 1) )
                        {
                            corrected.Y = SnapToClosest( corrected.Y, rightDivisions);
                        }
                    }

                    if( !InRange( uv.X, 0) && !InRange( uv.X, 1) )
                    {
                        if( snapToTop && InRange( uv.Y, 0) )
                        {
                            corrected.X = SnapToClosest( corrected.X, topDivisions);
                        }

                        if( snapToBottom && InRange( uv.Y, 1) )
                        {
                            corrected.X = SnapToClosest( corrected.X, bottomDivisions);
                        }
                    }

                    pose.position =  Math3D.XYasXZ(corrected) * maxCellSize + Math3D.XYasXZ( center );

                     

                    return pose;

                },divs, divs
            );

            // Shifts the cell back by half a cell on X and Z, centring it on the point from
            // CellOffset.
            mgeometry.ApplyTranslation( new Vector3(- maxCellSize / 2, 0, -maxCellSize / 2));

            geometry.Add( mgeometry ); 

        } 
    }
}
