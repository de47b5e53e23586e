using System;
using System.Drawing;
using System.Windows.Forms;
using MeltaZo.Encrypto.Configuration.Properties;

namespace MeltaZo.Encrypto.Configuration
{
    /// <summary>
    /// The banner and the program's name, shown at start for a moment or until clicked.
    /// </summary>
    public class SplashScreen : Form
    {
        private readonly Timer _timer = new Timer();

        /// <param name="closeOnClickOnly">True keeps the screen up until it is clicked.</param>
        /// <param name="milliseconds">How long it shows; 0 means two seconds.</param>
        public SplashScreen(bool closeOnClickOnly, int milliseconds)
        {
            PictureBox banner = new PictureBox();
            Label name = new Label();

            banner.Dock = DockStyle.Fill;
            banner.Image = Resources.CE_banner;
            banner.SizeMode = PictureBoxSizeMode.CenterImage;
            banner.Click += delegate { Close(); };
            name.Dock = DockStyle.Bottom;
            name.Font = new Font("Microsoft Sans Serif", 12F);
            name.Text = Resources.Title;
            name.TextAlign = ContentAlignment.MiddleCenter;

            Controls.Add(banner);
            Controls.Add(name);
            ClientSize = new Size(420, 130);
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;

            if (!closeOnClickOnly)
            {
                _timer.Interval = milliseconds > 0 ? milliseconds : 2000;
                _timer.Tick += delegate { _timer.Stop(); Close(); };
                _timer.Start();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
