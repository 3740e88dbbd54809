/*
 * Builds one VMClassDescriptor per view model class name as the view model reports its classes,
 * columns, actions and master-detail links through IViewDataCreator. CreateHandle must run first
 * for each name. It captures the view model and registers the descriptor. Every later call looks
 * descriptors up by RuntimeName with the dictionary indexer, which throws for a name that was
 * never registered. The internal properties return the descriptors of the view model's root,
 * status, validations and variables classes.
 */
using System;
using System.Collections.Generic;
using Eco.Actions.Runtime;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.ViewModel.Runtime
{
    class VMClassFromViewModelRTCreator : IViewDataCreator
    {
        /// <summary>
        /// Set by the first CreateHandle call. Type-system lookups and the descriptor properties
        /// read it, so they fail if no handle has been created yet.
        /// </summary>
        ViewModel _vm;
        GetVMClassTypeDelegate _creator;
        /// <summary>
        /// Becomes true once the validation attributes have been added, so they go onto the
        /// validations descriptor only once, however many classes get columns.
        /// </summary>
        bool _didValidationsAlready;

        // All VMClasses created iside here, get their type from GetVMClassTypeDelegate
        Dictionary<string, VMClassDescriptor> _vMClassDescriptorDict = new Dictionary<string, VMClassDescriptor>();

        /// <summary>
        /// The delegate is handed to every descriptor created in CreateHandle.
        /// </summary>
        internal VMClassFromViewModelRTCreator(GetVMClassTypeDelegate creator)
        {
            _creator = creator;
        }

        #region IViewDataCreator Members

        bool IViewDataCreator.GetIsPreview()
        {
            return false;
        }

        RootedHandle IViewDataCreator.CreateHandle(ViewModel vm, string name)
        {
            if (_vm == null)
                _vm = vm;
            // A repeated name reuses its descriptor, so a name is added to SpawnedDataComponents
            // only once.
            if (!_vMClassDescriptorDict.TryGetValue(name, out VMClassDescriptor res))
            {
                //creates new viewmodelclass
                res = new VMClassDescriptor(name, _creator);
                _vMClassDescriptorDict.Add(name, res);
                vm.SpawnedDataComponents.Add(name, res);
            }
            return null;
        }

        /// <summary>
        /// For a class named Order, vCurrent evaluates self=vCurrent_Order and vSelected evaluates
        /// vSelected_Order.indexof(self)&gt;-1, which is true when self appears in that list.
        /// ViewModelClass must already be set on the descriptor.
        /// </summary>
        private void AddvCurrentAndvSelectedAttributes(VMClassDescriptor vMClassDescriptor, bool skipSelected)
        {
            ITypeSystemService ts = _vm.EcoServiceProvider.GetEcoService<ITypeSystemService>();
            IClassifier boolean = ts.TypeSystem.AllDatatypes.GetItemByName("System.Boolean");

            vMClassDescriptor.Add("vCurrent", new VMMemberDescriptor
            {
                Name = "vCurrent",
                Expression = "self=vCurrent_" + vMClassDescriptor.ViewModelClass.Name,
                VMMemberKind = VMMemberKind.vCurrent,
                ReadOnly = false,
                MemberType = boolean,
                AllowNull = false
            });

            // ConnectMasterDetail passes ColumnUsedForPickList here, so a pick-list detail gets
            // vCurrent but no vSelected.
            if (!skipSelected)
                vMClassDescriptor.Add("vSelected", new VMMemberDescriptor
                {
                    Name = "vSelected",
                    Expression = "vSelected_" + vMClassDescriptor.ViewModelClass.Name + ".indexof(self)>-1",
                    VMMemberKind = VMMemberKind.vSelected,
                    ReadOnly = false,
                    MemberType = boolean,
                    AllowNull = false
                });
        }

        void IViewDataCreator.AddViewModelColumn(ViewModelClass vclass, ViewModelColumn vcol)
        {
            // Throws KeyNotFoundException if CreateHandle was never called for this class.
            VMClassDescriptor vMClassDescriptor = _vMClassDescriptorDict[vclass.RuntimeName];

            // A recursive column adds a many-association that targets the descriptor already
            // registered for the recursed class, rather than a new one.
            if (vcol.DetailAssociationRecurse != null)
            {
                vMClassDescriptor.AddManyAssociation(vcol.RuntimeName, vcol.Expression, vcol.NullRowMode,
                                                     _vMClassDescriptorDict[vcol.DetailAssociationRecurse.RuntimeName]);
                // setting up recursion
                vMClassDescriptor[vcol.RuntimeName].IsRecurseAssociation = true;
            }
            else
            {
                VMMemberDescriptor newColumn = vMClassDescriptor.AddAttribute(vcol.RuntimeName,
                                                                              vcol.Expression, vcol.ExpressionResultIsImmutable, vcol.ExpressionResultType, vcol.AllowNull);
                string metricImperial = vcol.TaggedValueLocalAndModelInfo("MetricImperial");
                if (!String.IsNullOrEmpty(metricImperial))
                {
                    newColumn.HasMetricImperialConversion = metricImperial;
                }
                // A plain string column with no pick list or detail association is primitive, so
                // the inner test is true, its negation is false, and no ExternalId attribute is
                // added. A class-typed column is not primitive, so the attribute is added. An
                // enumeration column always gets one.
                if (vcol.ExpressionResultType != null &&
                    (!(vcol.ColumnForPickList == null && vcol.DetailAssociation == null && vcol.ExpressionResultType.ClassifierType != ClassifierType.Primitive) ||
                     vcol.ExpressionResultType.ClassifierType == ClassifierType.Enumeration))
                {
                    // Create ExternalId Attribute here
                    ITypeSystemService ts = _vm.EcoServiceProvider.GetEcoService<ITypeSystemService>();
                    // The last argument is true only for primitive types, which reach this point
                    // through a pick list or a detail association.
                    vMClassDescriptor.AddAttribute_AsExternalId(vcol.RuntimeName, vcol.Expression, ts.TypeSystem.AllDatatypes.GetItemByName("System.String"), vcol.AllowNull, vcol.ExpressionResultType.ClassifierType == ClassifierType.Primitive);
                }

                // Create ComboboxPresentation Attribute here
                if (vcol.ColumnForPickList != null &&
                    vcol.ColumnForPickList.DetailAssociation != null &&
                    vcol.ColumnForPickList.DetailAssociation.Columns.Count > 0)
                {
                    // The pick list's first detail column is rewritten to refer to xxx, which the
                    // let below binds to this column's value. For example, self.Name becomes
                    // xxx.Name, and a bare self becomes xxx.asstring.
                    string expr = vcol.ColumnForPickList.DetailAssociation.Columns[0].Expression.Replace("self.", "xxx.");
                    if (expr == "self")
                        expr = "xxx.asstring";
                    {
                        // With a null-row text, string-like derived types test
                        // asstring->isnullorempty and all other types test ->isnull; either test
                        // yields the quoted text.
                        if (!String.IsNullOrEmpty(vcol.NullRowRepresentation))
                        {
                            var t = vcol.ColumnForPickList.DetailAssociation.GetDerivedType(_vm.EcoServiceProvider);
                            if (t != null &&
                                (t.ObjectType == typeof(string) || t.ObjectType == typeof(DynamicEnumString)))
                                expr =
                                    "if xxx.asstring->isnullorempty then\r\n'" + vcol.NullRowRepresentation +
                                    "'\r\nelse\r\n" + expr + "\r\nendif";
                            else
                                expr =
                                    "if xxx->isnull then\r\n'" + vcol.NullRowRepresentation + "'\r\nelse\r\n" + expr +
                                    "\r\nendif";
                        }
                    }
                    // For a column expression self.Owner and a first pick-list column self.Name
                    // with no null-row text, the result is "let xxx=self.Owner in (xxx.Name)",
                    // with CRLF before in.
                    string comboboxExpression = "let xxx=" + vcol.Expression + "\r\nin (" +
                                                expr
                                                + ")";
                    // presentation should always be string, used to be vcol.ColumnForPickList.ExpressionResultType
                    ITypeSystemService ts =
                        _vm.EcoServiceProvider.GetEcoService<ITypeSystemService>();
                    vMClassDescriptor.AddAttribute_ComboboxPresentation(vcol.RuntimeName, comboboxExpression, ts.TypeSystem.AllDatatypes.GetItemByName("System.String"), vcol.AllowNull);
                }

                // Set here as well as in ConnectMasterDetail, because
                // AddvCurrentAndvSelectedAttributes reads ViewModelClass.Name.
                vMClassDescriptor.ViewModelClass = vclass;

                if (!_didValidationsAlready)
                {
                    // we do this here to get it done on both top and detail nodes
                    bool readOnly = true;
                    // Every validation becomes a read-only, non-nullable Boolean attribute named
                    // Validation_ plus the validation's name.
                    ITypeSystemService ts = _vm.EcoServiceProvider.GetEcoService<ITypeSystemService>();
                    IClassifier boolean = ts.TypeSystem.AllDatatypes.GetItemByName("System.Boolean");

                    foreach (ViewModelValidation m in _vm.ViewModelValidations.Values)
                    {
                        // Add Status attributes
                        ValidationsVMClassDescriptor.AddAttribute("Validation_" + m.Name, m.Expression, readOnly, boolean,
                                                                  false);
                    }
                    _didValidationsAlready = true;
                }
            }
        }

        void IViewDataCreator.AddViewModelAction(ViewModelClass vclass, ViewModelColumn vcol)
        {
            // Columns that are not actions are ignored.
            if (vcol.IsAction)
            {
                VMClassDescriptor vMClassDescriptor = _vMClassDescriptorDict[vclass.RuntimeName];
                // The Enabled attributes need the EcoSpace's type system. Without an EcoSpace,
                // only the action itself is added.
                if (vclass.ViewModel.EcoSpace != null)
                {
                    if (vcol.GetAbstractAction() is ClassActionRuntime)
                    {
                        string exprEnable = vcol.EnableExpressionOverrideFromAbstractAction;
                        // An empty override becomes "true", so a class action with no override is
                        // enabled.
                        if (exprEnable == "")
                            exprEnable = "true";
                        vMClassDescriptor.AddAttribute(vcol.RuntimeName + "_Enabled", exprEnable, true,
                                                       vclass.ViewModel.EcoSpace.TypeSystem.GetClassifierByType(typeof(bool)), false);
                    }
                    // The status descriptor gets one Boolean enable attribute per action, under
                    // the name the column provides.
                    VMClassDescriptor root = StatusVMClassDescriptor;
                    root.AddAttribute(vcol.NameOfEnabledColumnInRootHandle(), vcol.ExpressionForEnableConsideringPossibleAbstractActionAndAlsoIfThatActionIsClassAction, true, vclass.ViewModel.EcoSpace.TypeSystem.GetClassifierByType(typeof(bool)), false);
                }
                if (vcol.IsInPlacePopup)
                {
                }
                else
                    vMClassDescriptor.AddAction(vcol.RuntimeName);
            }
        }

        void IViewDataCreator.SetExpressionOnHandle(string exp, ViewModelClass vclass)
        {
            // UNUSED IN Runtime
        }

        void IViewDataCreator.ConnectMasterDetail(ViewModelClass vclassMaster, ViewModelClass vclassDetail)
        {
            // Both descriptors get their ViewModelClass before the associations are built, because
            // the vCurrent and vSelected expressions use the detail class's name.
            VMClassDescriptor desc = _vMClassDescriptorDict[vclassMaster.RuntimeName];
            VMClassDescriptor vMClassDescriptorDetail = _vMClassDescriptorDict[vclassDetail.RuntimeName];

            desc.ViewModelClass = vclassMaster;
            vMClassDescriptorDetail.ViewModelClass = vclassDetail;

            // A detail whose root column yields a class or a tuple becomes a many-association. Any
            // other result type becomes a single association.
            if (vclassDetail.RootColumn.ExpressionResultType != null &&
                (vclassDetail.RootColumn.ExpressionResultType.ClassifierType == ClassifierType.Class ||
                 vclassDetail.RootColumn.ExpressionResultType.ClassifierType == ClassifierType.Tuple))
            {
                // A pick-list detail takes the null-row mode of the column it serves rather than
                // its own.
                NullRowMode nm = vclassDetail.RootColumn.NullRowMode;
                if (vclassDetail.RootColumn.ColumnUsedForPickList && vclassDetail.RootColumn.PickListForColumn != null)
                    nm = vclassDetail.RootColumn.PickListForColumn.NullRowMode;
                desc.AddManyAssociation(vclassDetail.RootColumn.RuntimeName, vclassDetail.RootColumn.Expression, nm,
                                        vMClassDescriptorDetail);
                // A missing tag gives null, which is not "false", so the variables are added. Only
                // a tag value equal to false, ignoring case, skips them.
                if (vclassDetail.TaggedValues?.GetItemByTag("IncludeCurrentAndSelectedVariables")?.Value.ToLower() !=
                    "false")
                    AddvCurrentAndvSelectedAttributes(vMClassDescriptorDetail,
                                                      vclassDetail.RootColumn.ColumnUsedForPickList);
            }
            else
            {
                desc.AddSingleAssociation(vclassDetail.RootColumn.RuntimeName, vclassDetail.RootColumn.Expression,
                                      vMClassDescriptorDetail);
            }
        }

        /// <summary>
        /// Each of these properties throws if CreateHandle never ran for the corresponding special
        /// class.
        /// </summary>
        internal VMClassDescriptor RootVMClassDescriptor
        {
            get { return _vMClassDescriptorDict[_vm.RootViewModelClass.RuntimeName]; }
        }

        internal VMClassDescriptor StatusVMClassDescriptor
        {
            get { return _vMClassDescriptorDict[_vm.StatusViewModelClass.RuntimeName]; }
        }

        internal VMClassDescriptor ValidationsVMClassDescriptor
        {
            get { return _vMClassDescriptorDict[_vm.ValidationsViewModelClass.RuntimeName]; }
        }

        internal VMClassDescriptor VariablesVMClassDescriptor
        {
            get { return _vMClassDescriptorDict[_vm.VariablesViewModelClass.RuntimeName]; }
        }

        internal IExternalVariableList GetIExternalVariableList()
        {
            return _vm.GetIExternalVariableList();
        }
        #endregion
        public ViewModel ViewModel
        {
            get { return _vm;}
        }
    }
}
