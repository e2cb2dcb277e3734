/*
 * Turns mouse-button presses on a Godot Control into drag sessions that are reported through one
 * callback. A press arrives through the control's gui_input signal. It resets that button's
 * reusable event object and asks the callback whether to accept it. On acceptance the button is
 * marked as dragging, and the first active drag adds handlers to the enclosing UI's input and
 * per-frame lists. Mouse motion then updates the events, each frame reports them to the callback,
 * and a release ends that button's drag, removing the UI handlers once no button is dragging.
 */
using Godot;
using System;
using System.Collections.Generic;
using System.Security.AccessControl;
using System.Security.Cryptography;



namespace Welnevio
{
	public class UIDragging
	{
		/// <summary>
		/// Pairs a mouse button with the single event object that GetMouseEvent creates for it, so
		/// every later drag on that button updates the same instance.
		/// </summary>
		public class MappedEvent
		{
			public MouseButton mouseButton;
			public EditableUIDraggingEvent uiEvent;
		}

		/// <summary>
		/// Created on the first accepted press of a button and reused after that; only Dispose
		/// removes entries.
		/// </summary>
		public class ButtonState
		{
			public MouseButton mouseButton;
			public bool dragging = false;
		}

		public class UIDraggingCallbacks: ICustomDisposer
		{
			public UI ui;
			public Control control;
			public List<MappedEvent> mouseEvents = new List<MappedEvent>();
			public List<ButtonState> mouseEventsDragging = new List<ButtonState>();

			public string uid = IDGenerator.GenerateID();
			private string info = "";
			public bool wasDisposed = false;

			public Action<InputEvent> onMouseClick;
			public Callable callable;

			public Action<InputEvent> onDragging;

			public Action<float> onProcess;
			/// <summary>
			/// True while onDragging and onProcess are registered with ui; it stops a second
			/// concurrent drag from registering them twice.
			/// </summary>
			public bool hasDraggingCallback = false;

			/// <summary>
			/// Also true on a fresh instance until presses have put entries in both lists, because
			/// both start empty and mouseEventsDragging only grows on an accepted press.
			/// </summary>
			public bool notValid
			{
				get
				{
					return
						 wasDisposed
						 ||
						 onMouseClick == null
						 ||
						 onDragging == null
						 ||
						 onProcess == null
						 ||
						 mouseEvents == null
						 ||
						 Lists.FilterNulls(mouseEvents).Count == 0
						 ||
						 mouseEventsDragging == null
						 ||
						 Lists.FilterNulls(mouseEventsDragging).Count == 0
						 ;
				}
			}

			public string GetUID()
			{
				return uid;
			}

			public string GetInfo()
			{
				return info;
			}

