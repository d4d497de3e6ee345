using System;
using System.Data;
using System.Reflection;
using System.Collections;
using System.Threading;
using System.Runtime.InteropServices;
using System.Globalization;
using BelneLia.Common.Library;

namespace  BelneLia.EquationLibrary
{
	/// <summary>
	/// Evaluates equations using Excel's equation solving capabilities.
	/// </summary>
	[
	Guid("4EA882C2-1956-424D-BB59-B82230210EB5"),
	ClassInterface(ClassInterfaceType.None)
	]
	public class EvaluationControl : IEvaluationControl, IEvaluationControlEx
	{

		/// <summary>
		/// The instance of Microsoft Excel.
		/// </summary>
		object ExcelApp;
		/// <summary>
		/// Rows are searched by name. Each row needs the columns named by VariableNameField and
		/// VariableValueField.
		/// </summary>
		DataTable m_VariableData;
		string m_VarNameField;
		string m_VarValueField;

    /// <summary>
    /// One status per variable name. The first value stored for a name is kept and later ones are
    /// ignored.
    /// </summary>
    private Hashtable m_varStatus = new Hashtable();
    /// <summary>
    /// Lowest status among the variables met in the most recent Substitute call. Substitute resets
    /// it to 99 before scanning.
    /// </summary>
    int m_Status;
    private bool m_Initialized = false;
    ArithmeticVariables m_variables;
    public EvaluationControl()
    {

    }

    /// <summary>
    /// Returns m_Status. It is 0 before any substitution and at most 99 after one.
    /// </summary>
    public int DemandVarStatus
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

    public DataTable Variables
    {
      get { return m_VariableData; }
      set { m_VariableData = value; }
    }

    public bool IsInitialized
    {
      get { return m_Initialized; }
      set { m_Initialized = value; }
    }


    #region EvaluationControl Members

    /// <summary>
    /// Loads excel into memory
    /// </summary>
    public void LoadExcel()
    {
      try
      {
        // Evaluate calls this every time, so Excel is started once and reused until UnloadExcel.
        if (this.ExcelApp == null)
        {
          // If Excel is not registered, the type is null and CreateInstance throws. The catch
          // turns that into the message below.
          Type t=Type.GetTypeFromProgID("Excel.Application");
          this.ExcelApp=Activator.CreateInstance(t);
        }}
      catch (Exception e) 
      {
        string str="Failed to detect Microsoft Excel on this computer.";
        throw new EvaluationControlException(str,e);
      }
    }

    /// <summary>
    /// Close excel 
    /// </summary>
    public void UnloadExcel()
    {

      if ( ExcelApp!=null) 
      {
        // The call is late-bound through reflection. Quit must run before the COM reference is
        // released.
        ExcelApp.GetType().InvokeMember("Quit", 
          BindingFlags.DeclaredOnly| 
          BindingFlags.Instance|
          BindingFlags.Public|
          BindingFlags.NonPublic|
          BindingFlags.InvokeMethod,null,ExcelApp,null);
        // Releasing the reference and forcing collection lets the Excel process exit. Nulling
        // ExcelApp makes the next LoadExcel start a new instance.
        System.Runtime.InteropServices.Marshal.ReleaseComObject(ExcelApp);
        ExcelApp=null;
        GC.Collect();
        GC.WaitForPendingFinalizers();
      }
    }

    /// <summary>
    /// Keeps the minimum. One low-status variable sets the status for the whole equation.
    /// </summary>
    private void SetOutputStatus (int inputStatus)
    {
      if (inputStatus < m_Status)
      {
        m_Status = inputStatus;
      }
    }
    /// <summary>
    /// Only the first status for a name is stored. A null name throws from the Hashtable.
    /// </summary>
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
    /// Writes the same table as SetInputStatus, so whichever status is set first for a name stays.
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

