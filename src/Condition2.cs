/*
 * Reads a small expression language and works it out for rows of numeric levels. a stores the text
 * and drops any earlier parse; ek splits the text into tokens and a recursive-descent Reader turns
 * them into a tree of Node objects. eo, Matches and en parse on first use through Compiled, then
 * walk the tree with a lookup delegate that maps each name to a value from a level list or from a
 * data set column. ep, b and er only inspect an existing tree, so they need ek to have run. Truth
 * values are 1 and 0, and every equality or truth test allows a 1e-9 tolerance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// An expression over named levels, read from script text: numbers, names (attribute or column
/// names), + - * / ^, the functions abs, exp, log, ln, sqrt, min and max, comparisons
/// (= == != &lt;&gt; &lt; &gt; &lt;= &gt;=), and/or/not (also written &amp; &amp;&amp; | || !) and
/// value lists ("name = [1, 2, 3]" is true when the name has one of the listed values).
/// a sets the text, ek reads it (and throws EvaluationException when it cannot), eo works out
/// the value for one row of levels. As a condition, a value other than 0 counts as true.
/// </summary>
public class Condition2
{
    /// <summary>Form codes returned by b, taken from the outermost part of the expression.</summary>
    public const int FormNone = 0;
    /// <summary>
    /// Only a bare literal has this form; "-3" is read as 0 - 3 and reports FormArithmetic.
    /// </summary>
    public const int FormNumber = 1;
    public const int FormName = 2;
    /// <summary>
    /// Also used for unary minus and for ^, since both are built as BinaryNode.
    /// </summary>
    public const int FormArithmetic = 3;
    public const int FormComparison = 4;
    public const int FormLogical = 5;
    public const int FormNot = 6;
    public const int FormValueList = 7;
    public const int FormFunction = 8;

    /// <summary>
    /// Shared by truth tests, equality, ordering and list matching, so 0.1 + 0.2 = 0.3 counts as
    /// true and 1e-10 counts as false.
    /// </summary>
    private const double Tolerance = 1e-9;

    private string text = "";
    /// <summary>
    /// Null until ek succeeds; a sets it back to null.
    /// </summary>
    private Node root;

    /// <summary>
    /// Sets the expression text. The text is read only by ek.
    /// </summary>
    public void a(string text)
    {
        // A null text is stored as empty, so a later ek throws "Empty expression." rather than
        // failing on null.
        this.text = text == null ? "" : text;
        // Dropping the tree makes the next evaluation parse the new text; until then ep adds
        // nothing, b gives FormNone and er gives null.
        this.root = null;
    }

    /// <summary>
    /// Reads the text set by a. Throws EvaluationException when it is empty or not a valid
    /// expression.
    /// </summary>
    public void ek()
    {
        List<Token> tokens = Tokenize(this.text);
        if (tokens.Count == 0)
        {
            throw new EvaluationException("Empty expression.");
        }
        Reader reader = new Reader(tokens, this.text);
        Node node = reader.ReadOr();
        // ReadOr stops at the first token it cannot use, so leftovers such as the second '<' in "a
        // < b < c" or the '(' in "foo(1)" are reported here.
        if (!reader.AtEnd)
        {
            throw new EvaluationException("Unexpected '" + reader.Current.Text + "' in expression '" + this.text + "'.");
        }
        // Set only after a full successful read, so a failed ek leaves root null and each later
        // evaluation parses again and throws again.
        this.root = node;
    }

    /// <summary>
    /// Adds every name the expression refers to (once each, in order of appearance) to names and
    /// returns names.
    /// </summary>
    public List<string> ep(List<string> names)
    {
        if (names == null)
        {
            names = new List<string>();
        }
        if (this.root != null)
        {
            // Names are added in tree order, left operand before right, and a name already in the
            // list, even one put there by the caller, is not added again.
            this.root.CollectNames(names);
        }
        return names;
    }

    /// <summary>
    /// The form of the outermost part of the expression (see the Form constants); FormNone before
    /// ek has run.
    /// </summary>
    public int b()
    {
        return this.root == null ? FormNone : this.root.Form;
    }

    /// <summary>
    /// The listed values when the expression is a value list, otherwise null.
    /// </summary>
    public List<double> er()
    {
        // Parentheses add no node, so "(x = [1, 2])" still gives a list, while "not x = [1]" has a
        // NotNode outside and gives null.
        ListNode list = this.root as ListNode;
        if (list == null)
        {
            return null;
        }
        // A new list is returned, so changing it leaves the parsed values unchanged.
        return new List<double>(list.Values);
    }

    /// <summary>
    /// The value of the expression for one row. values holds the levels, indexByName gives the
    /// position of each name in values. An unknown name or a division by zero throws an
    /// EvaluationException marked IsUndefined.
    /// </summary>
    public double eo(List<double> values, Dictionary<string, int> indexByName)
    {
        // Parse errors from ek surface here as well, not marked IsUndefined, because Compiled
        // parses lazily.
        return this.Compiled.Evaluate(delegate(string name)
        {
            int index;
            // A null dictionary, a missing name or an index outside values all count as an unknown
            // name.
            if (indexByName == null || !indexByName.TryGetValue(name, out index) || index < 0 || index >= values.Count)
            {
                throw new EvaluationException("Unknown name '" + name + "' in expression '" + this.text + "'.", true);
            }
            return values[index];
        });
    }

    /// <summary>
    /// True when the expression is not 0 for the row.
    /// </summary>
    public bool Matches(List<double> values, Dictionary<string, int> indexByName)
    {
        return IsTrue(this.eo(values, indexByName));
    }

    /// <summary>
    /// True when the expression is not 0 for row (0-based) of a data set; names are the data set's
    /// column names.
    /// </summary>
    public bool en(SampleSet data, int row)
    {
        // Same walk as eo, but each name is read as the data set column of that name at the given
        // row.
        double value = this.Compiled.Evaluate(delegate(string name)
        {
            double[] series = data == null ? null : data.GetSeries(name);
            // A missing column and a row outside the column both give the same unknown-name error.
            if (series == null || row < 0 || row >= series.Length)
            {
                throw new EvaluationException("Unknown name '" + name + "' in expression '" + this.text + "'.", true);
            }
            return series[row];
        });
        return IsTrue(value);
    }

    public override string ToString()
    {
        return this.text;
    }

    /// <summary>
    /// Parses on demand, so callers may evaluate without calling ek first.
    /// </summary>
    private Node Compiled
    {
        get
        {
            if (this.root == null)
            {
                this.ek();
            }
            return this.root;
        }
    }

    private static bool IsTrue(double value)
    {
        // NaN fails the comparison, so a NaN result counts as false.
        return Math.Abs(value) > Tolerance;
    }

    private static double FromBool(bool value)
    {
        return value ? 1d : 0d;
    }

    #region Tokens

    private enum TokenKind
    {
        Number,
        Name,
        Operator
    }

    private class Token
    {
        public TokenKind Kind;
        public string Text;
        public double Number;
    }

    /// <summary>
    /// Checked before the single characters so that "&lt;=" is one token, not '&lt;' followed by
    /// '='.
    /// </summary>
    private static readonly string[] TwoCharOperators = { "==", "!=", "<>", "<=", ">=", "&&", "||" };
    /// <summary>
    /// Any of these characters, and whitespace, ends a name; brackets and braces open and close
    /// value lists.
    /// </summary>
    private const string OneCharOperators = "+-*/^()=<>!&|,[]{}";

    /// <summary>
    /// A name is any run of characters that are not blanks or operator characters. The text that
    /// joins an alternative's name to an attribute's name in a full name is always part of the
    /// name, whatever characters it holds.
    /// </summary>
    private static List<Token> Tokenize(string text)
    {
        string joiner = StringTable.a(32743);
        List<Token> tokens = new List<Token>();
        int i = 0;
        while (i < text.Length)
        {
            char c = text[i];
            if (char.IsWhiteSpace(c))
            {
                i++;
                continue;
            }
            // A leading dot counts as a number only when a digit follows, so ".5" is a number and
            // a lone '.' starts a name.
            if (char.IsDigit(c) || (c == '.' && i + 1 < text.Length && char.IsDigit(text[i + 1])))
            {
                int start = i;
                while (i < text.Length && (char.IsDigit(text[i]) || text[i] == '.'))
                {
                    i++;
                }
                // Exponent part, e.g. 1e-3.
                if (i < text.Length && (text[i] == 'e' || text[i] == 'E'))
                {
                    int mark = i + 1;
                    // A sign is taken only when a digit follows it: in "2e+x" no exponent is read,
                    // "2e" becomes a name, then come '+' and x.
                    if (mark < text.Length && (text[mark] == '+' || text[mark] == '-'))
                    {
                        mark++;
                    }
                    if (mark < text.Length && char.IsDigit(text[mark]))
                    {
                        i = mark;
                        while (i < text.Length && char.IsDigit(text[i]))
                        {
                            i++;
                        }
                    }
                }
                // Digits followed directly by name characters form a name, e.g. "2nd".
                if (i < text.Length && IsNameChar(text, i, joiner))
                {
                    // The name restarts at the first digit, so "1.5kg" is one name token and no
                    // number.
                    i = ScanName(text, start, joiner);
                    tokens.Add(new Token { Kind = TokenKind.Name, Text = text.Substring(start, i - start) });
                    continue;
                }
                string numberText = text.Substring(start, i - start);
                double number;
                // Digits and dots are collected without checking the dot count, so text such as
                // "1.2.3" reaches this parse and fails.
                if (!double.TryParse(numberText, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                {
                    throw new EvaluationException("Invalid number '" + numberText + "' in expression '" + text + "'.");
                }
                tokens.Add(new Token { Kind = TokenKind.Number, Text = numberText, Number = number });
                continue;
            }
            // The bounds test keeps Substring from running past the end when only one character is
            // left.
            if (i + 1 < text.Length && Array.IndexOf(TwoCharOperators, text.Substring(i, 2)) >= 0)
            {
                tokens.Add(new Token { Kind = TokenKind.Operator, Text = text.Substring(i, 2) });
                i += 2;
                continue;
            }
            if (OneCharOperators.IndexOf(c) >= 0)
            {
                tokens.Add(new Token { Kind = TokenKind.Operator, Text = c.ToString() });
                i++;
                continue;
            }
            // Everything else, letters and underscores included, starts a name that ScanName
            // extends.
            int nameStart = i;
            i = ScanName(text, i, joiner);
            tokens.Add(new Token { Kind = TokenKind.Name, Text = text.Substring(nameStart, i - nameStart) });
        }
        return tokens;
    }

    private static int ScanName(string text, int i, string joiner)
    {
        while (i < text.Length)
        {
            // The joiner is skipped as a whole block, even where it holds blanks or operator
            // characters that would end a name; an empty joiner turns this check off.
            if (joiner.Length > 0 && string.CompareOrdinal(text, i, joiner, 0, joiner.Length) == 0)
            {
                i += joiner.Length;
                continue;
            }
            if (!IsNameChar(text, i, joiner))
            {
                break;
            }
            i++;
        }
        return i;
    }

    private static bool IsNameChar(string text, int i, string joiner)
    {
        if (joiner.Length > 0 && string.CompareOrdinal(text, i, joiner, 0, joiner.Length) == 0)
        {
            return true;
        }
        char c = text[i];
        return !char.IsWhiteSpace(c) && OneCharOperators.IndexOf(c) < 0;
    }

    #endregion

    #region Reader

    /// <summary>
    /// Each Read method handles one precedence level and calls the next tighter one: or, and, not,
    /// comparison, + -, * /, unary sign, ^, then numbers, names, calls and parentheses.
    /// </summary>
    private class Reader
    {
        private readonly List<Token> tokens;
        private readonly string text;
        /// <summary>
        /// Index of the next unread token; each Read method moves it forward past what it consumes.
        /// </summary>
        private int position;

        public Reader(List<Token> tokens, string text)
        {
            this.tokens = tokens;
            this.text = text;
        }

        public bool AtEnd
        {
            get { return position >= tokens.Count; }
        }

        public Token Current
        {
            // Throws past the end, so callers test AtEnd or IsOperator first.
            get { return tokens[position]; }
        }

        private bool IsOperator(params string[] texts)
        {
            if (AtEnd || Current.Kind != TokenKind.Operator)
            {
                return false;
            }
            return Array.IndexOf(texts, Current.Text) >= 0;
        }

        private bool IsWord(string word)
        {
            // An ordinal, case-sensitive test: "and" is a keyword, "AND" is read as a name.
            return !AtEnd && Current.Kind == TokenKind.Name && Current.Text == word;
        }

        private EvaluationException Error(string what)
        {
            string found = AtEnd ? "end of text" : "'" + Current.Text + "'";
            return new EvaluationException("Expected " + what + " but found " + found + " in expression '" + text + "'.");
        }

        private void Expect(string op)
        {
            if (!IsOperator(op))
            {
                throw Error("'" + op + "'");
            }
            position++;
        }

        public Node ReadOr()
        {
            Node left = ReadAnd();
            while (IsOperator("|", "||") || IsWord("or"))
            {
                // Loops to the left, so "a or b or c" becomes or(or(a, b), c).
                position++;
                left = new BinaryNode("or", left, ReadAnd(), FormLogical);
            }
            return left;
        }

        private Node ReadAnd()
        {
            Node left = ReadNot();
            while (IsOperator("&", "&&") || IsWord("and"))
            {
                position++;
                left = new BinaryNode("and", left, ReadNot(), FormLogical);
            }
            return left;
        }

        private Node ReadNot()
        {
            if (IsOperator("!") || IsWord("not"))
            {
                position++;
                // Recursion allows "not not x"; since not binds looser than comparisons, "not a =
                // 1" means not (a = 1).
                return new NotNode(ReadNot());
            }
            return ReadComparison();
        }

        private Node ReadComparison()
        {
            Node left = ReadAdditive();
            // At most one comparison per level; a second operator is left for ek to report.
            if (IsOperator("=", "==", "!=", "<>", "<", ">", "<=", ">="))
            {
                string op = Current.Text;
                position++;
                // A value list must follow the operator directly, and only equality and inequality
                // may open one.
                if (IsOperator("[", "{"))
                {
                    if (op != "=" && op != "==" && op != "!=" && op != "<>")
                    {
                        throw Error("'=' or '<>' before a value list");
                    }
                    return new ListNode(left, ReadList(), op == "!=" || op == "<>");
                }
                return new BinaryNode(op, left, ReadAdditive(), FormComparison);
            }
            return left;
        }

        private List<double> ReadList()
        {
            // The closing mark matches the opening one, so "[1, 2}" fails in Expect.
            string close = Current.Text == "[" ? "]" : "}";
            position++;
            List<double> values = new List<double>();
            while (true)
            {
                double sign = 1d;
                // Any run of signs is folded in: "- -3" gives 3.
                while (IsOperator("-", "+"))
                {
                    if (Current.Text == "-")
                    {
                        sign = -sign;
                    }
                    position++;
                }
                // Only literal numbers are allowed in a list; names or expressions throw, and so
                // do "[]" and a trailing comma.
                if (AtEnd || Current.Kind != TokenKind.Number)
                {
                    throw Error("a number");
                }
                values.Add(sign * Current.Number);
                position++;
                if (IsOperator(","))
                {
                    position++;
                    continue;
                }
                Expect(close);
                return values;
            }
        }

        private Node ReadAdditive()
        {
            Node left = ReadMultiplicative();
            while (IsOperator("+", "-"))
            {
                string op = Current.Text;
                position++;
                // Left to right, so "5 - 2 - 1" gives 2.
                left = new BinaryNode(op, left, ReadMultiplicative(), FormArithmetic);
            }
            return left;
        }

        private Node ReadMultiplicative()
        {
            Node left = ReadUnary();
            while (IsOperator("*", "/"))
            {
                string op = Current.Text;
                position++;
                left = new BinaryNode(op, left, ReadUnary(), FormArithmetic);
            }
            return left;
        }

        private Node ReadUnary()
        {
            if (IsOperator("-"))
            {
                position++;
                // Applied after ^, so "-2^2" is 0 - (2^2) = -4.
                return new BinaryNode("-", new NumberNode(0d), ReadUnary(), FormArithmetic);
            }
            if (IsOperator("+"))
            {
                position++;
                return ReadUnary();
            }
            return ReadPower();
        }

        private Node ReadPower()
        {
            Node left = ReadPrimary();
            if (IsOperator("^"))
            {
                position++;
                // The right side goes back through ReadUnary, so ^ groups to the right ("2^3^2" =
                // 2^9 = 512) and allows "2^-1" = 0.5.
                return new BinaryNode("^", left, ReadUnary(), FormArithmetic);
            }
            return left;
        }

        private Node ReadPrimary()
        {
            if (AtEnd)
            {
                throw Error("a value");
            }
            Token token = Current;
            if (token.Kind == TokenKind.Number)
            {
                position++;
                return new NumberNode(token.Number);
            }
            if (token.Kind == TokenKind.Name)
            {
                position++;
                // A call needs both a known function name and a '(' straight after; "abs" alone is
                // a name, "foo(" leaves '(' unread.
                if (IsOperator("(") && FunctionNode.IsFunction(token.Text))
                {
                    position++;
                    List<Node> arguments = new List<Node>();
                    if (!IsOperator(")"))
                    {
                        // Arguments are full expressions, so "max(a > 1, b)" is accepted.
                        arguments.Add(ReadOr());
                        while (IsOperator(","))
                        {
                            position++;
                            arguments.Add(ReadOr());
                        }
                    }
                    Expect(")");
                    return new FunctionNode(token.Text, arguments, text);
                }
                return new NameNode(token.Text);
            }
            if (IsOperator("("))
            {
                position++;
                Node inner = ReadOr();
                Expect(")");
                // No node is made for parentheses, so the form is the form of what they enclose.
                return inner;
            }
            throw Error("a value");
        }
    }

    #endregion

    #region Nodes

    private abstract class Node
    {
        public abstract int Form { get; }
        /// <summary>
        /// lookup supplies the value of a name and may throw for unknown names.
        /// </summary>
        public abstract double Evaluate(Func<string, double> lookup);
        public abstract void CollectNames(List<string> names);
    }

    private class NumberNode : Node
    {
        private readonly double value;

        public NumberNode(double value)
        {
            this.value = value;
        }

        public override int Form
        {
            get { return FormNumber; }
        }

        public override double Evaluate(Func<string, double> lookup)
        {
            return value;
        }

        public override void CollectNames(List<string> names)
        {
        }
    }

    private class NameNode : Node
    {
        private readonly string name;

        public NameNode(string name)
        {
            this.name = name;
        }

        public override int Form
        {
            get { return FormName; }
        }

        public override double Evaluate(Func<string, double> lookup)
        {
            return lookup(name);
        }

        public override void CollectNames(List<string> names)
        {
            if (!names.Contains(name))
            {
                names.Add(name);
            }
        }
    }

    private class NotNode : Node
    {
        private readonly Node operand;

        public NotNode(Node operand)
        {
            this.operand = operand;
        }

        public override int Form
        {
            get { return FormNot; }
        }

        public override double Evaluate(Func<string, double> lookup)
        {
            // Gives 1 when the operand is within tolerance of 0, otherwise 0.
            return FromBool(!IsTrue(operand.Evaluate(lookup)));
        }

        public override void CollectNames(List<string> names)
        {
            operand.CollectNames(names);
        }
    }

    private class ListNode : Node
    {
        private readonly Node operand;
        private readonly bool negated;
        public readonly List<double> Values;

        public ListNode(Node operand, List<double> values, bool negated)
        {
            this.operand = operand;
            this.Values = values;
            this.negated = negated;
        }

        public override int Form
        {
            get { return FormValueList; }
        }

        public override double Evaluate(Func<string, double> lookup)
        {
            double value = operand.Evaluate(lookup);
            bool found = false;
            foreach (double listed in Values)
            {
                // The first listed value within tolerance decides; duplicate listed values change
                // nothing.
                if (Math.Abs(listed - value) <= Tolerance)
                {
                    found = true;
                    break;
                }
            }
            // An inequality list inverts the match: "x <> [1, 2]" is 1 when x is neither 1 nor 2.
            return FromBool(found != negated);
        }

        public override void CollectNames(List<string> names)
        {
            operand.CollectNames(names);
        }
    }

    private class BinaryNode : Node
    {
        private readonly string op;
        private readonly Node left;
        private readonly Node right;
        private readonly int form;

        public BinaryNode(string op, Node left, Node right, int form)
        {
            this.op = op;
            this.left = left;
            this.right = right;
            this.form = form;
        }

        public override int Form
        {
            get { return form; }
        }

        public override double Evaluate(Func<string, double> lookup)
        {
            // and/or look at the right side only when the left side does not decide.
            if (op == "and")
            {
                // Because the right side may be skipped, an unknown name or division by zero there
                // raises nothing when the left side already decides.
                return FromBool(IsTrue(left.Evaluate(lookup)) && IsTrue(right.Evaluate(lookup)));
            }
            if (op == "or")
            {
                return FromBool(IsTrue(left.Evaluate(lookup)) || IsTrue(right.Evaluate(lookup)));
            }
            double x = left.Evaluate(lookup);
            double y = right.Evaluate(lookup);
            switch (op)
            {
                case "+": return x + y;
                case "-": return x - y;
                case "*": return x * y;
                case "/":
                    // Only an exact zero divisor throws; a tiny divisor such as 1e-300 yields a
                    // huge or infinite result.
                    if (y == 0d)
                    {
                        throw new EvaluationException("Division by zero.", true);
                    }
                    return x / y;
                // Math.Pow does not throw; a negative base with a fractional exponent gives NaN,
                // which counts as false.
                case "^": return Math.Pow(x, y);
                case "=":
                // Equality within tolerance: 1 = 1.0000000001 gives 1.
                case "==": return FromBool(Math.Abs(x - y) <= Tolerance);
                case "!=":
                case "<>": return FromBool(Math.Abs(x - y) > Tolerance);
                // Strict order needs a gap larger than the tolerance, so 1 < 1 + 1e-10 gives 0
                // while 1 <= 1 + 1e-10 gives 1.
                case "<": return FromBool(x < y - Tolerance);
                case ">": return FromBool(x > y + Tolerance);
                case "<=": return FromBool(x <= y + Tolerance);
                case ">=": return FromBool(x >= y - Tolerance);
            }
            throw new EvaluationException("Unknown operator '" + op + "'.");
        }

        public override void CollectNames(List<string> names)
        {
            left.CollectNames(names);
            right.CollectNames(names);
        }
    }

    private class FunctionNode : Node
    {
        private static readonly string[] Names = { "abs", "exp", "log", "ln", "sqrt", "min", "max" };
        private readonly string name;
        private readonly List<Node> arguments;

        public FunctionNode(string name, List<Node> arguments, string text)
        {
            this.name = name;
            this.arguments = arguments;
            bool twoOrMore = name == "min" || name == "max";
            // Counts are checked while parsing, so "abs(1, 2)" or "max(3)" fails in ek and not at
            // evaluation.
            if (twoOrMore ? arguments.Count < 2 : arguments.Count != 1)
            {
                throw new EvaluationException("Wrong number of arguments for '" + name + "' in expression '" + text + "'.");
            }
        }

        public static bool IsFunction(string name)
        {
            return Array.IndexOf(Names, name) >= 0;
        }

        public override int Form
        {
            get { return FormFunction; }
        }

        public override double Evaluate(Func<string, double> lookup)
        {
            // The first argument is evaluated first for every function, the one-argument ones
            // included.
            double x = arguments[0].Evaluate(lookup);
            switch (name)
            {
                case "abs": return Math.Abs(x);
                case "exp": return Math.Exp(x);
                case "log":
                case "ln":
                    // log and ln are the same natural logarithm; zero and negatives throw marked
                    // IsUndefined.
                    if (x <= 0d)
                    {
                        throw new EvaluationException("Logarithm of a value that is not positive.", true);
                    }
                    return Math.Log(x);
                case "sqrt":
                    if (x < 0d)
                    {
                        throw new EvaluationException("Square root of a negative value.", true);
                    }
                    return Math.Sqrt(x);
            }
            // min and max fold left to right over every argument; each argument is evaluated, none
            // is skipped.
            double result = x;
            for (int i = 1; i < arguments.Count; i++)
            {
                double next = arguments[i].Evaluate(lookup);
                result = name == "min" ? Math.Min(result, next) : Math.Max(result, next);
            }
            return result;
        }

        public override void CollectNames(List<string> names)
        {
            foreach (Node argument in arguments)
            {
                argument.CollectNames(names);
            }
        }
    }

    #endregion
}
