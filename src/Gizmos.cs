/*
 * Declares two empty classes, one an editor-tool Node.
 */
using Godot;

namespace Welnevio
{
[Tool]
public partial class GizmoDrawerPlugin:Node
{
}

[Tool]
public class Gizmos
{
}

}
