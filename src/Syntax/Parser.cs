/*
 * Splits a text into typed spans with a state machine that reads one character at a time. Parse
 * stores each index in the shared field i, and the switch on y0 decides what to do next. It calls
 * the x predicates, which test the current character or the span that starts at begin, and the z
 * actions, which move begin and end and append Block(begin, end, type) to result. The word lists
 * come from language entries 3, 4, 5, 6 and 10, which the constructor loads. Every predicate that
 * returns true and every action reports its number to log, and each step logs the new state next
 * to the previous one.
 */
namespace MDIApp.Syntax
{
    /// <summary>
    /// Per-call scan state lives in fields that Parse resets and then shares with every predicate
    /// and action, so two Parse calls on one instance must not overlap.
    /// </summary>
    public class Parser
    {
        /// <summary>
        /// Current state, from 0 to 9; states 8 and 9 are set only on the last character, and the
        /// switch has no actions for them.
        /// </summary>
        private int y0;
        /// <summary>
        /// Index of the character being scanned, copied from the loop counter so that the
        /// parameterless predicates and actions can read it.
        /// </summary>
        private int i;
        private string text;
        /// <summary>
        /// Start of the pending span, inclusive; end is exclusive, so "//a\n" becomes Block(0,4,2),
        /// which covers four characters.
        /// </summary>
        private int begin;
        private int end;
        private BlockList result;
        public Log log;

        /// <summary>
        /// Numbered word lists; Parse reads entries 3, 4, 5, 6 and 10.
        /// </summary>
        public readonly GroupList language;

        /// <summary>
        /// begin and end stay at -1 until Parse sets them; the word lists are filled from the
        /// relative path "wordfile.txt" into the instance that was passed in.
        /// </summary>
        public Parser(ref GroupList language)
        {
            this.language = language;
            y0 = 0;
            i = 0;
            text = "";
            begin = -1;
            end = -1;
            result = new BlockList();
            log = new Log();
            this.language.LoadFromFile("wordfile.txt");
        }

