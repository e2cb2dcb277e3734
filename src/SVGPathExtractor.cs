/*
 * Turns parsed SVG path commands into drawing steps in absolute coordinates, one step for each
 * coordinate group. Process walks the list in order, and ProcessNext routes each command by its
 * letter to a handler that cuts the parameter list into groups of that command's size. Each group
 * fills the one shared instruction object and dispatches it through onInstruction, so a listener
 * must read or copy it during the event, before the next step overwrites it. The current point,
 * the subpath start and the last control point carry over between commands, so commands must reach
 * one extractor in path order.
 */
using System.Collections.Generic;
using Godot;

namespace Welnevio
{
	public class SVGPathExtractor
	{		
		/// <summary>
		/// One object is reused for every step. Each handler writes only the fields its step type
		/// uses, so fields of other types keep values left by earlier steps.
		/// </summary>
		SVGPathInstruction instruction = new SVGPathInstruction();
		public readonly EventSlot<SVGPathInstruction> onInstruction = new EventSlot<SVGPathInstruction>();

		/// <summary>
		/// Pen position after the last dispatched step; relative coordinates are added to it. It
		/// starts at zero, so a relative first move is measured from the origin.
		/// </summary>
		Vector2 currentPoint;
		/// <summary>
		/// Absolute last control point of the previous curve, reflected by smooth curves.
		/// </summary>
		Vector2 lastControlPoint;
		/// <summary>
		/// Set by each move point and read back by close, so the close step ends where the current
		/// subpath began.
		/// </summary>
		Vector2 startPoint;

		private void DispatchInstruction()
		{
			onInstruction.DispatchEvent( instruction );
		}
		
		/// <summary>
		/// Order matters, because each command reads the point state left by the one before it.
		/// </summary>
		public void Process( List<SVGPathCommand> commands )
		{
			commands.ForEach( c => ProcessNext( c ));
		}

		/// <summary>
		/// Command letters without a case here are ignored and produce no step.
		/// </summary>
		public void ProcessNext( SVGPathCommand command )
		{
			switch( command.type )
			{
					case "M" :
					case "m" :
						ProcessMoveTo( command );
					break;

					case "L" :
					case "l" :
						ProcessLineTo( command );
					break;
					
					case "V" :
					case "v" :
						ProcessVerticalTo( command );
					break;

					case "H" :
					case "h" :
						ProcessHorizontalTo( command );
					break;

					case "C":
					case "c":
						ProcessCubicTo( command );
					break;

					case "S":
					case "s":
						ProcessSCubicTo( command );
					break;
					
					case "Q":
					case "q":
						ProcessQuadraticTo( command );
					break;

					case "T":
					case "t":
						ProcessTQuadraticTo( command );
					break;
				
					case "A" :
					case "a":
						ProcessArcTo( command );
					break;

					case "Z" :
					case "z":
						ProcessClose( command );
					break;
			}
		}

		/// <summary>
		/// Close has no coordinates, so its index is fixed at 0 and both its start and end are the
		/// subpath start. Moving the current point back there makes a following relative command
		/// measure from the subpath start.
		/// </summary>
		private void ProcessClose( SVGPathCommand command )
		{
			instruction.sourceCommand = command;
			instruction.sourceCommandIndex = 0;

			instruction.type = SVGPathInstructionType.Close;
			instruction.startPoint = this.startPoint;
			instruction.endPoint = this.startPoint;
			this.currentPoint = this.startPoint;
			
			DispatchInstruction();
		}
		
		private void ProcessMoveTo( SVGPathCommand command )
		{
			var relative = command.type == "m";
			var parameters = command.paramaters;
			var index = 0;
			instruction.sourceCommand = command;

			// Only the first pair is a move. Each later pair becomes a line step, numbered by its
			// pair position in sourceCommandIndex. From the origin, "m 10 10 5 0" gives a move to
			// (10,10) and then a line to (15,10).
			for( var i = 0; i < parameters.Count; i+=2 )
			{
				instruction.sourceCommandIndex = index++;

				if( i == 0 )
				{
					ProcessMoveToStartPoint( relative, SVGPathInstructionType.MoveTo, parameters [i], parameters[ i + 1]);
				}
				else
				{
					ProcessToEndpoint( relative, SVGPathInstructionType.LineTo, parameters [i], parameters[ i + 1]);
				}			
			}
		}

