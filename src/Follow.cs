/*
 * Each runtime frame, sets the target's global position to the source's, passed through the
 * position smoothing with the delta of the resolved timeline.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class Follow : Node
{
    [Export]
    public Node3D source;

    [Export]
    public Node3D target;

    [Export]
    public Smoothing positionSmoothing;

    [Export]
    public TimeLine timeline;

    private int _lastFrames = -1;
    private float _lastCoefficient = 0;


    public override void _Process(double delta)
    {
        // Skips the editor despite the Tool attribute, and skips unset nodes.
        if( source == null 
        ||  target == null
        ||  Engine.IsEditorHint()
        )
        {
            return;
        }

        var tl = TimeLineManager.Ensure( timeline );

        target.GlobalPosition = Smoothing.Apply( positionSmoothing, source.GlobalPosition, tl.delta );


    }
}
