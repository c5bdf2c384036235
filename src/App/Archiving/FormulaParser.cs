/*
 * Turns formula text into Operand trees and ComparisonNode filters. GetTokens first splits the
 * whole string into a flat FormulaToken list. The parse methods then consume that list from the
 * front and remove tokens as they build nodes, so the shared list also serves as the parse
 * position. ParseCondition needs exactly one comparison and parses the arithmetic on each side of
 * it, while ParseExpression parses arithmetic alone. Syntax failures surface as
 * FormulaSyntaxException, and those raised through ThrowTokenParserException append the tokens not
 * yet consumed; a variable rejected by a restricted scope raises UnknownNameException instead.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ArchiveStorage;
using Nodes;
using Scheduling;

namespace App.Archiving
  {
  internal static class FormulaParser
    {
    /// <summary>
    /// Returns null for null, empty or whitespace input instead of throwing; a non-null scope
    /// limits which variable names are accepted.
    /// </summary>
    internal static ComparisonNode ParseCondition(string filterValue, NameScope scope = null)
      {
      ComparisonNode output = null;

      if (!string.IsNullOrWhiteSpace(filterValue))
        {
        List<FormulaToken> tokens = new List<FormulaToken>();

        // Tokenizing finishes before any parsing starts, so an unknown character anywhere fails
        // the call even where parsing would have failed earlier.
        GetTokens(filterValue, tokens);

        output = GetComparison(tokens, scope);

        if (tokens.Count > 0)
          ThrowTokenParserException(Messages.TrailingTokens, tokens);
        }

      return output;
      }

    /// <summary>
    /// Unlike ParseCondition, scope has no default here; passing null accepts any variable name.
    /// </summary>
    internal static Operand ParseExpression(string expression, NameScope scope)
      {
      Operand output = null;

      if (!string.IsNullOrWhiteSpace(expression))
        {
        List<FormulaToken> tokens = new List<FormulaToken>();

        GetTokens(expression, tokens);

        output = ParseArithmetic(tokens, scope);

        if (tokens.Count > 0)
          ThrowTokenParserException(Messages.TrailingTokens, tokens);
        }

      return output;
      }

    // letters, digits, underscore '_', period '.' and hash '#'
    private static bool IsValidVariableTypeChar(char c)
      {
      return char.IsLetterOrDigit(c) || c == '_' || c == '.' || c == '#';
      }

    private static bool IsNumberString(char c)
      {
      // Only digits and '.', so a number token carries no sign or exponent; a leading '-' becomes
      // a separate TT_SUB token, and ".5" starts a number.
      return char.IsDigit(c) || c == '.';
      }

    /// <summary>
    /// Recursive: each call trims the text, emits one token from its start and recurses on the
    /// rest, so whitespace between tokens is dropped and stack depth grows with the token count.
    /// Text that matches no branch throws FormulaSyntaxException directly, quoting the untokenized
    /// remainder rather than the tokens already found.
    /// </summary>
    private static void GetTokens(string parserItems, List<FormulaToken> tokens)
      {
      if (string.IsNullOrWhiteSpace(parserItems))
        return;

      string sanitizedParserExpression = parserItems.Trim();

      // Variable token text keeps its leading '$': for "$size>5" the scan stops at '>' with
      // resultIndex 5, the token text is "$size", and tokenizing resumes at ">5".
      if (sanitizedParserExpression[0] == '$')
        {
        // A lone "$" fails here.
        if (sanitizedParserExpression.Length < 2)
          ThrowTokenParserException(Messages.DollarWithoutName, tokens);

        int resultIndex = 1;

        for (; resultIndex < sanitizedParserExpression.Length; resultIndex++)
          if (char.IsWhiteSpace(sanitizedParserExpression[resultIndex]) || !IsValidVariableTypeChar(sanitizedParserExpression[resultIndex]))
            break;

        // A '$' followed directly by a space or another character outside the name set, as in "$
        // x" or "$+", leaves resultIndex at 1.
        if (resultIndex == 1)
          ThrowTokenParserException(Messages.InvalidVariableName, tokens);

        string variableType = sanitizedParserExpression.Substring(0, resultIndex);

        tokens.Add(new FormulaToken(TokenKind.TT_VARIABLE, variableType));

        GetTokens(sanitizedParserExpression.Substring(variableType.Length), tokens);
        }
      else if (IsNumberString(sanitizedParserExpression[0]))
        {
        int resultIndex = 0;

        for (; resultIndex < sanitizedParserExpression.Length; resultIndex++)
          if (char.IsWhiteSpace(sanitizedParserExpression[resultIndex]) || !IsNumberString(sanitizedParserExpression[resultIndex]))
            break;

        // For "12.5)" the scan stops at ')', giving the constant text "12.5" and leaving ")" for
        // the next call.
        string numberVariable = sanitizedParserExpression.Substring(0, resultIndex);

        tokens.Add(new FormulaToken(TokenKind.TT_CONSTANT, numberVariable));

        GetTokens(sanitizedParserExpression.Substring(numberVariable.Length), tokens);
        }
      else if (sanitizedParserExpression[0] == '(')
        {
        tokens.Add(new FormulaToken(TokenKind.TT_LP));
        GetTokens(sanitizedParserExpression.Substring(1), tokens);
        }
      else if (sanitizedParserExpression[0] == ')')
        {
        tokens.Add(new FormulaToken(TokenKind.TT_RP));
        GetTokens(sanitizedParserExpression.Substring(1), tokens);
        }
      else if (sanitizedParserExpression.StartsWith(Messages.AddOperator))
        {
        // The operator branches are tried in the order Add, Subtract, Multiply, Divide, Equal,
        // NotEqual, LessThan, GreaterThan, and the first StartsWith match wins, so if one operator
        // text were a prefix of another, the longer one would have to be tested first. Each branch
        // skips exactly the length of its own operator text.
        tokens.Add(new FormulaToken(TokenKind.TT_ADD));
        GetTokens(sanitizedParserExpression.Substring(Messages.AddOperator.Length), tokens);
        }
      else if (sanitizedParserExpression.StartsWith(Messages.SubtractOperator))
        {
        tokens.Add(new FormulaToken(TokenKind.TT_SUB));
        GetTokens(sanitizedParserExpression.Substring(Messages.SubtractOperator.Length), tokens);
        }
      else if (sanitizedParserExpression.StartsWith(Messages.MultiplyOperator))
        {
        tokens.Add(new FormulaToken(TokenKind.TT_MULT));
        GetTokens(sanitizedParserExpression.Substring(Messages.MultiplyOperator.Length), tokens);
        }
      else if (sanitizedParserExpression.StartsWith(Messages.DivideOperator))
        {
        tokens.Add(new FormulaToken(TokenKind.TT_DIV));
        GetTokens(sanitizedParserExpression.Substring(Messages.DivideOperator.Length), tokens);
        }
      else if (sanitizedParserExpression.StartsWith(Messages.EqualOperator))
        {
        tokens.Add(new FormulaToken(TokenKind.TT_EQ));
        GetTokens(sanitizedParserExpression.Substring(Messages.EqualOperator.Length), tokens);
        }
      else if (sanitizedParserExpression.StartsWith(Messages.NotEqualOperator))
        {
        tokens.Add(new FormulaToken(TokenKind.TT_NE));
        GetTokens(sanitizedParserExpression.Substring(Messages.NotEqualOperator.Length), tokens);
        }
      else if (sanitizedParserExpression.StartsWith(Messages.LessThanOperator))
        {
        tokens.Add(new FormulaToken(TokenKind.TT_LT));
        GetTokens(sanitizedParserExpression.Substring(Messages.LessThanOperator.Length), tokens);
        }
      else if (sanitizedParserExpression.StartsWith(Messages.GreaterThanOperator))
        {
        tokens.Add(new FormulaToken(TokenKind.TT_GT));
        GetTokens(sanitizedParserExpression.Substring(Messages.GreaterThanOperator.Length), tokens);
        }
      else
        throw new FormulaSyntaxException(Messages.UnknownTokenPrefix + sanitizedParserExpression + Messages.CloseQuote);
      }

    /// <summary>
    /// Finds the comparison token by scanning the whole list, including tokens inside parentheses,
    /// and parses each side of it as arithmetic. For "$a + 1 &gt; 2" the tokens are VARIABLE, ADD,
    /// CONSTANT, GT, CONSTANT; GT sits at index 3, so tokens 0 to 2 form the left side and token 4
    /// forms the right.
    /// </summary>
    private static ComparisonNode GetComparison(List<FormulaToken> tokens, NameScope scope)
      {
      ComparisonNode output = null;

      if (tokens.Count > 0)
        {
        int comparisonCount = 0;
        FormulaToken comparisonToken = null;
        int comparisonIndex = 0;

        for (int resultIndex = 0; resultIndex < tokens.Count; resultIndex++)
          {
          FormulaToken checkToken = tokens[resultIndex];

          if (checkToken.Kind == TokenKind.TT_EQ || checkToken.Kind == TokenKind.TT_NE || checkToken.Kind == TokenKind.TT_GT || checkToken.Kind == TokenKind.TT_LT)
            {
            comparisonCount++;
            comparisonToken = checkToken;
            comparisonIndex = resultIndex;
            }
          }

        // Zero comparisons, or more than one anywhere in the list, are rejected, so a condition
        // cannot chain comparisons such as "1 < $a < 5".
        if (comparisonCount == 0)
          ThrowTokenParserException(Messages.ComparisonMissing, tokens);

        if (comparisonCount > 1)
          ThrowTokenParserException(Messages.TooManyComparisons, tokens);

        // GetRange returns new lists, so ParseArithmetic consumes these copies while tokens stays
        // whole for the error messages until the Clear below.
        List<FormulaToken> leftTokens = tokens.GetRange(0, comparisonIndex);
        List<FormulaToken> rightTokens = tokens.GetRange(comparisonIndex + 1, tokens.Count - comparisonIndex - 1);

        // A comparison at either end, as in "> 2", leaves one side empty.
        if (leftTokens.Count == 0 || rightTokens.Count == 0)
          ThrowTokenParserException(Messages.OperandMissing + comparisonToken.ToString(), tokens);

        Operand leftOperand = ParseArithmetic(leftTokens, scope);
        Operand rightOperand = ParseArithmetic(rightTokens, scope);

        if (leftOperand == null)
          ThrowTokenParserException(Messages.LeftOperandInvalid + comparisonToken.ToString(), tokens);

        if (rightOperand == null)
          ThrowTokenParserException(Messages.RightOperandInvalid + comparisonToken.ToString(), tokens);

        output = new ComparisonNode(leftOperand, comparisonToken.Kind, rightOperand);
        // Clearing marks the whole input as consumed for the trailing-token check in
        // ParseCondition.
        tokens.Clear();
        }

      return output;
      }

    private static bool IsArithmeticOperator(TokenKind tokenType)
      {
      return tokenType == TokenKind.TT_ADD || tokenType == TokenKind.TT_SUB || tokenType == TokenKind.TT_MULT || tokenType == TokenKind.TT_DIV;
      }

    /// <summary>
    /// Parses one factor; if tokens remain, it expects an arithmetic operator and parses everything
    /// after it recursively as the right operand. It therefore consumes the whole list or throws,
    /// and it returns null only for an empty list. The tree shape comes from parentheses and from
    /// this rightward recursion, with each operator taking all remaining tokens as its right side.
    /// </summary>
    internal static Operand ParseArithmetic(List<FormulaToken> tokens, NameScope scope)
      {
      Operand output = GetFactor(tokens, scope);

      if (output != null && tokens.Count > 0)
        {
        TokenKind operatorKind = tokens[0].Kind;

        // Any other token after a factor, as in "2 3" or "2 (", ends in OperatorExpected below.
        if (IsArithmeticOperator(operatorKind))
          {
          // Removing the operator first lets the recursive call start at the next operand.
          tokens.Remove(tokens[0]);
          Operand second = ParseArithmetic(tokens, scope);

          if (second != null)
            output = new ArithmeticNode(output, operatorKind, second);
          else
            ThrowTokenParserException(Messages.OperandAfterOperatorMissing + operatorKind.ToString(), tokens);
          }
        else
          ThrowTokenParserException(Messages.OperatorExpected, tokens);
        }

      return output;
      }

    /// <summary>
    /// Reads one operand from the front of the list and removes the tokens it used: a leading
    /// minus, a parenthesized group, a variable or a constant. It returns null only for an empty
    /// list. A ')' or any operator other than '-' in this position, as in "+ 2", ends in
    /// UnexpectedTokenFormat.
    /// </summary>
    private static Operand GetFactor(List<FormulaToken> tokens, NameScope scope)
      {
      Operand output = null;

      if (tokens.Count == 0)
        return output;

      if (tokens[0].Kind == TokenKind.TT_SUB)
        {
        tokens.Remove(tokens[0]);
        // The negated operand is whatever ParseArithmetic parses from the remaining tokens, not
        // only the next factor.
        Operand negatedOperand = ParseArithmetic(tokens, scope);

        if (negatedOperand == null)
          ThrowTokenParserException(Messages.NegationOperandMissing, tokens);

        output = new NegationNode(negatedOperand, TokenKind.TT_SUB);
        }
      else if (tokens[0].Kind == TokenKind.TT_LP)
        {
        // Walks forward counting nesting to find the matching ')'. For "( ( 1 ) + 2 )" depth
        // reaches 2, drops to 1 at index 3 and to 0 at index 6, so tokens 1 to 5 are parsed as the
        // inner expression and all 7 tokens are removed.
        int resultIndex = 1;
        int depth = 1;

        for (; resultIndex < tokens.Count; resultIndex++)
          {
          if (tokens[resultIndex].Kind == TokenKind.TT_LP)
            depth++;
          else if (tokens[resultIndex].Kind == TokenKind.TT_RP)
            {
            if (--depth == 0)
              {
              List<FormulaToken> innerTokens = tokens.GetRange(1, resultIndex - 1);

              // "()" yields an empty inner list.
              if (innerTokens.Count == 0)
                ThrowTokenParserException(Messages.EmptyParentheses, tokens);

              output = ParseArithmetic(innerTokens, scope);
              tokens.RemoveRange(0, resultIndex + 1);

              break;
              }
            }
          }

        // Depth stays above zero only when the loop runs out of tokens without finding a matching
        // ')'.
        if (depth > 0)
          ThrowTokenParserException(Messages.UnbalancedParentheses, tokens);
        }
      else if (tokens[0].Kind == TokenKind.TT_VARIABLE)
        {
        string variableName = tokens[0].Text;

        // Without a scope, or with an unrestricted one, any name is accepted. A restricted scope
        // must contain the token text, leading '$' included, or UnknownNameException is thrown.
        if (scope == null || !scope.IsRestricted || scope.Contains(variableName))
          output = new NamedValueNode(variableName);
        else
          throw new UnknownNameException(variableName);

        tokens.Remove(tokens[0]);
        }
      else if (tokens[0].Kind == TokenKind.TT_CONSTANT)
        {
        // double.Parse uses the invariant culture, so '.' is always the decimal separator
        // regardless of locale settings.
        output = new ConstantNode(double.Parse(tokens[0].Text, CultureInfo.InvariantCulture));
        tokens.Remove(tokens[0]);
        }
      else
        ThrowTokenParserException(string.Format(Messages.UnexpectedTokenFormat, tokens[0]), tokens);

      return output;
      }

    /// <summary>
    /// Joins the ToString texts of the tokens with Messages.TokenSeparator between them, for use in
    /// error messages.
    /// </summary>
    internal static string JoinTokens(List<FormulaToken> tokens)
      {
      string output = Messages.Empty;

      foreach (FormulaToken token in tokens)
        {
        if (output != Messages.Empty)
          output += Messages.TokenSeparator;

        output += token.ToString();
        }

      return output;
      }

    /// <summary>
    /// Always throws, and callers rely on it never returning. When tokens remain, they are appended
    /// so the message shows where parsing stopped.
    /// </summary>
    private static void ThrowTokenParserException(string message, List<FormulaToken> tokens)
      {
      string out_message = Messages.SyntaxErrorPrefix + message + Messages.CloseQuote;

      if (tokens != null && tokens.Count > 0)
        out_message = out_message + Messages.TokensPrefix + JoinTokens(tokens) + Messages.CloseQuote;

      throw new FormulaSyntaxException(out_message);
      }
    }
  }
