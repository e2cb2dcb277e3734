/*
 * Lists Godot class names from the Node3D branch of the class tree, covering 3D scene nodes, CSG
 * shapes, particle attractors and colliders, and XR nodes. It is the third list that
 * ExtendingGodotClassList passes to Lists.CombineAll. The field is public, static and mutable, and
 * it is filled once when the type initializes.
 */
using System.Collections.Generic;

namespace Welnevio
{
    public class ExtendingNode3DGodotClassList
    {
        /// <summary>
        /// The list follows ordinal, case-sensitive order. "CSGTorus3D" comes before "Camera3D"
        /// because 'S' sorts before 'a', and "GPUParticlesCollisionSphere3D" comes before
        /// "Generic6DOFJoint3D" for the same reason with 'P'. Base types such as "Joint3D",
        /// "CSGPrimitive3D", "GeometryInstance3D" and "VisualInstance3D" appear beside their
        /// subclasses. Names such as "Decal", "GridMap" and "OpenXRHand" lack the 3D suffix, so a
        /// suffix test cannot stand in for this list.
        /// </summary>
        public static List<string> list =  new List<string>()
        {
            "AnimatableBody3D",
            "AnimatedSprite3D",
            "Area3D",
            "AudioListener3D",
            "AudioStreamPlayer3D",
            "BoneAttachment3D",
            "CPUParticles3D",
            "CSGBox3D",
            "CSGCombiner3D",
            "CSGCylinder3D",
            "CSGMesh3D",
            "CSGPolygon3D",
            "CSGPrimitive3D",
            "CSGShape3D",
            "CSGSphere3D",
            "CSGTorus3D",
            "Camera3D",
            "CharacterBody3D",
            "CollisionObject3D",
            "CollisionPolygon3D",
            "CollisionShape3D",
            "ConeTwistJoint3D",
            "Decal",
            "DirectionalLight3D",
            "FogVolume",
            "GPUParticles3D",
            "GPUParticlesAttractor3D",
            "GPUParticlesAttractorBox3D",
            "GPUParticlesAttractorSphere3D",
            "GPUParticlesAttractorVectorField3D",
            "GPUParticlesCollision3D",
            "GPUParticlesCollisionBox3D",
            "GPUParticlesCollisionHeightField3D",
            "GPUParticlesCollisionSDF3D",
            "GPUParticlesCollisionSphere3D",
            "Generic6DOFJoint3D",
            "GeometryInstance3D",
            "GridMap",
            "HingeJoint3D",
            "Joint3D",
            "Label3D",
            "Light3D",
            "LightmapGI",
            "LightmapProbe",
            "Marker3D",
            "MeshInstance3D",
            "MultiMeshInstance3D",
            "NavigationLink3D",
            "NavigationObstacle3D",
            "NavigationRegion3D",
            "OccluderInstance3D",
            "OmniLight3D",
            "OpenXRHand",
            "Path3D",
            "PathFollow3D",
            "PhysicalBone3D",
            "PhysicsBody3D",
            "PinJoint3D",
            "RayCast3D",
            "ReflectionProbe",
            "RemoteTransform3D",
            "RigidBody3D",
            "RootMotionView",
            "ShapeCast3D",
            "Skeleton3D",
            "SliderJoint3D",
            "SoftBody3D",
            "SpotLight3D",
            "SpringArm3D",
            "Sprite3D",
            "SpriteBase3D",
            "StaticBody3D",
            "VehicleBody3D",
            "VehicleWheel3D",
            "VisibleOnScreenEnabler3D",
            "VisibleOnScreenNotifier3D",
            "VisualInstance3D",
            "VoxelGI",
            "XRAnchor3D",
            "XRCamera3D",
            "XRController3D",
            "XRNode3D",
            "XROrigin3D",
        };
    }
}
