/*
 * Drives a real Document window through its editor control and checks the text, the colour under
 * chosen words, and the log file the window writes. The Window helper makes each change the way a
 * key would, raises KeyUp, and then checks the document's private block list against the text.
 * Tests edit with Type, Caret or Erase, then read colours with ColourOf, which puts the caret back
 * at the end of the text. Parallel test runs are turned off for the assembly, so windows and the
 * shared log.html file are used by one test at a time.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using MDIApp.GUI;
using MDIApp.Syntax;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace MDIApp.Tests
{
  /// <summary>
  /// A Document made and shown as Main makes it, edited on its editor control the way keys edit
  /// it: each change is followed by the editor's KeyUp, after which every block lies inside the
  /// text with Begin <= End, and the blocks stay in text order.
  /// </summary>
  public sealed class Window : IDisposable
  {
    public readonly Document Doc = new Document ("Document1");
    public readonly RichTextBox Editor;

    public Window ()
    {
      // Showing the form and pumping pending messages lets it finish loading before its child
      // control named "editor" is looked up.
      Doc.Show ();
      Application.DoEvents ();
      Editor = (RichTextBox) Doc.Controls ["editor"];
    }

    public void KeyUp ()
    {
      // OnKeyUp is protected, so it is called through reflection; it raises the editor's KeyUp
      // event just as a released key does, with Keys.None as the key data.
      typeof (Control).GetMethod ("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance)
        .Invoke (Editor, new object[] { new KeyEventArgs (Keys.None) });
      // Reads the document's private blocks field so every edit can be checked right after the
      // document handles KeyUp.
      BlockList blocks = (BlockList) typeof (Document).GetField ("blocks", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (Doc);
      // Only each block's Begin is compared with the one before it, so blocks may overlap but may
      // not start out of order.
      int begin = 0;
      foreach (Block b in blocks)
      {
        Assert.True (begin <= b.Begin && b.Begin <= b.End && b.End <= Editor.Text.Length, Editor.Text + ": " + blocks);
        begin = b.Begin;
      }
    }

    public void Type (string text)
    {
      foreach (char c in text)
      {
        // Setting SelectedText replaces any selection and leaves the caret after the new
        // character, so the next character is inserted after it.
        Editor.SelectedText = c.ToString ();
        KeyUp ();
      }
    }

    public void Caret (int position, int length = 0)
    {
      // KeyUp follows a caret move as well, because the document reacts to each key release and
      // not only to changes in the text.
      Editor.Select (position, length);
      KeyUp ();
    }

    /// <summary>Backspace (back true) or Delete, on the selection or else one character.</summary>
    public void Erase (bool back, int times = 1)
    {
      for (int n = 0; n < times; n++)
      {
        // With nothing selected, Backspace selects the character before the caret and Delete the
        // one after it, so the caller must keep the caret inside the text.
        if (Editor.SelectionLength == 0)
          Editor.Select (back ? Editor.SelectionStart - 1 : Editor.SelectionStart, 1);
        Editor.SelectedText = "";
        KeyUp ();
      }
    }

    public Color ColourOf (string word)
    {
      // Reads the colour of the first character of the word's last occurrence; the word must
      // appear in the text, or LastIndexOf gives -1.
      Editor.Select (Editor.Text.LastIndexOf (word), 1);
      Color c = Editor.SelectionColor;
      // Puts the caret back at the end, so a later Type appends rather than replacing the selected
      // character.
      Caret (Editor.Text.Length);
      return c;
    }

    public void Dispose ()
    {
      // Closing the form is what writes the closing lines that OpeningAndClosingFrameTheLog
      // checks.
      Doc.Close ();
    }
  }

  public class EditorTests
  {
    static void AssertColour (Color expected, Window w, string word)
    {
      // Compares ARGB values because Color equality also compares names, and a colour read back
      // from the control need not carry the name of the Color it was set from.
      Assert.Equal (expected.ToArgb (), w.ColourOf (word).ToArgb ());
    }

    [Fact]
    public void OpeningAndClosingFrameTheLog ()
    {
      // No using block here, because the log is read again after Dispose closes the window.
      Window w = new Window ();
      Assert.Equal ("Document1", w.Doc.Text);
      string[] lines = File.ReadAllLines ("log.html");
      // log.html is read from the current directory; opening a window must leave "<html>" and
      // "<body>" as its last two lines.
      Assert.Equal (new[] { "<html>", "<body>" }, new[] { lines [lines.Length - 2], lines [lines.Length - 1] });
      w.Dispose ();
      lines = File.ReadAllLines ("log.html");
      Assert.Equal (new[] { "</body>", "</html>" }, new[] { lines [lines.Length - 2], lines [lines.Length - 1] });
    }

    [Fact]
    public void TypingColoursEachGroup ()
    {
      using (Window w = new Window ())
      {
        w.Type ("if (x) print(12); $a = 1; // note");
        AssertColour (Color.Blue, w, "if");
        AssertColour (Color.Goldenrod, w, "print");
        AssertColour (Color.Green, w, "12");
        AssertColour (Color.Brown, w, "$a");
        AssertColour (Color.Green, w, "note");
        AssertColour (Color.Black, w, "(x)");
      }
    }

    [Fact]
    public void DeletingRecolours ()
    {
      using (Window w = new Window ())
      {
        // Backspace turns "x//a" into "x//", and the remaining "//" must stay green.
        w.Type ("x//a");
        w.Erase (true);
        AssertColour (Color.Green, w, "//");
        w.Caret (0, 3);
        w.Erase (true);
        Assert.Equal ("", w.Editor.Text);
        w.Type ("if (x) print(12); // note");
        // Six backspaces remove " note" and one "/", and a lone "/" is coloured black.
        w.Erase (true, 6);
        Assert.Equal ("if (x) print(12); /", w.Editor.Text);
        AssertColour (Color.Black, w, "/");
        w.Caret (0);
        // Three Deletes at position 0 remove "if ", and the blocks after the edit must still carry
        // their colours.
        w.Erase (false, 3);
        Assert.Equal ("(x) print(12); /", w.Editor.Text);
        AssertColour (Color.Goldenrod, w, "print");
        AssertColour (Color.Green, w, "12");
      }
    }

    [Fact]
    public void TypingOverASelection ()
    {
      using (Window w = new Window ())
      {
        w.Type ("if (x) count(12);");
        // Selects "count", which starts at index 7; the first typed character replaces it and the
        // rest are inserted.
        w.Caret (7, 5);
        w.Type ("print");
        Assert.Equal ("if (x) print(12);", w.Editor.Text);
        AssertColour (Color.Goldenrod, w, "print");
        // Pasting over three blocks.
        w.Caret (3, 3);
        // The text is set once and KeyUp is raised once, as a paste would be, rather than once per
        // character.
        w.Editor.SelectedText = "(y)";
        w.KeyUp ();
        Assert.Equal ("if (y) print(12);", w.Editor.Text);
      }
    }

    /// <summary>Edits that once threw and closed the program.</summary>
    [Fact]
    public void EditsThatThrewKeepTheEditorColoured ()
    {
      using (Window w = new Window ())
      {
        // Each case uses a fresh window. Here "if " loses two characters, leaving "i", and then
        // "x" is typed after it.
        w.Type ("if ");
        w.Erase (true, 2);
        w.Type ("x");
        Assert.Equal ("ix", w.Editor.Text);
      }
      using (Window w = new Window ())
      {
        w.Type ("// a\n// b\n// c\n");
        // Removes only the final newline, and the last comment line must stay green.
        w.Erase (true);
        AssertColour (Color.Green, w, "c");
      }
      using (Window w = new Window ())
      {
        w.Type ("x//");
        AssertColour (Color.Green, w, "//");
      }
      using (Window w = new Window ())
      {
        w.Type ("\n$a");
        // Typing at position 0 shifts every block after the new character by one.
        w.Caret (0);
        w.Type ("x");
        Assert.Equal ("x\n$a", w.Editor.Text);
        AssertColour (Color.Brown, w, "$a");
      }
    }

    [Fact]
    public void FormatButtonShowsGroupsAndColouringGoesOn ()
    {
      using (Window w = new Window ())
      {
        bool shown = false;
        // This Timer runs on the UI thread, so it can tick only while a message loop runs. The
        // click below must pump messages, as a modal form does, for shown to become true before
        // the assertion.
        Timer closer = new Timer ();
        closer.Interval = 200;
        closer.Tick += delegate
        {
          // Closes the first open form other than the document, then stops the timer so it does
          // not close anything else.
          foreach (Form f in Application.OpenForms)
            if (f != w.Doc)
            {
              shown = true;
              f.Close ();
              closer.Stop ();
              return;
            }
        };
        closer.Start ();
        ((Button) w.Doc.Controls ["buttonFormat"]).PerformClick ();
        Assert.True (shown);
        // After the shown form has been closed, typing must still recolour the text.
        w.Type ("print(1)");
        AssertColour (Color.Goldenrod, w, "print");
        AssertColour (Color.Green, w, "1");
      }
    }
  }
}
