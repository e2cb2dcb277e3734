/*
 * Passes a slider's value changes on to an Action. While the game runs, every frame re-checks the
 * exported slider and moves the ValueChanged subscription to it when the slider has been replaced.
 */
using System;
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class OnSliderValueChange:Node
{
  [Export]
  public HSlider slider;
  
  HSlider _connectedSlider;
  
  [Export]
  public Action   onChange;

  public void Update()
  {
    if( _connectedSlider == slider )
    {
      return;
    }

    // Unsubscribes the previous slider first, so it no longer triggers onChange.
    if( _connectedSlider != null )
    {
      _connectedSlider.ValueChanged -= OnChanged;
    }

    _connectedSlider = slider;

    if( _connectedSlider != null )
    {
      _connectedSlider.ValueChanged += OnChanged;
    }
  }
  
  /// <summary>
  /// Keeps the connection in step with the slider export while the game runs.
  /// </summary>
  public override void _Process( double delta )
  {
    if( Engine.IsEditorHint() )
    {
      return;
    }

    Update();
  }

  void OnChanged( double value )
  {
    Action.Trigger( onChange );
  }
}
