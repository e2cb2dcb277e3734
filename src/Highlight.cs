/*
 * Triggering this action hands its action type and target nodes to the assigned HighlightEffect;
 * HighlightAnimation is a plain record of an effect, phase, materials, targets and tween id.
 */
using Godot;

using System;
using System.Collections.Generic;

namespace Welnevio;

public class HighlightAnimation
{
    public HighlightEffect effect;
    public float phase;
    public List<Material> materials = new List<Material>();
    public Node3D[] targets = new Node3D[]{};
    public int tweenID = -1;
}

[Tool]
[GlobalClass]
[Icon("res://addons/welnevio_action_library/Icons/Highlight.svg")]
public partial class Highlight: Action
{
    [Export]
    public HighlightActionType type = HighlightActionType.Start;

    [Export]
    public HighlightEffect highlighter;


    [Export]
    public Node3D[] targets = new Node3D[]{};

    protected override void _OnTrigger()
    {
        // Requires highlighter to be set before the action triggers.
        highlighter.Highlight( type, targets );
    }
    
}
