/*
 * Computes a double from the equation string by recursive descent. Value resets the shared cursor
 * m_pos, parses a sum and rejects any leftover text. ParseSum handles + and -, ParseProduct
 * handles * and /, ParseSign handles leading signs and ^, and ParseOperand reads parentheses,
 * numbers and bare variable names looked up in m_variables. Each level advances m_pos as it
 * consumes characters, and Accept skips whitespace before matching an operator.
 */
namespace BelneLia.Common.Library
{
  using System;
  using System.Collections;
  using System.Globalization;
  using BelneLia.EquationLibrary;

  /// <summary>
  /// Computes an arithmetic equation: numbers, variable names, + - * / ^, signs and parentheses.
  /// </summary>
  public class Arithmetic
  {
    private string m_equation = "";
    private Hashtable m_variables = new Hashtable();
    /// <summary>
    /// Index of the next unread character, shared by every parse method.
    /// </summary>
    private int m_pos;

    /// <summary>
    /// The equation to compute.
    /// </summary>
    public string Equation
    {
      set { m_equation = value; }
    }

    internal Hashtable Variables
    {
      set { m_variables = value; }
    }

    /// <summary>
    /// The value of the equation, a double, computed when it is read.
    /// </summary>
    /// <exception cref="VariableException">A name is not among the connected variables.</exception>
    /// <exception cref="FormatException">The equation is malformed.</exception>
    public object Value
    {
      get
      {
        if (m_equation.Trim().Length == 0)
        {
          throw new FormatException("Equation is empty.");
        }
        // Resetting here lets Value be read again, after a new Equation, and start from the
        // beginning.
        m_pos = 0;
        double retVal = ParseSum();
        SkipSpaces();
        // Leftover text is an error: "2+3)" parses 5 and stops at ')', which throws here.
        if (m_pos < m_equation.Length)
        {
          throw new FormatException("Unexpected '" + m_equation[m_pos] + "' at position "
            + (m_pos + 1) + " in equation '" + m_equation + "'.");
        }
        return retVal;
      }
    }

    private void SkipSpaces()
    {
      while (m_pos < m_equation.Length && char.IsWhiteSpace(m_equation[m_pos]))
      {
        m_pos++;
      }
    }

    private bool Accept(char oper)
    {
      SkipSpaces();
      if (m_pos < m_equation.Length && m_equation[m_pos] == oper)
      {
        m_pos++;
        return true;
      }
      return false;
    }

    /// <summary>
    /// The loop makes the operators left-associative: "5-2-1" is (5-2)-1 = 2, and ParseProduct does
    /// the same for "8/4/2" = 1.
    /// </summary>
    private double ParseSum()
    {
      double retVal = ParseProduct();
      while (true)
      {
        if (Accept('+'))
          retVal = retVal + ParseProduct();
        else if (Accept('-'))
          retVal = retVal - ParseProduct();
        else
          return retVal;
      }
    }

    private double ParseProduct()
    {
      double retVal = ParseSign();
      while (true)
      {
        if (Accept('*'))
          retVal = retVal * ParseSign();
        else if (Accept('/'))
          retVal = retVal / ParseSign();
        else
          return retVal;
      }
    }

    /// <summary>
    /// A leading minus recurses into ParseSign, which takes the operand and its ^ first, so "-2^2"
    /// is -(2^2) = -4. The exponent is itself a ParseSign, so ^ is right-associative: "2^3^2" is
    /// 2^9 = 512.
    /// </summary>
    private double ParseSign()
    {
      if (Accept('-'))
        return -ParseSign();
      if (Accept('+'))
        return ParseSign();
      double retVal = ParseOperand();
      if (Accept('^'))
        retVal = Math.Pow(retVal, ParseSign());
      return retVal;
    }

    private double ParseOperand()
    {
      SkipSpaces();
      if (m_pos >= m_equation.Length)
      {
        throw new FormatException("Operand missing at the end of equation '" + m_equation + "'.");
      }
      // The start position is kept for the error message about a missing ')'.
      int start = m_pos;
      char c = m_equation[m_pos];
      if (c == '(')
      {
        m_pos++;
        double retVal = ParseSum();
        if (!Accept(')'))
        {
          throw new FormatException("Missing ')' for the '(' at position " + (start + 1)
            + " in equation '" + m_equation + "'.");
        }
        return retVal;
      }
      if (char.IsDigit(c) || c == '.')
      {
        SkipDigits();
        // An E counts as an exponent only if digits follow it, optionally after a sign. "1.5E-05"
        // is consumed whole, while in "2e" the cursor returns to 'e', and Value then reports it as
        // unexpected.
        if (m_pos < m_equation.Length && (m_equation[m_pos] == 'E' || m_equation[m_pos] == 'e'))
        {
          int expStart = m_pos;
          m_pos++;
          if (m_pos < m_equation.Length && (m_equation[m_pos] == '+' || m_equation[m_pos] == '-'))
            m_pos++;
          if (m_pos < m_equation.Length && char.IsDigit(m_equation[m_pos]))
            SkipDigits();
          else
            m_pos = expStart;
        }
        // SkipDigits also takes repeated dots, so "1.2.3" reaches here, and double.Parse throws
        // FormatException for it.
        return double.Parse(m_equation.Substring(start, m_pos - start), NumberStyles.Float, CultureInfo.InvariantCulture);
      }
      // A name starts with a letter or '_' and continues with letters, digits or '_'. It must
      // match a key exactly, and its stored value is cast to string and parsed with the invariant
      // culture.
      if (char.IsLetter(c) || c == '_')
      {
        while (m_pos < m_equation.Length && (char.IsLetterOrDigit(m_equation[m_pos]) || m_equation[m_pos] == '_'))
        {
          m_pos++;
        }
        string varName = m_equation.Substring(start, m_pos - start);
        if (!m_variables.ContainsKey(varName))
        {
          throw new VariableException("Variable " + varName + " is undefined.");
        }
        return double.Parse((string)m_variables[varName], NumberStyles.Float, CultureInfo.InvariantCulture);
      }
      // Any other character, such as the '*' in "2+*3", cannot start an operand.
      throw new FormatException("Operand missing at position " + (m_pos + 1) + " in equation '" + m_equation + "'.");
    }

    private void SkipDigits()
    {
      while (m_pos < m_equation.Length && (char.IsDigit(m_equation[m_pos]) || m_equation[m_pos] == '.'))
      {
        m_pos++;
      }
    }
  }
}
