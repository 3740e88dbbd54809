namespace Eco.Modlr.ModelEditor.Logic
{
    /// <summary>
    /// A problem found in one of an action's expressions; FilterTag names the expression
    /// (EnableExpression, ExecuteExpression, ...).
    /// </summary>
    public class ActionDefError
    {
        internal string error;
        internal object offender;
        public string FilterTag { get; internal set; }
    }
}
