/*
 * Static helpers shared by the layouts: refresh a child according to its type, measure a control
 * including its inner margins, position it with its margin offset, place anchored controls against
 * their parent or the window, and apply pivot, rotation and scale from styles. GetWidth, GetHeight
 * and SetPosition all read the same Margin styles, so a measured size and a set position stay
 * consistent.
 */
using Godot;

namespace Welnevio
{
	public class UILayouting
	{
		public static Vector2 GetContentSize(Control control)
		{
			if (control is UIRegion rc)
			{
				return rc.contentSize;
			}

			return control.Size;
		}

		public static Vector2 GetContentOffset(Control control)
		{
			if (control is UIRegion rc)
			{
				return rc.contentOffset;
			}

			return control.Size;
		}

		/// <summary>
		/// Hidden controls get neither an update nor pivot changes; the other listed types are
		/// refreshed, then pivot styling is applied.
		/// </summary>
		public static void UpdateChild(Control control)
		{
			if (!control.Visible)
			{
				return;
			}

			if (control is UIRegion region)
			{
				region.Layout();
			}
			else if (control is UIImage image)
			{
				image.Update();
				UIStylePropertyContainers.CommitUpdateInfo(image);
			}
			else if (control is UIText uiText)
			{
				uiText.Update();
				UIStylePropertyContainers.CommitUpdateInfo(uiText);
			}
			else if (control is UIBreak instruction)
			{
				instruction.Update();
			}
			else if (control is UISpace space)
			{
				space.Update();
			}

			UpdatePivot(control);
		}

		public static void SetPositionInParentAnchor(UIStylePropertyContainer container)
		{
			var control = (Control)container;

			// Without a Control parent, the window's size is the reference.
			var parent = NodesWalker.Get().Parent(control) as Control;

			var pWidth = parent == null ? UI.GetWindowWidth(control) : GetWidth(parent);
			var pHeight = parent == null ? UI.GetWindowHeight(control) : GetHeight(parent);

			// Without a Left or Right style, the control is placed at the parent's origin.
			var px = 0f;
			var py = 0f;

			// Left takes priority over Right, and Top over Bottom. Right is measured from the
			// parent's right edge: parent 400, control 100 and Right 20 give x 280.
			if (!UINumber.IsNullOrNone(container, UIStyleNumberProperty.Left))
			{
				px = UINumber.Compute(control, UIStyleNumberProperty.Left, 0);
			}
			else if (!UINumber.IsNullOrNone(container, UIStyleNumberProperty.Right))
			{
				var right = UINumber.Compute(control, UIStyleNumberProperty.Right, 0);
				px = pWidth - GetWidth(control) - right;
			}

			if (!UINumber.IsNullOrNone(container, UIStyleNumberProperty.Top))
			{
				py = UINumber.Compute(control, UIStyleNumberProperty.Top, 0);
			}
			else if (!UINumber.IsNullOrNone(container, UIStyleNumberProperty.Bottom))
			{
				var bottom = UINumber.Compute(control, UIStyleNumberProperty.Bottom, 0);
				py = pHeight - GetHeight(control) - bottom;
			}

			SetPosition(control, new Vector2(px, py));
		}

		public static void UpdatePivot(Control c)
		{
			if (!(c is UIImage) && !(c is UIRegion) && !(c is UIText))
			{
				return;
			}

			// The pivot defaults to the centre. A UIText that is not alwaysMinimumSize always
			// pivots at its origin.
			var pX = UINumber.Compute(c, UIStyleNumberProperty.PivotX, .5f * c.Size.X, c.Size.X);
			var pY = UINumber.Compute(c, UIStyleNumberProperty.PivotY, .5f * c.Size.Y, c.Size.Y);

			if (c is UIText uiText && !uiText.alwaysMinimumSize)
			{
				pX = 0;
				pY = 0;
			}

			c.PivotOffset = new Vector2(pX, pY);
			// The Rotation style is in degrees and is converted to radians; 90 becomes π/2.
			c.Rotation = Mathf.Pi * 2 / 360 * UINumber.Compute(c, UIStyleNumberProperty.Rotation, 0);

			// The overall Scale multiplies the per-axis scales. Example: Scale 2 and ScaleX 1.5
			// give an x scale of 3.
			var overallScale = UINumber.Compute(c, UIStyleNumberProperty.Scale, 1f, 1f);
			c.Scale = new Vector2(UINumber.Compute(c, UIStyleNumberProperty.ScaleX, 1f, 1f), UINumber.Compute(c, UIStyleNumberProperty.ScaleY, 1f, 1f)) * overallScale;
		}

		/// <summary>
		/// Shifts the position by the left and top margins, the same margins GetWidth and GetHeight
		/// add, so the content sits inside its margin box.
		/// </summary>
		public static void SetPosition(Control c, Vector2 position)
		{
			if (UIStyling.HasInnerMargins(c))
			{
				var fullMargin = UINumber.Compute(c, UIStyleNumberProperty.Margin, 0);

				var mLeft = fullMargin + UINumber.Compute(c, UIStyleNumberProperty.MarginLeft, 0);
				var mTop = fullMargin + UINumber.Compute(c, UIStyleNumberProperty.MarginTop, 0);

				position.X += mLeft;
				position.Y += mTop;
			}

			c.Position = position;
		}

		/// <summary>
		/// Margin applies to every side, and each side-specific value is added to it. Example:
		/// Margin 5, MarginLeft 3, MarginRight 0 and a width of 100 give 113. The margin check runs
		/// before the UIBreak and UISpace cases.
		/// </summary>
		public static float GetWidth(Control c)
		{
			if (UIStyling.HasInnerMargins(c))
			{
				var fullMargin = UINumber.Compute(c, UIStyleNumberProperty.Margin, 0);

				var mLeft = fullMargin + UINumber.Compute(c, UIStyleNumberProperty.MarginLeft, 0);
				var mRight = fullMargin + UINumber.Compute(c, UIStyleNumberProperty.MarginRight, 0);

				return c.Size.X + mLeft + mRight;
			}

			if (c is UIBreak)
			{
				return 0;
			}

			if (c is UISpace)
			{
				return UINumber.em(c) * 0.29f;
			}

			return c.Size.X;
		}

		public static float GetHeight(Control c)
		{
			if (UIStyling.HasInnerMargins(c))
			{
				var fullMargin = UINumber.Compute(c, UIStyleNumberProperty.Margin, 0);

				var mTop = fullMargin + UINumber.Compute(c, UIStyleNumberProperty.MarginTop, 0);
				var mBottom = fullMargin + UINumber.Compute(c, UIStyleNumberProperty.MarginBottom, 0);

				return c.Size.Y + mTop + mBottom;
			}

			return c.Size.Y;
		}
	}
}
