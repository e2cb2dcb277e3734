/*
 * Drives a slider button over a background and, when a scroll target and container are set,
 * scrolls the target to match. Left-drag on the button, middle-drag on the container and the mouse
 * wheel over the container each set a clamped button position in nextValue and register
 * UpdatePosition with the parent UI's per-frame actions. UpdatePosition eases the button toward
 * nextValue, writes its Left/Top style values, derives sliderValue from its position and shifts
 * the target by the matching negative offset. Once dragging ends and the button has settled, it
 * unregisters itself and clears the Scrolling selector flag. SyncScroll repositions the button and
 * target from sliderValue when the container resizes, unless a drag or animation is running.
 */
using System;
using System.Linq;

using Godot;

namespace Welnevio
{
[Tool]
[GlobalClass]
public partial class OldUISlider:Node, IAssemblyReload
{
    /// <summary>
    /// Recreates the drag listeners after an assembly reload, the same step _Ready and _Process
    /// take.
    /// </summary>
    public void OnAssemblyReloaded()
    {
        AddDraggingListener();
    }

    public override void _Ready()
    {

        AddDraggingListener();

        if (scrollTarget != null && scrollContainer != null )
        {
            // On container resize, SyncScroll places the button and target again from the stored
            // sliderValue.
            scrollContainer.Resized += SyncScroll;

            scrollContainer.GuiInput += (ge) => 
            {
                var mouse = ge as InputEventMouseButton;

                if ( mouse != null)
                {
                    if ( 
                           mouse.ButtonIndex == MouseButton.WheelUp
                        || mouse.ButtonIndex == MouseButton.WheelDown
                        || mouse.ButtonIndex == MouseButton.WheelLeft 
                        || mouse.ButtonIndex == MouseButton.WheelRight
                    )
                    {
                        Vector2 scrollRange = GetScrollRange();

                        // Turns a content scroll step into a button step. With 10 px per wheel
                        // tick, 400 px of overflow and 200 px of button travel, factor is 10 / 400
                        // * 200 = 5 px.
                        var factor = ( mouseWheelAbsoluteScroll * Vector2.One ) / scrollRange * GetButtonScrollRange() ;

                        if ( mouse.ButtonIndex == MouseButton.WheelUp ) { factor.Y *= -1; }
                        if ( mouse.ButtonIndex == MouseButton.WheelLeft ) { factor.X *= -1; }

                        // Vertical wheel events move only Y and horizontal ones only X; the
                        // slider's direction can then cancel that axis as well.
                        if ( mouse.ButtonIndex == MouseButton.WheelUp || mouse.ButtonIndex == MouseButton.WheelDown ) { factor.X = 0; }
                        else { factor.Y = 0; }

                        if ( direction == Direction.Horizontal ) { factor.Y = 0; }
                        else if ( direction == Direction.Vertical ) { factor.X = 0; }

                        // The step starts from the button's current position, so repeated ticks
                        // add up against the live layout.
                        nextValue = (button.Position + factor).Clamp(Vector2.Zero, GetButtonScrollRange() );

                        // Starts the eased update and marks the button with the Scrolling flag,
                        // which UpdatePosition removes once the button has settled.
                        Nodes.FindParentThatIs<UI>(this).onProcess.AddAction(UpdatePosition);
                        (button as UIStylePropertyContainer).AddUISelectorFlag( UISelectorFlag.Scrolling, scrollID );

                        UIStylePropertyContainers.SetDirty(button as UIStylePropertyContainerNode);
                    }
                }
            };
        }

        // This block reads scrollTarget and scrollContainer, so both must be set when this option
        // is on.
        if ( adjustButtonSizeToScrollContent )
        {
            scrollTarget.Resized += UpdateButtonSize;
            scrollContainer.Resized += UpdateButtonSize;
            UpdateButtonSize();
        }
    }

    /// <summary>
    /// Sizes the button by how far the content overflows. With a 300 px background, a 1000 px
    /// target and a 400 px container, 300 - 600 is raised to the 10 px minimum; a 450 px target
    /// gives 250. If the content fits, the overflow counts as 10, so the button is 290.
    /// </summary>
    private void UpdateButtonSize()
    {
        var number = new UINumber();
        var c = button as UIStylePropertyContainer;

        if ( direction == Direction.Vertical )
        {
            number.value = Mathf.Max( 10 , background.Size.Y - Mathf.Max( 10, scrollTarget.Size.Y - scrollContainer.Size.Y)
            );
            c.SetUIStyleNumberProperty( UIStyleNumberProperty.Height, number );
        }

        if ( direction == Direction.Horizontal )
        {
            number.value = Mathf.Max( 10 , background.Size.X - Mathf.Max( 10, scrollTarget.Size.X - scrollContainer.Size.X)
            );
            c.SetUIStyleNumberProperty( UIStyleNumberProperty.Width, number );
        }
    }

