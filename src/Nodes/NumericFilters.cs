/*
 * Evaluates parsed formula trees. A ComparisonNode holds two Operand trees and one comparison
 * kind, and EvaluateResult maps the result of Compare, or an EvaluationException, to a
 * FilterResult outcome. Each Operand computes a double on demand from the same EvaluationContext:
 * NamedValueNode asks the context by name, ConstantNode returns its stored value, and
 * ArithmeticNode and NegationNode evaluate their children first. Render turns a tree back into
 * text. Nodes with children override Visit to call the base first and then their children, left
 * before right.
 */
using System;
using App.Archiving;
using ArchiveStorage;
using Scheduling;

namespace Nodes
  {
  internal class ComparisonNode : FilterNode
    {
    /// <summary>Left-Hand Operand.</summary>
    internal Operand Left;

    /// <summary>Right-Hand Operand.</summary>
    internal Operand Right;

    /// <summary>Comparison operator</summary>
    internal TokenKind Op;

    internal ComparisonNode(Operand left, TokenKind oper, Operand right)
      {
      Left = left;
      Op = oper;
      Right = right;
      }

    /// <summary>Evaluation method.</summary>
    internal override FilterResult EvaluateResult(EvaluationContext context)
      {
      // Stays False only when Compare returns false; an EvaluationException, for example one
      // thrown from the context while reading a name, becomes Error instead of propagating, and
      // other exceptions still propagate.
      FilterResult.FilterOutcome result = FilterResult.FilterOutcome.False;

      try
        {
        result = (Compare(context) ? FilterResult.FilterOutcome.True : FilterResult.FilterOutcome.False);
        }
      catch (EvaluationException)
        {
        result = FilterResult.FilterOutcome.Error;
        }

      return new FilterResult(result);
      }

    internal override bool Compare(EvaluationContext context)
      {
      bool result = false;

      // Uses exact double comparison: a NaN on either side makes EQ, LT and GT false and NE true.
      // An Op outside the four comparison kinds returns false.
      switch (Op)
        {
        case TokenKind.TT_EQ:
          result = Left.Evaluate(context) == Right.Evaluate(context);
          break;
        case TokenKind.TT_NE:
          result = !(Left.Evaluate(context) == Right.Evaluate(context));
          break;
        case TokenKind.TT_LT:
          result = Left.Evaluate(context) < Right.Evaluate(context);
          break;
        case TokenKind.TT_GT:
          result = Left.Evaluate(context) > Right.Evaluate(context);
          break;
        }

      return result;
      }

    internal override string Render(string nodePrefix)
      {
      // The same nodePrefix is passed to both operands, so each side renders with it.
      return Left.Render(nodePrefix) + Messages.Space + FormulaToken.KindToText(Op) + Messages.Space + Right.Render(nodePrefix);
      }

    internal override void Visit(ExpressionVisitor visitor)
      {
      base.Visit(visitor);
      Left.Visit(visitor);
      Right.Visit(visitor);
      }
    }

  internal class NamedValueNode : Operand
    {
    private string variableName = Messages.DefaultVariableName;

    internal NamedValueNode(string name)
      {
      Name = name;
      }

    internal override double Evaluate(EvaluationContext context)
      {
      // Name is the token text with its leading '$', so the context must resolve names in that
      // form.
      return context.GetNumber(Name);
      }

    internal string Name
      {
      get
        {
        return variableName;
        }
      private set
        {
        variableName = value;
        }
      }

    /// <summary>
    /// Compares without regard to case, using the current culture, and on a match replaces the
    /// stored name with the given spelling: a stored "$Size" becomes "$SIZE" after
    /// RenameIfMatch("$SIZE").
    /// </summary>
    internal void RenameIfMatch(string name)
      {
      if (string.Compare(Name, name, true) == 0)
        Name = name;
      }

    internal override string Render(string nodePrefix)
      {
      return nodePrefix + Messages.Space + Name;
      }
    }

  internal class ConstantNode : Operand
    {
    private readonly double quantity;

    internal ConstantNode(double value)
      {
      quantity = value;
      }

    internal override double Evaluate(EvaluationContext context)
      {
      return quantity;
      }

    internal override string Render(string nodePrefix)
      {
      return nodePrefix + Messages.Space + quantity.ToString();
      }
    }

  internal class ArithmeticNode : Operand
    {
    private Operand left;
    private Operand right;
    private readonly TokenKind operatorKind;

    internal ArithmeticNode(Operand left, TokenKind oper, Operand right)
      {
      this.left = left;
      operatorKind = oper;
      this.right = right;
      }

    internal override double Evaluate(EvaluationContext context)
      {
      // Any operator other than the four arithmetic kinds gives 0. Division by zero follows double
      // rules and yields infinity or NaN rather than throwing.
      double result = 0d;

      switch (operatorKind)
        {
        case TokenKind.TT_ADD:
          result = left.Evaluate(context) + right.Evaluate(context);
          break;
        case TokenKind.TT_SUB:
          result = left.Evaluate(context) - right.Evaluate(context);
          break;
        case TokenKind.TT_MULT:
          result = left.Evaluate(context) * right.Evaluate(context);
          break;
        case TokenKind.TT_DIV:
          result = left.Evaluate(context) / right.Evaluate(context);
          break;
        }

      return result;
      }

    internal override string Render(string nodePrefix)
      {
      // Children render with Messages.Empty as their prefix, so nodePrefix appears once, before
      // the group markers.
      return nodePrefix + Messages.GroupStart + left.Render(Messages.Empty) + Messages.Space + FormulaToken.KindToText(operatorKind) + Messages.Space + right.Render(Messages.Empty) + Messages.GroupEnd;
      }

    internal override void Visit(ExpressionVisitor visitor)
      {
      base.Visit(visitor);
      left.Visit(visitor);
      right.Visit(visitor);
      }
    }

  internal class NegationNode : Operand
    {
    private Operand operand;
    private readonly TokenKind operatorKind;

    internal NegationNode(Operand operand, TokenKind oper)
      {
      // Only TT_SUB and TT_ADD are accepted; TT_ADD leaves the value unchanged in Evaluate.
      if (oper != TokenKind.TT_SUB && oper != TokenKind.TT_ADD)
        throw new FormulaSyntaxException(Messages.InvalidUnaryOperator);

      this.operand = operand;
      operatorKind = oper;
      }

    internal override double Evaluate(EvaluationContext context)
      {
      double result = operand.Evaluate(context);

      if (operatorKind == TokenKind.TT_SUB)
        result = -result;

      return result;
      }

    internal override string Render(string nodePrefix)
      {
      return nodePrefix + Messages.Space + FormulaToken.KindToText(operatorKind) + Messages.Space + operand.Render(nodePrefix);
      }

    internal override void Visit(ExpressionVisitor visitor)
      {
      base.Visit(visitor);
      operand.Visit(visitor);
      }
    }
  }
