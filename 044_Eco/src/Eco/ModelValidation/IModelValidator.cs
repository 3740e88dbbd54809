using Eco.UmlRt;
using Eco.Collections;

namespace Eco.ModelValidation
{
    /// <summary>
    /// This interface defines the methods used to validate a model.
    /// </summary>
    public interface IModelValidator
    {
        /// <summary>
        /// Validates the model.
        /// </summary>
        void ValidateModel(IEcoTypeSystem model, ValidationArgs validationArgs);

        /// <summary>
        /// Validates the class.
        /// </summary>
        void ValidateClass(IClass class_, ValidationArgs validationArgs);

        /// <summary>
        /// Validates the association.
        /// </summary>
        void ValidateAssociation(IAssociation association, ValidationArgs validationArgs);

        /// <summary>
        /// Validates the association end.
        /// </summary>
        void ValidateAssociationEnd(IAssociationEnd associationEnd, ValidationArgs validationArgs);

        /// <summary>
        /// Validates the attribute.
        /// </summary>
        void ValidateAttribute(IAttribute attribute, ValidationArgs validationArgs);

        /// <summary>
        /// This method is called after all other methods, i.e. when no more ElementToValidate will be added to the model
        /// </summary>
        void PostValidation(IEcoTypeSystem model, ValidationArgs validationArgs);

        /// <summary>
        /// Resets the validator.
        /// </summary>
        void Reset();
    }

}
