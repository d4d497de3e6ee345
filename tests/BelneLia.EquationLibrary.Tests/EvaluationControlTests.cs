namespace BelneLia.EquationLibrary.Tests
{
  using System;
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

    [Fact]
    public void EvaluateExDropsLeadingEqualsAndNewlines()
    {
      Assert.Equal(6.0, Evaluator("a=2", "b=3").EvaluateEx("=[a]*\n[b]"));
    }

    [Fact]
    public void GetNumberOccurancesCountsEveryOccurrence()
    {
      Assert.Equal(3, new EvaluationControl().getNumberOccurances('[', "[a]+[b]*[a]"));
      Assert.Equal(0, new EvaluationControl().getNumberOccurances('[', "1+2"));
    }
  }
}
