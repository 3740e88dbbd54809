namespace Eco.ObjectRepresentation
{
    using System;
    using Eco.UmlRt;

    /// <summary>
    /// A variable list that variables can be added to and removed from.
    /// </summary>
    public interface IModifiableVariableList : IExternalVariableList
    {
        /// <summary>Adds a variable that refers to an existing element.</summary>
        void Add(string name, IElement element);
        /// <summary>Adds a new variable of the given type, with no value.</summary>
        void Add(string name, IClassifier classifier);
        void Add(string name, Type type);
        void Add(IExternalVariable variable);
        /// <summary>Adds a variable with a constant value.</summary>
        void AddConstant(string name, object value);
        void Remove(string name);
    }
}
