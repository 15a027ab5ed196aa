/*
 * Turns a formula string into a tree of nested delegates by recursive descent, then evaluates that
 * tree against an array of named arguments. Parsed.Get builds each distinct text once and keeps it
 * in a static cache guarded by a lock, so Evaluate, EvaluateToInt and GotArgument on any
 * Expression with the same text reuse one parse. The parse levels call down from sum to product,
 * unary, power and primary, each returning a closure that calls its children's closures. The only
 * state they share is the cursor pos, and Peek skips whitespace before every look. A
 * FormatException while parsing becomes a logged error and a tree that yields 0.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Формула с именованными аргументами, например "50 + 25*(R*3+L^1.3)".
/// Numbers (invariant culture), case-sensitive argument names (L, PF, ...), + - * / ^ (power,
/// right-associative, above unary minus: -2^2 = -4), parentheses and the functions min, max,
/// floor, ceil, round, abs, sqrt, pow, log, clamp. An empty formula evaluates to 0.
/// The parsed tree is cached per formula text and shared between instances.
/// </summary>
[Serializable]
public class Expression
{
    /// <summary>
    /// Значение аргумента формулы. Int and float values convert implicitly to double.
    /// </summary>
    public struct Arg
    {
        public readonly string Name;
        public readonly double Value;

        public Arg(string _name, double _value)
        {
            Name = _name;
            Value = _value;
        }
    }

    /// <summary>
    /// Only the text is serialized; each call looks the parsed tree up again by this text, so
    /// setting Formula needs no reset.
    /// </summary>
    [SerializeField] private string formula;

    public Expression(string _formula)
    {
        formula = _formula;
    }

    public string Formula
    {
        get { return formula; }
        set { formula = value; }
    }

    /// <summary>
    /// An argument that the formula uses but the call does not supply is logged as an error
    /// and counts as 0.
    /// </summary>
    public double Evaluate(params Arg[] _args)
    {
        // A null argument array becomes an empty one so Lookup can loop over it; every name then
        // falls back to 0 with a logged error.
        return Parsed.Get(formula).Root(_args ?? new Arg[0]);
    }

    /// <summary>
    /// Evaluate rounded to the nearest integer, half to even, the same as
    /// Mathf.RoundToInt(Evaluate(...)) which the game uses elsewhere. Formulas that need to
    /// round down say so with floor(...). NaN gives 0; values beyond int are clamped.
    /// </summary>
    public int EvaluateToInt(params Arg[] _args)
    {
        // With no mode given, Math.Round sends halves to the even neighbour: 2.5 gives 2 and 3.5
        // gives 4. NaN passes through and is caught next.
        double value = Math.Round(Evaluate(_args));
        if (double.IsNaN(value))
            return 0;
        // The range checks run on the double before the cast, so 1e12 or infinity becomes
        // int.MaxValue instead of an unspecified cast result.
        if (value >= int.MaxValue)
            return int.MaxValue;
        if (value <= int.MinValue)
            return int.MinValue;
        return (int) value;
    }

    /// <summary>
    /// True when the formula mentions _name as an argument (function names do not count).
    /// </summary>
    public bool GotArgument(string _name)
    {
        // Reading the names also parses and caches the formula; a formula that fails to parse
        // reports no arguments because Build clears the set.
        return _name != null && Parsed.Get(formula).Arguments.Contains(_name);
    }

    /// <summary>
    /// Разобранная формула: дерево в виде делегата и множество имён аргументов.
    /// </summary>
    private class Parsed
    {
        /// <summary>
        /// Static and shared by every Expression; the shown code never removes entries, so each
        /// distinct text stays parsed.
        /// </summary>
        private static readonly Dictionary<string, Parsed> cache = new Dictionary<string, Parsed>();

        /// <summary>
        /// Filled by ParsePrimary as names are read; the comparison is ordinal, so L and l are
        /// different arguments.
        /// </summary>
        public readonly HashSet<string> Arguments = new HashSet<string>(StringComparer.Ordinal);
        /// <summary>
        /// Set once by Build; takes the call's arguments and returns the value.
        /// </summary>
        public Func<Arg[], double> Root;

        private readonly string text;
        /// <summary>
        /// Parse cursor into text, moved by Peek, Accept and the scanning loops; used only while
        /// Build runs.
        /// </summary>
        private int pos;

        private Parsed(string _text)
        {
            text = _text;
        }

        public static Parsed Get(string _formula)
        {
            // A null formula shares the entry for the empty text, which Build turns into a
            // constant 0.
            string key = _formula ?? string.Empty;
            // The lock covers both lookup and build, so two threads asking for the same new text
            // build it once.
            lock (cache)
            {
                Parsed parsed;
                if (!cache.TryGetValue(key, out parsed))
                {
                    parsed = new Parsed(key);
                    parsed.Build();
                    cache[key] = parsed;
                }
                return parsed;
            }
        }

        private void Build()
        {
            // Whitespace-only text counts as empty and yields 0 without logging an error.
            if (text.Trim().Length == 0)
            {
                Root = _ => 0d;
                return;
            }
            try
            {
                Root = ParseSum();
                // Anything left after a full sum is trailing input: for "2 3" the sum is 2, then
                // Peek sees '3' and the whole formula fails.
                if (Peek() != '\0')
                    throw Error("unexpected '" + Peek() + "'");
            }
            catch (FormatException e)
            {
                Debug.LogError("Expression \"" + text + "\": " + e.Message);
                // Names gathered before the failure are dropped, so GotArgument stays false for a
                // broken formula.
                Arguments.Clear();
                Root = _ => 0d;
            }
        }

        /// <summary>
        /// Because every look skips whitespace first, the scanning loops in ParsePrimary start
        /// right on the token; '\0' stands for end of text.
        /// </summary>
        private char Peek()
        {
            while (pos < text.Length && char.IsWhiteSpace(text[pos]))
                pos++;
            return pos < text.Length ? text[pos] : '\0';
        }

        private bool Accept(char _c)
        {
            if (Peek() != _c)
                return false;
            pos++;
            return true;
        }

        private FormatException Error(string _message)
        {
            return new FormatException(_message + " at position " + pos);
        }

        // sum := product (('+' | '-') product)*
        private Func<Arg[], double> ParseSum()
        {
            // Folding to the left makes + and - left-associative: 10-3-2 becomes (10-3)-2 = 5.
            Func<Arg[], double> left = ParseProduct();
            while (Peek() == '+' || Peek() == '-')
            {
                // Peek has already skipped the spaces, so pos points at the operator itself.
                char op = text[pos++];
                left = Binary(op, left, ParseProduct());
            }
            return left;
        }

        // product := unary (('*' | '/') unary)*
        private Func<Arg[], double> ParseProduct()
        {
            // Also a left fold: 8/4/2 = (8/4)/2 = 1. Division by zero follows double rules and
            // gives infinity or NaN instead of throwing.
            Func<Arg[], double> left = ParseUnary();
            while (Peek() == '*' || Peek() == '/')
            {
                char op = text[pos++];
                left = Binary(op, left, ParseUnary());
            }
            return left;
        }

        private static Func<Arg[], double> Binary(char _op, Func<Arg[], double> _a, Func<Arg[], double> _b)
        {
            switch (_op)
            {
                case '+': return _x => _a(_x) + _b(_x);
                case '-': return _x => _a(_x) - _b(_x);
                case '*': return _x => _a(_x) * _b(_x);
                case '/': return _x => _a(_x) / _b(_x);
                // Only '^' reaches this branch, as ParsePower is the one caller that passes it.
                default: return _x => Math.Pow(_a(_x), _b(_x));
            }
        }

        // unary := ('-' | '+') unary | power
        private Func<Arg[], double> ParseUnary()
        {
            // The minus wraps the whole power: for -2^2 this sees '-', parses 2^2 = 4 and negates
            // it to -4.
            if (Accept('-'))
            {
                Func<Arg[], double> operand = ParseUnary();
                return _x => -operand(_x);
            }
            if (Accept('+'))
                return ParseUnary();
            return ParsePower();
        }

        // power := primary ('^' unary)?   (right-associative: 2^3^2 = 2^9)
        private Func<Arg[], double> ParsePower()
        {
            Func<Arg[], double> left = ParsePrimary();
            if (!Accept('^'))
                return left;
            // The exponent is parsed as unary, which reenters power, so 2^3^2 becomes 2^(3^2) and
            // 2^-1 is allowed, giving 0.5.
            return Binary('^', left, ParseUnary());
        }

        // primary := number | name | name '(' sum (',' sum)* ')' | '(' sum ')'
        private Func<Arg[], double> ParsePrimary()
        {
            // c is read before Accept so the branches below can test the first character without
            // consuming it.
            char c = Peek();
            if (Accept('('))
            {
                Func<Arg[], double> inner = ParseSum();
                if (!Accept(')'))
                    throw Error("')' expected");
                return inner;
            }
            int start = pos;
            // Digits and dots are gathered greedily, so "1.2.3" is one token that TryParse
            // rejects. The style allows no sign or exponent, so in 1e3 the number stops at 'e' and
            // Build then fails on the unexpected 'e'.
            if (char.IsDigit(c) || c == '.')
            {
                while (pos < text.Length && (char.IsDigit(text[pos]) || text[pos] == '.'))
                    pos++;
                double number;
                if (!double.TryParse(text.Substring(start, pos - start), NumberStyles.AllowDecimalPoint,
                        CultureInfo.InvariantCulture, out number))
                    throw Error("bad number '" + text.Substring(start, pos - start) + "'");
                // The number is parsed once and captured, so evaluation does no parsing.
                return _ => number;
            }
            if (char.IsLetter(c) || c == '_')
            {
                while (pos < text.Length && (char.IsLetterOrDigit(text[pos]) || text[pos] == '_'))
                    pos++;
                string name = text.Substring(start, pos - start);
                // A name followed by '(' is a call and is not recorded as an argument, which is
                // what GotArgument relies on.
                if (Accept('('))
                    return ParseCall(name);
                Arguments.Add(name);
                // The name is resolved at each evaluation, not at parse time, so one tree serves
                // any argument array.
                return _x => Lookup(_x, name);
            }
            throw Error(c == '\0' ? "unexpected end" : "unexpected '" + c + "'");
        }

        private Func<Arg[], double> ParseCall(string _name)
        {
            List<Func<Arg[], double>> list = new List<Func<Arg[], double>>();
            // An empty call such as min() parses to zero arguments and is rejected by the count
            // checks below.
            if (!Accept(')'))
            {
                do
                {
                    list.Add(ParseSum());
                }
                while (Accept(','));
                if (!Accept(')'))
                    throw Error("')' expected");
            }
            Func<Arg[], double>[] p = list.ToArray();
            int n = p.Length;
            switch (_name)
            {
                case "floor": if (n == 1) return _x => Math.Floor(p[0](_x)); break;
                case "ceil": if (n == 1) return _x => Math.Ceiling(p[0](_x)); break;
                // Rounds halves to even as well: round(2.5) is 2.
                case "round": if (n == 1) return _x => Math.Round(p[0](_x)); break;
                case "abs": if (n == 1) return _x => Math.Abs(p[0](_x)); break;
                case "sqrt": if (n == 1) return _x => Math.Sqrt(p[0](_x)); break;
                case "pow": if (n == 2) return _x => Math.Pow(p[0](_x), p[1](_x)); break;
                case "log":
                    // With one argument this is the natural log; with two it is the log of the
                    // first in the base of the second.
                    if (n == 1) return _x => Math.Log(p[0](_x));
                    if (n == 2) return _x => Math.Log(p[0](_x), p[1](_x));
                    break;
                case "clamp":
                    // The lower bound is applied first, so when low exceeds high the result is
                    // high: clamp(5, 10, 3) gives 3.
                    if (n == 3) return _x => Math.Min(Math.Max(p[0](_x), p[1](_x)), p[2](_x));
                    break;
                case "min":
                case "max":
                    // min and max take one or more arguments and fold over them from the left.
                    if (n == 0) break;
                    bool isMin = _name == "min";
                    return _x =>
                    {
                        double result = p[0](_x);
                        for (int i = 1; i < p.Length; i++)
                            result = isMin ? Math.Min(result, p[i](_x)) : Math.Max(result, p[i](_x));
                        return result;
                    };
                default:
                    // Unknown names fail the whole formula at parse time, not at evaluation.
                    throw Error("unknown function '" + _name + "'");
            }
            // Reached when a known function's count check fails and breaks out of the switch.
            throw Error("wrong number of arguments for '" + _name + "'");
        }

        private double Lookup(Arg[] _args, string _name)
        {
            // The first match wins, so a duplicate name in the call uses its earlier value; string
            // == compares ordinally.
            for (int i = 0; i < _args.Length; i++)
            {
                if (_args[i].Name == _name)
                    return _args[i].Value;
            }
            // Logged on every evaluation that misses the name, not only once.
            Debug.LogError("Expression \"" + text + "\": argument '" + _name + "' is not supplied, 0 is used");
            return 0d;
        }
    }

    // added for money
    /// <summary>
    /// A formula is given.
    /// </summary>
    public bool IsDefined()
    {
        // A formula of only spaces counts as defined here, though it evaluates to 0.
        return !string.IsNullOrEmpty(formula);
    }
}
