/*
 * Drives one Godot Camera3D from its CameraSlot children and feeds post-process volumes into a
 * WorldEnvironment each frame. _Process runs camera placement, then the debug camera override,
 * then post-processing, so an active debug camera overwrites what the slots set in the same frame.
 * Outside a blend, the highest-priority slot is copied straight to the camera; after StartLerping,
 * every slot is averaged by its smoothed priority until one slot dominates. The effect stack is
 * rebuilt from the volumes when flagged or when the volume count changes, and the three effect
 * processors then apply to the environment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Godot;

namespace Welnevio
{
   [Tool][GlobalClass][Icon("res://addons/welnevio_action_library/Icons/VirtualCameraManager.svg")]
   public partial class CameraManager:NetworkNode
   {
      /// <summary>
      /// When false, _Process returns at once, freezing both camera placement and post effects.
      /// </summary>
      [Export] public bool active = true;
      [Export] public bool postProcess = true;
      
      [Export] public Camera3D camera;
      [Export] public WorldEnvironment worldEnvironment;

      [Export] public PostProcessVolume[] postProcessVolumes = Array.Empty<PostProcessVolume>();

      [Export] public VirtualCamera debugCamera;
      [Export] public Sensor debugCameraToggle;
      [Export] public bool debugCameraActive = false;
      /// <summary>
      /// Set true to make the next RefreshSlots reload the child slots; the reload clears it again.
      /// </summary>
      [Export] public bool refreshSlots = false;

      [ExportGroup("Read Only")]

      [Export] public bool lerpingCameras = false;
      [Export] public bool lerpingPostProcessing = false;

      /// <summary>
      /// Every change is copied into the exported lerpingCameras so the inspector can show it.
      /// </summary>
      bool _lerpingCameras = false;

      /// <summary>
      /// A blend lasts at least this many processed frames after each StartLerping, even if one
      /// slot dominates sooner.
      /// </summary>
      const int minimalLerpFrames = 100;
      int     _cameraLerpCounter = 0;
      int     _postProcessLerpCounter = 0;
      bool    _lerpingPostProcessVolumes = false;

      /// <summary>
      /// Created lazily by UpdatePostEffectStack; its order is the order processors apply to the
      /// environment.
      /// </summary>
      List<IPostProcessEffectProcessor> _allPostProcessors;

      /// <summary>
      /// Inspector request for a stack rebuild; ProcessPostProcess moves it into
      /// updatePostEffectStack and resets it.
      /// </summary>
      [Export] public bool postStackUpdate = false;


      List<float> prios = [];

      PostProcessEffectProcessor<GlowEffect> glowEffectProcessor = new PostProcessEffectProcessor<GlowEffect>();
      PostProcessEffectProcessor<FogEffect> fogEffectProcessor = new PostProcessEffectProcessor<FogEffect>();
      PostProcessEffectProcessor<_XX_DepthOfFieldEffect> depthOfFieldProcessor = new PostProcessEffectProcessor<_XX_DepthOfFieldEffect>();

      public static CameraManager Get()
      {
         // Returns whatever instance the Unique helper holds for this type.
         return Unique<CameraManager>.Get();
      }


      public CameraSlot activeSlot
      {
         // Chosen by target priority, not smoothedPriority, using the Lists helper.
         get => Lists.GetWithHighestValue( _cameraSlots, c => c.priority );
      }

      public void StartLerping()
      {
         _lerpingCameras = true;

         lerpingCameras = _lerpingCameras;

         // Resetting the counter restarts the minimum blend window even if a blend is already
         // running.
         _cameraLerpCounter = minimalLerpFrames;
      }

      public override void _Process(double delta)
      {
         if ( ! active )
         {
            return;
         }
         
         ProcessCameras( delta );        
         ProcessDebugCamera();
         ProcessPostProcess( delta );
         
      }

      void ProcessDebugCamera()
      {
         if( Sensors.IsDown( debugCameraToggle ) )
         {
            debugCameraActive = ! debugCameraActive;

            // The mouse is made visible only when turning the debug camera on; turning it off
            // leaves the mouse mode as is.
            if( debugCameraActive )
            {
               Godot.Input.MouseMode = Godot.Input.MouseModeEnum.Visible;
            }

            this.LogInfo( debugCameraActive );
         }

         if( debugCameraActive && debugCamera != null )
         {
            // Runs after ProcessCameras in _Process, so it overrides the slot result for this
            // frame.
            SetDebugCamera( debugCamera );

            return;
         }
      }

      void SetAllPostProcessors()
      {
         _allPostProcessors = new List<IPostProcessEffectProcessor>
         {
            glowEffectProcessor, 
            fogEffectProcessor,
            depthOfFieldProcessor
         };
      }

      void ProcessPostProcess( double delta )
      {
         if ( !postProcess || postProcessVolumes == null )
         { 
            return;
         }

         Arrays.ForEach( postProcessVolumes, (v)=>
         {
            if( v == null)
            {
               return;
            }
            
            v.UpdateEffects( this );
         });

         if( postStackUpdate )
         {
            updatePostEffectStack = true;
            postStackUpdate = false;
         }


         // Must run before the Apply loop, because it creates _allPostProcessors on first use.
         UpdatePostEffectStack();

         _allPostProcessors.ForEach
         (
            p => p.Apply( worldEnvironment )
         );
      }

      bool updatePostEffectStack = true;

      /// <summary>
      /// Starts at -1 so the first call never matches an array length and always rebuilds.
      /// </summary>
      int _postEffectsSize = -1;

      void UpdatePostEffectStack()
      {
         if( _allPostProcessors == null || _allPostProcessors.Count == 0 )
         {
            SetAllPostProcessors();
         }


         if( _postEffectsSize != postProcessVolumes.Length )
         {
            updatePostEffectStack = true;
         }

         if( ! updatePostEffectStack )
         {
            return;
         }

         _postEffectsSize = postProcessVolumes.Length;

         // Every processor is cleared before the volumes are replayed into it in array order; null
         // volumes are skipped.
         _allPostProcessors.ForEach( p => p.ClearForStackUpdate() );

         Arrays.ForEach( postProcessVolumes, ( volume )=> {

            if( volume == null )
            {
               return;
            }
            
            // Each processor receives the same list copy of this volume's effects.
            var allEffects = volume.effects.ToList();

            _allPostProcessors.ForEach( p => p.OnVolumeUpdate( volume, allEffects ) );
         });
         
      }

      void ProcessCameras( double delta )
      {
         if ( ! _lerpingCameras ) 
         { 
            RefreshSlots();

            var slot = activeSlot;

            // Nothing is written when the target camera or the chosen slot's camera is missing.
            if (  camera == null || slot == null || slot.camera == null)
            {
               return;
            }

            SetSingleCamera( slot, delta );
            
            return;
         }

         LerpCameras( delta );
      }

      void SetDebugCamera( VirtualCamera c )
      {
         // Unlike SetSingleCamera, the debug camera is not updated and its rotation is not checked
         // for NaN or zero.
         var rotation = c.GetCameraRotation();

         // Despite the name, rotation * Up is the camera's up axis; rotation * Back is its local
         // +Z.
         Vector3 cURight = rotation * Vector3.Up;
         Vector3 cUForward = rotation * Vector3.Back;
         Vector3 cPosition = c.GetCameraPosition();


         Vector3 fUp  = cURight;
         Vector3 fForward = cUForward;
         float   fov = c.GetCameraFOV();

         // A zero axis falls back to the camera's current basis so LookAt still gets a usable
         // direction.
         if( fForward.LengthSquared() == 0 )
         {
            fForward = camera.Basis.Z;
         }
         else
         {
            fForward = fForward.Normalized();
         }

         if( fUp.LengthSquared() == 0 )
         {
            fUp = camera.Basis.Y;
         }
         else
         {
            fUp = fUp.Normalized();
         }

         camera.GlobalPosition = cPosition;

         // Looking at position minus +Z points the camera's -Z, Godot's view direction, along
         // rotation * Forward.
         camera.LookAt( cPosition - fForward, fUp );

         camera.Fov = fov;
      }
      
      void SetSingleCamera( CameraSlot c , double delta )
      {
         // The slot is updated first so the pose read below is current for this frame.
         c.Update(  delta, this );

         var rotation = c.GetCameraRotation();

         // A non-finite or zero quaternion is replaced by identity (0,0,0,1); normalizing identity
         // leaves it unchanged.
         if( ! rotation.IsFinite() || rotation.Length() == 0 )
         {
            rotation.X = 0;
            rotation.Y = 0;
            rotation.Z = 0;
            rotation.W = 1;

            rotation = rotation.Normalized();
         }

         Vector3 cURight = rotation * Vector3.Up;
         Vector3 cUForward = rotation * Vector3.Back;
         Vector3 cPosition = c.GetCameraPosition();


         Vector3 fUp  = cURight;
         Vector3 fForward = cUForward;
         float   fov = c.GetCameraFOV();

         if( fForward.LengthSquared() == 0 )
         {
            fForward = camera.Basis.Z;
         }
         else
         {
            fForward = fForward.Normalized();
         }

         if( fUp.LengthSquared() == 0 )
         {
            fUp = camera.Basis.Y;
         }
         else
         {
            fUp = fUp.Normalized();
         }

         camera.GlobalPosition = cPosition;

         camera.LookAt( cPosition - fForward, fUp );

         camera.Fov = fov;
      }

      List<CameraSlot> _cameraSlots = [];

      /// <summary>
      /// With the default 120 this is about 0.00833 seconds.
      /// </summary>
      public float smoothStepDelta => 1/ CameraPrioritySmoothingStepFPS;

      [Export] public float CameraPrioritySmoothingCoefficient = 0.1f;
      [Export] public float CameraPrioritySmoothingStepFPS = 120.0f;

      /// <summary>
      /// Negative coefficients clamp to zero, e.g. -0.2 becomes 0.
      /// </summary>
      public float safeSmoothing => Mathf.Max
      ( 
         0, CameraPrioritySmoothingCoefficient 
      );

      public CameraSlot GetSlot( int index )
      {
         // An out-of-range index throws, as the List indexer does.
         return _cameraSlots[ index ];
      }

      public CameraSlot GetSlot( VirtualCamera virtualCamera3D )
      {
         // Returns null when no slot holds this camera.
         return _cameraSlots.Find( s => s.camera == virtualCamera3D );
      }

      public CameraSlot GetSlot( SelectorFlag[] flags )
      {
         // First slot whose flags contain all given flags, per Arrays.ContainsAll; null if none.
         return _cameraSlots.Find( s => Arrays.ContainsAll( s.flags, flags ) );
      }

      public void SetActiveSlot( CameraSlot slot )
      {
         // A slot not in the list leaves every priority at 0; the blend then eases toward the new
         // targets.
         _cameraSlots.ForEach
         (
            c => c.priority = c == slot ? 1 : 0
         );

         StartLerping();
      }

      public void RefreshSlots( bool forceUpdate = false )
      {
         // Reloads only when forced, flagged, or the list is null or empty; with no slot children
         // every call reloads and restarts the blend.
         if( ! ( forceUpdate || refreshSlots || _cameraSlots == null || _cameraSlots.Count == 0 ) )
         {
            return;
         }

         refreshSlots = false;

         _cameraSlots = Nodes.GetDirectChildren<CameraSlot>( this );

         StartLerping();
      }

      public void RemoveSlot( CameraSlot slot)
      {
         // Ignores null and slots that are not direct children of this manager.
         if( slot == null || slot.GetParent() != this )
         {
            return;
         }

         Nodes.RemoveAndDelete( slot );
         RefreshSlots( true );

      }

      void LerpCameras( double delta )
      {
         RefreshSlots();

         var sumPriority = 0f;         

         if( prios.Count != _cameraSlots.Count )
         {
            prios = Lists.Map(_cameraSlots, c => c.smoothedPriority);
         }

         int numWithNonZero = 0;

         _cameraSlots.ForEach
         (
            c=>
            {
               
               // Every slot is updated before summing so smoothedPriority reflects this frame.
               c.Update( delta, this );
               sumPriority += MathF.Max( 0, c.smoothedPriority );

               if( c.smoothedPriority > 0.001f )
               {
                  numWithNonZero ++;
               }

            }
         );

         

         if( _cameraLerpCounter > 0 )
         {
            _cameraLerpCounter --;
         }

         // The blend ends only once the minimum frames have passed and exactly one slot is above
         // 0.001.
         if( ( _cameraLerpCounter == 0 && numWithNonZero == 1 ) )
         {
            _lerpingCameras = false;

            lerpingCameras = _lerpingCameras;
         }


         // The counter still advances when nothing can be placed.
         if( sumPriority == 0 || camera == null )
         {
            return;
         }

         
         
         Vector3 position = new Vector3
         (
            0,0,0
         );

         Vector3 up = new Vector3
         (
            0,0,0
         );

         Vector3 forward = new Vector3
         (
            0,0,0
         );

         

         float fov = 0;
         

         _cameraSlots.ForEach
         (
            c=>
            {
               // Negative smoothed priorities count as zero weight, matching sumPriority.
               var p = MathF.Max( 0, c.smoothedPriority );

               var rotation = c.GetCameraRotation();

               if( ! rotation.IsFinite() || rotation.Length() == 0 )
               {
                  rotation.X = 0;
                  rotation.Y = 0;
                  rotation.Z = 0;
                  rotation.W = 1;

                  rotation = rotation.Normalized();
               }

               Vector3 cRight = rotation * Vector3.Up;
               Vector3 cForward = rotation * Vector3.Back;

               // Example: weights 0.75 and 0.25 with FOVs 60 and 90 give (45 + 22.5) / 1.0 = 67.5
               // after division.
               position    += p * c.GetCameraPosition();
               up          += p * cRight;
               forward     += p * cForward;
               fov         += p * c.GetCameraFOV();
            }
         );

         // Up and forward are not divided, since only their direction matters after normalizing.
         position /= sumPriority;
         fov /= sumPriority;

         if( forward.LengthSquared() == 0 )
         {
            forward = camera.Basis.Z;
         }
         else
         {
            forward = forward.Normalized();
         }

         if( up.LengthSquared() == 0 )
         {
            up = camera.Basis.Y;
         }
         else
         {
            up = up.Normalized();
         }

         camera.GlobalPosition = position;
         camera.LookAt( position - forward, up );
         camera.Fov = fov;
      }

      public VirtualCamera GetCamera( int index )
      {
         return _cameraSlots[ index ].camera;
      }

      public int GetCameraIndex(  VirtualCamera camera3D )
      {
         // Returns -1 when no slot holds this camera.
         return _cameraSlots.FindIndex( c => c.camera == camera3D );
      }

      public float GetCameraPriority( int index )
      {
         return _cameraSlots[ index ].priority;
      }

      public void SetCameraPriority( int index, float priority )
      {
         // Does not start a blend; if none is running, activeSlot switches and the camera jumps on
         // the next frame.
         _cameraSlots[ index ].priority = priority;
      }
   }
}
