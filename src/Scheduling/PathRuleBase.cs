using Nodes;

namespace Scheduling
{
    /// <summary>
    /// Visitor that hands each variable of a formula, by name, to VisitVariable.
    /// </summary>
    internal abstract class PathRuleBase : ExpressionVisitor
    {
        internal override void VisitNode(ExpressionNode node)
        {
            NamedValueNode variable = node as NamedValueNode;
            if (variable != null)
            {
                VisitVariable(variable.Name, node);
            }
        }

        protected abstract void VisitVariable(string name, ExpressionNode node);
    }
}
