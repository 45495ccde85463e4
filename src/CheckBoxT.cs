/*
 * A checkbox drawn by hand. Each click flips the public Checked field, raises Changed and
 * repaints. Entering or leaving with the mouse toggles a hover flag that only changes the border
 * colour of the box. Painting draws the box, a white tick when checked, and the label text, which
 * is dimmed when unchecked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public class CheckBoxT : Control {
  public event EventHandler Changed;
  /// <summary>
  /// Setting this field directly raises no event and does not repaint, so callers must call
  /// Invalidate themselves.
  /// </summary>
  public bool Checked;
  bool hover;

  public CheckBoxT(string text, int x, int y) {
    SetStyle(ControlStyles.SupportsTransparentBackColor, true);
    SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
    SetStyle(ControlStyles.AllPaintingInWmPaint, true);
    SetStyle(ControlStyles.UserPaint, true);
    Text = text;
    Left = x;
    Top = y;
    Width = 260;
    Height = 26;
    BackColor = Color.Transparent;
    ForeColor = Color.FromArgb(243, 236, 236);
    Font = new Font("Consolas", 9);
    Cursor = Cursors.Hand;
  }

  protected override void OnMouseEnter(EventArgs e) { hover = true; Invalidate(); base.OnMouseEnter(e); }
  protected override void OnMouseLeave(EventArgs e) { hover = false; Invalidate(); base.OnMouseLeave(e); }

  protected override void OnClick(EventArgs e) {
    // The toggle comes before Changed fires, so handlers already see the new state.
    Checked = !Checked;
    if (Changed != null) Changed(this, e);
    Invalidate();
    base.OnClick(e);
  }

  protected override void OnPaint(PaintEventArgs e) {
    Graphics g = e.Graphics;
    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
    Rectangle r = new Rectangle(2, 5, 16, 16);
    using (SolidBrush b = new SolidBrush(Checked ? Color.FromArgb(208, 24, 40) : Color.FromArgb(58, 42, 46)))
    using (Pen p = new Pen(hover ? Color.FromArgb(255, 90, 102) : Color.FromArgb(70, 50, 55))) {
      g.FillRectangle(b, r);
      g.DrawRectangle(p, r);
    }
    if (Checked) {
      using (Pen c = new Pen(Color.White, 2.2f)) {
        // The three tick points all lie inside the 16-pixel box drawn at (2,5).
        g.DrawLines(c, new Point[] { new Point(5, 13), new Point(9, 17), new Point(15, 8) });
      }
    }
    using (SolidBrush t = new SolidBrush(Checked ? ForeColor : Color.FromArgb(154, 128, 132))) {
      g.DrawString(Text, Font, t, 24, 5);
    }
  }
}
