namespace BelneLia.Common.Library
{
  using System;
  using System.Collections;

  /// <summary>
  /// Named variables through which an Arithmetic parser reads the bare names of its equation.
  /// </summary>
  public class ArithmeticVariables
  {
    private Hashtable m_values = new Hashtable();

    /// <summary>
    /// Adds a variable, or replaces the value of the one of the same name.
    /// </summary>
    /// <param name="name">Variable name as it stands in an equation.</param>
    /// <param name="value">Variable value, a number.</param>
    public void Add(string name, string value)
    {
      // The indexer replaces an existing name instead of throwing on a duplicate, as Hashtable.Add
      // would.
      m_values[name] = value;
    }

    /// <summary>
    /// Hands these variables to a parser, which reads its bare names through them.
    /// </summary>
    /// <param name="parser">Parser that evaluates an equation.</param>
    public void Connect(Arithmetic parser)
    {
      // The parser gets this same Hashtable, so later Add calls show up in it.
      parser.Variables = m_values;
    }
  }
}
