/*
 * Defines an exception carrying only a message, with no inner exception or extra fields.
 */
namespace BelneLia.EquationLibrary
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Summary description for VariableException.
  /// </summary>
  [
  Guid("85F056A6-2FF1-477A-B0FC-8CAC7DB2F5CB"),
  ClassInterface(ClassInterfaceType.None)
  ]
  public class VariableException : System.ApplicationException
  {
    /// <summary>
    /// Hands the message directly to the base constructor.
    /// </summary>
    public VariableException(string msg) : base(msg)
    {
    }
  }
}
