/*
 * Holds the word groups that map text to colors, with the default group always placed first at
 * index 0 by the constructor. GroupTypeOf, ColorOf and intTypeOf return the first group whose
 * words contain the text, and otherwise fall back to index 0. LoadFromFile appends groups read
 * from a '#'-separated word file. SetZis must run before LoadFromFile so that the new groups get
 * this list as their parent, because intTypeOf relies on their Index.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;

namespace MDIApp.Syntax
{
  public class GroupList : ArrayList
  {
    public void SetZis (ref GroupList zis)
    {
      this.zis = zis;
    }

    private GroupList zis = null;
    public GroupList () : base ()
    {
      // zis is still null here, so this default group has no parent until one is assigned
      // elsewhere.
      this.Add (new Group (ref zis));
    }

    public System.Drawing.Color ColorOf (string text)
    {
      return GroupTypeOf (text).Color;
    }

    public Group GroupTypeOf (string text)
    {
      foreach (Group g in this)
        if (g.Contains (text))
          return g;
      return (Group) this [0];
    }
    public int intTypeOf (string text)
    {
      foreach (Group g in this)
        if (g.Contains (text))
          return g.Index;
      return 0;
    }

    public Group this [int index]
    {
      get { return (Group) base [index]; }
      set { base [index] = value; }
    }

    /// <summary>
    /// Appends a "strings" and a "comments" group with no words, then one group per recognised
    /// section of the file. The new groups follow in file order after whatever groups the list
    /// already holds.
    /// </summary>
    public void LoadFromFile (string filename)
    {
      StreamReader f = File.OpenText (filename);
      int NOG = 0;
      string _s;
      string[] SG;
      StringCollection sectionWords = new StringCollection ();
      this.Add (new Group (ref zis, "strings", sectionWords, System.Drawing.Color.Black));
      this.Add (new Group (ref zis, "comments", sectionWords, System.Drawing.Color.Green));
      // The whole file is read and closed before parsing; a missing file throws from
      // File.OpenText.
      _s = f.ReadToEnd ();
      f.Close ();
      NOG = 8;
      // Piece 0, the text before the first '#', is skipped, and exactly pieces 1 to 8 are read. A
      // file with fewer than eight '#' marks throws IndexOutOfRangeException.
      SG = _s.Split ('#');
      for (int i = 1; i <= NOG; i++)
      {
        // Each section is split on single spaces only: the first token names the section and the
        // rest are its words. Newlines stay inside tokens, so "keywords if else\n" yields the
        // words "if" and "else\n".
        string[] temp = SG [i].Split (' ');
        int amount = temp.Length;
        for (int j = 1; j < amount; ++j)
          sectionWords.Add (temp [j]);
        // IsInterned returns null for a name that was never interned, and an unknown section name
        // matches no case, so its words are discarded without adding a group.
        switch (string.IsInterned (temp [0]))
        {
          case "delimeters":
            sectionWords.Add (" ");
            sectionWords.Add ("\n");
            this.Add (new Group (ref zis, temp [0], sectionWords, System.Drawing.Color.Black));
            break;
          case "keywords":
            this.Add (new Group (ref zis, temp [0], sectionWords, System.Drawing.Color.Blue));
            break;
          case "words":
            this.Add (new Group (ref zis, temp [0], sectionWords, System.Drawing.Color.Blue));
            break;
          case "operators":
            this.Add (new Group (ref zis, temp [0], sectionWords, System.Drawing.Color.Blue));
            break;
          case "variables":
            this.Add (new Group (ref zis, temp [0], sectionWords, System.Drawing.Color.Brown));
            break;
          case "constants":
            this.Add (new Group (ref zis, temp [0], sectionWords, System.Drawing.Color.DarkRed));
            break;

          case "functions":
            this.Add (new Group (ref zis, temp [0], sectionWords, System.Drawing.Color.Goldenrod));
            break;

          case "numbers":
            this.Add (new Group (ref zis, temp [0], sectionWords, System.Drawing.Color.Green));
            break;
        }//switch
        // Safe to clear for the next section because each Group copied the words when it was
        // constructed.
        sectionWords.Clear ();
      }//for
    }//func
  }
}
