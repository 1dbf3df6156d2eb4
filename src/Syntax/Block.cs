/*
 * Describes one typed span of editor text by its begin and end positions and an integer type that
 * indexes a group list. A block can hold a reference to the BlockList that contains it. Its Index,
 * its merges with neighbours and its ToString index all ask that list for the block's position, so
 * they need the parent to be set. MoveRight and Collapse adjust positions in place. CompareTo
 * orders blocks by position.
 */
using System;

namespace MDIApp.Syntax
{
  public class Block : IComparable
  {
    private int begin;
    private int end;
    private int type;
    private bool repaint;

    /// <summary>
    /// Found by a linear IndexOf on the parent, so it costs time proportional to the list length.
    /// Without a parent it throws NullReferenceException, and a block no longer in its list gives
    /// -1.
    /// </summary>
    public int Index
    {
      get { return parent.IndexOf (this); }
    }

    public int Begin
    {
      get { return begin; }
      set { begin = value; }
    }

    public int End
    {
      get { return end; }
      set { end = value; }
    }

    public int Type
    {
      get { return type; }
      set { type = value; }
    }

    /// <summary>
    /// The parameterless constructor and the parent-only constructor set repaint to false. Each
    /// constructor that takes positions sets it to true unless given a value.
    /// </summary>
    public Block ()
      : this (0, 0, 0, false)
    {
    }

    public Block (int begin, int end)
      : this (begin, end, 0, true)
    {
    }

    public Block (int begin, int end, int type)
      : this (begin, end, type, true)
    {
    }

    public Block (ref BlockList parent, int begin, int end)
      : this (ref parent, begin, end, 0, true)
    {
    }

    public Block (ref BlockList parent, int begin, int end, int type)
      : this (ref parent, begin, end, type, true)
    {
    }

    public Block (ref BlockList parent)
      : this (ref parent, 0, 0, 0, false)
    {
    }

    public Block (ref BlockList parent, int begin, int end, int type, bool repaint)
      : this (begin, end, type, repaint)
    {
      this.parent = parent;
    }

    private BlockList parent = null;

    public Block (int begin, int end, int type, bool repaint)
    {
      this.begin = begin;
      this.end = end;
      this.type = type;
      this.repaint = repaint;
    }

    /// <summary>
    /// Copies positions, type and repaint flag, and the copy shares the original's parent list.
    /// </summary>
    public Block (Block s)
      : this (ref s.parent, s.begin, s.end, s.type, s.repaint)
    {
      parent = s.parent;
    }

    public void SetParent (ref BlockList parent)
    {
      this.parent = parent;
    }

    public void mergeWithLeft ()
    {
      mergeWithLeft (false);
    }

    public void mergeWithRight ()
    {
      mergeWithRight (false);
    }

    /// <summary>
    /// Takes the begin of the previous block in the parent list, so this block stretches leftward
    /// over it; the first block keeps its begin. The repaint flag is set either way.
    /// </summary>
    public void mergeWithLeft (bool repaint)
    {
      if (Index != 0)
        begin = parent [Index - 1].begin;
      this.repaint = repaint;
    }

    /// <summary>
    /// Takes the end of the next block, stretching this block over it; the last block keeps its
    /// end.
    /// </summary>
    public void mergeWithRight (bool repaint)
    {
      if (Index != parent.Count - 1)
        end = parent [Index + 1].end;
      this.repaint = repaint;
    }

    /// <summary>
    /// Shifts both ends by n, so a block parsed at 0-4 and moved by 10 becomes 10-14.
    /// </summary>
    public void MoveRight (int n)
    {
      begin += n;
      end += n;
    }

    /// <summary>
    /// Leaves an empty block at its end when start is true and at its begin otherwise.
    /// </summary>
    public void Collapse (bool start)
    {
      if (start)
        begin = end;
      else
        end = begin;
    }

    public override string ToString ()
    {
      if (parent != null)
        return
          "begin: \"" + begin.ToString () + "\"\n" +
          "end: \"" + end.ToString () + "\"\n" +
          "type: \"" + type.ToString () + "\"\n" +
          "index: \"" + Index.ToString () + "\"\n";
      else
        return
          "begin: \"" + begin.ToString () + "\"\n" +
          "end: \"" + end.ToString () + "\"\n" +
          "type: \"" + type.ToString () + "\"\n" +
          "parent: is null";
    }

    #region IComparable Members

    /// <summary>
    /// Returns the begin comparison only when comparing begins and comparing ends give the same
    /// sign, and returns 0 otherwise or for a non-Block. For example, 0-3 against 4-8 gives -1, but
    /// 0-8 against 2-5 gives 0.
    /// </summary>
    public int CompareTo (object obj)
    {
      if (obj is Block)
      {
        int compare_value = begin.CompareTo (((Block) obj).begin);
        int compare_value2 = end.CompareTo (((Block) obj).end);
        if (compare_value == compare_value2)
          return compare_value;
      }

      obj.ToString ();
      return 0;
    }

    #endregion
  }

}
