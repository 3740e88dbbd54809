/*
 * Holds the member layout of one view model class as a name-keyed dictionary of VMMemberDescriptor
 * entries and builds runtime objects from it. The Add methods register attributes, actions and
 * associations under their names, so a repeated name makes Dictionary.Add throw. The
 * CreateInstance methods and CreateInstanceOfVMManyAssociation build plain VMClass or
 * VMManyAssociation<VMClass> objects unless a creator delegate was supplied. With a delegate, it
 * maps this descriptor to a VMClass subtype that is then instantiated by reflection. Dispose tears
 * the tree down through the member descriptors.
 */
using System;
using System.Collections.Generic;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.Handles;
using Eco.Services;

namespace Eco.ViewModel.Runtime
{
    public class VMClassDescriptor : Dictionary<string, VMMemberDescriptor>, IDisposable
    {
        /// <summary>
        /// Optional; when null the create methods fall back to plain VMClass. Dispose sets it to
        /// null.
        /// </summary>
        private GetVMClassTypeDelegate _creator;
        private string _name;
        /// <summary>
        /// Filled in through the internal setter after creation, and cleared by Dispose.
        /// </summary>
        private ViewModelClass _viewModelClass;

        public VMClassDescriptor(string name, GetVMClassTypeDelegate creator)
        {
            _creator = creator;
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Registers a to-many member whose rows are built from targetDescriptorForAssociation;
        /// disposing this descriptor later disposes that target too, unless the member is flagged
        /// as recursive.
        /// </summary>
        public void AddManyAssociation(string name, string expression, NullRowMode nullrowmode, VMClassDescriptor targetDescriptorForAssociation)
        {
            this.Add(name, new VMMemberDescriptor { Name = name, Expression = expression, NullRowModeIfManyAssociation = nullrowmode, VMMemberKind = VMMemberKind.ManyAssociation, TargetDescriptorForAssociation = targetDescriptorForAssociation });
        }

        public void AddAttribute_AsExternalId(string name, string expression, IClassifier iclassifier, bool allownull, bool isObjectRef)
        {
            // A null or empty expression adds nothing, so callers need not check before calling.
            if (String.IsNullOrEmpty(expression))
                return;
            string compositename = name + "_AsExternalId";
            string suffix = ".externalid";
            // Object references are exposed by external id, other values as a string; e.g. name
            // "Price", expression "self.Price" and isObjectRef false give key "Price_AsExternalId"
            // with expression "self.Price.asstring".
            if (!isObjectRef)
                suffix = ".asstring";
            // The entry is writable and keeps the plain name, so the attribute it stands in for
            // can be found again.
            this.Add(compositename, new VMMemberDescriptor { Name = compositename, Expression = expression + suffix, VMMemberKind = VMMemberKind.Attribute_AsExternalId, ReadOnly = false, MemberType = iclassifier, AllowNull = allownull, NameOfSupportedAttributeWhenAsExternalId = name });
        }
        public void AddAttribute_ComboboxPresentation(string name, string expression,IClassifier iclassifier, bool allownull)
        {
            if (String.IsNullOrEmpty(expression))
                return;
            string compositename = name + "_ComboboxPresentation";
            // Combobox presentation entries are always read-only and keep the expression
            // unchanged.
            this.Add(compositename, new VMMemberDescriptor { Name = compositename, Expression = expression, VMMemberKind = VMMemberKind.ComboboxPresentation, ReadOnly = true, MemberType = iclassifier, AllowNull=allownull });
        }

        public VMMemberDescriptor AddAttribute(string name, string expression, bool readOnly, IClassifier iclassifier, bool allownull)
        {
            VMMemberDescriptor desc = new VMMemberDescriptor { Name = name, Expression = expression, VMMemberKind = VMMemberKind.Attribute, ReadOnly = readOnly, MemberType = iclassifier, AllowNull = allownull };
            this.Add(name, desc);

            return desc;
        }

        public void AddAction(string name)
        {
            this.Add(name, new VMMemberDescriptor { Name = name, VMMemberKind = VMMemberKind.Action });
        }

        public void AddSingleAssociation(string name, string expression, VMClassDescriptor targetDescriptorForAssociation)
        {
            this.Add(name, new VMMemberDescriptor { Name = name, Expression = expression, VMMemberKind = VMMemberKind.SingleAssociation, TargetDescriptorForAssociation = targetDescriptorForAssociation });
        }

        /// <summary>
        /// Builds a nested instance that shares the owner's service provider and variables; an
        /// offline owner makes the child offline as well.
        /// </summary>
        public VMClass CreateInstance(VMClass owner, IElement content)
        {
            VMClass ret = null;
            if (_creator != null)
            {
                // Activator picks the subtype constructor matching (descriptor, provider, owner,
                // content, variables), so no auto-populate flag is passed, unlike the plain path,
                // which copies the owner's flag.
                Type t = _creator(this);
                ret = (VMClass)Activator.CreateInstance(t, this, owner.Sp, owner, content, owner.Variables);
            }
            else
                ret = new VMClass(this, owner.Sp, owner, content, owner.Variables,owner.UseDisplayQueueDrivenAutoPopulate);
            if (owner != null && owner.IsOffline)
                ret.MarkAsOffline();

            return ret;
        }
        public VMClass CreateInstance(IEcoServiceProvider sp, IEcoObject iEcoObject, IExternalVariableList iExternalVariableList)
        {
            return CreateInstance(sp, iEcoObject, iExternalVariableList,true);
        }

        /// <summary>
        /// Builds a root instance with no owner, taking its content from iEcoObject.AsIObject().
        /// </summary>
        public VMClass CreateInstance(IEcoServiceProvider sp, IEcoObject iEcoObject, IExternalVariableList iExternalVariableList, bool useDisplayQueueDrivenAutoPopulate)
        {
            VMClass ret;
            if (_creator != null)
            {
                Type t = _creator(this);
                ret = (VMClass)Activator.CreateInstance(t, this, sp, null, iEcoObject.AsIObject(), iExternalVariableList);
            }
            else
                ret = new VMClass(this, sp, null, iEcoObject.AsIObject(), iExternalVariableList, useDisplayQueueDrivenAutoPopulate);
            return ret;
        }

        internal VMManyAssociation CreateInstanceOfVMManyAssociation(VMClass vMClass, string name, string expression, NullRowMode nullRowMode)
        {
            if (_creator != null)
            {
                Type t = _creator(this);                
                // MakeGenericType closes VMManyAssociation<> over the subtype, so the rows are
                // typed to match what CreateInstance builds.
                Type generic = typeof(VMManyAssociation<>).GetGenericTypeDefinition().MakeGenericType(t);
                return (VMManyAssociation)Activator.CreateInstance(generic, vMClass, name, expression, nullRowMode, this);
            }
            else
                return new VMManyAssociation<VMClass>(vMClass, name, expression, nullRowMode, this);
        }

        /// <summary>
        /// Members are disposed first because they may own nested target descriptors; only then is
        /// the dictionary emptied and the references dropped.
        /// </summary>
        public void Dispose()
        {
            foreach (VMMemberDescriptor mem in Values)
                mem.Dispose();
            Clear();
            _creator = null;
            _viewModelClass = null;
        }

        public ViewModelClass ViewModelClass
        {
            get
            {
                return _viewModelClass;
            }
            internal set
            {
                _viewModelClass = value;
            }
        }
    }
}
