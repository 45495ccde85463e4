/*
 * Panel with a semi-transparent dark fill that draws a thin border over whatever the base class
 * paints.
 */
using System.Drawing;
using System.Windows.Forms;

public class AlphaPanel : Panel {
  public AlphaPanel() {
    SetStyle(ControlStyles.SupportsTransparentBackColor, true);
    SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
    BackColor = Color.FromArgb(172, 13, 7, 8);
  }
  protected override void OnPaint(PaintEventArgs e) {
    base.OnPaint(e);
    using (var pen = new Pen(Color.FromArgb(46, 24, 28))) {
      // Subtracting one keeps the right and bottom border lines inside the client area.
      e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
    }
  }
}
