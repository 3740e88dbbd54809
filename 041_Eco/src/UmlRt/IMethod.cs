using System.Reflection;

namespace Eco.UmlRt
{
    /// <summary>
    /// A method of a class: its signature, its OCL body and precondition, and the triggers that call it.
    /// </summary>
    public interface IMethod : IFeature
    {
        IParameterCollection Parameters { get; }
        /// <summary>Null for methods without a return value.</summary>
        IClassifier ReturnType { get; }
        /// <summary>The method of the generated code, or null.</summary>
        MethodInfo MethodInfo { get; }
        ITriggerCollection Triggers { get; }
        /// <summary>The tagged value Eco.IsTrigger, or a transition's trigger calls the method (Triggers not empty).</summary>
        bool IsTrigger { get; }
        bool IsQuery { get; }
        bool IsEcoCallable { get; }
        ScopeKind OwnerScope { get; }
        /// <summary>The OCL body, or null when the method has none.</summary>
        IActivity Implementation { get; }
        IExpression Precondition { get; }
        /// <summary>The other methods of the name that the class's AllMethods does not list (none: it lists every overload).</summary>
        IMethod[] Overloads { get; }
    }
}
