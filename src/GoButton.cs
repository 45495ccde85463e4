/*
 * A round start/stop button drawn by hand. Tick stores an animation phase and a running flag
 * supplied by the caller, then repaints, and painting reads only that stored flag. A click just
 * raises Clicked, so changing the state is left to whoever calls Tick next.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

public class GoButton : Control {
  public event EventHandler Clicked;
  float phase;
  bool running;
  bool hover;
  public bool Running;

  public GoButton() {
    SetStyle(ControlStyles.SupportsTransparentBackColor, true);
    SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
    SetStyle(ControlStyles.AllPaintingInWmPaint, true);
    SetStyle(ControlStyles.UserPaint, true);
    BackColor = Color.Transparent;
    Cursor = Cursors.Hand;
  }

  public void Tick(float p, bool isRunning) {
    phase = p;
    running = isRunning;
    Invalidate();
  }

  protected override void OnMouseEnter(EventArgs e) { hover = true; Invalidate(); base.OnMouseEnter(e); }
  protected override void OnMouseLeave(EventArgs e) { hover = false; Invalidate(); base.OnMouseLeave(e); }

  protected override void OnClick(EventArgs e) {
    if (Clicked != null) Clicked(this, e);
    base.OnClick(e);
  }

  protected override void OnPaint(PaintEventArgs e) {
    Graphics g = e.Graphics;
    g.SmoothingMode = SmoothingMode.AntiAlias;
    // The circle is the largest square that fits with a 4-pixel margin; for example, a 60x50
    // control gives size 42 at (4,4).
    int size = Math.Min(Width, Height) - 8;
    Rectangle r = new Rectangle(4, 4, size, size);

    // Pulsing glow ring while running
    if (running) {
      // pulse swings between 0 and 1 as phase advances, moving the alpha from 70 to 190 and the
      // ring growth from 6 to 14 pixels.
      float pulse = 0.5f + 0.5f * (float)Math.Sin(phase * 2.4);
      int a = (int)(70 + 120 * pulse);
      int grow = (int)(6 + 8 * pulse);
      using (Pen glow = new Pen(Color.FromArgb(a, 123, 227, 168), 3)) {
        // Shifting by half the growth keeps the glow ring centred on the body circle.
        g.DrawEllipse(glow, 4 - grow / 2, 4 - grow / 2, size + grow, size + grow);
      }
    }

    // Body: red idle, green running
    Color fill = running ? Color.FromArgb(24, 120, 60) : Color.FromArgb(154, 16, 24);
    // Hover lightens whichever body colour is current.
    if (hover) fill = ControlPaint.Light(fill, 0.15f);
    using (SolidBrush b = new SolidBrush(fill)) g.FillEllipse(b, r);
    using (Pen p = new Pen(running ? Color.FromArgb(123, 227, 168) : Color.FromArgb(255, 90, 102), 2)) g.DrawEllipse(p, r);

    // Icon: stop square while running, play triangle while idle
    using (SolidBrush w = new SolidBrush(Color.White)) {
      if (running) {
        int s = (int)(size * 0.34);
        g.FillRectangle(w, 4 + (size - s) / 2, 4 + (size - s) / 2, s, s);
      } else {
        int cx = 4 + size / 2;
        int cy = 4 + size / 2;
        int w2 = (int)(size * 0.26);
        // The flat side sits half of w2 left of centre and the tip sits w2 to the right, so the
        // triangle points right.
        Point[] tri = { new Point(cx - w2 / 2, cy - w2), new Point(cx - w2 / 2, cy + w2), new Point(cx + w2, cy) };
        g.FillPolygon(w, tri);
      }
    }
  }
}
