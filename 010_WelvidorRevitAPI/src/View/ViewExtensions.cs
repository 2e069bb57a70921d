/*
 * Converts between screen pixels and model points for a view via the UIView's window rectangle and
 * zoom corners, and adds helpers to give a view a sketch plane and to check template control. Both
 * conversions take the first zoom corner as the model point at the window's Left/Bottom corner.
 * They split the zoom diagonal into width and height in the window's aspect ratio.
 */
using System;
using System.Drawing;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Welvidor.RevitAPI.View
{
	public static class ViewExtensions
	{
		/// <summary>
		/// Get the corresponding model coodinates from the specified physical position on the specified ui view.
		/// </summary>
		public static XYZ ToModelCoordinatesIn(this Autodesk.Revit.DB.View view, UIView uiView, System.Drawing.Point screenPt)
		{
			if (uiView == null)
				throw new ArgumentNullException("uiView");

			Autodesk.Revit.DB.Rectangle wnd = uiView.GetWindowRectangle();
			var corners = uiView.GetZoomCorners();

			XYZ vec_x = corners[0];
			double view_length = corners[1].Subtract(vec_x).GetLength();

			XYZ view_direction = view.ViewDirection;
			XYZ view_right = view.RightDirection;
			double screenPt_x_distance = Math.Sqrt(Math.Pow(screenPt.X - wnd.Left, 2) + Math.Pow(screenPt.Y - wnd.Bottom, 2));

			// Angle of the point above the bottom edge as seen from Left/Bottom; the cosine
			// argument is a non-negative ratio, so the angle stays within 0 to π/2.
			double angle1 = Math.Acos(Math.Abs(screenPt.X - wnd.Left) / screenPt_x_distance);
			// Rotating the right direction by that angle about the view direction gives the model
			// direction from the first corner toward the point.
			XYZ pt3 = Transform.CreateRotationAtPoint(view_direction, angle1, vec_x).OfVector(view_right);
			XYZ screenPt_x_direction = pt3.Normalize();

			double screenPt_x_length = 1.0 * Math.Abs(screenPt.X - wnd.Left) / Math.Abs(wnd.Right - wnd.Left);
			double screenPt_y_length = 1.0 * Math.Abs(screenPt.Y - wnd.Bottom) / Math.Abs(wnd.Top - wnd.Bottom);
			// considering that the x-y distance of client area is proportional to the revit view
			// the line has a angle
			double wndAngle = Math.Atan(1.0 * Math.Abs(wnd.Top - wnd.Bottom) / Math.Abs(wnd.Right - wnd.Left));
			// With a 200x100 window the angle is atan(0.5), so a diagonal of 22.36 splits into
			// width 20 and height 10.
			double rectangle_width = Math.Abs(view_length * Math.Cos(wndAngle));
			double rectangle_height = Math.Abs(view_length * Math.Sin(wndAngle));

			// Fractions of 0.5 and 0.5 then give a length of sqrt(10²+5²) ≈ 11.18 along that
			// direction.
			double vec_length = Math.Sqrt(Math.Pow(rectangle_width * screenPt_x_length, 2) + Math.Pow(rectangle_height * screenPt_y_length, 2));
			return vec_x.Add(screenPt_x_direction.Multiply(vec_length));
		}

		/// <summary>
		/// Get the corresponding physical coordinates on the specified ui view from the specified model coodinates.
		/// </summary>
		public static System.Drawing.Point ToPhysicalCoordinates(this Autodesk.Revit.DB.View view, UIView uiView, XYZ modelPt)
		{
			if (modelPt == null)
				throw new ArgumentNullException("modelPt");

			if (uiView == null)
				throw new ArgumentNullException("uiView");

			var corners = uiView.GetZoomCorners();

			XYZ vec_x = corners[0];
			double view_length = corners[1].Subtract(vec_x).GetLength();

			XYZ view_up = view.UpDirection;
			XYZ view_right = view.RightDirection;
			XYZ modelPt_cvt = modelPt.Subtract(vec_x);

			// Signs are dropped, so only the distances from the first corner along each screen
			// axis remain.
			double modelPt_y_length = Math.Abs(view_up.DotProduct(modelPt_cvt));
			double modelPt_x_length = Math.Abs(view_right.DotProduct(modelPt_cvt));

			Autodesk.Revit.DB.Rectangle wnd = uiView.GetWindowRectangle();

			// considering that the x-y distance of client area is proportional to the revit view
			// the line has a angle
			double wndAngle = Math.Atan(1.0 * Math.Abs(wnd.Top - wnd.Bottom) / Math.Abs(wnd.Right - wnd.Left));

			double rectangle_width = Math.Abs(view_length * Math.Cos(wndAngle));
			double rectangle_height = Math.Abs(view_length * Math.Sin(wndAngle));

			// the proportion
			double x_pos = modelPt_x_length / rectangle_width;

			double y_pos = modelPt_y_length / rectangle_height;

			// With width 20 and a point 5 units to the right, x_pos is 0.25 and x = Left + 50 in a
			// 200-pixel window; the int cast truncates.
			int x = (int)(wnd.Left + (wnd.Right - wnd.Left) * x_pos);
			int y = (int)(wnd.Bottom + (wnd.Top - wnd.Bottom) * y_pos);

			return new System.Drawing.Point(x, y);
		}

		public static void CreateSketchPlane(this Autodesk.Revit.DB.View view)
		{
			if (view == null)
				return;

			XYZ origin = view.Origin;
			XYZ rightDirection = view.RightDirection;
			XYZ upDirection = view.UpDirection;
			Plane plane = null;
			// 3D views get a horizontal plane through the origin; other views use their own right
			// and up directions.
			if (view is Autodesk.Revit.DB.View3D)
			{
				plane = Plane.CreateByOriginAndBasis(origin, XYZ.BasisX, XYZ.BasisY);
			}
			else
			{
				plane = Plane.CreateByOriginAndBasis(origin, rightDirection, upDirection);
			}

			// Creates a new element on each call, so it must run inside an open transaction.
			SketchPlane sketchPlane = SketchPlane.Create(view.Document, plane);
			view.SketchPlane = sketchPlane;
		}

		/// <summary>
		/// True when no template is assigned, or when the template leaves the analysis display
		/// style uncontrolled; other uncontrolled parameters are ignored.
		/// </summary>
		public static bool NotControlledByTemplate(this Autodesk.Revit.DB.View view)
		{
			var tmpId = view.ViewTemplateId;
			var isNotControlledByTemplate = false;

			// tmpId be ElementId.InvalidElementId, if no template assigned
			if (tmpId.IntegerValue != ElementId.InvalidElementId.IntegerValue)
			{
				var vTmpl = view.Document.GetElement(tmpId) as Autodesk.Revit.DB.View;
				var pIds = vTmpl.GetNonControlledTemplateParameterIds();

				foreach (var pId in pIds)
				{
					if (pId.IntegerValue == (int)BuiltInParameter.VIS_GRAPHICS_ANALYSIS_DISPLAY_STYLE)
					{
						isNotControlledByTemplate = true;

						break;
					}
				}
			}
			else
			{
				isNotControlledByTemplate = true;
			}

			return isNotControlledByTemplate;
		}
	}

}