		private void ProcessLineTo( SVGPathCommand command )
		{
			var relative = command.type == "l";
			var parameters = command.paramaters;
			var index = 0;
			instruction.sourceCommand = command;

			for( var i = 0; i < parameters.Count; i+=2 )
			{
				instruction.sourceCommandIndex = index++;
				ProcessToEndpoint( relative, SVGPathInstructionType.LineTo, parameters [i], parameters[ i + 1]);
			}
		}

		private void ProcessVerticalTo( SVGPathCommand command )
		{
			var relative = command.type == "v";
			var parameters = command.paramaters;
			var index = 0;
			instruction.sourceCommand = command;

			for( var i = 0; i < parameters.Count; i++ )
			{
				instruction.sourceCommandIndex = index++;

				// A relative x of 0 plus the current point keeps X unchanged, and the absolute
				// case passes the current X directly. From (4,2), "v 3" gives (0,3)+(4,2) = (4,5),
				// while "V 3" gives (4,3).
				var x = relative ? 0 : currentPoint.X;
				var y = parameters [i];

				ProcessToEndpoint( relative, SVGPathInstructionType.LineTo, x, y);
			}
		}

		private void ProcessHorizontalTo( SVGPathCommand command )
		{
			var relative = command.type == "h";
			var parameters = command.paramaters;
			var index = 0;
			instruction.sourceCommand = command;

			for( var i = 0; i < parameters.Count; i++ )
			{
				instruction.sourceCommandIndex = index++;

				var x = parameters [i];
				// Same scheme as the vertical case with the axes swapped. From (4,2), "h 3" gives
				// (7,2) and "H 3" gives (3,2).
				var y = relative ? 0 : currentPoint.Y;

				ProcessToEndpoint( relative, SVGPathInstructionType.LineTo, x, y);
			}
		}
	
		private void ProcessArcTo( SVGPathCommand command )
		{
			var relative = command.type == "a";
			var parameters = command.paramaters;
			var index = 0;
			instruction.sourceCommand = command;

			// Each arc takes seven values: two radii, rotation, large-arc flag, sweep flag, and
			// the end point.
			for( var i = 0; i < parameters.Count; i+=7 )
			{
				instruction.sourceCommandIndex = index++;
				ProcessArc( relative, 
					parameters [ i    ],
					parameters [ i + 1],
					parameters [ i + 2],
					parameters [ i + 3],
					parameters [ i + 4],
					parameters [ i + 5],
					parameters [ i + 6]);
			
			}
		}
	
		private void ProcessArc
		( 
			bool relative,
			float rx, float ry,
			float angle,
			float largeArc,
			float sweepArc,
			float x, float y
		)
		{
			// Only the end point is offset for relative arcs; radii and angle are stored as given.
			// The arc leaves lastControlPoint untouched.
			instruction.type = SVGPathInstructionType.ArcTo;

			instruction.startPoint = currentPoint;

			instruction.radius.X = rx;
			instruction.radius.Y = ry;
			instruction.angle = angle;

			// A flag counts as set for any value above zero.
			instruction.largeArcFlag = largeArc > 0;
			instruction.sweepFlag = sweepArc > 0;

			instruction.endPoint.X = x;
			instruction.endPoint.Y = y;

			if( relative )
			{
				instruction.endPoint += currentPoint;
			}

			currentPoint = instruction.endPoint;
			DispatchInstruction();
		}

		private void ProcessCubicTo( SVGPathCommand command )
		{
			var relative = command.type == "c";
			var parameters = command.paramaters;
			var index = 0;
			instruction.sourceCommand = command;

			for( var i = 0; i < parameters.Count; i += 6 )
			{
				instruction.sourceCommandIndex = index++;

				ProcessCubic
				(
					relative, 

					parameters [ i + 0 ],
					parameters [ i + 1 ],
					parameters [ i + 2 ],
					parameters [ i + 3 ],
					parameters [ i + 4 ],
					parameters [ i + 5 ]
				);
			
			}
		}
		
		private void ProcessSCubicTo( SVGPathCommand command )
		{
			var relative = command.type == "s";
			var parameters = command.paramaters;
			var index = 0;
			instruction.sourceCommand = command;

			for( var i = 0; i < parameters.Count; i += 4 )
			{
				instruction.sourceCommandIndex = index++;

				// The smooth control point is the previous control point mirrored through the
				// current point, current + (current − last). The relative case passes only the
				// offset, because ProcessCubic adds currentPoint afterwards. From (10,0) with last
				// control (8,2), ccp is (2,−2); the absolute case passes (12,−2), and the relative
				// case passes (2,−2), which also ends up as (12,−2).
				var ccp = currentPoint - lastControlPoint;
				
				var p = relative ? ccp : currentPoint + ccp;

				ProcessCubic
				(
					relative,
					p.X,
					p.Y,
					parameters [ i + 0 ],
					parameters [ i + 1 ],				
					parameters [ i + 2 ],
					parameters [ i + 3 ]
				);
			
			}
		}
		
