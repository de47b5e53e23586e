// Stand-in for the Gfcs control library (the original is not available). Written for this
// project from its callers: only the members the program uses.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Gfcs.Controls
{
    /// <summary>How a <see cref="GraphicPanel"/> lays its images out.</summary>
    public enum GraphicSkinStyle
    {
        /// <summary>Corners at their corners, each middle stretched between its two corners.</summary>
        Default = 0,
        /// <summary>Corners at their corners, each middle repeated at its own size from the top or left.</summary>
        Fixed,
        /// <summary>As Default, and the top row is stretched down to the bottom row (or the panel's bottom).</summary>
        StretchToFit,
        /// <summary>As Fixed, but the repeats start from the bottom or right, so any cut tile is at the top or left.</summary>
        BottomRight
    }

    /// <summary>Where a <see cref="GraphicPanel"/> image goes.</summary>
    public enum GraphicLocation
    {
        TopLeft = 0,
        TopMiddle,
        TopRight,
        LeftMiddle,
        RightMiddle,
        BottomLeft,
        BottomMiddle,
        BottomRight
    }

    /// <summary>
    /// A panel skinned with up to eight images: four corners and the four edges between them.
    /// The images are painted over the background colour and under the Paint event's handlers.
    /// </summary>
    public class GraphicPanel : Panel
    {
        private readonly Dictionary<GraphicLocation, Bitmap> _graphics = new Dictionary<GraphicLocation, Bitmap>();
        private GraphicSkinStyle _graphicStyle = GraphicSkinStyle.Default;

        public GraphicPanel()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        /// <summary>How the images are laid out. Repaints when it changes.</summary>
        public GraphicSkinStyle GraphicStyle
        {
            get { return _graphicStyle; }
            set
            {
                if (_graphicStyle == value)
                    return;
                _graphicStyle = value;
                Invalidate();
            }
        }

        /// <summary>Puts <paramref name="graphic"/> at <paramref name="location"/> (null takes it away).</summary>
        public void SetGraphic(GraphicLocation location, Bitmap graphic)
        {
            SetGraphic(location, graphic, false);
        }

        /// <summary>
        /// Puts <paramref name="graphic"/> at <paramref name="location"/> (null takes it away);
        /// <paramref name="refreshNow"/> repaints the panel at once instead of at the next paint.
        /// The panel does not dispose the images.
        /// </summary>
        public void SetGraphic(GraphicLocation location, Bitmap graphic, bool refreshNow)
        {
            if (graphic == null)
                _graphics.Remove(location);
            else
                _graphics[location] = graphic;

            if (refreshNow)
                Refresh();
            else
                Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            PaintGraphics(e.Graphics);
            base.OnPaint(e);
        }

        private void PaintGraphics(Graphics g)
        {
            int width = ClientSize.Width;
            int height = ClientSize.Height;
            if (width <= 0 || height <= 0 || _graphics.Count == 0)
                return;

            g.InterpolationMode = InterpolationMode.NearestNeighbor;
            g.PixelOffsetMode = PixelOffsetMode.Half;

            Size topLeft = SizeOf(GraphicLocation.TopLeft);
            Size topMiddle = SizeOf(GraphicLocation.TopMiddle);
            Size topRight = SizeOf(GraphicLocation.TopRight);
            Size leftMiddle = SizeOf(GraphicLocation.LeftMiddle);
            Size rightMiddle = SizeOf(GraphicLocation.RightMiddle);
            Size bottomLeft = SizeOf(GraphicLocation.BottomLeft);
            Size bottomMiddle = SizeOf(GraphicLocation.BottomMiddle);
            Size bottomRight = SizeOf(GraphicLocation.BottomRight);

            if (_graphicStyle == GraphicSkinStyle.StretchToFit)
            {
                // The top row reaches down to the bottom row, or to the panel's bottom.
                int rowHeight = Math.Max(0, height - Math.Max(bottomLeft.Height, Math.Max(bottomMiddle.Height, bottomRight.Height)));
                if (!topLeft.IsEmpty) topLeft.Height = rowHeight;
                if (!topMiddle.IsEmpty) topMiddle.Height = rowHeight;
                if (!topRight.IsEmpty) topRight.Height = rowHeight;
            }

            // Edges first, corners over them.
            PaintMiddle(g, GraphicLocation.TopMiddle,
                new Rectangle(topLeft.Width, 0, width - topLeft.Width - topRight.Width, topMiddle.Height));
            PaintMiddle(g, GraphicLocation.BottomMiddle,
                new Rectangle(bottomLeft.Width, height - bottomMiddle.Height, width - bottomLeft.Width - bottomRight.Width, bottomMiddle.Height));
            PaintMiddle(g, GraphicLocation.LeftMiddle,
                new Rectangle(0, topLeft.Height, leftMiddle.Width, height - topLeft.Height - bottomLeft.Height));
            PaintMiddle(g, GraphicLocation.RightMiddle,
                new Rectangle(width - rightMiddle.Width, topRight.Height, rightMiddle.Width, height - topRight.Height - bottomRight.Height));

            PaintCorner(g, GraphicLocation.TopLeft, new Rectangle(0, 0, topLeft.Width, topLeft.Height));
            PaintCorner(g, GraphicLocation.TopRight, new Rectangle(width - topRight.Width, 0, topRight.Width, topRight.Height));
            PaintCorner(g, GraphicLocation.BottomLeft, new Rectangle(0, height - bottomLeft.Height, bottomLeft.Width, bottomLeft.Height));
            PaintCorner(g, GraphicLocation.BottomRight,
                new Rectangle(width - bottomRight.Width, height - bottomRight.Height, bottomRight.Width, bottomRight.Height));
        }

        private Size SizeOf(GraphicLocation location)
        {
            Bitmap graphic;
            return _graphics.TryGetValue(location, out graphic) ? graphic.Size : Size.Empty;
        }

        private void PaintCorner(Graphics g, GraphicLocation location, Rectangle area)
        {
            Bitmap graphic;
            if (area.Width > 0 && area.Height > 0 && _graphics.TryGetValue(location, out graphic))
                g.DrawImage(graphic, area);
        }

        private void PaintMiddle(Graphics g, GraphicLocation location, Rectangle area)
        {
            Bitmap graphic;
            if (area.Width <= 0 || area.Height <= 0 || !_graphics.TryGetValue(location, out graphic))
                return;

            if (_graphicStyle == GraphicSkinStyle.Default || _graphicStyle == GraphicSkinStyle.StretchToFit)
            {
                g.DrawImage(graphic, area);
                return;
            }

            // Fixed and BottomRight repeat the image at its own size across the area.
            int tileWidth = graphic.Width;
            int tileHeight = graphic.Height;
            int startX = area.X;
            int startY = area.Y;
            if (_graphicStyle == GraphicSkinStyle.BottomRight)
            {
                startX = area.Right - (area.Width + tileWidth - 1) / tileWidth * tileWidth;
                startY = area.Bottom - (area.Height + tileHeight - 1) / tileHeight * tileHeight;
            }

            GraphicsState state = g.Save();
            try
            {
                g.SetClip(area, CombineMode.Intersect);
                for (int y = startY; y < area.Bottom; y += tileHeight)
                    for (int x = startX; x < area.Right; x += tileWidth)
                        g.DrawImage(graphic, new Rectangle(x, y, tileWidth, tileHeight));
            }
            finally
            {
                g.Restore(state);
            }
        }
    }
}
