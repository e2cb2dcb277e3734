/*
 * Sets the assigned Pointable's enabled flag to the exported value each time it triggers.
 */
using Godot;
using Godot.Collections;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class SetPointableEnabled:Action
{
    [Export]
    public Pointable pointable;

    [Export]
    public bool enabled = true;

    protected override void _OnTrigger()
    {
        pointable.enabled = enabled;
    }
}
