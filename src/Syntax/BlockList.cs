/*
 * An ArrayList of Block objects with a typed indexer and a compact ToString that lists spans as
 * "begin-end; ", e.g. "0-3; 3-8; ".
 */
using System;
using System.Collections;

namespace MDIApp.Syntax
{
  public class BlockList : ArrayList, ICloneable
  {
    public BlockList () : base ()
    {
    }

    public Block this [int index]
    {
      get { return (Block) base [index]; }
      set { base [index] = value; }
    }

    public override string ToString ()
    {
      string res = "";
      foreach (Block z in this)
        res += z.Begin.ToString () + "-" + z.End.ToString () + "; ";
      return (res);
    }
  }
}
