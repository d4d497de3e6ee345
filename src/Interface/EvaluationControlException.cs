namespace BelneLia.EquationLibrary
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// This provides capabilities to capture exceptions in the EvaluationControl class
  /// </summary>
  [Guid("83512076-35C2-4187-AD3B-2ED56AA9036C"),
  ClassInterface(ClassInterfaceType.None)]
  public class EvaluationControlException : System.ApplicationException
  {
    /// <summary>
    /// Holds the constructor message. Setting info later changes only this copy, never the Message
    /// reported by the base exception.
    /// </summary>
    private string m_infoString = "";
    /// <summary>
    /// Constructor to assign custom message
    /// </summary>
    /// <param name="msg">exception message</param>
    public EvaluationControlException (string msg)
      : base (msg)
    {
      m_infoString = msg;
    }

    /// <summary>
    /// Constructor to provide inner exception
    /// </summary>
    /// <param name="msg">exception message</param>
    /// <param name="innerException">inner exception value</param>
    public EvaluationControlException (string msg, Exception innerException)
            : base(msg, innerException)
    {
      // Keeps the inner exception for callers that inspect it, unlike the single-argument
      // constructor.
      m_infoString = msg;
    }

    /// <summary>
    /// Property to get and set information about the exception
    /// </summary>
    public string info
    {
      get { return m_infoString; }
      set { m_infoString = value; }
    }
  }
}
