using Scheduling;

namespace Nodes
{
    /// <summary>
    /// Walks a formula tree: ExpressionNode.Visit calls VisitNode for every node it reaches.
    /// </summary>
    internal abstract class ExpressionVisitor
    {
        internal abstract void VisitNode(ExpressionNode node);
    }
}