    public override void _Process(double delta)
    {
        // Re-registers the listeners whenever either set of callbacks is missing or reported
        // invalid.
        if (  leftMouseCallbacks == null || leftMouseCallbacks.notValid 
           || middleMouseCallbacks == null || middleMouseCallbacks.notValid 
        )
        {
            AddDraggingListener();
        }
    }


    private Vector2 cachedMouseOffset = new Vector2();
    private Vector2 cachedButtonPosition = new Vector2();
    /// <summary>
    /// _dragging keeps UpdatePosition running while a mouse button is held; _updatingPosition stays
    /// true until the animation settles and makes SyncScroll skip.
    /// </summary>
    bool _dragging = false;
    private bool _updatingPosition = false;

    private UIDragging.UIDraggingCallbacks leftMouseCallbacks;
    private UIDragging.UIDraggingCallbacks middleMouseCallbacks;

    
    public enum Direction
    {
        Vertical,
        Horizontal,
        Both
    }

    [Export]public Control button;
    [Export]public Control background;
    [Export]public Smoothing smoothing;
    [Export]public Direction direction;

    /// <summary>
    /// Button position as a fraction of its travel, per axis: 0 at the start, 1 at the end.
    /// </summary>
    [Export]public Vector2 sliderValue;


    [ExportGroup("Scrolling")]
    [Export]public Control scrollTarget;
    [Export]public Control scrollContainer;
    [Export]public bool adjustButtonSizeToScrollContent = false;
    [Export(PropertyHint.Range, "0,500, suffix:px")]public float mouseWheelAbsoluteScroll = 10;
    [Export(PropertyHint.Range, "0,100, suffix:%")]public float mouseWheelRelativeScroll = 10;
    /// <summary>
    /// Identifies this slider's Scrolling flag, so adding and removing it refer to the same entry.
    /// </summary>
    private string scrollID = IDGenerator.GenerateID();

    private void AddDraggingListener()
    {
        // Without a button or container nothing is registered, and _Process will try again on the
        // next frame.
        if ( button == null || scrollContainer == null )
        {
            return;
            
        }
        leftMouseCallbacks = UIDragging.OnLeftMouseButton(button, (ev) =>
        {   

            if ( ev.isStart )
            {
                // Caches the start position and resets the smoothing to it, so easing starts from
                // where the button is.
                cachedButtonPosition  = button.Position;
                smoothing.SetCurrent( cachedButtonPosition );

                _dragging = true;
                _updatingPosition = true;

                


                ev.ui.onProcess.AddAction(UpdatePosition);
                (button as UIStylePropertyContainer).AddUISelectorFlag( UISelectorFlag.Scrolling, scrollID );

                
            }
            else if ( ev.isEnd )
            {
                _dragging = false;
            }

            // Plain drag: the button follows the mouse one to one from where it started, clamped
            // to its travel.
            var nextPosition = cachedButtonPosition + ev.distanceToStart;

            nextValue = nextPosition.Clamp( Vector2.Zero, GetButtonScrollRange() );

        });

        middleMouseCallbacks = UIDragging.OnMiddleMouseButton(scrollContainer, (ev) =>
        {   

            if ( ev.isStart )
            {
                cachedButtonPosition = button.Position;
                smoothing.SetCurrent( cachedButtonPosition );

                _dragging = true;
                _updatingPosition = true;

                ev.ui.onProcess.AddAction(UpdatePosition);
                (button as UIStylePropertyContainer).AddUISelectorFlag( UISelectorFlag.Scrolling, scrollID );

                // Middle-drag builds its offset in customOffset, which restarts at zero for each
                // drag.
                ev.customOffset = Vector2.Zero;
            }
            else if ( ev.isEnd )
            {
                _dragging = false;
            }

            // Each event adds a tenth of the distance from the drag start, so holding the mouse 50
            // px away moves the target 5 px further each time.
            ev.customOffset += ev.distanceToStart * 0.1f;  

            var nextPosition = cachedButtonPosition + ev.customOffset; 

            nextValue = nextPosition.Clamp( Vector2.Zero, GetButtonScrollRange() );
            // Stores the clamped offset back, so customOffset stops growing once the button
            // reaches either end.
            ev.customOffset = nextValue - cachedButtonPosition;
        });
    }

    private Vector2 cachedOffset = Vector2.Zero;
    private Vector2 nextValue;

