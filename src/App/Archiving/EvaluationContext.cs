/*
 * Supplies values by name, as numbers or as text, while a formula is evaluated.
 */
namespace App.Archiving
  {
  internal abstract class EvaluationContext
    {
    internal abstract double GetNumber(string name);

    internal abstract string GetText(string name);
    }
  }
