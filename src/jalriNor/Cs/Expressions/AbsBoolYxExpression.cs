namespace jalriNor.Cs.Expressions
{
    /// <summary>
    /// A condition read into the Yx expression tree; its value is the root's bool result.
    /// </summary>
    public abstract class AbsBoolYxExpression : AbsYxValueExpression<bool>
    {
        public AbsBoolYxExpression(string expressionStr) : base(expressionStr)
        {
        }
    }
}
