using Nodes;

namespace Scheduling
{
    /// <summary>
    /// A node of a parsed formula. Visit hands the node to the visitor; nodes with children
    /// override it to visit them too.
    /// </summary>
    internal abstract class ExpressionNode
    {
        internal virtual void Visit(ExpressionVisitor visitor)
        {
            visitor.VisitNode(this);
        }
    }
}
