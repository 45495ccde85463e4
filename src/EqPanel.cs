/*
 * A meter of 26 bars. Each TickAnim call eases every bar toward a target: a fresh random height
 * between 0.15 and 1 while running, or a flat 0.05 when stopped. OnPaint spreads the bars across
 * the width and draws a lighter cap on top of each one.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

public class EqPanel : Control {
  float[] bars = new float[26];
  readonly ZapretDesktop owner;

  public EqPanel(ZapretDesktop owner) {
    this.owner = owner;
    SetStyle(ControlStyles.SupportsTransparentBackColor, true);
    SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
    SetStyle(ControlStyles.AllPaintingInWmPaint, true);
    SetStyle(ControlStyles.UserPaint, true);
    BackColor = Color.FromArgb(172, 13, 7, 8);
  }

  public void TickAnim(bool running, Random rng) {
    for (int i = 0; i < bars.Length; i++) {
      float target = running ? (float)(0.15 + rng.NextDouble() * 0.85) : 0.05f;
      // Each tick closes 35% of the gap while running and 12% otherwise; for example, a bar at 0.5
      // with target 0.05 drops to 0.446.
      bars[i] += (target - bars[i]) * (running ? 0.35f : 0.12f);
    }
    Invalidate();
  }

  protected override void OnPaint(PaintEventArgs e) {
    Graphics g = e.Graphics;
    g.SmoothingMode = SmoothingMode.AntiAlias;
    using (Pen pen = new Pen(Color.FromArgb(46, 24, 28))) g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
    int n = bars.Length;
    float w = (float)(Width - 20) / n;
    for (int i = 0; i < n; i++) {
      // A two-pixel minimum keeps idle bars visible.
      float h = Math.Max(2, bars[i] * (Height - 14));
      RectangleF rr = new RectangleF(10 + i * w, Height - 7 - h, w * 0.55f, h);
      using (SolidBrush b = new SolidBrush(Color.FromArgb(200, 208, 24, 40))) g.FillRectangle(b, rr);
      using (SolidBrush cap = new SolidBrush(Color.FromArgb(120, 255, 90, 102))) g.FillRectangle(cap, rr.X, rr.Y, rr.Width, Math.Min(3, rr.Height));
    }
  }
}