        /// <summary>
        /// Empty input returns a list with one default Block and writes no log. Otherwise every
        /// state and index is reset, so the result depends only on txt and the loaded lists.
        /// </summary>
        public BlockList Parse(string txt)
        {
            // State before the current step, passed to the log together with the new state.
            int Prev = 0;
            result = new BlockList();
            if (txt == "") 
            {
                result.Add(new Block());
                return result;
            }
            log.StartAuto();
            y0 = 0;
            text = txt;
            begin = 0;
            end = 0;
            // Nothing runs after the loop, so spans still open at the end are closed by the
            // branches that test x3 on the last character.
            for (int k = 0; k < text.Length; k++)
            {
                i = k;
                switch(y0)
                {
                    // State 0 starts a segment. A slash defers to state 1 without moving begin, so
                    // the slash can open a comment. A dollar sign goes to 5, and a list 3
                    // character goes to 7. A delimiter from list 4 leaves begin in place, so
                    // delimiters pile up in the next span. Any other character starts a word in
                    // state 6.
                    case 0:
                    {
                        // On the last character the pending span is closed here, with extra blocks
                        // for a dollar sign (type 8) or a list 3 character (type 3).
                        if (x3())
                        {
                            if (x5())
                            {
                                z1();
                                z8();
                                z6();
                                y0 = 9;
                            }
                            else if (x10())
                            {
                                z1();
                                z8();
                                z10();
                                y0 = 9;
                            }
                            else if (x6())
                            {
                                z1();
                                y0 = 9;
                            }
                            else
                            {
                                z1();
                                z8();
                                y0 = 9;
                            }
                        }
                        else
                        {
                            if (x1())
                                y0 = 1;
                            else if (x5())
                            {
                                z1();
                                z8();
                                y0 = 5;
                            }
                            else if (x10())
                            {
                                z1();
                                z8();
                                y0 = 7;
                            }
                            else if (x6())
                            {
                            }
                            else
                            {
                                // z1 closes the pending span as type 1, including this character,
                                // and z8 then restarts begin at the same character for the word.
                                z1();
                                z8();
                                y0 = 6;
                            }
                        }
                        break;
                    }
                    case 1:
                    {
                        if (x2() && !x3())
                        {
                            z4();
                            z5();
                            y0 = 2;
                        }
                        else if (x2() && x3())
                        {
                            z4();
                            z5();
                            z3();
                            y0 = 8;
                        }
                        else if (x1() && !x3())
                        {
                            z4();
                            z5();
                            y0 = 4;
                        }
                        else if (x1() && x3())
                        {
                            z4();
                            z5();
                            z3();
                            y0 = 8;
                        }
                        else if (x3())
                        {
                            // A slash followed by a last character that is neither a slash nor an
                            // asterisk: the whole pending span, both characters included, becomes
                            // type 1.
                            z1();
                            y0 = 8;
                        }
                        else
                        {
                            // Any other character is scanned again in state 0.
                            y0 = 0;
                            goto case 0;
                        }
                        break;
                    }
                    // Inside a block comment an asterisk moves to state 3; if the text ends first,
                    // the comment up to the last character is emitted as type 2.
                    case 2:
                    {
                        if (x2() && !x3())
                            y0 = 3;
                        if (x3())
                        {
                            z3();
                            y0 = 8;
                        }
                        break;
                    }
                    case 3:
                    {
                        if(x3())
                        {
                            z3();
                            y0 = 8;
                        }
                        // In state 3 a slash right after the asterisk ends the comment with type 2
                        // and starts the next segment after it; another asterisk stays in state 3,
                        // and any other character falls back to state 2.
                        if (x1() && !x3())
                        {
                            z3();
                            z2();
                            y0 = 0;
                        }
                        else if (!x2())
                            y0 = 2;
                        break;
                    }
                    // In a line comment a newline emits the comment, newline included, as type 2
                    // and moves begin past it. For "//a\nb" that gives Block(0,4,2), and begin
                    // becomes 4.
                    case 4:
                    {
                        if (x3()==false)
                        {
                            if (x4())
                            {
                                z3();
                                z2();
                                y0 = 0;
                            }
                        }
                        else
                            z3();
                        break;
                    }
                    case 5:
                    {
                        // State 5 follows a dollar sign. On a delimiter the span is emitted as
                        // type 5 if x13 finds it, without the delimiter, in word list 5, otherwise
                        // as type 8.
                        if (!x3())
                        {
                            if (x6())
                            {
                                if (x13())
                                {
                                    z7();
                                    z8();
                                    y0 = 0;
                                }
                                else
                                {
                                    z6();
                                    z8();
                                    y0 = 0;
                                }
                            }
                            // A slash moves to state 1 so a comment can start immediately;
                            // begin stays where it is, as z4 and z5 expect.
                            if (x1())
                            {
                                y0 = 1;
                            }
                        }
                        else
                        {
                            // On the last character x7 tests the span including that character, so
                            // a text ending in a list 5 word after the dollar sign yields type 5.
                            // A final delimiter is instead checked by x13 without itself, and z8
                            // then z1 emit the delimiter alone as type 1.
                            if (x7())
                            {
                                z7();
                                z8();
                                y0 = 0;
                            }
                            else if (x6())
                            {
                                if (x13())
                                    z7();
                                else
                                    z6();
                                z8();
                                z1();
                            }
                            else
                                z6();
                        }
                        break;
                    }
                    // Inside a word, list 10 is tested before list 6, so a span found in both gets
                    // type 10. For "int x", when "int" is in list 10 and the space is in list 4,
                    // the space gives Block(0,3,10) and then Block(3,4,1).
                    case 6:
                    {
                        if (x8() && x3())
                        {
                            z9();
                            z2();
                            y0 = 0;
                        }
                        else if (x9() && x6())
                        {
                            z11();
                            z8();
                            z1();
                            y0 = 0;
                        }
                        else if (x11() && x3())
                        {
                            z12();
                            z2();
                            y0 = 0;
                        }
                        else if (x12() && x6())
                        {
                            z13();
                            z8();
                            z1();
                            y0 = 0;
                        }
                        else if (x6() && x3())
                        {
                            z1();
                            z2();
                        }
                        else if (x6() && !x3())
                        {
                            z1();
                            z2();
                            y0 = 0;
                        }
                        else if (x3())
                            z1();
                        // After any of the branches above, a slash that is not last moves to state
                        // 1.
                        if (x1() && !x3())
                        {
                            y0 = 1;
                        }
                        break;
                    }
                    case 7:
                    {
                        // State 7 continues a run of digits from list 3; the first non-digit
                        // emits the run as type 3, excluding that character, and restarts scanning
                        // from it in state 0.
                        if (!x3())
                        {
                            if (!x10())
                            {
                                // For "12+", the '+' at index 2 gives Block(0,2,3); begin becomes
                                // 2, and '+' is scanned again in state 0.
                                z14();
                                z8();
                                y0 = 0;
                                goto case 0;
                            }
                        }
                        else
                        {
                            if (!x10())
                            {
                                z14();
                                z8();
                                y0 = 0;
                                goto case 0;
                            }
                            else
                                z10();
                        }
                        break;
                    }
                    // Only ever entered on the last character, so the loop ends right after it.
                    case 8:
                    {
                        break;
                    }
                }
                // Reports each step's new state together with the previous one.
                log.PrintLog(y0, Prev);
                Prev = y0;
            }
            log.FinishAuto();
            return result;
        }