    /// <summary>
    /// -99999 means no status was stored for this name.
    /// </summary>
    public int GetOutputStatus(string varID)
    {
      if (m_varStatus.ContainsKey(varID))
      {
        return (int)m_varStatus[varID];
      }
      return -99999;
    }

    /// <summary>
    /// Each pass resumes after the last hit, so at most Length passes are needed. Example: 'a' in
    /// "banana" gives 3.
    /// </summary>
    public int getNumberOccurances(char searchChar, string target) 
    {
      int count=0;
      int ind;
      int index =0;
      for (int i=0; i<target.Length; i++)
      {
        ind = target.IndexOf(searchChar,index);
        if (ind >=0)
        {
          count++;
          index = ind+1;
        }
      }
      return count;
    }

    /// <summary>
    /// Evaluates a string using excel's syntax.
    /// </summary>
    public virtual double Evaluate(string eqnString)
    {
      // The culture is switched only around the Excel call. It is restored in finally, including
      // on early return and on error.
      Thread oThread = Thread.CurrentThread;
      System.Globalization.CultureInfo priorCulture;

      priorCulture = oThread.CurrentCulture;

      object retVal;
      
      string tempEqnString = eqnString;
      bool variablesSubstituted = false;
      int iterationCount = 0;
      // Substitution repeats until no '[' is left. The 101st pass throws as a circular reference.
      int maxIterations = 100;
      object [] args = new object[1];
      try
      {
        LoadExcel();
        while (!variablesSubstituted)
        {
          tempEqnString = this.Substitute(tempEqnString);
          iterationCount++;

          //Check to see if all variables have been substituted.
          if (tempEqnString.IndexOf("[",0,tempEqnString.Length) < 0
            || iterationCount > maxIterations )
          {
            variablesSubstituted = true;
          }

          // If iterations equal max iterations because of circular referencing, throw an error.
          if (iterationCount > maxIterations)
          {
            string msg = "Circular reference found in equation: '" 
              + eqnString +"'. Please check the variables used in this equation.";
            throw new EvaluationControlException(msg);
          }
        }
        // Excel's Evaluate accepts at most 255 characters. The original bracketed string is passed
        // on, so its names can still be split out.
        int strLen = tempEqnString.Length;
        if (strLen > 255)
        {
          return this.EvaluateEquationComponents(eqnString);
        }
        else
        {
          args[0] = tempEqnString;
          // en-US makes Excel read '.' as the decimal point, matching the invariant formatting of
          // the substituted values.
          oThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
          retVal = this.ExcelApp.GetType().InvokeMember("Evaluate", 
            BindingFlags.DeclaredOnly| 
                    BindingFlags.Instance|
            BindingFlags.Public|
            BindingFlags.NonPublic|
            BindingFlags.InvokeMethod,
            null,ExcelApp,args);
          
          // A non-numeric result makes this throw, and the error is wrapped below.
          return Convert.ToDouble(retVal);
        }
      }
      catch (Exception err) 
      {
        // Every failure, including the circular-reference error above, is rethrown with its
        // message only. The inner exception is not kept.
        string errMsg = err.Message;
        throw new EvaluationControlException(errMsg);

      }
      finally 
      {
        oThread.CurrentCulture = priorCulture;
      }
    }

