namespace EC3JointDesign
{
    /// <summary>A token of an arithmetic expression (MathEvaluator): a number, an operator, a bracket or a function.</summary>
    public class Symbol
    {
        public enum Kind { Number, Operator, LeftBracket, RightBracket, Function, Comma }

        public Kind Type;
        public string Text;
        public double Value;

        public override string ToString() { return Type == Kind.Number ? Value.ToString(System.Globalization.CultureInfo.InvariantCulture) : Text; }
    }
}
