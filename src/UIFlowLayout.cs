/*
 * Lays out a region's visible children left to right in wrapping lines, then sizes and places the
 * region. CreateLines first updates each child so measurements are current, then splits the
 * children into lines. AdjustLines computes each placement's vertical offset and each line's
 * horizontal offset. Apply then derives the content size, margins and region size from style
 * numbers and positions the children. Children styled Parent_Anchor stay out of the flow and are
 * placed against the region only after its size is final.
 */
using System.Collections.Generic;
using Godot;


namespace Welnevio
{
	public class UIFlowLayout
	{
		/// <summary>
		/// y is the line's top and size is its tallest child's height; maxX is the right edge of
		/// the last placement, which is the widest because offsets only grow along a line.
		/// </summary>
		public class Line
		{
			public float y;
			public float size;
			public float xOffset;

			public float maxY => y + size;
			public float maxX => placements.Count == 0 ? 0 : placements[placements.Count - 1].maxX;
			public List<ControlPlacement> placements = new List<ControlPlacement>();
		}

		public static void Apply(UIRegion region)
		{
			var lines = CreateLines(region);

			AdjustLines(region, lines);

			var contentWidth = 0f;
			var height = 0f;
			var extraVerticalSpace = 0f;

			// CreateLines always returns at least one line, so a region with no children gets a
			// layout height of 0.
			var layoutHeight = lines.Count > 0 ? lines[lines.Count - 1].maxY : 0f;

			region.contentSize.X = 0f;
			region.contentSize.Y = layoutHeight;
			lines.ForEach(l => region.contentSize.X = Mathf.Max(region.contentSize.X, l.maxX));

			// Without a Width style, the content width shrinks to the widest line.
			if (UINumber.IsNullOrNone(region, UIStyleNumberProperty.Width))
			{
				contentWidth = region.contentSize.X;
			}
			else
			{
				contentWidth = UINumber.Compute(region, UIStyleNumberProperty.Width, 0);
			}

			// Example: a Height of 200 with lines ending at 150 leaves 50 of extra vertical space,
			// which is passed into the VerticalPlacement computation.
			if (!UINumber.IsNullOrNone(UIStyle.GetUINumberProperty(region, UIStyleNumberProperty.Height, "", region)))
			{
				height = UINumber.Compute(region, UIStyleNumberProperty.Height, 0);
				extraVerticalSpace = height - layoutHeight;
			}
			else if (lines.Count > 0)
			{
				height = layoutHeight;
			}

			var margin = UINumber.Compute(region, UIStyleNumberProperty.Margin, 0);

			var leftMargin = margin + UINumber.Compute(region, UIStyleNumberProperty.MarginLeft, 0);
			var topMargin = margin + UINumber.Compute(region, UIStyleNumberProperty.MarginTop, 0);

			var rightMargin = margin + UINumber.Compute(region, UIStyleNumberProperty.MarginRight, 0);
			var bottomMargin = margin + UINumber.Compute(region, UIStyleNumberProperty.MarginBottom, 0);

			// VerticalPlacement shifts every line down on top of the top margin.
			var verticalPlacement = UINumber.Compute(region, UIStyleNumberProperty.VerticalPlacement, 0, extraVerticalSpace);
			var marginOffset = new Vector2(leftMargin, topMargin + verticalPlacement);

			region.contentOffset = marginOffset;

			PlaceControls(region, lines, marginOffset);

			var fullWidth = contentWidth + leftMargin + rightMargin;
			var horizontalAlignment = UINumber.Compute(region, UIStyleNumberProperty.HorizontalAlignment, 0);
			// After the children are placed, contentOffset.X is replaced by an interpolation over
			// the free width with HorizontalAlignment divided by 100. Example: 50 with fullWidth
			// 300 and content 200 gives 50.
			region.contentOffset.X = Mathf.Lerp(0, fullWidth - region.contentSize.X, horizontalAlignment / 100f);

			var allMarginV = topMargin + bottomMargin;
			var allMarginH = leftMargin + rightMargin;

			region.Size = new Vector2(contentWidth + allMarginH, height + allMarginV);

			if (UIStyle.Position(region) == UIPosition.Parent_Anchor)
			{
				UILayouting.SetPositionInParentAnchor(region);
			}

			region.Modulate = UIColor.Compute(region, UIStyleColorProperty.ModulationColor, "", Colors.White);
			region.SelfModulate = UIColor.Compute(region, UIStyleColorProperty.SelfModulationColor, "", Colors.White);
			UIStylePropertyContainers.CommitUpdateInfo(region);

			// Anchored children are placed only now, because SetPositionInParentAnchor measures
			// this region's final size.
			Nodes.ForEachDirectChild<Control>(region, child =>
			{
				if (!(child is UIStylePropertyContainer c)) { return; }

				if (UIStyle.Position(c) != UIPosition.Parent_Anchor) { return; }

				UILayouting.UpdateChild(child);
				UILayouting.SetPositionInParentAnchor(c);
			});

			UIStylePropertyContainers.CommitUpdateInfo(region);
		}

