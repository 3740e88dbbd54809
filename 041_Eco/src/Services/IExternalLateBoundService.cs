using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Services
{
    /// <summary>
    /// As the opposite of the ExternalService interface the 
    /// object invoking the service could be aware of an external
    /// service having the ability of executing methods.
    /// </summary>
    public interface IExternalLateBoundService
    {
        /// <summary>
        /// Runs a method externally on the given object and returns the result as an element.
        /// </summary>
        IElement Execute(IClassifier classifier, IObject theobject,IMethod method, IModifiableVariableList variableList);
    }
}
