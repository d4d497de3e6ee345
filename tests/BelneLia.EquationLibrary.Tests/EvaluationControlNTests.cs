/*
 * xUnit tests of EvaluationControlN, each built from name=value pairs with the same setup order as
 * the example program. They check nested [name] substitution, the lowest-status rule, error
 * messages, and operator precedence in the bare-name parser.
 */
namespace BelneLia.EquationLibrary.Tests
{
  using System;
  using Xunit;

  public class EvaluationControlNTests
  {
    private static EvaluationControlN Evaluator(params string[] pairs)
    {
      EvaluationControlN evaluator = new EvaluationControlN();
      evaluator.Variables = TestVariables.Table(pairs);
      evaluator.VariableNameField = "Name";
      evaluator.VariableValueField = "Value";
      evaluator.InitializeVariables();
      return evaluator;
    }

    [Fact]
    public void EvaluateSubstitutesNestedEquationsAndReportsLowestStatus()
    {
      EvaluationControlN evaluator = Evaluator("a=2", "b=3", "c=[a]*[b]");
      // c = 2*3 = 6, so (6+1)/2 = 3.5.
      Assert.Equal(3.5, evaluator.Evaluate("([c]+1)/[a]"));

      evaluator.SetInputStatus("a", 5);
      evaluator.SetInputStatus("b", 3);
      evaluator.Evaluate("[a]+[b]");
      // The output status is the lower of the inputs' statuses, 5 and 3.
      Assert.Equal(3, evaluator.OutputStatus);

      evaluator = Evaluator("a=[b]+1", "b=2");
      evaluator.SetInputStatus("a", 3);
      evaluator.SetInputStatus("b", 5);
      // a expands to [b]+1 = 3, and status 3 is still the lowest even though it belongs to the
      // variable that holds the nested equation.
      Assert.Equal(3.0, evaluator.Evaluate("[a]"));
      Assert.Equal(3, evaluator.OutputStatus);
      // An expected result of -99999 for a name with no status.
      Assert.Equal(-99999, evaluator.GetOutputStatus("never"));
    }

    [Fact]
    public void EvaluateReportsUndefinedCircularAndMalformedEquations()
    {
      EvaluationControlException e = Assert.Throws<EvaluationControlException>(
        delegate { Evaluator("a=2").Evaluate("[z]+1"); });
      // A bracketed name keeps its brackets in the message, while the bare name q at the end of
      // the file does not.
      Assert.Equal("Variable [z] is undefined.", e.Message);

      e = Assert.Throws<EvaluationControlException>(
        delegate { Evaluator("a=[b]", "b=[a]").Evaluate("[a]+1"); });
      // a refers to b and b to a, so substitution would never end.
      Assert.StartsWith("Circular reference found in equation", e.Message);

      // Covers a missing operand, an unclosed '(' and a stray ')'.
      Assert.Throws<EvaluationControlException>(delegate { Evaluator().Evaluate("2+*3"); });
      Assert.Throws<EvaluationControlException>(delegate { Evaluator().Evaluate("(2+3"); });
      Assert.Throws<EvaluationControlException>(delegate { Evaluator().Evaluate("2+3)"); });
    }

    [Fact]
    public void ParserFollowsArithmeticRules()
    {
      EvaluationControlN evaluator = Evaluator("a=2");
      Assert.Equal(14.0, evaluator.Evaluate("2 + 3*2^2"));
      Assert.Equal(20.0, evaluator.Evaluate("(2+3)*4"));
      Assert.Equal(1.0, evaluator.Evaluate("8/4/2"));
      Assert.Equal(-1.0, evaluator.Evaluate("-(3-2)"));
      Assert.Equal(-4.0, evaluator.Evaluate("-2^2"));
      Assert.Equal(512.0, evaluator.Evaluate("2^3^2"));
      Assert.Equal(1.5E-05, evaluator.Evaluate("1.5E-05"), 12);
      // A bare name with no brackets is looked up among the variables.
      Assert.Equal(4.0, evaluator.Evaluate("a*2"));

      EvaluationControlException e = Assert.Throws<EvaluationControlException>(
        delegate { evaluator.Evaluate("q+1"); });
      Assert.Equal("Variable q is undefined.", e.Message);
    }
  }
}