    private void UpdatePosition(float delta)
    {   
        // Eases from the current smoothed position toward nextValue, scaled by this frame's delta.
        var smoothed = Smoothing.Apply( smoothing, nextValue, delta );

        var uiStyle = button as UIStylePropertyContainerNode;
        uiStyle.SetLayoutDirtyFlag();

        if ( !_dragging )
        {
            
            // After release, the animation stops when within 1 px of the target and snaps exactly
            // onto it.
            if ( (smoothed - nextValue).Length() < 1 )
            {                
                Nodes.FindParentThatIs<UI>(this).onProcess.RemoveAction(UpdatePosition);

                _updatingPosition = false;
                smoothed = nextValue;
                uiStyle.RemoveUISelectorFlag( UISelectorFlag.Scrolling, scrollID );       
            }

        }

        if ( direction == Direction.Both || direction == Direction.Horizontal )
        {
            var n = new UINumber();
            n.value = smoothed.X;

            uiStyle.SetUIStyleNumberProperty( UIStyleNumberProperty.Left, n );
        }

        if ( direction == Direction.Both || direction == Direction.Vertical )
        {
            var n = new UINumber();
            n.value = smoothed.Y;

            uiStyle.SetUIStyleNumberProperty( UIStyleNumberProperty.Top, n );
        }

        
        var min = background.Size - button.Size ;
        // Reads the laid-out button position: at 125 px with a 300 px background and a 50 px
        // button, sliderValue is 125 / 250 = 0.5.
        sliderValue = button.Position / min ;
        
        if ( scrollTarget != null && scrollContainer != null  )
        {   
            // Moves the target the same fraction of its overflow, negated: 0.5 of a 1000 px target
            // in a 400 px container gives Top = -300.
            var sliderOffset = ( scrollTarget.Size - scrollContainer.Size ) * sliderValue ;

            var node = scrollTarget as UIStylePropertyContainerNode;

            if ( direction == Direction.Both || direction == Direction.Horizontal )
            {
                var n = new UINumber();
                n.value = -sliderOffset.X;

                node.SetUIStyleNumberProperty( UIStyleNumberProperty.Left, n );
            }

            if ( direction == Direction.Both || direction == Direction.Vertical )
            {
                var n = new UINumber();
                n.value = -sliderOffset.Y;

                node.SetUIStyleNumberProperty( UIStyleNumberProperty.Top, n );
            } 
        }
    }

    private Vector2 GetButtonScrollRange()
    {
        // Free travel of the button per axis, never negative even if the button is larger than the
        // background.
        return (background.Size - button.Size ).Max( Vector2.Zero ) ;
    }

    private Vector2 GetScrollRange()
    {
        return (scrollTarget.Size - scrollContainer.Size ).Max( Vector2.Zero ) ;
    }

    private void SyncScroll()
    {   
        // Skipped during a drag or animation so a resize cannot override the position
        // UpdatePosition is setting.
        if ( _dragging || _updatingPosition ){ return; }

        var UIStyle = button as UIStylePropertyContainerNode;

        var range = GetButtonScrollRange(); 
        // Places the button at the same fraction of its possibly changed travel, keeping
        // sliderValue fixed across resizes.
        var nextValue = range * sliderValue;

        UIStylePropertyContainers.SetDirty(UIStyle);

        if ( direction == Direction.Both || direction == Direction.Horizontal )
        {
            var n = new UINumber();
            n.value = nextValue.X;

            UIStyle.SetUIStyleNumberProperty( UIStyleNumberProperty.Left, n );
        }

        if ( direction == Direction.Both || direction == Direction.Vertical )
        {
            var n = new UINumber();
            n.value = nextValue.Y;

            UIStyle.SetUIStyleNumberProperty( UIStyleNumberProperty.Top, n );
        }


        if ( scrollTarget != null && scrollContainer != null  )
        {   
            // Applies the same negative overflow offset as UpdatePosition, using the resized
            // sizes.
            var sliderOffset = ( scrollTarget.Size - scrollContainer.Size ) * sliderValue ;

            if ( direction == Direction.Both || direction == Direction.Horizontal )
            {
                var n = new UINumber();
                n.value = -sliderOffset.X;

                (scrollTarget as UIStylePropertyContainer).SetUIStyleNumberProperty( UIStyleNumberProperty.Left, n );
            }

            if ( direction == Direction.Both || direction == Direction.Vertical )
            {
                var n = new UINumber();
                n.value = -sliderOffset.Y;

                (scrollTarget as UIStylePropertyContainer).SetUIStyleNumberProperty( UIStyleNumberProperty.Top, n );
            } 
        }
    }
}
}
