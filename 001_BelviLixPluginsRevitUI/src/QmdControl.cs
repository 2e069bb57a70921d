/*
 * Projects each outline point of the picture model isometrically, fits the projected bounding box
 * into the host's client area and paints the outlines as black polylines on the host's Paint
 * event. The constructor hooks Paint and Resize, so every resize refits and repaints. DrawModel
 * stores the view mode and refits when asked to or when no scale exists yet. Fit and Draw share
 * scale and offset, and while scale is 0 Draw paints nothing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace BelviLix.Plugins.Revit.UI
{
    /// <summary>
    /// Draws the picture model of C3dGeometry in the WinForms control it is given (the control
    /// PreviewView hosts), as an isometric wire view. DrawModel with zoomToFit scales the model to
    /// fill the control; otherwise the last scale is kept.
    /// </summary>
    public class QmdControl
    {
        private static readonly double Cos30 = Math.Cos(Math.PI / 6), Sin30 = Math.Sin(Math.PI / 6);
        private readonly UserControl host;
        private Qdraw.viewMode viewMode;
        private double scale;
        private PointF offset;

        public QmdControl(UserControl host)
        {
            this.host = host;
            host.BackColor = Color.White;
            host.Paint += (sender, e) => Draw(e.Graphics);
            host.Resize += (sender, e) => DrawModel(viewMode, true);
        }

        public Qdraw.C3dGeometry C3dGeometry { get; set; }

        public void DrawModel(Qdraw.viewMode viewMode, bool zoomToFit)
        {
            this.viewMode = viewMode;
            if (zoomToFit || scale == 0)
                Fit();
            host.Invalidate();
        }

        private void Fit()
        {
            var points = C3dGeometry?.PictureModel?.getOutlines().SelectMany(o => o).Select(Project).ToList();
            if (points == null || points.Count == 0)
                return;
            float minX = points.Min(p => p.X), maxX = points.Max(p => p.X), minY = points.Min(p => p.Y), maxY = points.Max(p => p.Y);
            var size = host.ClientSize;
            // The 0.9 factor leaves a 5 % margin on each side, and 1e-6 avoids dividing by zero
            // for a flat box; for example, a 200×100 box in a 400×300 client gives 0.9 × min(2, 3)
            // = 1.8.
            scale = 0.9 * Math.Min(size.Width / Math.Max(maxX - minX, 1e-6), size.Height / Math.Max(maxY - minY, 1e-6));
            // Centres the box in the client; Y is added because Draw flips Y, since screen Y grows
            // downward.
            offset = new PointF((float)(size.Width / 2 - scale * (minX + maxX) / 2), (float)(size.Height / 2 + scale * (minY + maxY) / 2));
        }

        private void Draw(Graphics graphics)
        {
            if (C3dGeometry?.PictureModel == null || scale == 0)
                return;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // DrawLines needs at least two points, so single-point outlines are skipped.
            foreach (var outline in C3dGeometry.PictureModel.getOutlines().Where(o => o.Length > 1))
            {
                graphics.DrawLines(Pens.Black, outline.Select(p =>
                {
                    var projected = Project(p);
                    return new PointF(offset.X + (float)(scale * projected.X), offset.Y - (float)(scale * projected.Y));
                }).ToArray());
            }
        }

        private static PointF Project(Qdraw.C3dPoint p)
        {
            // For example, the point (1, 0, 0) projects to about (0.866, 0.5).
            return new PointF((float)((p.x - p.y) * Cos30), (float)(p.z + (p.x + p.y) * Sin30));
        }
    }
}
