/*
 * Keeps a plain-text editor's syntax coloring current by mapping the text onto a BlockList of
 * typed spans and recoloring only the affected spans after each edit. On every TextChanged event
 * it compares the new text with oldText to choose a deletion or an insertion path. It locates the
 * blocks the edit touched and reparses text through Parser. It splices the returned blocks into
 * the list after shifting them to absolute positions, then paints each new block with its group's
 * color. KeyUp and MouseUp record the caret and selection, which the insertion path later reads as
 * the selection as it was before the edit. The Format button reloads the word groups from a file
 * and lists them in a message box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MDIApp.Syntax;

namespace MDIApp.GUI
{
  public class Document : System.Windows.Forms.Form
  {
    /// <summary>
    /// Text as it was after the previous TextChanged; comparing lengths against it decides whether
    /// characters were removed or added.
    /// </summary>
    private string oldText;
    /// <summary>
    /// Selection recorded on the last key or mouse release; when TextChanged runs these still
    /// describe the selection before the edit, in old-text positions.
    /// </summary>
    private int selStart, selLength;
    private AdvTextBox editor;
    private System.Windows.Forms.Button buttonFormat;
    private string path;
    private BlockList blocks;
    private GroupList language;
    private Parser parser;

    public Document (string docName)
      : base ()
    {
      InitializeComponent ();
      Text = docName;
      // The executable's directory with a trailing separator, e.g. "dir\app.exe" gives "dir\" on Windows.
      path = Application.ExecutablePath.Remove ( Application.ExecutablePath.LastIndexOf (System.IO.Path.DirectorySeparatorChar), Application.ExecutablePath.Length - Application.ExecutablePath.LastIndexOf (System.IO.Path.DirectorySeparatorChar)) + System.IO.Path.DirectorySeparatorChar;
      editor.TextChanged += new EventHandler (editor_TextChanged);
      editor.MouseUp += new MouseEventHandler (editor_MouseUp);
      editor.KeyUp += new KeyEventHandler (editor_KeyUp);
      oldText = "";
      language = new GroupList ();
      // Gives the list a reference to itself so that groups created later by LoadFromFile get a
      // parent and can report their Index.
      language.SetZis (ref language);
      parser = new Parser (ref language);
      parser.log.BeginLog ();
      blocks = new BlockList ();
      // Starts with one empty block at 0-0 so the first edit always finds a block containing its
      // position.
      blocks.Add (new MDIApp.Syntax.Block (ref blocks));
    }

    protected override void Dispose (bool disposing)
    {
      if (disposing)
      {
      }

      // Closes the HTML log that the constructor opened through BeginLog.
      parser.log.EndLog ();
      base.Dispose (disposing);
    }

    private void InitializeComponent ()
    {
      this.editor = new MDIApp.GUI.AdvTextBox ();
      this.buttonFormat = new System.Windows.Forms.Button ();
      this.SuspendLayout ();
      this.editor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
  | System.Windows.Forms.AnchorStyles.Left)
  | System.Windows.Forms.AnchorStyles.Right)));
      this.editor.Font = new System.Drawing.Font ("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
      this.editor.ForeColor = System.Drawing.SystemColors.WindowText;
      this.editor.Name = "editor";
      this.editor.Size = new System.Drawing.Size (560, 270);
      this.editor.TabIndex = 2;
      this.editor.Text = "";
      this.buttonFormat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.buttonFormat.Location = new System.Drawing.Point (8, 274);
      this.buttonFormat.Name = "buttonFormat";
      this.buttonFormat.Size = new System.Drawing.Size (75, 23);
      this.buttonFormat.TabIndex = 3;
      this.buttonFormat.Text = "Format";
      this.buttonFormat.Click += new System.EventHandler (this.buttonFormat_Click);
      this.AutoScaleBaseSize = new System.Drawing.Size (5, 13);
      this.ClientSize = new System.Drawing.Size (560, 301);
      this.Controls.AddRange (new System.Windows.Forms.Control[] {
                                                          this.buttonFormat,
                                                          this.editor});
      this.Name = "Document";
      this.ResumeLayout (false);
    }

    /// <summary>
    /// Rebuilds the groups from wordfile.txt in the working directory; the loaded groups take
    /// indexes 1 onward, after the default group.
    /// </summary>
    private void buttonFormat_Click (object sender, System.EventArgs e)
    {
      language.Clear ();
      // Clear also drops the default group 0, which only the constructor adds.
      language.Add (new Group ());
      language.LoadFromFile ("wordfile.txt");
      string mes = "";
      foreach (Group g in language)
        mes += g.ToString ();
      MessageBox.Show (mes);

    }

    /// <summary>
    /// Called after each key or mouse release so selStart and selLength track the caret.
    /// </summary>
    private void editor_CursorMoved ()
    {
      selStart = editor.SelectionStart;
      selLength = editor.SelectionLength;
    }

    private void editor_KeyUp (object sender, KeyEventArgs e)
    {
      editor_CursorMoved ();
    }

    private void editor_MouseUp (object sender, MouseEventArgs e)
    {
      editor_CursorMoved ();
    }

    private void editor_TextChanged (object sender, EventArgs e)
    {
      // Suppresses repainting while the selection is moved over every reparsed block to recolor
      // it; both branches set it back to true at the end.
      editor._Paint = false;
      int oldSelStart = editor.SelectionStart;
      int oldSelLength = editor.SelectionLength;
      if (editor.Text.Length < oldText.Length)
      {
        //characters have been deleted
        Block start = null;
        Block end = null;
        // Finds the block containing position 0 and the block containing the new text's last
        // position; a block matches when Begin <= pos <= End, so a boundary position matches the
        // earlier block.
        foreach (Block block in blocks)
        {
          if (start == null)
            if (block.Begin <= 0 && block.End >= 0)
              start = block;
          if (end == null)
            if (block.Begin <= editor.Text.Length && block.End >= editor.Text.Length)
              end = block;
          if (end != null && start != null)
            break;
        }
        // The whole text is reparsed, so every block from start on is replaced.
        end = blocks [blocks.Count - 1];
        // Both the index and the start position are read before any removal, because Index is a
        // live IndexOf lookup and gives -1 once the block leaves the list.
        int index = start.Index;
        int oldStart = start.Begin;
        // Drops the blocks strictly between start and end, so start and end stay adjacent for the
        // removals below.
        if (end.Index - start.Index - 1 > 0)
          blocks.RemoveRange (start.Index + 1, end.Index - start.Index - 1);
        // Parses the whole new text; the returned blocks are placed relative to the parsed string,
        // which is why each one is shifted by oldStart below.
        BlockList parsed = parser.Parse (editor.Text);
        if (start.Equals (end))
          blocks.RemoveAt (start.Index);
        else
        {
          // The later block is removed first so that start.Index still points at start when it is
          // removed next.
          blocks.RemoveAt (end.Index);
          blocks.RemoveAt (start.Index);
        }

        foreach (Block block in parsed)
        {
          // Parsed blocks belong to the parser's list until they are re-parented here, and Index
          // on them would otherwise search the wrong list.
          block.SetParent (ref blocks);
          block.MoveRight (oldStart);
        }

        // New blocks go exactly where start stood, keeping the list ordered by position.
        blocks.InsertRange (index, parsed);

        foreach (Block block in blocks.GetRange (index, parsed.Count))
        {
          // Mono's RichTextBox throws in set_SelectionColor when a non-empty selection is moved
          // straight onto the next whole-line block; emptying it first changes nothing on Windows.
          editor.SelectionLength = 0;
          editor.SelectionStart = block.Begin;
          editor.SelectionLength = block.End - block.Begin;
          // Block.Type is used as an index into the parser's group list, so every type the parser
          // returns must be a valid group index.
          editor.SelectionColor = parser.language [block.Type].Color;
        }
        // Puts the caret and selection back where the user left them, since recoloring moved them.
        editor.SelectionStart = oldSelStart;
        editor.SelectionLength = oldSelLength;
        editor_CursorMoved ();
        oldText = editor.Text;
        editor._Paint = true;
      }
      else
      {
        //	characters maybe added but can be selected some characters and pressed a character button
        Block start = null;
        Block end = null;
        // Finds the blocks holding the old selection's start and end; for a plain insertion with
        // no selection both are the same block.
        foreach (Block block in blocks)
        {
          if (start == null)
            if (block.Begin <= selStart && block.End >= selStart)
              start = block;
          if (end == null)
            if (block.Begin <= selStart + selLength && block.End >= selStart + selLength)
              end = block;
          if (end != null && start != null)
            break;
        }

        if (start.Equals (end))
        {
          // When the edit sits at the end of its block, the following block is included as well,
          // because the new text may join the two. For example, with blocks 0-3 and 3-8 and a
          // character typed at 3, start is 0-3 and end becomes 3-8, so the range 0-9 is reparsed.
          if (start.End == selStart + selLength)
          {
            if (start.Index < blocks.Count - 1)
            {
              end = blocks [start.Index + 1];
            }
          }
        }
        else
        {
          // A selection spanning several blocks collapses to its first and last block before the
          // range is reparsed.
          if (end.Index - start.Index - 1 > 0)
            blocks.RemoveRange (start.Index + 1, end.Index - start.Index - 1);
        }
        // The net growth in length; replacing a one-character selection with one character gives
        // 0.
        int countCharsAdded = editor.Text.Length - oldText.Length;
        int oldStart = start.Begin;
        // Within a single block the new characters only stretch its end. Across two blocks the
        // last one shifts right, and the typed text falls in the gap that the reparse covers. For
        // example, for block 3-8 and one character typed at 5, the block becomes 3-9 and the text
        // from 3 to 9 is reparsed.
        if (start.Equals (end))
          start.End += countCharsAdded;
        else
          end.MoveRight (countCharsAdded);
        // Every block after the edited range shifts by the same amount so that later positions
        // match the new text.
        for (int j = end.Index + 1; j < blocks.Count; j++)
          blocks [j].MoveRight (countCharsAdded);

        // Reparses only the range from start's old beginning to end's updated end, rather than the
        // whole text as the deletion path does.
        BlockList parsed = parser.Parse (editor.Text.Substring (oldStart, end.End - oldStart));

        int index = start.Index;

        // Same removal order as in the deletion path: the later block goes first so start's index
        // stays valid.
        if (start.Equals (end))
          blocks.RemoveAt (start.Index);
        else
        {
          blocks.RemoveAt (end.Index);
          blocks.RemoveAt (start.Index);
        }
        foreach (Block block in parsed)
        {
          block.SetParent (ref blocks);
          block.MoveRight (oldStart);
        }
        blocks.InsertRange (index, parsed);

        foreach (Block block in blocks.GetRange (index, parsed.Count))
        {
          editor.SelectionLength = 0;
          editor.SelectionStart = block.Begin;
          editor.SelectionLength = block.End - block.Begin;
          editor.SelectionColor = parser.language [block.Type].Color;
        }
        editor.SelectionStart = oldSelStart;
        editor.SelectionLength = oldSelLength;
        editor_CursorMoved ();
        oldText = editor.Text;
        editor._Paint = true;
      }
    }
  }
}
