// Stand-in for Microsoft Excel's Application object, for the tests only: Excel is a host
// program that is not on this machine, and COM activation exists only on Windows. It holds
// just the members that EvaluationControl calls; formulas are computed by System.Data.
namespace Stubs
{
  using System;
  using System.Data;

  /// <summary>
  /// Plain stand-in for Excel.Application.
  /// </summary>
  public class ExcelApplication
  {
    /// <summary>
    /// Computes a formula; one that cannot be computed gives Excel's #VALUE! error code.
    /// </summary>
    public object Evaluate(string formula)
    {
      try
      {
        // Unlike Excel, DataTable.Compute has no ^ operator.
        return new DataTable().Compute(formula, "");
      }
      catch (Exception)
      {
        return -2146826273;
      }
    }

    /// <summary>
    /// Closes Excel: nothing to do here.
    /// </summary>
    public void Quit()
    {
    }
  }
}