		private void ProcessCubic
		(
			bool relative,
			float cx1, float cy1, 
		   	float cx2, float cy2,
		   	float x, float y
		)
		{
			instruction.type = SVGPathInstructionType.CubicBezierTo;

			instruction.startPoint = currentPoint;
			instruction.controlPoint1.X = cx1;
			instruction.controlPoint1.Y = cy1;
			instruction.controlPoint2.X = cx2;
			instruction.controlPoint2.Y = cy2;
			instruction.endPoint.X = x;
			instruction.endPoint.Y = y;

			if( relative )
			{
				// The offsets are all taken from the same start point, so both control points and
				// the end are relative to where the segment begins.
				instruction.controlPoint1 += currentPoint;
				instruction.controlPoint2 += currentPoint;
				instruction.endPoint += currentPoint;	
			}

			// Kept in absolute form after relative offsets are applied, so the next S or T step
			// can mirror it.
			lastControlPoint = instruction.controlPoint2;

			currentPoint = instruction.endPoint;
			DispatchInstruction();
		}
		
		private void ProcessQuadraticTo( SVGPathCommand command )
		{
			var relative = command.type == "q";
			var parameters = command.paramaters;
			var index = 0;
			instruction.sourceCommand = command;

			for( var i = 0; i < parameters.Count; i += 4 )
			{
				instruction.sourceCommandIndex = index++;
				ProcessQuadratic
				(
					relative, 

					parameters [ i + 0 ],
					parameters [ i + 1 ],
					parameters [ i + 2 ],
					parameters [ i + 3 ]
				);
			
			}
		}
		
		private void ProcessTQuadraticTo( SVGPathCommand command )
		{
			var relative = command.type == "t";
			var parameters = command.paramaters;
			var index = 0;
			instruction.sourceCommand = command;

			for( var i = 0; i < parameters.Count; i += 2 )
			{
				instruction.sourceCommandIndex = index++;

				// Mirrors lastControlPoint in the same way as the smooth cubic, using whichever
				// curve set it last.
				var ccp = currentPoint - lastControlPoint;
				
				var p = relative ? ccp : currentPoint + ccp;

				ProcessQuadratic
				(
					relative,
					p.X,
					p.Y,
					parameters [ i + 0 ],
					parameters [ i + 1 ]
				);
			
			}
		}

		private void ProcessQuadratic
		(
			bool relative,
			float cx1, float cy1,
		   	float x, float y
		)
		{
			instruction.type = SVGPathInstructionType.QuadraticBezierTo;

			instruction.startPoint = currentPoint;
			instruction.controlPoint1.X = cx1;
			instruction.controlPoint1.Y = cy1;
			instruction.endPoint.X = x;
			instruction.endPoint.Y = y;

			if( relative )
			{
				instruction.controlPoint1 += currentPoint;
				instruction.endPoint += currentPoint;	
			}

			// A quadratic has one control point, and that point is the one later mirrored.
			lastControlPoint = instruction.controlPoint1;

			currentPoint = instruction.endPoint;
			DispatchInstruction();
		}
		
		/// <summary>
		/// Writes the new point as the step's start and end, and records it as the subpath start
		/// for a later close.
		/// </summary>
		private void ProcessMoveToStartPoint( bool relative, SVGPathInstructionType type, float x, float y )
		{
			instruction.type = type;
			instruction.endPoint.X = x;
			instruction.endPoint.Y = y;
			if( relative )
			{
				instruction.endPoint += currentPoint;	
			}
			currentPoint = instruction.endPoint;
			instruction.startPoint = currentPoint;

			startPoint = currentPoint;

			DispatchInstruction();
		}

		/// <summary>
		/// Shared by line, horizontal and vertical steps and by the extra pairs of a move. Each
		/// call starts from the current point and then advances it to the end point.
		/// </summary>
		private void ProcessToEndpoint( bool relative, SVGPathInstructionType type, float x, float y )
		{
			instruction.type = type;
			instruction.startPoint = currentPoint;
			instruction.endPoint.X = x;
			instruction.endPoint.Y = y;
			if( relative )
			{
				instruction.endPoint += currentPoint;	
			}
			currentPoint = instruction.endPoint;
			DispatchInstruction();
		}
	}
}
