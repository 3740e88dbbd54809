/*
 * Contract for a model validator that is passed the type system and then its classes,
 * associations, association ends and attributes, each with a ValidationArgs, plus a
 * post-validation step and Reset.
 */
using Eco.UmlRt;

namespace Eco.ModelValidation
{
    public interface IModelValidator
    {
        void ValidateModel( IEcoTypeSystem model, ValidationArgs validationArgs );
        void ValidateClass( IClass class_, ValidationArgs validationArgs );
        void ValidateAssociation( IAssociation association, ValidationArgs validationArgs );
        void ValidateAssociationEnd( IAssociationEnd associationEnd, ValidationArgs validationArgs );
        void ValidateAttribute( IAttribute attribute, ValidationArgs validationArgs );
        /// <summary>
        /// Takes the whole type system, as ValidateModel does, rather than a single element.
        /// </summary>
        void PostValidation( IEcoTypeSystem model, ValidationArgs validationArgs );
        void Reset();
    }
}