    /// <summary>
    /// This method evaluates the component equations that make up an big equations. Split equations
    /// have a limit of 255 chars. Breaking the equation into smaller and smaller pieces will help resolve this issue.
    /// </summary>
    private double EvaluateEquationComponents(string eqnString)
    {
      double retVal = 0.0;
      double tempRetVal;
      string lastBraceVal = "";

      int startOffset = 0;
      int startPos = 0;
      int endPos = 0;

      int len;

      // Caps the number of substitution steps. startOffset never advances, so the loop relies on
      // Replace removing each bracket so that the next search finds a new one.
      int times=10000;
      int count=0;

      string braceVal;
      string tempVal;
      string tempEqnString = eqnString;
      
      startPos = tempEqnString.IndexOf("[", startOffset);
      endPos = tempEqnString.IndexOf("]", startOffset);
      // With no bracket, the long equation cannot be split and is rejected.
      if (!(startPos > -1 && endPos > -1))
      {
        string str="Equation is too long - please move some terms into a new sub-equation.";
        throw new EvaluationControlException(str);
      }


      while (startOffset < tempEqnString.Length  && startPos > -1 && endPos > -1)
      {
        startPos = tempEqnString.IndexOf("[", startOffset);
        endPos = tempEqnString.IndexOf("]", startOffset);
        if (startPos==-1||endPos==-1)
          break;
      
        len = endPos - startPos + 1;

        count=count+1;
        if (count>times)
        {
          string tempStr = "Stuck while substituting <"+ tempEqnString +">.";
          throw new EvaluationControlException(tempStr);
        }

        lastBraceVal = tempEqnString.Substring(startPos,len);
        string varName = tempEqnString.Substring(startPos+1, endPos-startPos-1);
        tempVal = FindVariableValue(varName);
        if (tempVal.Length>0 )
        {
          // A bracket right after a double quote is inside a text literal. The value is inserted
          // as text instead of being evaluated.
          if ((startPos-1) >= 0 && tempEqnString[startPos-1] == '"')
          {
            braceVal = "(" + tempVal + ")";
            tempEqnString = tempEqnString.Replace(lastBraceVal,braceVal);
          }
          else
          {
            int check = tempVal.IndexOf("[", 0);
            if (check >= 0)
            {
              tempRetVal = this.EvaluateEquationComponents(tempVal);
            }
            else
            {
              // The single "[name]" is evaluated alone through Excel and its result inlined, which
              // shortens the string.
              tempRetVal = this.Evaluate(lastBraceVal);
            }
            // Invariant formatting keeps '.' as the decimal point for the en-US Excel call.
            braceVal = "(" + Convert.ToString(tempRetVal, CultureInfo.InvariantCulture) +")";
            // Replace swaps every occurrence of this bracket at once, e.g. "[a]+[a]" with a=2
            // becomes "(2)+(2)".
            tempEqnString = tempEqnString.Replace(lastBraceVal,braceVal);
          }
        }
        else
        {
          string errMsg = "Variable [" + varName + "] is undefined.";
          throw new EvaluationControlException(errMsg);
        }
      }
      // If the result is still over 255 characters, Evaluate comes back here with no brackets left
      // and throws the too-long error.
      retVal = this.Evaluate(tempEqnString);
      return retVal;
    }

    /// <summary>
    /// Removes every '\n' first, then one '=' only if it is the first character. Example: "\n=1+2"
    /// becomes "=1+2", then "1+2". '\r' is left in place.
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

      // On an empty string this IndexOf throws, because the count exceeds the length. EvaluateEx
      // wraps that error.
      pos = expression.IndexOf("=",0,1);
      if (pos < 0)
      {
        found = true;
      }
      else
      {
        expression = expression.Remove(pos, 1);
      }
      return expression;
    }


