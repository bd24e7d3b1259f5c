/*
 * Evaluates an arithmetic expression in three calls that must run in order on the same instance:
 * Parse, then Infix2Postfix, then EvaluatePostfix. The two symbol lists carry data between the
 * stages, and Error is shared by all three. Only Parse resets Error, and each later stage does
 * nothing once Error is set. Result is meaningful only while Error is false. Function names other
 * than the seven built-in ones are passed to the EvaluateFunction delegate.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace EC3JointDesign
{
    /// <summary>
    /// Evaluates the arithmetic of a joint description line (numbers, + - * / ^, brackets, unary minus and the
    /// functions sqrt, abs, sin, cos, tan, min, max): Parse splits it into symbols, Infix2Postfix orders them
    /// (shunting yard), EvaluatePostfix computes Result. Error is set when the text is not an expression.
    /// </summary>
    public class MathEvaluator
    {
        private readonly List<Symbol> m_infix = new List<Symbol>();
        private readonly List<Symbol> m_postfix = new List<Symbol>();

        public bool Error { get; private set; }
        public double Result { get; private set; }
        /// <summary>
        /// Called with the name and one popped argument for any function that is not built in; the
        /// Value of the Symbol it returns is pushed. If it is null, evaluating such a name sets
        /// Error.
        /// </summary>
        public EvaluateFunctionDelegate EvaluateFunction { get; set; }

        public void Parse(string text)
        {
            m_infix.Clear();
            // This is the only place Error is cleared, so a new Parse starts a fresh evaluation.
            Error = string.IsNullOrWhiteSpace(text);
            if (Error) return;
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                // A number takes digits, dots, an e or E followed by a digit or sign, and a sign
                // that follows e or E, so "1.5e-3*2" reads 1.5e-3 as one number. "1.2.3" is
                // collected whole, fails TryParse, and sets Error.
                if (char.IsDigit(c) || c == '.')
                {
                    int j = i;
                    while (j < text.Length && (char.IsDigit(text[j]) || text[j] == '.' ||
                           ((text[j] == 'e' || text[j] == 'E') && j + 1 < text.Length && (char.IsDigit(text[j + 1]) || text[j + 1] == '-' || text[j + 1] == '+')) ||
                           ((text[j] == '-' || text[j] == '+') && (text[j - 1] == 'e' || text[j - 1] == 'E')))) j++;
                    double v;
                    // InvariantCulture makes '.' the decimal mark on every locale, which leaves
                    // ',' free to separate arguments.
                    if (!double.TryParse(text.Substring(i, j - i), NumberStyles.Float, CultureInfo.InvariantCulture, out v)) { Error = true; return; }
                    m_infix.Add(new Symbol { Type = Symbol.Kind.Number, Value = v, Text = text.Substring(i, j - i) });
                    i = j;
                }
                else if (char.IsLetter(c))
                {
                    int j = i;
                    while (j < text.Length && char.IsLetter(text[j])) j++;
                    // A run of letters becomes a lowercased function name, so "SQRT" matches
                    // "sqrt". Unknown names are accepted here and are only checked in
                    // EvaluatePostfix.
                    m_infix.Add(new Symbol { Type = Symbol.Kind.Function, Text = text.Substring(i, j - i).ToLowerInvariant() });
                    i = j;
                }
                else if ("+-*/^".IndexOf(c) >= 0)
                {
                    // A '-' at the start, or after an operator, '(' or ',', is a negation and is
                    // stored as "~". For example, "2*-3" becomes 2 * ~ 3.
                    bool unary = c == '-' && (m_infix.Count == 0 || m_infix[m_infix.Count - 1].Type == Symbol.Kind.Operator ||
                                              m_infix[m_infix.Count - 1].Type == Symbol.Kind.LeftBracket || m_infix[m_infix.Count - 1].Type == Symbol.Kind.Comma);
                    m_infix.Add(new Symbol { Type = Symbol.Kind.Operator, Text = unary ? "~" : c.ToString() });
                    i++;
                }
                else if (c == '(') { m_infix.Add(new Symbol { Type = Symbol.Kind.LeftBracket, Text = "(" }); i++; }
                else if (c == ')') { m_infix.Add(new Symbol { Type = Symbol.Kind.RightBracket, Text = ")" }); i++; }
                else if (c == ',') { m_infix.Add(new Symbol { Type = Symbol.Kind.Comma, Text = "," }); i++; }
                else { Error = true; return; }
            }
        }

        /// <summary>
        /// Negation binds tightest, so "-2^2" becomes the postfix 2 ~ 2 ^ and gives 4.
        /// </summary>
        private static int Precedence(string op) { return op == "~" ? 4 : op == "^" ? 3 : (op == "*" || op == "/") ? 2 : 1; }
        /// <summary>
        /// Right associativity makes "2^3^2" equal 2^9 = 512.
        /// </summary>
        private static bool RightAssoc(string op) { return op == "^" || op == "~"; }

        public void Infix2Postfix()
        {
            m_postfix.Clear();
            if (Error) return;
            var stack = new Stack<Symbol>();
            foreach (var s in m_infix)
            {
                switch (s.Type)
                {
                    case Symbol.Kind.Number: m_postfix.Add(s); break;
                    case Symbol.Kind.Function: stack.Push(s); break;
                    // A comma flushes the operators back to the open bracket, so each argument is
                    // complete before the next one starts.
                    case Symbol.Kind.Comma:
                        while (stack.Count > 0 && stack.Peek().Type != Symbol.Kind.LeftBracket) m_postfix.Add(stack.Pop());
                        break;
                    case Symbol.Kind.Operator:
                        // The top operator is popped if it binds tighter, or equally tight and the
                        // incoming operator is left-associative, so "8-3-2" becomes 8 3 - 2 - and
                        // gives 3.
                        while (stack.Count > 0 && stack.Peek().Type == Symbol.Kind.Operator &&
                               (Precedence(stack.Peek().Text) > Precedence(s.Text) || (Precedence(stack.Peek().Text) == Precedence(s.Text) && !RightAssoc(s.Text))))
                            m_postfix.Add(stack.Pop());
                        stack.Push(s);
                        break;
                    case Symbol.Kind.LeftBracket: stack.Push(s); break;
                    case Symbol.Kind.RightBracket:
                        while (stack.Count > 0 && stack.Peek().Type != Symbol.Kind.LeftBracket) m_postfix.Add(stack.Pop());
                        // A ')' with no matching '(' sets Error.
                        if (stack.Count == 0) { Error = true; return; }
                        stack.Pop();
                        // A function is emitted after its arguments, so "max(2,5)" becomes 2 5
                        // max.
                        if (stack.Count > 0 && stack.Peek().Type == Symbol.Kind.Function) m_postfix.Add(stack.Pop());
                        break;
                }
            }
            while (stack.Count > 0)
            {
                var s = stack.Pop();
                // A '(' left on the stack is an unclosed bracket.
                if (s.Type == Symbol.Kind.LeftBracket) { Error = true; return; }
                m_postfix.Add(s);
            }
        }

        public void EvaluatePostfix()
        {
            if (Error) return;
            var stack = new Stack<double>();
            try
            {
                foreach (var s in m_postfix)
                {
                    if (s.Type == Symbol.Kind.Number) { stack.Push(s.Value); continue; }
                    if (s.Type == Symbol.Kind.Operator)
                    {
                        if (s.Text == "~") { stack.Push(-stack.Pop()); continue; }
                        // b is popped first and is the right operand, so "7-2" gives a - b = 5.
                        double b = stack.Pop(), a = stack.Pop();
                        switch (s.Text)
                        {
                            case "+": stack.Push(a + b); break;
                            case "-": stack.Push(a - b); break;
                            case "*": stack.Push(a * b); break;
                            case "/": stack.Push(a / b); break;
                            // Only "^" reaches this branch.
                            default: stack.Push(Math.Pow(a, b)); break;
                        }
                        continue;
                    }
                    // Brackets and commas never reach the postfix list, so every other symbol here
                    // is a function.
                    switch (s.Text)
                    {
                        case "sqrt": stack.Push(Math.Sqrt(stack.Pop())); break;
                        case "abs": stack.Push(Math.Abs(stack.Pop())); break;
                        case "sin": stack.Push(Math.Sin(stack.Pop())); break;
                        case "cos": stack.Push(Math.Cos(stack.Pop())); break;
                        case "tan": stack.Push(Math.Tan(stack.Pop())); break;
                        // min and max take exactly two values; "max(1,2,3)" leaves two values on
                        // the stack and fails the count check below.
                        case "min": { double b = stack.Pop(), a = stack.Pop(); stack.Push(Math.Min(a, b)); break; }
                        case "max": { double b = stack.Pop(), a = stack.Pop(); stack.Push(Math.Max(a, b)); break; }
                        default:
                            if (EvaluateFunction == null) { Error = true; return; }
                            Symbol r = EvaluateFunction(s.Text, stack.Pop());
                            stack.Push(r.Value);
                            break;
                    }
                }
                // Exactly one value must remain; "2 3" leaves two and sets Error.
                if (stack.Count != 1) { Error = true; return; }
                Result = stack.Pop();
                // "1/0" or "sqrt(-1)" still assigns Result but sets Error.
                if (double.IsNaN(Result) || double.IsInfinity(Result)) Error = true;
            }
            catch (InvalidOperationException)
            {
                // Pop on an empty stack throws this exception, for example with "2*", so missing
                // operands become Error instead of an exception.
                Error = true;
            }
        }
    }
}
