using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using MeltaZo.Encrypto.Configuration.Utilities;

namespace MeltaZo.Encrypto.Configuration.Controls
{
   /// <summary>
   /// Rounded bar whose filled width and color show a PasswordStrength value, with the value's name
   /// drawn centred.
   /// </summary>
   public class PasswordStrengthIndicator : Control
   {
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private IContainer components;
      private PasswordStrength passwordStrength;

      private GraphicsPath roundedBorderPath = new GraphicsPath();

      /// <summary>
      /// Required for designer support, do not remove.
      /// </summary>
      public PasswordStrengthIndicator()
      {
         // Required Windows.Forms Designer support, do not remove.
         InitializeComponent();
      }
      
      /// <summary>
      /// Required for Windows Forms designer support.
      /// </summary>
      public PasswordStrengthIndicator(IContainer container)
      {
         // Rejects a null container before registering, because the container owns disposal of
         // this control.
         if (container == null) throw new ArgumentException("container");

         container.Add(this);
         InitializeComponent();
      }

      /// <summary>
      /// Clean up any consumed resources here.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            if (components != null)
            {
               components.Dispose();
            }
            roundedBorderPath.Dispose();
         }
         base.Dispose(disposing);
      }


      /// <summary>
      /// Do not use the code editor to modify this method.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
      }

      /// <summary>
      /// Gets or sets the current Password Strength value.
      /// </summary>
      public PasswordStrength PasswordStrength
      {
         get
         {
            return ( passwordStrength );
         } //get
         set
         {
            passwordStrength = value;
            // Invalidate queues a repaint so the bar follows each new strength value.
            Invalidate();
         } //set
      } //PasswordStrength

      #region Painting routines

      protected override void OnSizeChanged(EventArgs e)
      {
         // This is to invalidate the border and refresh
         // the display when this control changes it's size

         Invalidate();
         
         base.OnSizeChanged(e);
      } //OnSizeChanged

      protected override void OnPaintBackground( PaintEventArgs pevent )
      {
         base.OnPaintBackground( pevent );
      } //OnPaintBackground

      protected override void OnPaint(PaintEventArgs e)
      {
         // Width and height are reduced by one so the border's right and bottom edges fall inside
         // the client area.
         Rectangle clientWindow = new Rectangle( 0, 0, Width-1, Height-1 );

         roundedBorderPath.Dispose(); // The previous paint's path is released before it is replaced
         roundedBorderPath = Gfcs.Drawing.ExtendedGraphics.GetRoundedRect( clientWindow, 5.0f );

         e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

         float percentFill = 0.0f;
         Color fillColor = Color.White;

         switch( passwordStrength )
         {
            case PasswordStrength.Weak:
               fillColor = Color.LightPink;
               percentFill = 0.25f;
               // Each rated case sets its color and fraction, then jumps to the shared drawing
               // code; Unrated itself draws with a zero fraction and a white fill, leaving only
               // the border and text.
               goto case PasswordStrength.Unrated;
            case PasswordStrength.Medium:
               fillColor = Color.LightYellow;
               percentFill = 0.50f;
               goto case PasswordStrength.Unrated;
            case PasswordStrength.Strong:
               fillColor = Color.LightBlue;
               percentFill = 0.75f;
               goto case PasswordStrength.Unrated;
            case PasswordStrength.Best:
               fillColor = Color.LightGreen;
               percentFill = 1.00f;
               goto case PasswordStrength.Unrated;
            default:
               // Any value outside the enum throws here instead of drawing.
               throw(new InvalidEnumArgumentException());
            case PasswordStrength.Unrated:
               // Fill width scales the inner width: with Width 201, Weak fills (200 * 0.25) = 50
               // pixels.
               Rectangle fillArea = new Rectangle( 0, 0, (int)( ( Width - 1 ) * percentFill ), Height - 1 );

               // Clipping the full rounded path to the fill rectangle keeps the rounded corners on
               // the left end of a partial fill.
               e.Graphics.SetClip( fillArea );
               using( Brush fillBrush = new SolidBrush( fillColor ) )
               {
                  e.Graphics.FillPath( fillBrush, roundedBorderPath );
               }
               e.Graphics.ResetClip();

               // The border is drawn after the fill and after clipping is reset so the fill never
               // covers it.
               e.Graphics.DrawPath( SystemPens.ControlDark, roundedBorderPath ); // Put the border back on the control

               using( StringFormat sf = new StringFormat() )
               {
                  sf.Alignment = StringAlignment.Center;
                  sf.LineAlignment = StringAlignment.Center;
                  e.Graphics.DrawString( passwordStrength.ToString(), this.Font, Brushes.Black, clientWindow, sf );
               }

               base.OnPaint( e );
               break;
         } //switch
      } //OnPaint

      #endregion
   }
}
