namespace BelneLia.EquationLibrary
{
  using System;
  using System.Data;
  using System.Runtime.InteropServices;
  using System.Collections;

  /// <summary>
  /// Evaluates equations.
  /// </summary>
  [
  Guid("4BCB24E2-8749-4C3A-99E8-71FAA0612E4C"),
  ClassInterface(ClassInterfaceType.None)
  ]
  public class EvaluationControlN : IEvaluationControlN
  {
    #region Fields

    /// <summary>
    /// Rows are searched by name. Each row needs the columns named by VariableNameField and
    /// VariableValueField.
    /// </summary>
    private DataTable m_VariableData;
    private string m_VarNameField;
    private string m_VarValueField;
    /// <summary>
    /// Lowest status of the variables referenced since Evaluate reset it to 99. It is 0 before the
    /// first Evaluate.
    /// </summary>
    private int m_Status;
    /// <summary>
    /// One status per name, first value kept. Setting VariableStatus to null makes the setters
    /// no-ops, but GetOutputStatus and Evaluate then throw.
    /// </summary>
    private Hashtable m_varStatus = new Hashtable();

    Common.Library.ArithmeticVariables m_variables;
    #endregion
    public EvaluationControlN()
    {
    }

    public int OutputStatus
    {
      get { return m_Status; }
    }
    public string VariableNameField
    {
      get { return m_VarNameField; }
      set { m_VarNameField = value; }
    }

    public string VariableValueField
    {
      get { return m_VarValueField; }
      set { m_VarValueField = value; }
    }

    public Hashtable VariableStatus
    {
      get { return m_varStatus; }
      set { m_varStatus = value; }
    }


    public DataTable Variables
    {
      get { return m_VariableData; }
      set { m_VariableData = value; }
    }



    /// <summary>
    /// This method initializes the internal variable array with the names and values
    /// found in the varaibles property.
    /// </summary>
    public virtual void InitializeVariables()
    {
      // Replaces any previous set. It must run before Evaluate, which connects it to the parser.
      m_variables = new Common.Library.ArithmeticVariables();
      foreach(DataRow varRow in this.m_VariableData.Rows)
      {
        string varName = varRow[this.m_VarNameField].ToString();
        string varValue = varRow[this.m_VarValueField].ToString();
        m_variables.Add(varName,varValue);
      }
    }

    /// <summary>
    /// This method accesses the datasource using the variable field name to obtain the variable
    /// value.
    /// </summary>
    /// <param name="varName">Variable to search for.</param>
    /// <returns>String value of the variable that is being searched for.</returns>
    private string FindVariableValue(string varName)
    {
      foreach (DataRow dr in this.m_VariableData.Rows)
      {
        if (varName.Equals(dr[this.m_VarNameField].ToString()))
        {
          // Returns the stored text unchanged, so a value may contain [names] that the next
          // substitution pass expands.
          return dr[this.m_VarValueField].ToString();
        }
      }
      return "";
    }

    public void SetInputStatus(string varID, int status)
    {
      if (m_varStatus != null)
      {
        if (!m_varStatus.ContainsKey(varID))
        {
          m_varStatus[varID] = status;
        }
      }
    }
    /// <summary>
    /// Shares the table with SetInputStatus, so whichever status is set first for a name stays.
    /// </summary>
    public void SetOutputStatus(string varID, int status)
    {
      if (m_varStatus != null)
      {
        if (!m_varStatus.ContainsKey(varID))
        {
          m_varStatus[varID] = status;
        }
      }
    }

    public int GetOutputStatus(string varID)
    {
      if (m_varStatus.ContainsKey(varID))
      {
        return (int)m_varStatus[varID];
      }
      // -99999 means no status was stored for this name.
      return -99999;
    }

    /// <summary>
    /// Keeps the minimum, so one low-status variable decides OutputStatus.
    /// </summary>
    private void SetOutputStatus (int inputStatus)
    {
      if (inputStatus < m_Status)
      {
        m_Status = inputStatus;
      }
    }

