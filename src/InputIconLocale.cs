/*
 * Editor-exported resource that pairs one input icon with a localized string.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass, Icon("res://addons/welnevio_action_library/Icons/Sensor.svg")]
public partial class InputIconLocale : Resource
{
  [Export]
  public InputIcon icon;

  [Export]
  public LocalizedString locale;
}
