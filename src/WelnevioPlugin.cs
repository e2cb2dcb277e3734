namespace Welnevio
{
    using Godot;
    using Godot.Collections;

    [Tool]
    public partial class WelnevioPlugin:Node{}
}