    /// <summary>
    /// This method evaluates the component equations that make up an big equations. Split equations
    /// have a limit of 255 chars. Breaking the equation into smaller and smaller pieces will help resolve this issue.
    /// </summary>
    public double EvaluateEquationComponents(string eqnString, int maxLen)
    {
      // Each [name] is evaluated alone, and the results are recombined left to right. '+' and '-'
      // start a new term, while '*' and '/' fold into the current one. Text before the first
      // bracket and after the last one comes from GetFactor.
      double retVal = 0.0;
      double tempRetVal = 0.0;
      string orderOfOperations = "+-*/";
      char [] opOrder = orderOfOperations.ToCharArray();
      string eqnStringCopy = eqnString;
      int startOffset = 0;
      int startPos = 0;
      int endPos = 0;

      int len;
      string lastBraceVal;
      string braceVal;
      string tempVal;
      string lastOp = "+";

      startPos = eqnString.IndexOf("[", startOffset);

      // A minus directly before the first bracket negates the first term.
      if (( startPos > 0) && (eqnString[startPos-1] == '-'))
        lastOp = "-";

      double preFactor = 1.0;
      double postFactor = 1.0;
      string preOper = "*";
      string postOper = "*";
      if (startPos > 0)
      {
        int end = startPos-1;
        // Factor from the text before the first bracket, plus the operator joining it to the rest.
        preFactor = GetFactor(eqnString,"pre",startOffset,end,ref preOper);
      }

      int lastPos = eqnString.LastIndexOf("]");
      if (lastPos >= 0)
      {
        int end = eqnString.Length-1;
        // Factor from the text after the last bracket. It stays 1 with no operator unless that
        // text ends in a parenthesised group.
        postFactor = GetFactor(eqnString,"post",lastPos+1,end,ref postOper);
      }
      // A factor that is not applied to a bracketed group starts the first term.
      double term = 0.0;
      // Example: "2*[a]+[b]" with a=1, b=3 starts the term at 2, multiplies by 1, then adds 3,
      // giving 5. Clearing preOper stops the factor being applied again after the sum.
      if (startPos > 0 && eqnString[startPos-1] != '(' && preOper.Length > 0)
      {
        term = preFactor;
        lastOp = preOper;
        preOper = "";
      }
      while (startOffset < eqnString.Length  && startPos > -1 && endPos > -1)
      {
        startPos = eqnString.IndexOf("[", startOffset);
        endPos = eqnString.IndexOf("]", startOffset);
        if (startPos==-1||endPos==-1)
          break;
        if (startPos > 0 && (eqnString[startPos-1] == '-'))
          lastOp = "-";
        len = endPos - startPos + 1;

        // Only the "[name]" text is taken, so each Excel call stays short whatever the total
        // length.
        eqnStringCopy = eqnString.Substring(startPos, len);

        string varName = eqnString.Substring(startPos+1, endPos-startPos-1);
        lastBraceVal = "[" + varName + "]";
        tempVal = FindVariableValue(varName);
        if (tempVal.Length>0)
        {
          braceVal = "(" + tempVal +")";
        }
        else
        {
          string errMsg = "Variable [" + varName + "] is undefined.";
          throw new EvaluationControlException(errMsg);
        }
        eqnStringCopy = eqnStringCopy.Replace(lastBraceVal,braceVal);
        tempRetVal = this.Evaluate(eqnStringCopy);
        // Example: "[a]+[b]*[c]" with a=1, b=2, c=3 gives the terms 1 and 2*3, so the result is 7.
        if (lastOp.Equals("+"))
        {
          retVal = retVal + term;
          term = tempRetVal;
        }
        else if (lastOp.Equals("-"))
        {
          retVal = retVal + term;
          term = -tempRetVal;
        }
        else if (lastOp.Equals("*"))
        {
          term = term * tempRetVal;
        }
        else if (lastOp.Equals("/"))
        {
          term = term / tempRetVal;
        }
        else
        {
          retVal = retVal + term;
          term = tempRetVal;
        }
        // The first of + - * / anywhere after this bracket decides how the next variable joins.
        // With none left, it defaults to '+'.
        int opPos = eqnString.IndexOfAny(opOrder, endPos + 1);
        if (opPos >= 0)
          lastOp = Convert.ToString(eqnString[opPos]);
        else
          lastOp = "+";

        startOffset = endPos + 1;
      }
      // A factor that is not applied to a bracketed group ends the last term.
      if (lastPos+1 < eqnString.Length && eqnString[lastPos+1] != ')')
      {
        // Clearing postOper keeps the factor from being applied a second time below.
        if (postOper.Equals("*"))
        {
          term = term * postFactor;
          postOper = "";
        }
        else if (postOper.Equals("/"))
        {
          term = term / postFactor;
          postOper = "";
        }
      }
      retVal = retVal + term;
      // Here a factor wraps the whole sum, e.g. "2*([a]+[b])" with a=1, b=3 gives 2*(1+3)=8.
      if (preOper.Equals("+"))
      {
        retVal = preFactor + retVal;
      }
      else if (preOper.Equals("-"))
      {
        retVal = preFactor - retVal;
      }
      else if (preOper.Equals("*"))
      {
        retVal = preFactor * retVal;
      }
      else if (preOper.Equals("/"))
      {
        retVal = preFactor / retVal;
      }
      if (postOper.Equals("+"))
      {
        retVal = retVal + postFactor;
      }
      else if (postOper.Equals("-"))
      {
        retVal = retVal - postFactor;
      }
      else if (postOper.Equals("*"))
      {
        retVal = retVal * postFactor;
      }
      else if (postOper.Equals("/"))
      {
        retVal = retVal / postFactor;
      }
      return retVal;
    }

