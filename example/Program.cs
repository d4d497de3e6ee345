/*
 * Reads an equation from the first argument and name=value variables from the rest, puts them in a
 * two-column DataTable, and hands that table to an EvaluationControlN. It prints the result, or
 * prints the EvaluationControlException message and exits with 1.
 */
namespace BelneLia.EquationLibrary.Example
{
  using System;
  using System.Data;
  using BelneLia.EquationLibrary;

  /// <summary>
  /// Evaluates an equation over name=value variables:
  /// dotnet run --project example -- "([c]+1)/[a]" a=2 b=3 "c=[a]*[b]"
  /// </summary>
  public class Program
  {
    public static int Main(string[] args)
    {
      DataTable variables = new DataTable();
      variables.Columns.Add("Name");
      variables.Columns.Add("Value");
      for (int i = 1; i < args.Length; i++)
      {
        // The split is at the first '=', so "c=[a]*[b]" keeps "[a]*[b]" whole as the value. An
        // argument with no '=' gives -1, and Substring throws.
        int pos = args[i].IndexOf('=');
        variables.Rows.Add(args[i].Substring(0, pos), args[i].Substring(pos + 1));
      }

      EvaluationControlN evaluator = new EvaluationControlN();
      evaluator.Variables = variables;
      evaluator.VariableNameField = "Name";
      evaluator.VariableValueField = "Value";
      // Runs after the table and both field names are set, in the same order the tests use.
      evaluator.InitializeVariables();
      try
      {
        Console.WriteLine(evaluator.Evaluate(args[0]));
      }
      catch (EvaluationControlException e)
      {
        Console.WriteLine(e.Message);
        return 1;
      }
      return 0;
    }
  }
}