    /// <summary>
    /// This method substitutes variables found in the excel worksheet and assembles the equation.
    /// This is not quite an inverse process to the SetVariableValues method (in Calculations class)
    /// because the formula displayed to the user is not the actual formula used to solve the function.
    /// The "internal" formula already has the necessary excel syntax (names and sheet prefixes).
    /// </summary>
    private string Substitute(string eqnString)
    {
      string retVal = eqnString;
      string precedent;
      string replaceStr;
      string fieldValue;

      int lbracePos = 0;
      int rbracePos = 0;
      int startOffset = 0;
      if (eqnString != string.Empty) 
      {
        // Positions come from the input and replacements go into retVal. Brackets brought in by a
        // value are handled on the next pass.
        while (startOffset < eqnString.Length && lbracePos > -1 && rbracePos > -1)
        {
          lbracePos = eqnString.IndexOf("[", startOffset);
          rbracePos = eqnString.IndexOf("]", startOffset);
          if (lbracePos == -1 || rbracePos == -1)
            break;
          
          string tempStr = eqnString.Substring(lbracePos+1, rbracePos - lbracePos-1);
          
          if ((m_varStatus.Count > 0) && m_varStatus.ContainsKey(tempStr))
          {
            SetOutputStatus((int)m_varStatus[tempStr]);
          }

          precedent = "[" + tempStr + "]";
          fieldValue = this.FindVariableValue(tempStr);

          if (fieldValue.Length>0)
          {
            replaceStr = "("+ fieldValue+")";
          }
          else
          {
            string msg = "Variable ["+tempStr+"] is undefined.";
            throw new EvaluationControlException(msg);
          }
          retVal = retVal.Replace(precedent,replaceStr);
          startOffset = rbracePos+1;
        }
        return retVal;
      }
      else 
      {
        string msg = "Equation: " + eqnString + " not found";
        throw new EvaluationControlException(msg);
      }
    }


    /// <exception cref="EvaluationControlException"/>
    public virtual double Evaluate(string expression)
    {
      double retVal;

      Common.Library.Arithmetic arithmeticParser = new Common.Library.Arithmetic();
   
      string tempExpression = expression;
      bool variablesSubstituted = false;
      int iterationCount = 0;
      int maxIterations = 100;

      // The reset happens once per Evaluate, so OutputStatus covers the variables from every pass.
      this.m_Status = 99;
      // Example: a="[b]*2" and b="3" expand "[a]" to "([b]*2)", then to "((3)*2)". A variable that
      // refers to itself throws after 101 passes.
      while (!variablesSubstituted)
      {
        tempExpression = this.Substitute(tempExpression);
        iterationCount++;

        //Check to see if all variables have been substituted.
        if (tempExpression.IndexOf("[",0,tempExpression.Length) < 0
          || iterationCount > maxIterations )
        {
          variablesSubstituted = true;
        }

        // If iterations equal max iterations because of circular referencing, throw an error.
        if (iterationCount > maxIterations)
        {
          string msg = "Circular reference found in equation: '" 
            + expression +"'. Please check the variables used in this equation.";
          throw new EvaluationControlException(msg);
        }
      }

      // Only parsing errors are wrapped here. Errors from the substitution loop above propagate as
      // thrown.
      try 
      {
        tempExpression = removeInvalidChars(tempExpression);
        
        m_variables.Connect(arithmeticParser);
        arithmeticParser.Equation = tempExpression;
        object val = arithmeticParser.Value;
        retVal = Convert.ToDouble(val);
      }
      catch (Exception err) 
      {
        string errMsg = err.Message;
        throw new EvaluationControlException(errMsg);
      }
      return retVal;
    }

    /// <summary>
    /// Removes only '\n'. Unlike EvaluationControl, a leading '=' is kept.
    /// </summary>
    private string removeInvalidChars(string expression)
    {
      int pos = 0;
      bool found = false;
      while (!found)
      {
        pos = expression.IndexOf("\n",pos);
        if (pos < 0)
        {
          found = true;
        }
        else
        {
          expression = expression.Remove(pos,1);
        }
      }
      return expression;
    }
  }
}
