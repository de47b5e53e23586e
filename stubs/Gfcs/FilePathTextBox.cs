// Stand-in for the Gfcs control library (the original is not available). Written for this
// project from its callers: only the members the program uses.
using System;
using System.Windows.Forms;

namespace Gfcs.Controls
{
    /// <summary>How a <see cref="FilePathTextBox"/> may shorten a long path.</summary>
    public enum FilePathTextBoxAbbreviationMode
    {
        None = 0,
        MiddleAbbreviation
    }

    /// <summary>
    /// A text box for a file path. <see cref="Control.Text"/> always holds the whole path (callers
    /// read it back as one); with an abbreviation mode set, the whole path is also shown as a
    /// tool tip, since a long path does not fit the box.
    /// </summary>
    public class FilePathTextBox : TextBox
    {
        private FilePathTextBoxAbbreviationMode _abbreviationMode = FilePathTextBoxAbbreviationMode.None;
        private ToolTip _pathTip;

        public FilePathTextBoxAbbreviationMode AbbreviationMode
        {
            get { return _abbreviationMode; }
            set
            {
                if (_abbreviationMode == value)
                    return;
                _abbreviationMode = value;
                UpdatePathTip();
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            UpdatePathTip();
            base.OnTextChanged(e);
        }

        private void UpdatePathTip()
        {
            if (_abbreviationMode == FilePathTextBoxAbbreviationMode.None)
            {
                if (_pathTip != null)
                    _pathTip.SetToolTip(this, null);
                return;
            }
            if (_pathTip == null)
                _pathTip = new ToolTip();
            _pathTip.SetToolTip(this, Text);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _pathTip != null)
            {
                _pathTip.Dispose();
                _pathTip = null;
            }
            base.Dispose(disposing);
        }
    }
}
