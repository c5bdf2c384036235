/*
 * Token categories; the four comparison kinds also act as ComparisonNode operators.
 */
namespace App.Archiving
  {
  internal enum TokenKind
    {
    TT_VARIABLE = 0,
    TT_CONSTANT = 1,
    TT_ADD = 2,
    TT_SUB = 3,
    TT_MULT = 4,
    TT_DIV = 5,
    TT_RP = 6,
    TT_LP = 7,
    TT_EQ = 8,
    TT_NE = 9,
    TT_LT = 10,
    TT_GT = 11
    }
  }
