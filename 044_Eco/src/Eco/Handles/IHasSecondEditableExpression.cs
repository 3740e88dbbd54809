namespace Eco.Handles
{
    /// <summary>
    /// A component with a second expression besides the one of IHasEditableExpression (an
    /// EcoDataSource's PS expression); editors and validators reach it through HasEditableExpression.
    /// </summary>
    public interface IHasSecondEditableExpression
    {
        IHasEditableExpression HasEditableExpression { get; }
    }
}
