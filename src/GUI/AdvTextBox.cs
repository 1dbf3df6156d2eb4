/*
 * A RichTextBox that swallows WM_PAINT messages while _Paint is false, so a batch of selection and
 * color changes draws nothing until painting is switched back on.
 */
using System;
using System.Windows.Forms;

namespace MDIApp.GUI
{
  public class AdvTextBox : RichTextBox
  {
    private const short WM_PAINT = 15;
    public bool _Paint = true;

    public AdvTextBox ()
      : base ()
    {
    }

    protected override void WndProc (ref Message m)
    {
      if (m.Msg == WM_PAINT)
        if (_Paint)
          base.WndProc (ref m);
        else
          m.Result = IntPtr.Zero;
      else
        base.WndProc (ref m);
    }
  }
}
