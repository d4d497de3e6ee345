namespace BelneLia.EquationLibrary.Tests
{
  using System;
  using System.Data;

  /// <summary>
  /// Builds the caller's DataTable of variables from "name=value" pairs.
  /// </summary>
  internal static class TestVariables
  {
    public static DataTable Table(params string[] pairs)
    {
      DataTable table = new DataTable();
      table.Columns.Add("Name");
      table.Columns.Add("Value");
      foreach (string pair in pairs)
      {
        // Only the first '=' splits; a pair with no '=' makes Substring throw
        // ArgumentOutOfRangeException.
        int pos = pair.IndexOf('=');
        table.Rows.Add(pair.Substring(0, pos), pair.Substring(pos + 1));
      }
      return table;
    }
  }
}