			/// <summary>
			/// If c has no UI ancestor, it logs and returns before any delegate is built or the
			/// signal is connected, so the object does nothing. The callback's boolean only matters
			/// on a press, where false rejects the drag.
			/// </summary>
			public void Set(Control c, Func<UIDraggingEvent, bool> callback)
			{
				var instance = this;
				instance.control = c;

				instance.ui = Nodes.FindParentThatIs<UI>(c);

				if (instance.ui == null)
				{
					RJLog.Log(HierarchyName.Of(c, " ▸ "), ">> no UI");
					return;
				}

				instance.ui.AddForDisposing(instance);

				info = HierarchyName.Of(c, " ▸ ");
				// Runs every frame while a drag is active and passes every mapped button's event,
				// including buttons that are not dragging; per-button filtering is up to the
				// callback.
				instance.onProcess = (float delta) =>
				{
					instance.mouseEvents.ForEach(m => callback(m.uiEvent));
				};

				instance.onDragging = (InputEvent ie) =>
				{
					var mouseEvent = ie as InputEventMouseButton;

					// Only a release reaches this branch; a button that this control is not
					// dragging, such as one pressed elsewhere or rejected by the callback, is ignored.
					if (mouseEvent != null && !mouseEvent.Pressed)
					{
						// Example: with left and right both dragging, releasing right clears only
						// its flag; hasAnyMouseDragging stays true through left, so the UI
						// handlers remain registered.
						var mouseIndex = instance.mouseEventsDragging.FindIndex(me => me.mouseButton == mouseEvent.ButtonIndex);

						if (mouseIndex == -1 || !instance.mouseEventsDragging[mouseIndex].dragging)
						{
							return;
						}

						instance.mouseEventsDragging[mouseIndex].dragging = false;

						var callbackIndex = instance.mouseEvents.FindIndex(md => md.mouseButton == mouseEvent.ButtonIndex);
						// Recording the release with isEnd true gives the callback a final event
						// in phase End at the release position.
						instance.mouseEvents[callbackIndex].uiEvent.UpdatePosition(mouseEvent.GlobalPosition, true);
						callback(instance.mouseEvents[callbackIndex].uiEvent);

						if (!instance.hasAnyMouseDragging)
						{
							instance.ui.onInputEvent.RemoveAction(instance.onDragging);
							instance.ui.onProcess.RemoveAction(instance.onProcess);

							instance.hasDraggingCallback = false;

							if (c is UIStylePropertyContainer csc)
							{
								csc.GetUISelectorFlags().Remove(UISelectorFlag.Dragging);
							}

						}
					}

					// Motion moves every mapped event and sets each one's phase to Dragging, not
					// only the events of dragging buttons.
					var mouseMotion = ie as InputEventMouseMotion;

					if (mouseMotion != null)
					{
						var position = mouseMotion.GlobalPosition;
						instance.mouseEvents.ForEach(m => m.uiEvent.UpdatePosition(position, false));
					}
				};



				instance.onMouseClick = (InputEvent ie) =>
				{
					var mouseEvent = ie as InputEventMouseButton;


					// Releases are handled by onDragging through the UI's input list, not by this
					// handler.
					if (mouseEvent == null || !mouseEvent.Pressed)
					{
						return;
					}

					var mb = ie as InputEventMouseButton;
					var button = mb.ButtonIndex;

					// SetStart resets the positions and phase before the callback decides, so a
					// rejected press still leaves its event in the Start phase.
					var eventData = instance.GetMouseEvent(button);
					eventData.SetStart(mb.GlobalPosition);

					if (!callback(eventData))
					{
						return;
					}

					if (c is UIStylePropertyContainer csc)
					{
						Lists.AddIfNotPresent(csc.GetUISelectorFlags(), UISelectorFlag.Dragging);
					}

					var mouseIndex = instance.mouseEventsDragging.FindIndex(bs => bs.mouseButton == button);

					if (mouseIndex == -1)
					{
						var newState = new ButtonState();
						newState.mouseButton = button;

						instance.mouseEventsDragging.Add(newState);

						mouseIndex = instance.mouseEventsDragging.Count - 1;
					}

					instance.mouseEventsDragging[mouseIndex].dragging = true;

					// The UI-level handlers let motion and releases be seen even after the pointer
					// leaves the control.
					if (!instance.hasDraggingCallback)
					{
						instance.ui.onInputEvent.AddAction(instance.onDragging);
						instance.ui.onProcess.AddAction(instance.onProcess);
						instance.hasDraggingCallback = true;
					}
				};




				// Connect must follow the assignment of onMouseClick, because Callable.From
				// captures the delegate value at that moment.
				instance.Connect();
				wasDisposed = false;
			}

			/// <summary>
			/// Sets wasDisposed first, so notValid reports true, and disconnects only while the
			/// control is still a live Godot instance.
			/// </summary>
			public void Dispose()
			{
				wasDisposed = true;

				if (control != null && GodotObject.IsInstanceValid(control))
				{
					control.Disconnect("gui_input", callable);
				}

				onMouseClick = null;
				onDragging = null;
				onProcess = null;

				mouseEvents.Clear();
				mouseEventsDragging.Clear();
			}

			/// <summary>
			/// Returns false for an empty list.
			/// </summary>
			public bool hasAnyMouseDragging
			{
				get
				{
					foreach (var d in mouseEventsDragging)
					{
						if (d.dragging)
						{
							return true;
						}
					}

					return false;
				}
			}

			/// <summary>
			/// Finds the button's entry by linear search and appends a new one on first use. The UI
			/// reference is refreshed on each call.
			/// </summary>
			public EditableUIDraggingEvent GetMouseEvent(MouseButton mb)
			{
				var index = mouseEvents.FindIndex(m => m.mouseButton == mb);

				if (index == -1)
				{
					var newValue = new MappedEvent();
					newValue.mouseButton = mb;
					newValue.uiEvent = new EditableUIDraggingEvent(mb);
					mouseEvents.Add(newValue);
					index = mouseEvents.Count - 1;
				}

				mouseEvents[index].uiEvent.SetUI(ui);
				return mouseEvents[index].uiEvent;
			}

			/// <summary>
			/// Disconnects the signal handler but keeps the delegates and per-button state.
			/// </summary>
			public void Clear()
			{
				control.Disconnect("gui_input", callable);
			}
			public void Connect()
			{
				callable = Callable.From(onMouseClick);
				control.Connect("gui_input", callable);
			}
		}



		/// <summary>
		/// Read-only view of one button's drag; all state changes go through
		/// EditableUIDraggingEvent. The phase starts as Start, the enum's first member.
		/// </summary>
		public class UIDraggingEvent
		{
			public enum Phase
			{
				Start,
				Dragging,
				End
			}

