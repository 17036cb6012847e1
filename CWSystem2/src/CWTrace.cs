using System;
using System.Collections;
using System.IO;

namespace CWSystem2 
{

  /// <summary>
  /// Performs runtime trace output.
  /// </summary>
  public class CWTrace 
  {
    /// <summary>
    /// Called when the class attempts to turn a COM object into a
    /// string.  Without a handler, the object's ToString() is used.  You should set an
    /// event handler on this event to get more effective information output.
    /// </summary>
    public event ParseCOMObjectEvent onParseCOMObject = null;
    /// <summary>
    /// Set this to point to the log file where you want trace information written out (default is "c:\\CWLog.txt").
    /// </summary>
    public string LogFile = "c:\\CWLog.txt";

    private StreamWriter sw = null;
    private int indentlevel = 0;
    private string indenttext = "  ";

    /// <summary>
    /// Constructor for CWTrace.
    /// </summary>
    public CWTrace()
    {
    }
    /// <summary>
    /// Flushes the log file and shuts it for debug session.
    /// </summary>
    public void Dispose()
    {
      if (sw == null) return;
      sw.Flush();
      sw.Close();
      sw = null;
    }

    /// <summary>
    /// Writes out the starting location of a method in the trace log.
    /// </summary>
    /// <param name="methodname">Name of the method</param>
    /// <param name="parameters">Each parameter in the method.</param>
    public void Method_Start(string methodname, params object[] parameters)
    {
      string output = "CALL " + methodname + "(";
      bool first = true;
      foreach (object obj in parameters)
      {
        if (first) first = false;
        else output += ", ";
        output += ObjToStr(obj);
      }
      output += ")";
      WriteLine(output);
      indentlevel ++;
    }

    /// <summary>
    /// Used to parse any object into its string equivalent.
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public string ObjToStr(object obj)
    {
      if (obj == null) return "null";
      if (obj is string) return "\"" + (string)obj + "\"";
      if (obj is ArrayList)
      {
        ArrayList arr = (ArrayList)obj;
        return "ArrayList{count=" + arr.Count.ToString() + "}";
      }
      if (obj.ToString() == "System.__ComObject") return DoParseCOMObject(obj);
      return obj.ToString();
    }
    
    /// <summary>
    /// Marks the end of a method in the trace log.
    /// </summary>
    /// <param name="methodname"></param>
    public void Method_End(string methodname)
    {
      indentlevel --;
      WriteLine("END " + methodname);
    }
    
    /// <summary>
    /// Marks the end of a method in the trace log, and specifies the return value
    /// of the method.
    /// </summary>
    /// <param name="methodname"></param>
    /// <param name="returnvalue"></param>
    public void Method_End(string methodname, Object returnvalue)
    {
      indentlevel --;
      WriteLine("END " + methodname + ": Return: " + ObjToStr(returnvalue));
    }
    
    /// <summary>
    /// Writes a line of text directly into the trace log.
    /// </summary>
    /// <param name="text"></param>
    public void WriteLine(string text)
    {
      // add in the text indents
      string output = "";
      for (int i=0; i<indentlevel; i++) output += indenttext;
      output += text;
      if (sw == null) 
      {
        // creates the log file; needs full read/write access at application level.
        sw = new StreamWriter(LogFile, false);
        sw.AutoFlush = true;
      }
      sw.WriteLine(output);
    }
    
    /// <summary>
    /// Calls the ParseCOMObject event handler.  You should attach a method to the event.
    /// </summary>
    /// <param name="object_to_parse"></param>
    /// <returns></returns>
    protected virtual string DoParseCOMObject(Object object_to_parse)
    {
      if (onParseCOMObject != null)
      {
        ParseCOMObjectArgs pcoArgs = new ParseCOMObjectArgs(object_to_parse);
        onParseCOMObject(this, pcoArgs);
        return pcoArgs.string_value;
      }
      return object_to_parse.ToString();
    }
    
  }

  /// <summary>
  /// Event argument structure for the onParseCOMObject event handler.
  /// </summary>
  public class ParseCOMObjectArgs
  {
    public object object_to_parse = null;
    public string string_value = "";
    
    public ParseCOMObjectArgs(object obj_to_parse)
    {
      object_to_parse = obj_to_parse;
    }
  }
}
