/*
 * Builds a fixed-size dark window holding a card with an "Always on top" checkbox, a start/stop
 * button and an equalizer panel. One 40 ms timer drives both animations, and the only state they
 * share is the button's Running flag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public class ZapretDesktop : Form {
  readonly GoButton go = new GoButton();
  readonly EqPanel eq;
  readonly Timer timer = new Timer();
  readonly Random rng = new Random();
  float phase;

  [STAThread]
  static void Main() {
    Application.Run(new ZapretDesktop());
  }

  public ZapretDesktop() {
    BackColor = Color.FromArgb(13, 7, 8);
    ClientSize = new Size(304, 280);

    AlphaPanel card = new AlphaPanel();
    card.SetBounds(12, 12, 280, 46);
    CheckBoxT top = new CheckBoxT("Always on top", 10, 10);
    // Each change copies the checkbox state into TopMost, so unchecking puts the window back to
    // normal stacking.
    top.Changed += (s, e) => TopMost = top.Checked;
    card.Controls.Add(top);
    Controls.Add(card);

    // The body is 100 px across, plus the 4 px margins on each side.
    go.SetBounds(98, 70, 108, 108);
    // A click only flips Running. The button's look and the bars change on later timer ticks,
    // which read Running.
    go.Clicked += (s, e) => go.Running = !go.Running;
    Controls.Add(go);

    eq = new EqPanel(this);
    eq.SetBounds(12, 190, 280, 78);
    Controls.Add(eq);

    timer.Interval = 40;
    timer.Tick += (s, e) => {
      // phase counts seconds: one tick is 40 ms.
      phase += 0.04f;
      // Both animations get the same Running value on the same tick, so the button and the bars
      // switch together.
      go.Tick(phase, go.Running);
      eq.TickAnim(go.Running, rng);
    };
    timer.Start();
  }
}
