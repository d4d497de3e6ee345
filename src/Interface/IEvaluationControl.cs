namespace BelneLia.EquationLibrary
{
  using System;
  using System.Runtime.InteropServices;
	
  /// <summary>
  /// Interface which describes methods used for evaluating equations. 
  /// </summary>
  [
    Guid("4FF8DE27-17AA-45AB-8F6C-AB372E915B40")
  ]
  public interface IEvaluationControl
  {
    /// <summary>
    /// COM clients bind to the interface Guid and its member order. Adding, removing or reordering
    /// members breaks those clients.
    /// </summary>
    double Evaluate(string eqnString);
    void LoadExcel();
    void UnloadExcel();
  }

  /// <summary>
  /// Interface which describes methods used for evaluating equations. 
  /// </summary>
  [
    Guid("EB60257F-B08A-4C6E-AF3F-B0B6B1A637B8")
  ]
  public interface IEvaluationControlEx
  {
    /// <summary>
    /// In EvaluationControl, InitializeVariables must run before this call.
    /// </summary>
    double EvaluateEx(string expression);
    void InitializeVariables();
    void SetInputStatus(string varID, int status);
    int GetOutputStatus(string varID);
    void SetOutputStatus(string varID, int status);
  }

  /// <summary>
  /// Interface which describes methods used for evaluating equations. 
  /// </summary>
  [
    Guid("66EC6A50-EEE6-473C-830D-97ECCA6583E6")
  ]
  public interface IEvaluationControlN
  {
    double Evaluate(string eqnString);
    void InitializeVariables();
    void SetInputStatus(string varID, int status);
    int GetOutputStatus(string varID);
    void SetOutputStatus(string varID, int status);
  }
}