        //x определения
        public bool x1()
        {
            // Single-character tests read Substring(i, 1), which stays in range because i is below
            // text.Length. Each x method logs its number only when it returns true.
            if (text.Substring(i, 1) == "/")
            {
                log.PrintXLog(1);
                return true;
            }
            return false;
        }
        public bool x2()
        {
            if (text.Substring(i, 1) == "*")
            {
                log.PrintXLog(2);
                return true;
            }
            return false;
        }
        public bool x3()
        {
            // True only at the last index; the states use it to close the pending span themselves.
            if (i == text.Length - 1)
            {
                log.PrintXLog(3);
                return true;
            }
            return false;
        }
        public bool x4()
        {
            if (text.Substring(i, 1) == "\n")
            {
                log.PrintXLog(4);
                return true;
            }
            return false;
        }
        public bool x5()
        {
            if (text.Substring(i, 1) == "$")
            {
                log.PrintXLog(5);
                return true;
            }
            return false;
        }
        public bool x6()
        {
            // Checks the current character, as a one-character string, against the delimiter list
            // 4.
            if (language[4].Contains(text.Substring(i, 1)))
            {
                log.PrintXLog(6);
                return true;
            }
            return false;
        }
        public bool x7()
        {
            // Span tests return false when begin >= i, so a span that z8 or z2 has just restarted
            // at i or i + 1 never matches. x7, x8 and x11 include the current character (length i
            // - begin + 1).
            if (begin >= i)
                return false;
            if (language[5].Contains(text.Substring(begin, i - begin + 1)))
            {
                log.PrintXLog(7);
                return true;
            }
            return false;
        }
        public bool x8()
        {
            if (begin >= i)
                return false;
            if (language[10].Contains(text.Substring(begin, i - begin + 1)))
            {
                log.PrintXLog(8);
                return true;
            }
            return false;
        }
        public bool x9()
        {
            if (begin >= i)
                return false;
            // Leaves out the current character (length i - begin), for the case where that
            // character is the delimiter that ends the word; x12 and x13 work the same way.
            if (language[10].Contains(text.Substring(begin, i - begin)))
            {
                log.PrintXLog(9);
                return true;
            }
            return false;
        }
        public bool x10()
        {
            // Checks the current character against list 3, which drives the number run in state 7.
            if (language[3].Contains(text.Substring(i, 1)))
            {
                log.PrintXLog(10);
                return true;
            }
            return false;
        }
        public bool x11()
        {
            if (begin >= i)
                return false;
            if (language[6].Contains(text.Substring(begin, i - begin + 1)))
            {
                log.PrintXLog(11);
                return true;
            }
            return false;
        }
        public bool x12()
        {
            if (begin >= i)
                return false;
            if (language[6].Contains(text.Substring(begin, i - begin)))
            {
                log.PrintXLog(12);
                return true;
            }
            return false;
        }
        public bool x13()
        {
            if (begin >= i)
                return false;
            if (language[5].Contains(text.Substring(begin, i - begin)))
            {
                log.PrintXLog(13);
                return true;
            }
            return false;
        }


        //z определения
        public void z1()
        {
            // end = i + 1 is exclusive. The block is skipped when begin == end, which cannot
            // happen at an index where begin <= i. With begin = 4 and i = 4 it adds Block(4,5,1).
            end = i + 1;
            if (begin != end)
                result.Add(new Block(begin, end, 1));
            log.PrintZLog(1);
        }
        public void z2()
        {
            // The next span starts at the character after the current one.
            begin = i + 1;
            log.PrintZLog(2);
        }
        public void z3()
        {
            end = i + 1;
            result.Add(new Block(begin, end, 2));
            log.PrintZLog(3);
        }
        public void z4()
        {
            // end = i - 1 is the slash's index, so the span stops before the slash. If begin is
            // already the slash, as with "//" at index 0, end equals begin and no block is added.
            end = i - 1;
            if (begin != end)
                result.Add(new Block(begin, end, 1));
            log.PrintZLog(4);
        }
        public void z5()
        {
            // begin moves to the slash, one before the current character.
            begin = i - 1;
            log.PrintZLog(5);
        }
        public void z6()
        {
            // Closes the span through the current character as type 8.
            end = i + 1;
            result.Add(new Block(begin, end, 8));
            log.PrintZLog(6);
        }
        public void z7()
        {
            // Closes the span through the current character as type 5.
            end = i + 1;
            result.Add(new Block(begin, end, 5));
            log.PrintZLog(7);
        }
        public void z8()
        {
            // The current character becomes the first character of the next span. Callers that
            // follow with z1 therefore emit that character alone as type 1.
            begin = i;
            log.PrintZLog(8);
        }
        public void z9()
        {
            end = i + 1;
            // Closes the span, current character included, as type 10.
            result.Add(new Block(begin, end, 10));
            log.PrintZLog(9);
        }
        public void z10()
        {
            end = i + 1;
            // Closes the span, current character included, as type 3.
            result.Add(new Block(begin, end, 3));
            log.PrintZLog(10);
        }
        public void z11()
        {
            // end = i leaves out the current character, so a word ended by a delimiter is typed
            // without it; "int " gives Block(0,3,10).
            end = i;
            result.Add(new Block(begin, end, 10));
            log.PrintZLog(11);
        }
        public void z12()
        {
            end = i + 1;
            // Closes the span, current character included, as type 6.
            result.Add(new Block(begin, end, 6));
            log.PrintZLog(12);
        }
        public void z13()
        {
            // Leaves out the delimiter at i and types the word before it as 6.
            end = i;
            result.Add(new Block(begin, end, 6));
            log.PrintZLog(13);
        }
        public void z14()
        {
            // Leaves out the non-list-3 character at i; "12+" gives Block(0,2,3).
            end = i;
            result.Add(new Block(begin, end, 3));
            log.PrintZLog(14);
        }
    }
}
