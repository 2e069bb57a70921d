using System;
using Autodesk.Revit.DB;

namespace Welvidor.RevitAPI.Geometry
{
    /// <summary>
    /// Extension methods for Rectangle class.
    /// </summary>
    public static class RectangleExtension
    {
        /// <summary>
        /// Get scaled rectangle
        /// </summary>
        /// <param name="rectangle"></param>
        /// <returns></returns>
        /// <remarks>
        /// Compensates the monitor scaling (DPI) of the rectangle coordinates.
        /// </remarks>
        public static Rectangle GetScaledRectangle(this Rectangle rectangle)
        {
            if (rectangle == null)
                throw new ArgumentNullException("rectangle");

            // Works on a copy, so the caller's rectangle is left unchanged.
            var result = new Rectangle(rectangle);

            // A graphics context for the whole screen gives the system DPI; 96 DPI means a scale
            // of 1.
            var gfx = System.Drawing.Graphics.FromHwnd(IntPtr.Zero);
            var scale = 1.0f;
            if (gfx != null)
            {
                // At 144 DPI the scale is 1.5, so a Right of 300 becomes 200.
                scale = gfx.DpiX / 96.0f;
                result.Top = Convert.ToInt32(result.Top / scale);
                result.Bottom = Convert.ToInt32(result.Bottom / scale);
                result.Left = Convert.ToInt32(result.Left / scale);
                result.Right = Convert.ToInt32(result.Right / scale);
                gfx.Dispose();
            }
            return result;
        }
    }
}
