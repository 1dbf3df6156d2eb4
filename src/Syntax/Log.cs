/*
 * Writes a trace of a numbered-state automaton to log.html in the working directory as HTML. Each
 * public writer opens the file for appending, writes and closes it again, so entries survive a
 * crash and each call may come from anywhere. BeginLog and EndLog wrap a run in html and body
 * tags. StartAuto and FinishAuto mark the automaton's start and finish, and PrintLog, PrintXLog
 * and PrintZLog record each transition, condition and action between them. Because the file is
 * only ever appended, successive runs stack several html documents in one file.
 */
using System;
using System.IO;

namespace MDIApp.Syntax
{
  public class Log
  {
    /// <summary>
    /// Opened and closed again inside each writer; it is open only while PrintLog runs, which is
    /// when PrintTime uses it.
    /// </summary>
    private StreamWriter log;

    public Log ()
    {
    }

    public void BeginLog ()
    {
      log = File.AppendText ("log.html");
      log.WriteLine ("<html>");
      log.WriteLine ("<body>");
      log.Flush ();
      log.Close ();
    }

    public void EndLog ()
    {
      log = File.AppendText ("log.html");
      log.WriteLine ("</body>");
      log.WriteLine ("</html>");
      log.Flush ();
      log.Close ();
    }

    /// <summary>
    /// Maps states 0 to 7 to a quoted display name and appends its one-based number; state 2 gives
    /// its name followed by " (y0 = 3)". Any other number gives only the suffix.
    /// </summary>
    private string GetNameState (int num)
    {
      string Name = "";
      switch (num)
      {
        case 0: /*delimiters*/
          Name = "\"Разделитель\"";
          break;
        case 1: /*have to be a comment*/
          Name = "\"Возможен комментарий\"";
          break;
        case 2: /*multi-line comments*/
          Name = "\"Многострочный комметарий\"";
          break;
        case 3: /*have to be an end of multi-line comment*/
          Name = "\"Возможен конец многострочного комментария\"";
          break;
        case 4: /*single-line comment*/
          Name = "\"Однострочный комметарий\"";
          break;
        case 5: /*variable*/
          Name = "\"Переменная\"";
          break;
        case 6: /*function*/
          Name = "\"Функция\"";
          break;
        case 7: /*number*/
          Name = "\"Цифра\"";
          break;
      }//switch
      Name = Name + " (y0 = " + (num + 1) + ")";
      return Name;
    }/*GetName*/

    public void StartAuto ()
    {
      log = File.AppendText ("log.html");
      log.WriteLine ("<p><font face=Courier New Size=3 color=f0429CA>Автомат начал работу в начальном состоянии.</font><br>");
      log.Flush ();
      log.Close ();
    }
    public void FinishAuto ()
    {
      log = File.AppendText ("log.html");
      log.WriteLine ("<font face=Courier New Size=3 color=f0429CA>Автомат закончил работу в конечном состоянии.</font></p>");
      log.Flush ();
      log.Close ();
    }

    /// <summary>
    /// Writes to the already opened stream, so it works only between an AppendText and a Close, as
    /// inside PrintLog. Parts are not zero-padded, so 9:05:03 prints as [9:5:3].
    /// </summary>
    public void PrintTime ()
    {
      log.WriteLine ("[" +
        DateTime.Now.Hour + ":" +
        DateTime.Now.Minute + ":" +
        DateTime.Now.Second + "]");
    }

    /// <summary>
    /// Both states are turned into names before writing. Equal states are reported as staying in
    /// one state, and different states as a move from old to cur.
    /// </summary>
    public void PrintLog (int cur, int old)/* output information about transition from old state to cur*/
    {
      log = File.AppendText ("log.html");
      string curName = GetNameState (cur);
      string oldName = GetNameState (old);
      log.WriteLine ("<font face=Courier New size=2>");
      PrintTime ();
      if (cur != old)
        log.WriteLine (" Автомат перешел из состояния <font color=0429CA>"
          + oldName + "</font> в состояние <font color=0429CA>"
          + curName + "</font>.<br><br>");
      else
        log.WriteLine ( " Автомат остался в состоянии <font color=0429CA>" + curName + "</font>.<br><br>");
      log.WriteLine ("</font>");
      log.Flush ();
      log.Close ();
    }