    /// <summary>
    /// This method substitutes variables found in the excel worksheet and assembles   the equation.
    /// This is not quite an inverse process to the SetVariableValues method (in Calculations class)
    /// because the formula displayed to the user is not the actual formula used to solve the function.
    /// The "internal" formula already has the necessary excel syntax (names and sheet prefixes).
    /// </summary>
    private string Substitute(string eqnString)
    {
      // Positions come from the input while replacements go into retVal, so replacing never shifts
      // the positions being scanned.
      string retVal = eqnString;
      string precedent;
      string replaceStr;
      string fieldValue;

      int lbracePos = 0;
      int rbracePos = 0;
      int startOffset = 0;
      string tempStr;
      string msg;
      if (eqnString != string.Empty) 
      {
        // The status is reset on every call, so after Evaluate it reflects only the variables met
        // in the last pass.
        this.m_Status = 99;
        while (startOffset < eqnString.Length && lbracePos > -1 && rbracePos > -1)
        {
          // If we can not find both opened and closed brackets we exit the loop
          lbracePos = eqnString.IndexOf("[", startOffset);
          rbracePos = eqnString.IndexOf("]", startOffset);
          if (lbracePos == -1 || rbracePos == -1)
            break;
          
          tempStr = eqnString.Substring(lbracePos+1, rbracePos - lbracePos-1);
          if ((m_varStatus.Count > 0) && m_varStatus.ContainsKey(tempStr))
          {
            SetOutputStatus((int)m_varStatus[tempStr]);
          }
          
          precedent = "[" + tempStr + "]";
          fieldValue = this.FindVariableValue(tempStr);
          if (fieldValue.Length>0)
          {
            // Parentheses keep a value's sign apart from the operator before it, e.g. 2-[a] with
            // a=-3 becomes 2-(-3).
            replaceStr = "("+ fieldValue+")";
          }
          else
          {
            msg = "Variable ["+tempStr+"] is undefined.";
            throw new EvaluationControlException(msg);
          }
          retVal = retVal.Replace(precedent,replaceStr);

          startOffset = rbracePos+1;
        }
        return retVal;
      }
      else 
      {
        msg = "Equation: " + eqnString + " not found";
        throw new EvaluationControlException(msg);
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
      // Returns the first row whose name matches exactly, case included. It returns empty when
      // none matches, and callers treat empty as undefined.
      string retVal = string.Empty;

      foreach (DataRow dr in this.m_VariableData.Rows)
      {
        if (varName.Equals(dr[this.m_VarNameField].ToString()))
        {
          // Double.Parse().ToString() normalizes the number to fix the problem  with the compiled dll
          retVal = Convert.ToString(double.Parse(dr[this.m_VarValueField].ToString()), System.Globalization.CultureInfo.InvariantCulture);
          break;
        }
      }
      return retVal;
    }


    /// <summary>
    /// Obtain the factor corresponding to the pre-factor and post-factor and the operation associated with the factor in the start or end position  respectively.
    /// These pre and post factors are needed because each equation is broken up into sub-equations that do not have any pre and post factors.
    /// </summary>
    private double GetFactor(string eqnString, string PreOrPost, int start, int end, ref string sOper)
    {
      // A result equal to this value is discarded and the factor stays 1.
      double invalidValue = -2146826273;
      string orderOfOperations = "+-*/";
      char [] opOrder = orderOfOperations.ToCharArray();

      double retVal = 1.0;
      sOper ="";
      // Out-of-range bounds give a factor of 1 with no operator.
      if ((end < start)||(start <0 )||(end <0))
        return retVal;

      int subeqstart=start;
      int subeqend=end;
      if (PreOrPost.Equals("pre"))
      {
        subeqstart=start;
        // Walks back from the end, skipping '(' characters. The first other character must be an
        // operator, or there is no factor. The index start itself is never examined. Example:
        // "2*[a]" reads '*' and evaluates "2".
        for (int y=end;y>start;y--)
        {
          if (eqnString[y] != '(')
          {
            int oppos = eqnString.IndexOfAny(opOrder, y, 1);
            if (oppos <0)
              break;

            sOper = Convert.ToString(eqnString[oppos]);
            subeqend = oppos -1;
            break;
          }
        }
      }
      if (PreOrPost.Equals("post"))
      {
        subeqend=end;
        // Only text ending in a parenthesised group gives a post factor, and the operator must sit
        // just before the matching '('. Example: "[a]*(2+3)" gives "*" and 5.
        if (eqnString[subeqend] == ')')
        {
          //look for corresponding (
          int numpar = 1;
          for (int x = subeqend-1; x >= start; x--)
          {
            if (eqnString[x]=='(')
            {
              numpar--;
              if (numpar == 0)
              {
                subeqstart=x;
                break;
              }
            }
            else if (eqnString[x]==')')
            {
              numpar++;
            }
          }
          if ((numpar==0)&&(subeqstart>0))
          {
            int oppos = eqnString.IndexOfAny(opOrder, subeqstart-1, 1);
            if (oppos >= 0)
              sOper = Convert.ToString(eqnString[oppos]);
          }
        }
      }
      if (sOper.Length == 0)
        return retVal;

      int strLen = subeqend - subeqstart + 1;
      string eqnStringCopy = eqnString.Substring(subeqstart, strLen);

      // The factor text goes through Excel like any other expression.
      double tempRetVal = this.Evaluate(eqnStringCopy);

      if (tempRetVal != invalidValue) 
      {
        retVal = tempRetVal;
      }
      return retVal;
    }

    #endregion

    #region IEvaluationControlEx Members

    /// <summary>
    /// Evaluates an equation expression and substitutes variable values in any applicable places.
    /// </summary>
    /// <param name="expression">Equation to evaluate.</param>
    /// <exception cref="EvaluationControlException"/>
    public double EvaluateEx(string expression)
    {
      // Uses the Arithmetic parser instead of Excel. InitializeVariables must run first, or
      // m_variables is null and the call fails inside the try.
      double retVal;

      Arithmetic arithmeticParser = new Arithmetic();

      string tempExpression = expression;
      bool variablesSubstituted = false;
      int iterationCount = 0;
      int maxIterations = 100;

      // Substitution errors here propagate unwrapped, unlike the parsing errors below.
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
    /// Initiailizes variables used for evaluating equations. The variable data is retriew from the internal
    /// data member that is set by the client.
    /// </summary>
    public void InitializeVariables()
    {
      // Replaces any previous set. Values are added as stored text, not normalized as in
      // FindVariableValue.
      m_variables = new ArithmeticVariables();
      foreach(DataRow varRow in m_VariableData.Rows)
      {
        string varName = varRow[m_VarNameField].ToString();
        string varValue = varRow[m_VarValueField].ToString();

        m_variables.Add(varName,varValue);
      }
    }


    #endregion
  }
}
