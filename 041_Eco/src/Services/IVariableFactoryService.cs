/*
 * Declares a COM-visible factory for elements, constants, object lists, element collections and
 * modifiable variable lists. Each kind can be created from a UML classifier, a CLR Type or a type
 * name. Every overload taking a System.Type except CreateTypedElementCollection is marked
 * ComVisible(false), so COM clients see only the classifier and name forms of the others.
 */
using System;
using Eco.UmlRt;
using Eco.ObjectRepresentation;
using System.Runtime.InteropServices;

namespace Eco.Services
{
    [Guid("7FC6BFD9-9845-427E-BA10-C72FE0D46C5D")]
    [ComVisible(true)]
    public interface IVariableFactoryService
	{
		IElement CreateVariable(IClassifier classifier);
		[ComVisible(false)]
		IElement CreateVariable(Type type);
		IElement CreateVariable(string typeName);
		IElement CreateConstant(IClassifier classifier, object asObject);
		IElement CreateConstant(object asObject);

		/// <summary>
		/// Each list and collection creator takes an allowDuplicates flag, so the duplicate setting
		/// is chosen per instance.
		/// </summary>
		IObjectList CreateUntypedObjectList(bool allowDuplicates);
		IObjectList CreateTypedObjectList(IClass umlClass, bool allowDuplicates);
		[ComVisible(false)]
		IObjectList CreateTypedObjectList(Type type, bool allowDuplicates);

		IElementCollection CreateUntypedElementCollection(bool allowDuplicates);

		IModifiableVariableList CreateVariableList();
		IModifiableVariableList CreateVariableList(string name, object valueAsObject);
		IModifiableVariableList CreateVariableList(string name, IElement value);
		IModifiableVariableList CreateVariableList(string name, IClassifier classifier);
		[ComVisible(false)]
		IModifiableVariableList CreateVariableList(string name, Type type);

		IExternalVariableList EmptyVariableList { get; }
		IObjectInstance NullReference { get; }
		/// <summary>
		/// NullReference takes no class, while this method takes an IClass to produce a typed null
		/// reference.
		/// </summary>
		IObjectInstance CreateTypedNullReference(IClass umlClass);
		IElementCollection CreateTypedElementCollection(Type type, bool allowDuplicates);
	}
}
