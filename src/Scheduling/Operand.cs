/*
 * Base for arithmetic tree nodes that compute a double and render as text.
 */
using App.Archiving;

namespace Scheduling
  {
  internal abstract class Operand : ExpressionNode
    {
    internal abstract double Evaluate(EvaluationContext context);

    internal abstract string Render(string nodePrefix);
    }
  }
