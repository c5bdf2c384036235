using System;

namespace App.Archiving
  {
  /// <summary><inline-code>Exception</inline-code> extention for the parser classes in NormeNia.</summary>
  internal class EvaluationException : System.ApplicationException
    {
    /// <summary>
    /// Starts as Messages.Empty until the constructor sets the title.
    /// </summary>
    internal string ErrorText = Messages.Empty;

    internal EvaluationException(string title)
      {
      ErrorText = title;
      }
    }
  }
