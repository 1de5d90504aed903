/*
 * A condition text such as "a>=3&&b==1" built into a System.Linq.Expressions tree with the same
 * two-stack infix reading as AbsYxValueExpression: '*' and '/' bind tightest, then '+' and '-',
 * then the comparisons (==, !=, >, >=, <, <=), then '&&' and '||'; operators of equal precedence
 * apply left to right. Subclasses decide what each operand becomes through DefaultValueNode.
 * Mixed int and float operands are compared as floats.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace jalriNor.Cs.Expressions
{
    public abstract class AbsBoolExpression
    {
        /// <summary>
        /// Higher binds tighter. For "1+2*3&gt;=7", '*' (2) is pushed over '+' (1); '&gt;=' (0)
        /// then pops '*' giving 6 and '+' giving 7, and at the end 7&gt;=7 yields true.
        /// </summary>
        private static readonly Dictionary<string, int> sPrecedences = new Dictionary<string, int> {
            { "*", 2 }, { "/", 2 }, { "+", 1 }, { "-", 1 },
            { "==", 0 }, { "!=", 0 }, { ">", 0 }, { ">=", 0 }, { "<", 0 }, { "<=", 0 },
            { "&&", -1 }, { "||", -1 }
        };

        public string expressionStr;
        public bool parsed;
        protected Expression rootNode;
        private Func<bool> compiled;

        public AbsBoolExpression(string expressionStr)
        {
            // Every space is removed, so "a >= 3" and "a>=3" read the same.
            this.expressionStr = expressionStr.Replace(" ", string.Empty);
        }

        /// <summary>
        /// Turns one operand token, such as a name, a number or a quoted text, into a node; the
        /// node's type decides how Apply combines it.
        /// </summary>
        public abstract Expression DefaultValueNode(string str);

        public void Parse()
        {
            var operands = new Stack<Expression>();
            var operators = new Stack<string>();
            string text = expressionStr;
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                // A '-' opens an operand only at the start, after an operator char or after '(',
                // so "a>-3" reads -3 as one token while "a-3" is a subtraction.
                if (char.IsLetterOrDigit(c) || c == '"' || (c == '-' && (i == 0 || IsOperatorChar(text[i - 1]) || text[i - 1] == '(')))
                {
                    int start = i++;
                    // '.' and '_' may continue a token but not start one, so 1.5 and hit_count
                    // each stay one token.
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '.' || text[i] == '_' || text[i] == '"'))
                    {
                        i++;
                    }
                    operands.Push(DefaultValueNode(text.Substring(start, i - start)));
                }
                else if (c == '(')
                {
                    operators.Push("(");
                    i++;
                }
                else if (c == ')')
                {
                    // Applies everything back to the matching '('; a ')' with no '(' before it
                    // empties the stack and Peek throws InvalidOperationException.
                    while (operators.Peek() != "(")
                    {
                        Apply(operators.Pop(), operands);
                    }
                    operators.Pop();
                    i++;
                }
                else if (IsOperatorChar(c))
                {
                    int start = i++;
                    // Joins operator chars into one operator such as ">=" or "&&", but stops
                    // before '-' so that "a>=-3" splits into ">=" and the operand -3.
                    while (i < text.Length && IsOperatorChar(text[i]) && text[i] != '-' && text[i] != '+')
                    {
                        i++;
                    }
                    string op = text.Substring(start, i - start);
                    // A run such as "=<" or a lone "=" that is not in the table is rejected here.
                    if (!sPrecedences.ContainsKey(op))
                    {
                        throw new ArgumentException("Unknown operator " + op + " in " + expressionStr);
                    }
                    // Popping while the top has equal or higher precedence makes equal operators
                    // apply left to right: "8-3-2" gives (8-3)-2 = 3.
                    while (operators.Count > 0 && operators.Peek() != "(" && sPrecedences[operators.Peek()] >= sPrecedences[op])
                    {
                        Apply(operators.Pop(), operands);
                    }
                    operators.Push(op);
                }
                else
                {
                    throw new ArgumentException("Encountered invalid character " + c + " in " + expressionStr);
                }
            }
            while (operators.Count > 0)
            {
                Apply(operators.Pop(), operands);
            }
            // An empty text leaves no operand, so rootNode stays null and Value returns false.
            rootNode = operands.Count > 0 ? operands.Pop() : null;
            // Lambda<Func<bool>> requires a bool root; a text whose root is arithmetic, such as
            // "1+2", throws ArgumentException here.
            compiled = rootNode == null ? null : Expression.Lambda<Func<bool>>(rootNode).Compile();
            parsed = true;
        }

        private static bool IsOperatorChar(char c)
        {
            return "+-*/=!<>&|".IndexOf(c) >= 0;
        }

        private static void Apply(string op, Stack<Expression> operands)
        {
            // Right is popped first because it was pushed last.
            Expression right = operands.Pop();
            Expression left = operands.Pop();
            // An int operand beside a float one is converted to float before the operator node is
            // built; other mismatches reach the Expression factory as they are.
            if (left.Type != right.Type && (left.Type == typeof(float) || right.Type == typeof(float)))
            {
                left = Expression.Convert(left, typeof(float));
                right = Expression.Convert(right, typeof(float));
            }
            switch (op)
            {
                case "*": operands.Push(Expression.Multiply(left, right)); break;
                case "/": operands.Push(Expression.Divide(left, right)); break;
                case "+": operands.Push(Expression.Add(left, right)); break;
                case "-": operands.Push(Expression.Subtract(left, right)); break;
                case "==": operands.Push(Expression.Equal(left, right)); break;
                case "!=": operands.Push(Expression.NotEqual(left, right)); break;
                case ">": operands.Push(Expression.GreaterThan(left, right)); break;
                case ">=": operands.Push(Expression.GreaterThanOrEqual(left, right)); break;
                case "<": operands.Push(Expression.LessThan(left, right)); break;
                case "<=": operands.Push(Expression.LessThanOrEqual(left, right)); break;
                case "&&": operands.Push(Expression.AndAlso(left, right)); break;
                // Anything not matched above can only be "||", since Parse rejects operators
                // missing from sPrecedences.
                default: operands.Push(Expression.OrElse(left, right)); break;
            }
        }

        public virtual bool Value()
        {
            if (!parsed)
            {
                Parse();
            }
            // Parses on the first call and reuses the compiled delegate afterwards; an expression
            // with no root is false.
            return compiled != null && compiled();
        }
    }
}
