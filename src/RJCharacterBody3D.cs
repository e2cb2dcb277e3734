/*
 * Exposes a CharacterBody3D's built-in Godot signals as exported Action fields that can be
 * assigned in the editor. In _Ready, each signal is connected to a lambda that ignores the
 * signal's arguments and passes the matching field to Action.Trigger.
 */
using Godot;
using System;
namespace Welnevio{
	[Tool]
	[GlobalClass]
	public partial class RJCharacterBody3D:CharacterBody3D{
		[Export]
		public Action OnInputEvent;

		[Export]
		public Action OnMouseEntered;

		[Export]
		public Action OnMouseExited;

		[Export]
		public Action OnVisibilityChanged;

		[Export]
		public Action OnReady;

		[Export]
		public Action OnRenamed;

		[Export]
		public Action OnTreeEntered;

		[Export]
		public Action OnTreeExiting;

		[Export]
		public Action OnTreeExited;

		[Export]
		public Action OnChildEnteredTree;

		[Export]
		public Action OnChildExitingTree;

		[Export]
		public Action OnChildOrderChanged;

		[Export]
		public Action OnReplacingBy;

		[Export]
		public Action OnEditorDescriptionChanged;

		[Export]
		public Action OnScriptChanged;

		[Export]
		public Action OnPropertyListChanged;


		/// <summary>
		/// Because of [Tool], this also runs inside the editor. Each lambda reads its field when
		/// the signal fires, so reassigning a field later still takes effect.
		/// </summary>
		public override void _Ready(){
			// The node, event, position, normal and shape index are dropped; OnInputEvent receives
			// none of them.
			InputEvent += (node,inputEvent,position,normal,shapeIdx)=>{
			Action.Trigger(OnInputEvent);
			};
			MouseEntered += ()=>{
			Action.Trigger(OnMouseEntered);
			};
			MouseExited += ()=>{
			Action.Trigger(OnMouseExited);
			};
			VisibilityChanged += ()=>{
			Action.Trigger(OnVisibilityChanged);
			};
			// Godot emits the ready signal after _Ready returns, so subscribing here still catches
			// this node's first ready.
			Ready += ()=>{
			Action.Trigger(OnReady);
			};
			Renamed += ()=>{
			Action.Trigger(OnRenamed);
			};
			TreeEntered += ()=>{
			Action.Trigger(OnTreeEntered);
			};
			TreeExiting += ()=>{
			Action.Trigger(OnTreeExiting);
			};
			TreeExited += ()=>{
			Action.Trigger(OnTreeExited);
			};
			// Which child entered is not forwarded, so OnChildEnteredTree cannot tell children
			// apart.
			ChildEnteredTree += (inputNode)=>{
			Action.Trigger(OnChildEnteredTree);
			};
			ChildExitingTree += (inputNode)=>{
			Action.Trigger(OnChildExitingTree);
			};
			ChildOrderChanged += ()=>{
			Action.Trigger(OnChildOrderChanged);
			};
			ReplacingBy += (inputNode)=>{
			Action.Trigger(OnReplacingBy);
			};
			EditorDescriptionChanged += (inputNode)=>{
			Action.Trigger(OnEditorDescriptionChanged);
			};
			ScriptChanged += ()=>{
			Action.Trigger(OnScriptChanged);
			};
			PropertyListChanged += ()=>{
			Action.Trigger(OnPropertyListChanged);
			};
		}
	}
}
