/*
 * Starts the program by running one Document window, titled Document1.
 */
using System;
using System.Windows.Forms;
using MDIApp.GUI;

namespace MDIApp
{
  public class Program
  {
    [STAThread]
    public static void Main ()
    {
      Application.Run (new Document ("Document1"));
    }
  }
}
