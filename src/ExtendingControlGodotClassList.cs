/*
 * Holds a fixed set of Godot class names for the Control-based UI and editor widget types, as
 * plain type names without a "Godot." prefix. ExtendingGodotClassList merges this list with the
 * Node2D and Node3D lists. The list sits in a public static field, so it is built once when the
 * class is first touched and every reader shares that one instance.
 */
using System.Collections.Generic;

namespace Welnevio
{
    public class ExtendingControlGodotClassList
    {
        /// <summary>
        /// The field is public and not readonly, so any code can add to it or replace it. Entries
        /// follow ordinal, case-sensitive order: "VSplitContainer" comes before "VideoStreamPlayer"
        /// because 'S' sorts before 'i'. A new name belongs wherever that comparison places it.
        /// </summary>
        public static List<string> list =  new List<string>()
        {
            "AspectRatioContainer",
            "BaseButton",
            "BoxContainer",
            "Button",
            "CenterContainer",
            "CheckBox",
            "CheckButton",
            "CodeEdit",
            "ColorPicker",
            "ColorPickerButton",
            "ColorRect",
            "Container",
            "EditorInspector",
            "EditorProperty",
            "EditorResourcePicker",
            "EditorScriptPicker",
            "EditorSpinSlider",
            "FileSystemDock",
            "FlowContainer",
            "GraphEdit",
            "GraphElement",
            "GraphNode",
            "GridContainer",
            "HBoxContainer",
            "HFlowContainer",
            "HScrollBar",
            "HSeparator",
            "HSlider",
            "HSplitContainer",
            "ItemList",
            "Label",
            "LineEdit",
            "LinkButton",
            "MarginContainer",
            "MenuBar",
            "MenuButton",
            "NinePatchRect",
            "OptionButton",
            "Panel",
            "PanelContainer",
            "ProgressBar",
            "Range",
            "ReferenceRect",
            "RichTextLabel",
            "ScriptEditor",
            "ScriptEditorBase",
            "ScrollBar",
            "ScrollContainer",
            "Separator",
            "Slider",
            "SpinBox",
            "SplitContainer",
            "SubViewportContainer",
            "TabBar",
            "TabContainer",
            "TextEdit",
            "TextureButton",
            "TextureProgressBar",
            "TextureRect",
            "Tree",
            "VBoxContainer",
            "VFlowContainer",
            "VScrollBar",
            "VSeparator",
            "VSlider",
            "VSplitContainer",
            "VideoStreamPlayer",
        };
    }
}
