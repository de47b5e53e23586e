// Stand-in for the Gfcs control library (the original is not available). Written for this
// project from its callers: only the members the program uses.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Gfcs.Controls
{
    /// <summary>Where a <see cref="GraphicForm"/> frame image goes.</summary>
    public enum GraphicFormImageLocation
    {
        TopLeft = 0,
        TopMiddle,
        TopRight,
        LeftMiddle,
        RightMiddle
    }

    /// <summary>The caption buttons a <see cref="GraphicForm"/> keeps images for.</summary>
    public enum ControlButtonType
    {
        Close = 0,
        Maximize,
        Minimize,
        Restore
    }

    /// <summary>
    /// A form that paints a frame of images on its own surface: the title bar's left, middle
    /// (stretched across) and right images, and the two side images stretched down below them.
    /// It also keeps the normal, pressed and hover images of each caption button.
    /// </summary>
    public class GraphicForm : Form
    {
        private readonly Dictionary<GraphicFormImageLocation, Image> _images = new Dictionary<GraphicFormImageLocation, Image>();
        private readonly Dictionary<ControlButtonType, Image[]> _buttonImages = new Dictionary<ControlButtonType, Image[]>();

        public GraphicForm()
        {
            ResizeRedraw = true;
        }

        /// <summary>Puts <paramref name="image"/> at <paramref name="location"/> (null takes it away) and repaints.</summary>
        public void AddImage(GraphicFormImageLocation location, Image image)
        {
            if (image == null)
                _images.Remove(location);
            else
                _images[location] = image;
            Invalidate();
        }

        /// <summary>Keeps the images of one caption button, replacing any kept before.</summary>
        public void AddButtonImages(ControlButtonType buttonType, Image normal, Image press, Image hover)
        {
            _buttonImages[buttonType] = new[] { normal, press, hover };
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            PaintFrame(e.Graphics);
            base.OnPaint(e);
        }

        private void PaintFrame(Graphics g)
        {
            int width = ClientSize.Width;
            int height = ClientSize.Height;
            if (width <= 0 || height <= 0 || _images.Count == 0)
                return;

            g.InterpolationMode = InterpolationMode.NearestNeighbor;
            g.PixelOffsetMode = PixelOffsetMode.Half;

            Size topLeft = SizeOf(GraphicFormImageLocation.TopLeft);
            Size topMiddle = SizeOf(GraphicFormImageLocation.TopMiddle);
            Size topRight = SizeOf(GraphicFormImageLocation.TopRight);
            Size leftMiddle = SizeOf(GraphicFormImageLocation.LeftMiddle);
            Size rightMiddle = SizeOf(GraphicFormImageLocation.RightMiddle);

            PaintImage(g, GraphicFormImageLocation.TopMiddle,
                new Rectangle(topLeft.Width, 0, width - topLeft.Width - topRight.Width, topMiddle.Height));
            PaintImage(g, GraphicFormImageLocation.LeftMiddle,
                new Rectangle(0, topLeft.Height, leftMiddle.Width, height - topLeft.Height));
            PaintImage(g, GraphicFormImageLocation.RightMiddle,
                new Rectangle(width - rightMiddle.Width, topRight.Height, rightMiddle.Width, height - topRight.Height));
            PaintImage(g, GraphicFormImageLocation.TopLeft, new Rectangle(0, 0, topLeft.Width, topLeft.Height));
            PaintImage(g, GraphicFormImageLocation.TopRight, new Rectangle(width - topRight.Width, 0, topRight.Width, topRight.Height));
        }

        private Size SizeOf(GraphicFormImageLocation location)
        {
            Image image;
            return _images.TryGetValue(location, out image) ? image.Size : Size.Empty;
        }

        private void PaintImage(Graphics g, GraphicFormImageLocation location, Rectangle area)
        {
            Image image;
            if (area.Width > 0 && area.Height > 0 && _images.TryGetValue(location, out image))
                g.DrawImage(image, area);
        }
    }
}