			protected Phase _phase;

			public bool isStart => _phase == Phase.Start;
			public bool isDragging => Phase.Dragging == _phase;
			public bool isEnd => Phase.End == _phase;

			protected UI _ui;

			public UI ui => _ui;

			protected MouseButton _mouseButton;

			public MouseButton mouseButton => _mouseButton;

			public bool isLeftMouseButton => MouseButton.Left == _mouseButton;
			public bool isMiddleMouseButton => MouseButton.Middle == _mouseButton;
			public bool isRightMouseButton => MouseButton.Right == _mouseButton;

			public Vector2 customOffset;

			/// <summary>
			/// Stays -1 for mouse events; the touch constructor sets only this field.
			/// </summary>
			protected int _touchID = -1;

			protected Vector2 _startPosition;
			protected Vector2 _position;
			protected Vector2 _lastPosition;
			protected Vector2 _furthestPointFromStart;
			protected float _biggestDistance = 0f;

			public Vector2 startPosition => _startPosition;
			public Vector2 position => _position;
			public Vector2 lastPosition => _lastPosition;
			/// <summary>
			/// Example: a move from (10,0) to (14,3) gives (4,3).
			/// </summary>
			public Vector2 movementSinceLastFrame => position - lastPosition;
			public Vector2 distanceToStart => _position - _startPosition;
			/// <summary>
			/// Holds an absolute position rather than an offset, and is Vector2.Zero until an
			/// update moves away from the start.
			/// </summary>
			public Vector2 furthestPointToStart => _furthestPointFromStart;
			public float maximumMovement => _biggestDistance;

			public UIDraggingEvent(MouseButton mb)
			{
				_mouseButton = mb;
			}

			public UIDraggingEvent(int touchID)
			{
				_touchID = touchID;
			}
		}

		public class EditableUIDraggingEvent : UIDraggingEvent
		{
			public EditableUIDraggingEvent(MouseButton mb) : base(mb)
			{
			}

			public EditableUIDraggingEvent(int touchID) : base(touchID)
			{
			}

			public void SetUI(UI ui)
			{
				_ui = ui;
			}
			/// <summary>
			/// Restarts the event for a new press by putting every position at the press point and
			/// clearing the distance tracking.
			/// </summary>
			public void SetStart(Vector2 startPosition)
			{
				_startPosition = startPosition;
				_position = startPosition;
				_lastPosition = startPosition;
				_furthestPointFromStart = Vector2.Zero;
				_biggestDistance = 0f;
				_phase = UIDraggingEvent.Phase.Start;
			}

			/// <summary>
			/// Example: start at (0,0), then updates at (3,4) and (1,1). The biggest distance
			/// becomes 5 at (3,4) and stays there because √2 is smaller.
			/// </summary>
			public void UpdatePosition(Vector2 position, bool isEnd = false)
			{
				_lastPosition = _position;
				_position = position;

				var distance = position.DistanceTo(_startPosition);

				if (distance > _biggestDistance)
				{
					_biggestDistance = distance;
					_furthestPointFromStart = position;
				}

				_phase = isEnd ? UIDraggingEvent.Phase.End : UIDraggingEvent.Phase.Dragging;
			}
		}

		public static UIDraggingCallbacks OnLeftMouseButton(Control c, Action<UIDraggingEvent> callback)
		{
			return OnOneMouseButton(c, MouseButton.Left, callback);
		}

		public static UIDraggingCallbacks OnMiddleMouseButton(Control c, Action<UIDraggingEvent> callback)
		{
			return OnOneMouseButton(c, MouseButton.Middle, callback);
		}

		public static UIDraggingCallbacks OnRightMouseButton(Control c, Action<UIDraggingEvent> callback)
		{
			return OnOneMouseButton(c, MouseButton.Right, callback);
		}

		/// <summary>
		/// The wrapper returns false for other buttons, so their presses never start a drag, and
		/// per-frame events for them do not reach callback.
		/// </summary>
		public static UIDraggingCallbacks OnOneMouseButton(Control c, MouseButton mouseButton, Action<UIDraggingEvent> callback)
		{
			var modded = (UIDraggingEvent ev) =>
			{
				if (ev.mouseButton != mouseButton)
				{
					return false;
				}

				callback(ev);
				return true;
			};

			return OnAnyMouseButton(c, modded);
		}

		/// <summary>
		/// Each call builds a new, independent instance, so calling it twice on one control
		/// connects two handlers.
		/// </summary>
		public static UIDraggingCallbacks OnAnyMouseButton(Control c, Func<UIDraggingEvent, bool> callback)
		{
			var callbacks = new UIDraggingCallbacks();
			callbacks.Set(c, callback);

			return callbacks;
		}
	}
}
