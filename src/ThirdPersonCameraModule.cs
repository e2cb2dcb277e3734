/*
 * Adds a third-person camera to a preset. The Structure pass may request the camera manager. The
 * Process pass creates a camera under the root and a slot for it under the camera manager, then
 * has the manager refresh its slots.
 */
using Godot;
using System.Threading.Tasks;

namespace Welnevio;

[Tool][GlobalClass]
public partial class ThirdPersonCameraModule:FeatureModule
{
    public override async Task ProcessPass( PresetContext presetContext )
    {
        if( presetContext.pass == PresetPass.Structure )
        {
            if( presetContext.appPreset.errorHandling == AppPreset.PresetErrorHandlingMode.Automatic_Fix )
            {
                presetContext.appPreset.mainModule.cameraManager = true;
            }
        }
        else if ( PresetPass.Process == presetContext.pass )
        {
            SetupThirdPersonCamera( presetContext );
        }
    }

    void SetupThirdPersonCamera( PresetContext presetContext )
    {
        // Assumes a single CameraManager already exists; the Structure pass is what asks for one.
        var cameraManager = Unique<CameraManager>.Get();

        var cameraSlot = Nodes.CreateChild<CameraSlot>( cameraManager, "Third Person Camera Slot" );
        var thirdPersonCamera = Nodes.CreateChild<ThirdPersonCamera>( presetContext.root, "Third Person Camera" );

        cameraSlot.camera = thirdPersonCamera;
        // Gives the new slot priority 1.
        cameraSlot.priority = 1;

        cameraManager.active = true;
        // Asks the manager to refresh its slots so the newly created slot is picked up.
        cameraManager.refreshSlots = true;
    }
}
