using Godot;
using Godot.Collections;

using Welnevio;
namespace Welnevio;

[Tool]
[GlobalClass]
public partial class RenderingPriority:Resource
{
}
