/*
 * Holds one lexical unit of a formula: its kind and, for variables and constants, the source text.
 * KindToText and ToString turn tokens back into text for error messages and for rendering.
 */
namespace App.Archiving
  {
  internal class FormulaToken
    {
    internal TokenKind Kind;
    /// <summary>
    /// Stays null for operator and parenthesis tokens built with the one-argument constructor.
    /// </summary>
    internal string Text;

    internal FormulaToken(TokenKind tokenType)
      {
      Kind = tokenType;
      }

    internal FormulaToken(TokenKind tokenType, string tokenText)
      {
      Kind = tokenType;
      Text = tokenText;
      }

    /// <summary>
    /// Covers every TokenKind member; any other value yields Messages.Empty.
    /// </summary>
    internal static string KindToText(TokenKind tokenType)
      {
      string output = Messages.Empty;

      switch (tokenType)
        {
        case TokenKind.TT_ADD:
          output = Messages.AddOperator;
          break;
        case TokenKind.TT_SUB:
          output = Messages.SubtractOperator;
          break;
        case TokenKind.TT_MULT:
          output = Messages.MultiplyOperator;
          break;
        case TokenKind.TT_DIV:
          output = Messages.DivideOperator;
          break;
        case TokenKind.TT_RP:
          output = Messages.RightParenthesisText;
          break;
        case TokenKind.TT_LP:
          output = Messages.LeftParenthesisText;
          break;
        case TokenKind.TT_EQ:
          output = Messages.EqualOperator;
          break;
        case TokenKind.TT_NE:
          output = Messages.NotEqualOperator;
          break;
        case TokenKind.TT_LT:
          output = Messages.LessThanOperator;
          break;
        case TokenKind.TT_GT:
          output = Messages.GreaterThanOperator;
          break;
        case TokenKind.TT_CONSTANT:
          output = Messages.ConstantText;
          break;
        case TokenKind.TT_VARIABLE:
          output = Messages.VariableText;
          break;
        }

      return output;
      }

    public override string ToString()
      {
      // A variable token "$a" prints as VariableText, then TokenTextSeparator, then "$a"; tokens
      // without text print only their kind text.
      if (!string.IsNullOrEmpty(Text))
        return KindToText(Kind) + Messages.TokenTextSeparator + Text;

      return KindToText(Kind);
      }
    }
  }
