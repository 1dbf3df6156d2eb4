/*
 * Names a category of words and the color used to draw them. The constructor copies the supplied
 * words into the group's own StringCollection, so callers may clear or reuse their collection
 * afterwards. Contains looks up exact words for GroupList's searches. Index, like Block's, asks
 * the parent list for the group's position and needs that parent to be set.
 */
using System;
using System.Drawing;
using System.Collections.Specialized;


namespace MDIApp.Syntax
{
  public class Group
  {
    private string name;
    private System.Drawing.Color color;
    private System.Drawing.Font font;
    private StringCollection strings;

    public int Index
    {
      get { return parent.IndexOf (this); }
    }

    public string Name
    {
      get { return name; }
    }

    public System.Drawing.Color Color
    {
      get { return color; }
      set { color = value; }
    }

    public Group ()
      : this ("default", null, System.Drawing.SystemColors.WindowText)
    {
    }

    public Group (ref GroupList parent)
      : this (ref parent, "default", null, System.Drawing.SystemColors.WindowText)
    {
    }

    public Group (ref GroupList parent, string name, StringCollection strings, System.Drawing.Color color)
      : this (name, strings, color)
    {
      this.parent = parent;
    }

    private GroupList parent = null;

    /// <summary>
    /// With null strings the group keeps no collection at all, so Contains answers false and
    /// ToString prints only the name.
    /// </summary>
    public Group (string name, StringCollection strings, System.Drawing.Color color)
    {
      this.name = name;
      if (strings != null)
      {
        if (this.strings == null)
          this.strings = new StringCollection ();
        else
          this.strings.Clear ();
        foreach (string a in strings)
          this.strings.Add (a);
      }
      this.color = color;
    }

    /// <summary>
    /// Formats as the name followed by each quoted word, e.g. keywords: "if"; "else";.
    /// </summary>
    public override string ToString ()
    {
      string str = name + ":";
      if (strings != null)
        foreach (string s in strings)
          str += " \"" + s + "\";";
      return str;
    }

    /// <summary>
    /// An exact, case-sensitive match against whole stored words.
    /// </summary>
    public bool Contains (string text)
    {
      if (strings == null)
        return false;
      return strings.Contains (text);
    }
  }

}
