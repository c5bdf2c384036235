using Nodes;

namespace Scheduling
{
    /// <summary>
    /// Visitor that hands each variable of a formula, by name, to bfr.
    /// </summary>
    internal abstract class PathRuleBase : ExpressionVisitor
    {
        internal override void VisitNode(ExpressionNode node)
        {
            NamedValueNode variable = node as NamedValueNode;
            if (variable != null)
            {
                bfr(variable.Name, node);
            }
        }

        protected abstract void bfr(string name, ExpressionNode node);
    }
}