		/// <summary>
		/// Without a Width style, the width defaults to a very large number, so lines break only on
		/// UIBreak or Wrap_Always.
		/// </summary>
		private static List<Line> CreateLines(UIRegion region)
		{
			var x = 0f;
			var width = UINumber.Compute(region, UIStyleNumberProperty.Width, 100000000f, 100);
			List<Line> lines = new List<Line>();
			Line currentLine = new Line();

			var elementSpacing = UINumber.Compute(region, UIStyleNumberProperty.ElementSpacing, 0);
			var lineSpacing = UINumber.Compute(region, UIStyleNumberProperty.LineSpacing, 0);

			Nodes.ForEachDirectChild<Control>(region, (c) =>
			{
				UILayouting.UpdateChild(c);
			});

			Nodes.ForEachDirectChild<Control>(region, (child) =>
			{
				if (!child.Visible) { return; }

				var sc = child as UIStylePropertyContainer;

				if (sc != null && UIStyle.Position(sc) == UIPosition.Parent_Anchor) { return; }

				var cWidth = UILayouting.GetWidth(child);
				var cHeight = UILayouting.GetHeight(child);
				// end includes the spacing after the child, so the wrap test counts it too.
				// Example: width 100, x 60, child 35 and spacing 10 give 105, which wraps.
				var end = x + cWidth + elementSpacing;

				if (child is UIBreak)
				{
					end = 0;
				}

				var lineWrap = UIStyle.LineWrap(sc);
				// An Invalid line-wrap value, the result when no style applies, is treated as
				// Wrap_On_Overflow.
				lineWrap = lineWrap == UILineWrap.Invalid ? UILineWrap.Wrap_On_Overflow : lineWrap;

				if (lineWrap != UILineWrap.Wrap_Never
					&&
					(
						lineWrap == UILineWrap.Wrap_Always
						||
						end > width
						||
						child is UIBreak
					)
				)
				{
					// The wrapping child becomes the first entry of the new line at x 0, and the
					// line starts below the previous line's bottom plus the line spacing.
					lines.Add(currentLine);
					currentLine = new Line();
					x = 0;
					currentLine.y = lines[lines.Count - 1].maxY + lineSpacing;
					end = cWidth + elementSpacing;
				}

				var placement = new ControlPlacement();
				placement.offset = x;
				placement.width = cWidth;
				placement.height = cHeight;
				placement.control = child;

				currentLine.placements.Add(placement);
				currentLine.size = Mathf.Max(currentLine.size, cHeight);
				x = end;
			});

			if (lines.Count > 0)
			{
				currentLine.y = lines[lines.Count - 1].maxY + lineSpacing;
			}

			// The open line is always added, so even an empty region yields one line.
			lines.Add(currentLine);

			return lines;
		}

		public class ControlPlacement
		{
			public Control control;
			public float offset;
			public float width;
			public float height;

			public float yOffset;

			public float maxX => offset + width;

			public void AlignVertically(float maxHeight, float alignment)
			{
				var extraVertical = maxHeight - height;

				yOffset = Mathf.Lerp(0, extraVertical, alignment);
			}

			/// <summary>
			/// For controls that can be positioned, Left minus Right and Top minus Bottom nudge the
			/// control from its flow spot. Example: Left 10 and Right 4 move it 6 to the right.
			/// SetPosition then adds inner margins.
			/// </summary>
			public void Apply(Vector2 parentOffset)
			{
				if (UIStyling.CanPosition(control))
				{
					var c = (UIStylePropertyContainer)control;

					var left = UINumber.Compute(control, UIStyleNumberProperty.Left, 0);
					var right = UINumber.Compute(control, UIStyleNumberProperty.Right, 0);
					var top = UINumber.Compute(control, UIStyleNumberProperty.Top, 0);
					var bottom = UINumber.Compute(control, UIStyleNumberProperty.Bottom, 0);

					var surplusX = left - right;
					var surplusY = top - bottom;

					UILayouting.SetPosition(control, parentOffset + new Vector2(offset + surplusX, yOffset + surplusY));
				}
				else
				{
					control.Position = parentOffset + new Vector2(offset, yOffset);
				}
			}
		}

		/// <summary>
		/// Vertical alignment defaults to 0.5. Horizontal line offsets are computed only when Width
		/// is set; otherwise every line's xOffset stays 0.
		/// </summary>
		private static void AdjustLines(UIRegion region, List<Line> lines)
		{
			var verticalAlignment = UINumber.Compute(region, UIStyleNumberProperty.VerticalAlignment, 0.5f, 1f);

			lines.ForEach(line =>
			{
				AdjustVerticalAlignment(region, line, verticalAlignment);
			});

			if (UINumber.IsNullOrNone(region, UIStyleNumberProperty.Width))
			{
				return;
			}

			var horizontalAlignment = UINumber.Compute(region, UIStyleNumberProperty.HorizontalAlignment, 0.5f, 1f);
			var maxWidth = UINumber.Compute(region, UIStyleNumberProperty.Width, 0);

			lines.ForEach(line =>
			{
				AdjustHorizontalAlignment(region, line, horizontalAlignment, maxWidth);
			});
		}

		private static void AdjustVerticalAlignment(UIRegion region, Line line, float verticalAlignment)
		{
			line.placements.ForEach(p =>
			{
				p.AlignVertically(line.size, verticalAlignment);
			});
		}

		private static void AdjustHorizontalAlignment(UIRegion region, Line line, float horizontalAlignment, float maxWidth)
		{
			var maxX = line.maxX;
			var extraWidth = maxWidth - maxX;

			// Example: width 300, a line ending at 200 and alignment 0.5 give an xOffset of 50.
			line.xOffset = horizontalAlignment * extraWidth;
		}

		private static void PlaceControls(UIRegion region, List<Line> lines, Vector2 marginOffset)
		{
			lines.ForEach(line =>
			{
				var offset = new Vector2(line.xOffset, line.y) + marginOffset;

				line.placements.ForEach(p =>
				{
					p.Apply(offset);
				});
			});
		}
	}
}
