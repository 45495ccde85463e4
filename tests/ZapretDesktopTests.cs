/*
 * xUnit tests that open the real form, find its controls by type, raise their protected handlers
 * through reflection and compare painted pixels to expected colours within a tolerance. Animated
 * states are awaited by pumping the message loop, so the form's own timer keeps ticking. Bar
 * heights are read back by scanning one pixel column per bar.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

public class ZapretDesktopTests {
  static ZapretDesktop Start() {
    ZapretDesktop f = new ZapretDesktop();
    f.Show();
    return f;
  }

  static T Find<T>(Control c) where T : Control {
    // Searches only the form's direct children and their children. This one extra level is enough
    // to reach the checkbox inside the card. First throws if nothing matches.
    return c.Controls.OfType<T>().Concat(c.Controls.Cast<Control>().SelectMany(k => k.Controls.OfType<T>())).First();
  }

  static void Call(Control c, string method) {
    // Calls a protected Control handler such as OnClick with EventArgs.Empty, which raises the
    // event without real mouse input.
    typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });
  }

  static Bitmap Snap(Control c) {
    Bitmap b = new Bitmap(c.Width, c.Height);
    c.DrawToBitmap(b, new Rectangle(0, 0, c.Width, c.Height));
    return b;
  }

  // Lets the form's own timer run until done holds, for at most 5 s.
  static bool Pump(Func<bool> done) {
    DateTime end = DateTime.Now.AddSeconds(5);
    while (DateTime.Now < end) {
      Application.DoEvents();
      if (done()) return true;
      Thread.Sleep(10);
    }
    return false;
  }

  static bool Is(Color c, int r, int g, int b) {
    // Each channel must be within 15 of its target, so (160, 20, 30) matches (154, 16, 24) but
    // (170, 16, 24) does not.
    return Math.Abs(c.R - r) < 16 && Math.Abs(c.G - g) < 16 && Math.Abs(c.B - b) < 16;
  }

  // The top row of bar i that is more than half covered; the panel is 78 px tall and its bars
  // stand on row 70. Bar i spans x 10+10i..15+10i.
  static int BarTop(Bitmap b, int i) {
    int y = 70;
    while (y > 0 && b.GetPixel(12 + 10 * i, y - 1).R > 110) y--;
    return y;
  }

  static int[] BarTops(EqPanel eq) {
    Bitmap b = Snap(eq);
    // There are 26 bars. The last one spans x 260..265 and fits in the 280 px panel.
    return Enumerable.Range(0, 26).Select(i => BarTop(b, i)).ToArray();
  }

  [Fact]
  public void StartShowsCardGoButtonIdleBarsAndRunsTimer() {
    using (ZapretDesktop f = Start()) {
      Assert.Equal("Always on top", Find<AlphaPanel>(f).Controls.OfType<CheckBoxT>().Single().Text);
      Bitmap go = Snap(Find<GoButton>(f));
      Assert.True(Is(go.GetPixel(20, 54), 154, 16, 24));
      Assert.True(Is(go.GetPixel(60, 54), 255, 255, 255));
      EqPanel eq = Find<EqPanel>(f);
      // Before any tick the bars are empty and stand at their 2 px floor, rows 69 and 70.
      Assert.All(BarTops(eq), t => Assert.Equal(69, t));
      // The timer eases them up to the idle line, 5% of 64 px.
      Assert.True(Pump(() => BarTops(eq).All(t => t == 68)));
    }
  }

  [Fact]
  public void GoStartsAndStops() {
    using (ZapretDesktop f = Start()) {
      GoButton go = Find<GoButton>(f);
      EqPanel eq = Find<EqPanel>(f);
      Call(go, "OnClick");
      Assert.True(go.Running);
      // Pumped because the colour changes only on timer ticks, not on the click itself.
      Assert.True(Pump(() => Is(Snap(go).GetPixel(20, 54), 24, 120, 60)));
      Assert.True(Is(Snap(go).GetPixel(40, 40), 255, 255, 255));
      // The glow ring crosses the diagonal between x=y 12 and 17, outside the body's edge.
      Func<int[]> ring = () => { Bitmap r = Snap(go); return Enumerable.Range(12, 5).Select(i => (int)r.GetPixel(i, i).G).ToArray(); };
      int[] first = ring();
      Assert.Contains(first, g => g > 60);
      // Waits until the ring's pixels differ from the first sample, which means the glow moves
      // while running.
      Assert.True(Pump(() => !ring().SequenceEqual(first)));
      // A top above row 39 means some bar is more than 31 px tall, and Distinct confirms the bars
      // are not all equal.
      Assert.True(Pump(() => BarTops(eq).Min() < 39));
      Assert.True(BarTops(eq).Distinct().Count() > 1);

      Call(go, "OnClick");
      Assert.False(go.Running);
      Assert.True(Pump(() => Is(Snap(go).GetPixel(20, 54), 154, 16, 24)));
      Bitmap b = Snap(go);
      Assert.True(Is(b.GetPixel(60, 54), 255, 255, 255));
      Assert.True(Is(b.GetPixel(40, 40), 154, 16, 24));
      // After stopping, every bar must sink back to within 4 rows of its base at row 70.
      Assert.True(Pump(() => BarTops(eq).All(t => t >= 66)));
    }
  }

  [Fact]
  public void OptionPutsWindowOnTopAndBack() {
    using (ZapretDesktop f = Start()) {
      CheckBoxT box = Find<CheckBoxT>(f);
      bool seen = false;
      box.Changed += (s, e) => seen = box.Checked;
      Call(box, "OnClick");
      Assert.True(seen);
      Assert.True(f.TopMost);
      Bitmap b = Snap(box);
      Assert.True(Is(b.GetPixel(4, 7), 208, 24, 40));
      Assert.True(Is(b.GetPixel(12, 13), 255, 255, 255));
      // The brightest red along row 13 across the label area is above 220 when checked and below
      // 170 when unchecked.
      Assert.True(Enumerable.Range(24, 100).Max(x => b.GetPixel(x, 13).R) > 220);

      Call(box, "OnClick");
      Assert.False(seen);
      Assert.False(f.TopMost);
      b = Snap(box);
      Assert.True(Is(b.GetPixel(4, 7), 58, 42, 46));
      Assert.True(Is(b.GetPixel(12, 13), 58, 42, 46));
      Assert.True(Enumerable.Range(24, 100).Max(x => b.GetPixel(x, 13).R) < 170);

      Assert.True(Is(b.GetPixel(2, 10), 70, 50, 55));
      Call(box, "OnMouseEnter");
      Assert.True(Is(Snap(box).GetPixel(2, 10), 255, 90, 102));
      Call(box, "OnMouseLeave");
      Assert.True(Is(Snap(box).GetPixel(2, 10), 70, 50, 55));
    }
  }

  [Fact]
  public void CardHasFillAndBorderOnAllEdges() {
    using (ZapretDesktop f = Start()) {
      AlphaPanel card = Find<AlphaPanel>(f);
      Bitmap b = Snap(card);
      int w = card.Width, h = card.Height;
      foreach (Point p in new[] { new Point(0, h / 2), new Point(w - 1, h / 2), new Point(w / 2, 0), new Point(w / 2, h - 1) })
        Assert.True(Is(b.GetPixel(p.X, p.Y), 46, 24, 28));
      Assert.True(Is(b.GetPixel(w / 2, 3), 13, 7, 8));
    }
  }

  [Fact]
  public void BarsEaseTowardTheirTargets() {
    using (ZapretDesktop f = Start()) {
      EqPanel eq = Find<EqPanel>(f);
      // Predicts bar 0's target from the first draw of Random(5), assuming a fresh Random(5)
      // passed to TickAnim draws it first.
      double target = 0.15 + new Random(5).NextDouble() * 0.85;
      eq.TickAnim(true, new Random(5));
      double bar = 0.35 * target;
      // The expected top row is 70 minus the bar fraction times 64 px, allowed to be off by one
      // row.
      Assert.InRange(BarTops(eq)[0], 70 - bar * 64 - 1, 70 - bar * 64 + 1);
      for (int i = 0; i < 5; i++) eq.TickAnim(false, null);
      // Each idle tick keeps 88% of the gap above the 0.05 idle line. For a target of 0.5, the bar
      // goes from 0.175 to 0.05 + 0.125 × 0.528 ≈ 0.116, about 7.4 px.
      bar = 0.05 + (bar - 0.05) * Math.Pow(0.88, 5);
      Assert.InRange(BarTops(eq)[0], 70 - bar * 64 - 1, 70 - bar * 64 + 1);
    }
  }
}
