using System;
using System.Collections.Generic;
using System.Linq;

namespace PMSLIB
{
    /// <summary>
    /// Evaluates set expressions such as "(A&&B||C!=D)": each operand name is a key of the values
    /// dictionary holding an int[] of ids; && is intersection, || union, != difference (left minus right).
    /// A != with no left operand ("A&&!=B", "!=A") negates the set after it: the ids of all the
    /// operands less its own, so "A&&!=B" is A less B.
    /// </summary>
    public class ExpressionEvaluator
    {
        public class AtomicExpression
        {
            public string Value { get; set; }
            public bool IsOperator { get; set; }

            public override string ToString()
            {
                return Value;
            }
        }

        /// <summary>
        /// Converts the infix expression to postfix (shunting-yard).
        /// </summary>
        public List<AtomicExpression> Postfix(string expression)
        {
            List<AtomicExpression> output = new List<AtomicExpression>();
            Stack<string> ops = new Stack<string>();
            int i = 0;
            bool operandNext = true;
            while (i < expression.Length)
            {
                char c = expression[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (c == '(')
                {
                    ops.Push("(");
                    i++;
                }
                else if (c == ')')
                {
                    while (ops.Count > 0 && ops.Peek() != "(")
                        output.Add(new AtomicExpression { Value = ops.Pop(), IsOperator = true });
                    if (ops.Count == 0)
                        throw new ArgumentException("Unbalanced ')' in expression: " + expression);
                    ops.Pop();
                    i++;
                    operandNext = false;
                }
                else if (operandNext && string.CompareOrdinal(expression, i, "!=", 0, 2) == 0)
                {
                    // Unary NOT binds to the operand or group that follows it.
                    ops.Push("!");
                    i += 2;
                }
                else if (i + 1 < expression.Length && IsOperator(expression.Substring(i, 2)))
                {
                    // All operators have equal precedence and are applied left to right; the callers
                    // build plain AND/OR/NOT chains and rely on parentheses for grouping.
                    while (ops.Count > 0 && ops.Peek() != "(")
                        output.Add(new AtomicExpression { Value = ops.Pop(), IsOperator = true });
                    ops.Push(expression.Substring(i, 2));
                    i += 2;
                    operandNext = true;
                }
                else if (char.IsLetterOrDigit(c) || c == '_')
                {
                    int start = i;
                    while (i < expression.Length && (char.IsLetterOrDigit(expression[i]) || expression[i] == '_'))
                        i++;
                    output.Add(new AtomicExpression { Value = expression.Substring(start, i - start), IsOperator = false });
                    operandNext = false;
                }
                else
                {
                    throw new ArgumentException("Unexpected character '" + c + "' in expression: " + expression);
                }
            }
            while (ops.Count > 0)
            {
                string op = ops.Pop();
                if (op == "(")
                    throw new ArgumentException("Unbalanced '(' in expression: " + expression);
                output.Add(new AtomicExpression { Value = op, IsOperator = true });
            }
            return output;
        }

        /// <summary>
        /// Evaluates a postfix list over the id sets in values; returns an int[] of distinct ids.
        /// </summary>
        public object Evaluate(List<AtomicExpression> postfix, Dictionary<string, object> values)
        {
            Stack<IEnumerable<int>> stack = new Stack<IEnumerable<int>>();
            foreach (AtomicExpression item in postfix)
            {
                if (!item.IsOperator)
                {
                    stack.Push((IEnumerable<int>)values[item.Value]);
                    continue;
                }
                if (item.Value == "!" && stack.Count > 0)
                {
                    stack.Push(values.Values.SelectMany(v => (IEnumerable<int>)v).Except(stack.Pop()).ToArray());
                    continue;
                }
                if (stack.Count < 2)
                    throw new ArgumentException("Missing operand for " + item.Value);
                IEnumerable<int> right = stack.Pop();
                IEnumerable<int> left = stack.Pop();
                if (item.Value == "&&")
                    stack.Push(left.Intersect(right).ToArray());
                else if (item.Value == "||")
                    stack.Push(left.Union(right).ToArray());
                else
                    stack.Push(left.Except(right).ToArray());
            }
            if (stack.Count == 0)
                return new int[0];
            if (stack.Count > 1)
                throw new ArgumentException("Missing operator in expression");
            return stack.Pop().Distinct().ToArray();
        }

        private static bool IsOperator(string s)
        {
            return s == "&&" || s == "||" || s == "!=";
        }
    }
}
