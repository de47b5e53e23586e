// Stand-in for the Gfcs control library (the original is not available). Written for this
// project from its callers: only the members the program uses.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Gfcs.Drawing
{
    /// <summary>Shapes that System.Drawing does not build by itself.</summary>
    public static class ExtendedGraphics
    {
        /// <summary>
        /// A closed path around <paramref name="rect"/> whose corners are quarter circles of
        /// <paramref name="radius"/>. The radius shrinks to fit a small rectangle; a radius of zero
        /// or less, or an empty rectangle, gives plain corners. The caller owns the path.
        /// </summary>
        public static GraphicsPath GetRoundedRect(RectangleF rect, float radius)
        {
            var path = new GraphicsPath();
            float diameter = Math.Min(radius * 2f, Math.Min(rect.Width, rect.Height));

            if (diameter <= 0f)
            {
                if (rect.Width > 0f && rect.Height > 0f)
                    path.AddRectangle(rect);
                return path;
            }

            float right = rect.Right - diameter;
            float bottom = rect.Bottom - diameter;
            path.AddArc(rect.X, rect.Y, diameter, diameter, 180f, 90f);
            path.AddArc(right, rect.Y, diameter, diameter, 270f, 90f);
            path.AddArc(right, bottom, diameter, diameter, 0f, 90f);
            path.AddArc(rect.X, bottom, diameter, diameter, 90f, 90f);
            path.CloseFigure();
            return path;
        }
    }
}