    /// <summary>
    /// x is a condition number from 1 to 13. Any other value writes an empty indented line.
    /// </summary>
    public void PrintXLog(int x)/* output is a condition that is_true */
    {
      string s = "";

      switch (x)
      {
        case 1:
          s = "x1() - Текущий символ \"/\".<br>";
          break;
        case 2:
          s = "x2() - Текущий символ \"*\".<br>";
          break;
        case 3:
          s = "x3() - Текущий символ последний.<br>";
          break;
        case 4:
          s = "x4() - Текущий символ \"\\n\".<br>";
          break;
        case 5:
          s = "x5() - Текущий символ \"$\".<br>";
          break;
        case 6:
          s = "x6() - Текущий символ разделитель.<br>";
          break;
        case 7:
          s = "x7() - Слово входит в словарь ключевых слов.<br>";
          break;
        case 8:
          s = "x8() - Слово входит в словарь функций.<br>";
          break;
        case 9:
          s = "x9() - Слово без последнего символа входит в словарь функций.<br>";
          break;
        case 10:
          s = "x10() - Текущий символ цифра.<br>";
          break;
        case 11:
          s = "x11() - Слово входит в словарь слов.<br>";
          break;
        case 12:
          s = "x12() - Слово без последнего символа входит в словарь слов.<br>";
          break;
        case 13:
          s = "x13() - Слово без последнего символа входит в словарь ключевых слов.<br>";
          break;
      }
      // Each condition line is indented with eight non-breaking spaces so it sits under the
      // transition it explains.
      log = File.AppendText ("log.html");
      log.WriteLine ("<font face=Courier New size=2>");
      log.WriteLine ("&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp " + s);
      log.WriteLine ("</font>");
      log.Flush ();
      log.Close ();

    }

    /// <summary>
    /// z is an action number from 1 to 14. Any other value writes an empty indented line.
    /// </summary>
    public void PrintZLog(int z)/* output is an action that is done */
    {
      string s = "";

      switch (z)
      {
        case 1:
          s = "z1() - Создание блока текста.<br>";
          break;
        case 2:
          s = "z2() - Сохранение начала нового блока.<br>";
          break;
        case 3:
          s = "z3() - Создание блока комментраиев.<br>";
          break;
        case 4:
          s = "z4() - Создание блока без текущего символа.<br>";
          break;
        case 5:
          s = "z5() - Сохраниние начала нового блока, включая текущий символ и предыдущий.<br>";
          break;
        case 6:
          s = "z6() - Создание блока переменных.<br>";
          break;
        case 7:
          s = "z7() - Создание блока ключевых слов.<br>";
          break;
        case 8:
          s = "z8() - Сохраниние начала нового блока, включая текущий символ.<br>";
          break;
        case 9:
          s = "z9() - Создание блока функций.<br>";
          break;
        case 10:
          s = "z10() - Создание блока цифр.<br>";
          break;
        case 11:
          s = "z11() - Создание блока функций без последнго символа.<br>";
          break;
        case 12:
          s = "z12() - Создание блока слов.<br>";
          break;
        case 13:
          s = "z13() - Создание блока слов без последнго символа.<br>";
          break;
        case 14:
          s = "z14() - Создание блока цифр без последнего символа.<br>";
          break;
      }
      // Formatted the same way as condition lines, so actions and conditions line up in the log.
      log = File.AppendText ("log.html");
      log.WriteLine ("<font face=Courier New size=2>");
      log.WriteLine ("&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp " + s);
      log.WriteLine ("</font>");
      log.Flush ();
      log.Close ();
    }
  }//Log
}
