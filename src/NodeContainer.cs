using Godot;
using Welnevio;

namespace Welnevio
{
    [Tool, GlobalClass, Icon("res://addons/welnevio_action_library/Icons/NodeContainer.svg")]
  public partial class NodeContainer:NetworkNode
  {
  }
}
