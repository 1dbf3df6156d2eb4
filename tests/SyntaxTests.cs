/*
 * Tests the parser, the word groups and the block list without a window, joined the way Document
 * joins them. Parse turns a string into a BlockList whose blocks carry group type numbers, and
 * TypeAt reads the type shown at a position. Other tests check that every character is covered by
 * some block, that parsing appends its steps to log.html, how GroupList looks words up, and how a
 * Block edits its own span.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using MDIApp.Syntax;
using Xunit;

namespace MDIApp.Tests
{
  public class SyntaxTests
  {
    /// <summary>The language and parser joined as Document joins them.</summary>
    static Parser NewParser ()
    {
      GroupList language = new GroupList ();
      // SetZis is called on the list before the list is passed to the parser, in the same order
      // Document uses.
      language.SetZis (ref language);
      return new Parser (ref language);
    }

    /// <summary>The type the editor shows at a position: that of the last block covering it.</summary>
    static int TypeAt (BlockList blocks, int position)
    {
      // Last throws if no block covers the position, so each test position must lie inside some
      // block.
      return blocks.Cast<Block> ().Last (b => b.Begin <= position && position < b.End).Type;
    }

    [Fact]
    public void ParseTypesEachGroup ()
    {
      string text = "if (x) print(12);\n$a = 1; // note";
      BlockList blocks = NewParser ().Parse (text);
      // These type numbers match the editor colours in TypingColoursEachGroup: 6 for "if", 10 for
      // "print", 3 for the number, 8 for "$a", 2 for the comment and 1 for the punctuation.
      Assert.Equal (6, TypeAt (blocks, text.IndexOf ("if")));
      Assert.Equal (10, TypeAt (blocks, text.IndexOf ("print")));
      Assert.Equal (3, TypeAt (blocks, text.IndexOf ("12")));
      Assert.Equal (8, TypeAt (blocks, text.IndexOf ("$a")));
      Assert.Equal (2, TypeAt (blocks, text.IndexOf ("note")));
      Assert.Equal (1, TypeAt (blocks, text.IndexOf ("(x)")));

      BlockList empty = NewParser ().Parse ("");
      // Empty text still yields one block, 0-0, with type 0.
      Assert.Equal ("0-0; ", empty.ToString ());
      Assert.Equal (0, empty [0].Type);
    }

    [Theory]
    [InlineData ("i//")]
    [InlineData (" $")]
    [InlineData ("ab/* c */")]
    [InlineData ("12/* c */")]
    [InlineData ("$a/* c */ x/y")]
    public void ParseCoversEveryCharacterWithOrderedBlocks (string text)
    {
      BlockList blocks = NewParser ().Parse (text);
      Assert.All (blocks.Cast<Block> (), b => Assert.True (b.Begin <= b.End, blocks.ToString ()));
      for (int k = 0; k < text.Length; k++)
        Assert.True (blocks.Cast<Block> ().Any (b => b.Begin <= k && k < b.End), k + " in " + blocks);
    }

    /// <summary>The type shown after a number, a division, a $ word and a comment ending in "**/".</summary>
    [Theory]
    [InlineData ("1if x", 1, 6)]
    [InlineData ("a/if x", 2, 6)]
    [InlineData ("$this x", 0, 5)]
    [InlineData ("/* a **/ x", 9, 1)]
    public void ParseTypesWhatFollowsEachState (string text, int position, int type)
    {
      Assert.Equal (type, TypeAt (NewParser ().Parse (text), position));
    }

    [Fact]
    public void ParseLogsEveryStep ()
    {
      Parser parser = NewParser ();
      // log.html grows across tests, so only the lines this Parse call appends are examined.
      int before = File.Exists ("log.html") ? File.ReadAllLines ("log.html").Length : 0;
      parser.Parse ("if x");
      string[] log = File.ReadAllLines ("log.html").Skip (before).ToArray ();
      // The first and last new lines must contain the parser's fixed start and end messages.
      Assert.Contains ("Автомат начал работу", log.First ());
      Assert.Contains ("Автомат закончил работу", log.Last ());
      Assert.Contains (log, l => l.Contains ("x6() - Текущий символ разделитель."));
      Assert.Contains (log, l => l.Contains ("z1() - Создание блока текста."));
      Assert.Contains (log, l => l.Contains ("Автомат перешел из состояния"));
      // For the four-character input "if x", exactly four appended lines consist only of a
      // bracketed h:m:s time stamp.
      Assert.Equal (4, log.Count (l => System.Text.RegularExpressions.Regex.IsMatch (l, @"^\[\d+:\d+:\d+\]$")));
    }

    [Fact]
    public void GroupsLookWordsUp ()
    {
      GroupList language = NewParser ().language;
      Assert.Equal ("functions", language.GroupTypeOf ("print").Name);
      Assert.Equal (10, language.intTypeOf ("print"));
      Assert.Equal (6, language.intTypeOf ("if"));
      Assert.Equal (Color.Blue, language.ColorOf ("if"));
      // An unknown word falls back to the same object as group 0, with type 0 and the system text
      // colour.
      Assert.Same (language [0], language.GroupTypeOf ("unknown"));
      Assert.Equal (0, language.intTypeOf ("unknown"));
      Assert.Equal (SystemColors.WindowText, language.ColorOf ("unknown"));
      Assert.True (language [10].Contains ("strlen"));
      // Contains matches whole words only, so the prefix "strle" is not found.
      Assert.False (language [10].Contains ("strle"));
      Assert.Equal ("functions: \"print\"; \"count\"; \"strlen\";", language [10].ToString ());
      Assert.Equal ("default:", language [0].ToString ());
    }

    [Fact]
    public void BlocksKeepSpans ()
    {
      BlockList list = new BlockList ();
      // Blocks made with the list know their parent and index, and ToString ends with that index;
      // a block made without a list reports a null parent.
      list.Add (new Block (ref list, 0, 4));
      list.Add (new Block (ref list, 4, 9));
      list.Add (new Block (ref list, 9, 12));
      Assert.Equal ("0-4; 4-9; 9-12; ", list.ToString ());
      Assert.Equal (1, list [1].Index);
      Assert.Equal (-1, list [0].CompareTo (list [1]));
      Assert.Equal (1, list [2].CompareTo (list [1]));
      Assert.Equal (0, list [1].CompareTo (new Block (4, 9)));
      // Spans 4-9 and 0-9 compare equal, so blocks with the same End compare 0 here even when
      // their Begin differs.
      Assert.Equal (0, list [1].CompareTo (new Block (0, 9)));
      Assert.EndsWith ("index: \"1\"\n", list [1].ToString ());
      Assert.EndsWith ("parent: is null", new Block (4, 9).ToString ());

      // Block 1 takes its left neighbour's Begin and then its right neighbour's End, becoming
      // 0-12. The neighbours keep their spans, and merging past either end of the list changes
      // nothing.
      list [1].mergeWithLeft ();
      list [1].mergeWithRight ();
      list [0].mergeWithLeft ();
      list [2].mergeWithRight ();
      Assert.Equal ("0-4; 0-12; 9-12; ", list.ToString ());

      // MoveRight(2) shifts both ends, turning 0-4 into 2-6. Collapse(true) sets Begin to End
      // (0-12 becomes 12-12), and Collapse(false) sets End to Begin (9-12 becomes 9-9).
      list [0].MoveRight (2);
      list [1].Collapse (true);
      list [2].Collapse (false);
      Assert.Equal ("2-6; 12-12; 9-9; ", list.ToString ());
    }
  }
}
