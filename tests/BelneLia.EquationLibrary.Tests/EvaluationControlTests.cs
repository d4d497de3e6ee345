/*
 * xUnit tests of EvaluationControl, which computes through an Excel application object. WithExcel
 * puts a Stubs.ExcelApplication into the private ExcelApp field by reflection, so Evaluate and
 * EvaluateEquationComponents can run without LoadExcel. The other tests check the length limit,
 * the LoadExcel error, EvaluateEx input cleanup and the character count.
 */
namespace BelneLia.EquationLibrary.Tests
{
  using System;
  using System.Reflection;
  using Xunit;

  public class EvaluationControlTests
  {
    private static EvaluationControl Evaluator(params string[] pairs)
    {
      EvaluationControl evaluator = new EvaluationControl();
      evaluator.Variables = TestVariables.Table(pairs);
      evaluator.VariableNameField = "Name";
      evaluator.VariableValueField = "Value";
      evaluator.InitializeVariables();
      return evaluator;
    }

    // Does COM activation's part: hands the Excel stand-in to the evaluator, as if LoadExcel had run.
    private static EvaluationControl WithExcel(EvaluationControl evaluator)
    {
      // GetField returns null if ExcelApp is renamed, and SetValue then throws, so the field name
      // must stay in step with this string.
      typeof(EvaluationControl).GetField("ExcelApp", BindingFlags.Instance | BindingFlags.NonPublic)
        .SetValue(evaluator, new Stubs.ExcelApplication());
      return evaluator;
    }

    [Fact]
    public void EvaluateComputesThroughExcelAndReportsLowestStatus()
    {
      EvaluationControl evaluator = WithExcel(Evaluator("a=1", "b=2"));
      evaluator.SetInputStatus("a", 5);
      evaluator.SetInputStatus("b", 3);
      // 1 + 2*2 = 5, and 3 is the lower of the two statuses.
      Assert.Equal(5.0, evaluator.Evaluate("[a]+[b]*2"));
      Assert.Equal(3, evaluator.DemandVarStatus);
    }

    [Fact]
    public void EvaluateRefusesEquationsLongerThanExcelTakes()
    {
      // Ninety "[a]" terms joined by '+' make 90*3 + 89 = 359 characters, which the test expects
      // to be refused.
      string[] terms = new string[90];
      for (int i = 0; i < terms.Length; i++)
      {
        terms[i] = "[a]";
      }
      EvaluationControlException e = Assert.Throws<EvaluationControlException>(
        delegate { WithExcel(Evaluator("a=1")).Evaluate(string.Join("+", terms)); });
      Assert.Equal("Equation is too long - please move some terms into a new sub-equation.", e.Message);
    }

    [Fact]
    public void EvaluateEquationComponentsAppliesFactorsAndOperations()
    {
      EvaluationControl evaluator = WithExcel(Evaluator("a=1", "b=2"));
      // With a=1 and b=2, each case follows normal precedence: 2*(1+2) = 6, 1/4 = 0.25, 1 + 2*2 =
      // 5, 10 - 1*2 = 8 and 1 + 2/4 = 1.5.
      Assert.Equal(6.0, evaluator.EvaluateEquationComponents("2*([a]+[b])", 0));
      Assert.Equal(11.0, evaluator.EvaluateEquationComponents("10+[a]", 0));
      Assert.Equal(0.25, evaluator.EvaluateEquationComponents("[a]/(4)", 0));
      Assert.Equal(0.75, evaluator.EvaluateEquationComponents("([a]+[b])/(4)", 0));
      Assert.Equal(5.0, evaluator.EvaluateEquationComponents("[a]+[b]*[b]", 0));
      Assert.Equal(8.0, evaluator.EvaluateEquationComponents("10-[a]*[b]", 0));
      Assert.Equal(1.5, evaluator.EvaluateEquationComponents("[a]+[b]/(4)", 0));
    }

    [Fact]
    public void LoadExcelFailsWithoutExcel()
    {
      // Expects LoadExcel to throw this message where Excel cannot be activated.
      EvaluationControlException e = Assert.Throws<EvaluationControlException>(
        delegate { new EvaluationControl().LoadExcel(); });
      Assert.Equal("Failed to detect Microsoft Excel on this computer.", e.Message);
    }

    [Fact]
    public void EvaluateExDropsLeadingEqualsAndNewlines()
    {
      // The leading '=' and the newline are dropped, leaving 2*3 = 6. This runs without WithExcel.
      Assert.Equal(6.0, Evaluator("a=2", "b=3").EvaluateEx("=[a]*\n[b]"));
    }

    [Fact]
    public void GetNumberOccurancesCountsEveryOccurrence()
    {
      // Counts every '[', three in "[a]+[b]*[a]" and zero when there is none.
      Assert.Equal(3, new EvaluationControl().getNumberOccurances('[', "[a]+[b]*[a]"));
      Assert.Equal(0, new EvaluationControl().getNumberOccurances('[', "1+2"));
    }
  }
}
