/*
 * Assigns each ScatterPoint its scene, parent and instancing settings, either from its own fields
 * or from a child GeneratorEntry picked by position noise. CreateWeights must run before
 * AssginSceneAndContainer, because the pick reads the children list and the weights built there. A
 * point falls back to the scatterer's own packedScene and container when child entries are off or
 * no valid index is found.
 */
using Godot;
using System.Collections.Generic;

namespace Welnevio
{
    [Tool]
    [GlobalClass]
    public partial class GeneratorScatterer : Scatterer
    {
        [Export] public bool setDiscarded = true;

        [Export] public PackedScene packedScene;
        [Export] public Node3D container;

        [Export] public bool useGeneratorEntryFromChildren = true;
        [Export] public float childGeneratorNoiseScale = 1f;
        [Export] public Vector3 childGeneratorNoiseOffset = Vector3.Zero;

        protected List<GeneratorEntry> childGenerators = new List<GeneratorEntry>();
        protected List<float> childGeneratorWeights = new List<float>();

        public void CreateWeights()
        {
            if( !useGeneratorEntryFromChildren)
            {
                return;
            }

            childGenerators = Nodes.GetDirectChildren<GeneratorEntry>(this);

            childGeneratorWeights = Lists.Map<GeneratorEntry, float>(
                childGenerators,
                ( c) => { return c.probability; }
            );

            float sum = 0f;
            childGeneratorWeights.ForEach( (w) => { sum += w; } );
            // Normalizes the weights to sum to 1, so probabilities 1 and 3 become 0.25 and 0.75.
            childGeneratorWeights = Lists.Map( childGeneratorWeights, ( c) => { return c = c / sum; });
        }

        public void AssginSceneAndContainer(ScatterPoint p)
        {
            if( !useGeneratorEntryFromChildren)
            {
                p.scene = packedScene;
                p.parent = container;

                return;
            }

            // Position noise rather than random numbers chooses the entry, so nearby points tend
            // to get the same entry.
            var n = Noise.Perlin( ( p.position + childGeneratorNoiseOffset) * childGeneratorNoiseScale);

            var index = _FindElementIndexWithWeights( childGeneratorWeights, n );

            if( index < 0 || index >= childGenerators.Count )
            {
                p.scene = packedScene;
                p.parent = container;

                return;
            }

            var c = childGenerators[index];
            
            // The second call returns the same cached scene, since the first call has already
            // cleared refreshNode3D.
            p.scene = c.GetPackedScene() != null? c.GetPackedScene(): packedScene;
            p.parent = c.container != null ? c.container : container;
            p.instanced = c.useInstancing;
            p.instanceSplitSize = c.instancingSplitSize;
            p.instancingSplitScatterNoiseAmount = c.instancingSplitScatterNoiseAmount;
            p.instancingSplitScatterNoiseFrequency = c.instancingSplitScatterNoiseFrequency;
            p.instanceCullDistance = c.instancingCullDistance;
            p.instanceCullRange = c.instancingCullRange;

            // The shadow setting is copied only when node3D itself is a MeshInstance3D, not when
            // the mesh comes from a child.
            if( c.node3D != null )
            {
                if( c.node3D is MeshInstance3D meshInstance )
                {
                    p.shadowCasting = meshInstance.CastShadow;
                }
            }
        }

        /// <summary>
        /// Walks the cumulative ranges [0,w0), [w0,w0+w1) and so on; with weights 0.25 and 0.75, a
        /// value of 0.5 lands in [0.25,1) and returns 1.
        /// </summary>
        int _FindElementIndexWithWeights( List<float> weights, float value )
        {
            float lastSum = 0;
            for( var i = 0; i < weights.Count; i ++  )
            {
                var ls = lastSum;
                var w = weights[i];
                lastSum += w;

                if( ls <= value && value < lastSum )
                {
                    return i;
                }
            }

            // A value outside every range gives the last index; an empty list gives -1, which the
            // caller treats as the fallback.
            return weights.Count - 1;
       }

    }
}
