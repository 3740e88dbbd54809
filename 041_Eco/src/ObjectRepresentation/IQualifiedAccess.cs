namespace Eco.ObjectRepresentation
{
    using Eco.Subscription;

    /// <summary>
    /// A qualified member: one object is picked by the values of the qualifiers.
    /// </summary>
    public interface IQualifiedAccess
    {
        IObject GetByQualifierAndSubscribe(IElement[] qualifierValues, SubscriberPair subscribers);
    }
}
