/*
 * Builds a CodeDOM compile unit of typed C# classes for one view model. The constructor collects
 * the root class descriptor and every descriptor reachable through association targets.
 * GenerateViewModel then emits one partial root class with a static factory, an EcoSpace setter
 * and a type-resolver method, plus one plain class for each further descriptor. Every generated
 * class gets two constructors, and each member becomes either a property or an Execute_ method.
 * Properties read and write through GetMemberOfflineAware on the VMClass base. The column list
 * used for tagged values is filled at the start of GenerateViewModel, so DoProperty only works
 * correctly after that call.
 */
using TelmeVan;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;
using Eco.UmlRt;
using Eco.ViewModel.Runtime;
using Column = TelmeVan.Column;
using ComponentModel = System.ComponentModel;
using IModelElement = Eco.UmlRt.IModelElement;
using ICollectionType = Eco.UmlRt.ICollectionType;
using Type = System.Type;
using NativeTypeAttribute = Eco.ViewModel.Runtime.VMNativeTypeAttribute;

namespace Eco.ModelLayer.CodeGen
{
    /// <summary>
    /// Holds per-view-model state: the root descriptor and the descriptor list are fixed at
    /// construction, while the namespace and the column list are set during GenerateViewModel.
    /// </summary>
    internal class ViewModelGenerator : ElementGenerator
    {
        /// <summary>
        /// The span given at construction. ViewModel and Element expose it, and its class and
        /// package supply the qualified type of Create's obj parameter.
        /// </summary>
        private readonly TelmeVan.Span _viewModel;
        private readonly EcoModelLayerSpace space;
        /// <summary>
        /// Base namespace. The generated namespace appends ".ViewModelCodeGen_" and the root
        /// descriptor name to it.
        /// </summary>
        private String _nameSpace;
        private string _nameSpaceForThisVM;
        /// <summary>
        /// Maps a package Id to the namespace used to qualify model member types. An Id missing
        /// from the map makes the indexer throw KeyNotFoundException during DoProperty.
        /// </summary>
        private Dictionary<string, string> _packageidnamespaceDict;
        private VMClassDescriptor _vMClassDescriptor;
        /// <summary>
        /// The root descriptor sits at index 0, followed by each reachable target descriptor once,
        /// in depth-first discovery order. Index 0 becomes the partial root class and the rest
        /// become plain classes.
        /// </summary>
        private List<VMClassDescriptor> _descriptors;
        /// <summary>
        /// The owned and nesting columns of the span being generated. It is null until
        /// GenerateViewModel assigns it, and CheckForAndAddTaggedValues reads it.
        /// </summary>
        private IList<Column> _allcolumns;

        public TelmeVan.Span ViewModel
        {
            get { return _viewModel; }
        }
        public override ModelElement Element
        {
            get { return ViewModel; }
        }

        /// <summary>
        /// Descriptor discovery runs here, so _descriptors is complete before GetVMClassType, the
        /// secondary classes or the linker helper are generated.
        /// </summary>
        public ViewModelGenerator(TelmeVan.Span viewModel, TargetLanguage targetLanguage, EcoModelLayerSpace space, String nameSpace, VMClassDescriptor vMClassDescriptor, Dictionary<string, string> packageidnamespaceDict)
            : base(targetLanguage)
        {
            _viewModel = viewModel;
            this.space = space;
            _vMClassDescriptor = vMClassDescriptor;
            _nameSpace = nameSpace;
            _packageidnamespaceDict = packageidnamespaceDict;
            _descriptors = new List<VMClassDescriptor>();
            // Adding the root before recursing keeps it at index 0, and an association cycling
            // back to the root will not add it a second time.
            _descriptors.Add(vMClassDescriptor);
            RecurseAndFindDescriptors(vMClassDescriptor);
        }

        /// <summary>
        /// Walks depth-first over member descriptors. A target already in the list is neither added
        /// nor walked again, so cyclic associations terminate. Example: root A has members
        /// targeting B and C, and B targets A back; the list becomes A, B, C.
        /// </summary>
        private void RecurseAndFindDescriptors(VMClassDescriptor vMClassDescriptor)
        {
            foreach (var mv in vMClassDescriptor.Values)
            {
                // Members without a target descriptor add nothing to the walk.
                if (mv.TargetDescriptorForAssociation != null)
                {
                    if (_descriptors.IndexOf(mv.TargetDescriptorForAssociation) == -1)
                    {
                        _descriptors.Add(mv.TargetDescriptorForAssociation);
                        RecurseAndFindDescriptors(mv.TargetDescriptorForAssociation);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a unit with one namespace holding all generated classes. Both the namespace
        /// suffix and the root class name come from the root descriptor name. Example: base "App"
        /// and descriptor "Order" give namespace App.ViewModelCodeGen_Order containing class Order.
        /// </summary>
        public CodeCompileUnit GenerateViewModel(TelmeVan.Span vm)
        {            
            // An OCL query unions the span's own columns with its nesting's columns.
            // CheckForAndAddTaggedValues searches this list when a property is emitted.
            _allcolumns = space.Ocl.Evaluate(vm.AsIObject(), "self.OwnedColumns->union(self.Nesting.OwnedColumns)", null).GetAsIList<Column>();
            var compileUnit = new CodeCompileUnit(); 
            _nameSpaceForThisVM = _nameSpace + ".ViewModelCodeGen_" + _vMClassDescriptor.Name;
            CodeNamespace nameSpace = new CodeNamespace(_nameSpaceForThisVM);
            compileUnit.Namespaces.Add(nameSpace);

            nameSpace.Imports.Add(new CodeNamespaceImport("System"));
            nameSpace.Imports.Add(new CodeNamespaceImport("System.ComponentModel"));
            nameSpace.Imports.Add(new CodeNamespaceImport("System.Collections.Generic"));
            nameSpace.Imports.Add(new CodeNamespaceImport("System.CodeDom.Compiler"));
            nameSpace.Imports.Add(new CodeNamespaceImport("Eco.Handles"));
            nameSpace.Imports.Add(new CodeNamespaceImport("Eco.ObjectRepresentation"));
            nameSpace.Imports.Add(new CodeNamespaceImport("Eco.ViewModel.Runtime"));            
            nameSpace.Imports.Add(new CodeNamespaceImport("Eco.UmlCodeAttributes"));

            // The package stores extra imports as one comma-separated string. Example: "A, ,B"
            // splits into "A", " ", "B", and the blank entry is dropped by the trim test below.
            string[] additionalNameSpaces = vm.Class.Package_.AdditionalNamespaces.Split(',');
            // This controls additional nemeSpaces typed in umlpackage
            foreach (string str in additionalNameSpaces)
            {
                if (str.Trim() != "")
                    nameSpace.Imports.Add(new CodeNamespaceImport(str.Trim()));
            }


            // The constructor argument gives an initial name, which is replaced by the descriptor
            // name a few lines below.
            CodeTypeDeclaration targetClass = new CodeTypeDeclaration(_nameSpaceForThisVM);
            nameSpace.Types.Add(targetClass);
            // Marking the class partial lets another partial declaration of the same class add
            // members to it.
            targetClass.IsPartial = true;
            targetClass.Attributes = MemberAttributes.Public | MemberAttributes.Final;
            targetClass.Name = _vMClassDescriptor.Name;
            // Passing true makes this offline constructor call InitTypedOfflineVMClass; secondary
            // classes get the version without that call.
            targetClass.Members.Add(GenerateOfflineAndDesignTimeConstructor(true));
            targetClass.BaseTypes.Add(new CodeTypeReference(typeof(VMClass)));
            CodegenUtils.GenerateTaggedValues(vm, targetClass.CustomAttributes);

            // These three members are generated only on the root class. The delegates built in
            // Create, SetEcoSpace and the root offline constructor all point at this one static
            // GetVMClassType, which covers every descriptor.
            CreateTheGetVMClassTypeMethodUsedToResolveTypes(targetClass);
            AddStaticCreateMethod(targetClass);
            AddSetEcoSpaceMethod(targetClass);

            targetClass.Members.Add(GenerateTechnicalConstructor());

            // Handles only index 0 here; the loop below emits the remaining descriptors.
            DoMembersForOneDescriptor(targetClass, _descriptors[0]);

            CodeAttributeDeclaration at = new CodeAttributeDeclaration(new CodeTypeReference(typeof(PreserveAttribute)));
            targetClass.CustomAttributes.Add(at);
            GenerateBindableAttribute(targetClass.CustomAttributes);

            List<CodeTypeDeclaration> listOfDeclarations = new List<CodeTypeDeclaration>();
            listOfDeclarations.Add(targetClass);
            // Starts at 1 because the root is already emitted. Secondary classes are not partial
            // and get no tagged values, factory, SetEcoSpace or resolver of their own.
            for (int descidx = 1; descidx < _descriptors.Count; descidx++)
            {
                CodeTypeDeclaration targetClass2 = new CodeTypeDeclaration(_nameSpaceForThisVM);
                targetClass2.IsPartial = false;
                targetClass2.Name = _descriptors[descidx].Name;
                targetClass2.Attributes = MemberAttributes.Public | MemberAttributes.Final;
                targetClass2.Members.Add(GenerateOfflineAndDesignTimeConstructor(false));
                targetClass2.Members.Add(GenerateTechnicalConstructor());
                targetClass2.BaseTypes.Add(new CodeTypeReference(typeof(VMClass)));
                nameSpace.Types.Add(targetClass2);
                DoMembersForOneDescriptor(targetClass2, _descriptors[descidx]);
                CodeAttributeDeclaration at2 = new CodeAttributeDeclaration(new CodeTypeReference(typeof(PreserveAttribute)));
                targetClass2.CustomAttributes.Add(at2);
                GenerateBindableAttribute(targetClass2.CustomAttributes);
                listOfDeclarations.Add(targetClass2);
            }
            // Runs after every class is in listOfDeclarations, so the helper references the
            // constructors of all of them.
            AddReferenceToAllConstructorsToHelpWasmLinker(targetClass, listOfDeclarations);

            return compileUnit;
        }

        /// <summary>
        /// Emits a public static method that declares a false local and, inside an if on it,
        /// constructs each generated class through both of its constructors, plus
        /// VMNativeTypeCollection&lt;object&gt; twice. The body never executes at run time, but
        /// each constructor still appears as referenced.
        /// </summary>
        private void AddReferenceToAllConstructorsToHelpWasmLinker(CodeTypeDeclaration classtype, List<CodeTypeDeclaration> listofClasses)
        {
            CodeMemberMethod cmm = new CodeMemberMethod();
            {
                cmm.Name = "ReferenceToAllConstructorsToHelpWasmLinker";
                cmm.Attributes = MemberAttributes.Public | MemberAttributes.Static;
                classtype.Members.Add(cmm);
            }

            cmm.Statements.Add(new CodeVariableDeclarationStatement(typeof(bool), "thisIsNeverTrue", new CodePrimitiveExpression(false)));
            List<CodeStatement> ifstatements = new List<CodeStatement>();
            foreach (var ctd in listofClasses)
            {

                CodeObjectCreateExpression coce1 = new CodeObjectCreateExpression(new CodeTypeReference(ctd.Name));
                // A CodePrimitiveExpression with no value emits a null literal, so this calls the
                // five-parameter technical constructor with five nulls.
                CodeObjectCreateExpression coce2 = new CodeObjectCreateExpression(new CodeTypeReference(ctd.Name), new CodePrimitiveExpression(), new CodePrimitiveExpression(), new CodePrimitiveExpression(), new CodePrimitiveExpression(), new CodePrimitiveExpression());
                CodeVariableDeclarationStatement cvds1 = new CodeVariableDeclarationStatement(new CodeTypeReference(ctd.Name), "lv1_" + ctd.Name, coce1);
                CodeVariableDeclarationStatement cvds2 = new CodeVariableDeclarationStatement(new CodeTypeReference(ctd.Name), "lv2_" + ctd.Name, coce2);
                ifstatements.Add(cvds1);
                ifstatements.Add(cvds2);
            }

            CodeObjectCreateExpression coce3 = new CodeObjectCreateExpression(new CodeTypeReference(typeof(Eco.ViewModel.Runtime.VMNativeTypeCollection<object>)));
            // Passes null, "", "" and null to a four-argument VMNativeTypeCollection<object>
            // constructor, alongside the parameterless call above.
            CodeObjectCreateExpression coce4 = new CodeObjectCreateExpression(new CodeTypeReference(typeof(Eco.ViewModel.Runtime.VMNativeTypeCollection<object>)), new CodePrimitiveExpression(), new CodePrimitiveExpression(""), new CodePrimitiveExpression(""), new CodePrimitiveExpression());
            CodeVariableDeclarationStatement cvds3 = new CodeVariableDeclarationStatement(new CodeTypeReference(typeof(Eco.ViewModel.Runtime.VMNativeTypeCollection<object>)), "lvgen1_vmcollection", coce3);
            CodeVariableDeclarationStatement cvds4 = new CodeVariableDeclarationStatement(new CodeTypeReference(typeof(Eco.ViewModel.Runtime.VMNativeTypeCollection<object>)), "lvgen2_vmcollection", coce4);
            ifstatements.Add(cvds3);
            ifstatements.Add(cvds4);

            CodeConditionStatement cond = new CodeConditionStatement(new CodeVariableReferenceExpression("thisIsNeverTrue"), ifstatements.ToArray());
            cmm.Statements.Add(cond);
            // Comments flagged as doc comments are emitted as XML documentation lines on the
            // generated method.
            cmm.Comments.Add(new CodeCommentStatement("<summary>", true));
            cmm.Comments.Add(new CodeCommentStatement("Method is to ensure reference to constructors needed in RT that otherwise may be stripped by WASM or MONO linker (as of 2020-May)", true));
            cmm.Comments.Add(new CodeCommentStatement("</summary>", true));
        }

        /// <summary>
        /// Emits SetEcoSpace(es) on the root class. It calls the base SetEcoSpace overload with the
        /// root descriptor name, es, and a GetVMClassTypeDelegate bound to the root's resolver.
        /// </summary>
        private void AddSetEcoSpaceMethod(CodeTypeDeclaration classType)
        {
            var setEcoSpaceMethod = new CodeMemberMethod();
            setEcoSpaceMethod.Name = "SetEcoSpace";
            setEcoSpaceMethod.Attributes = MemberAttributes.Public | MemberAttributes.Final;
            setEcoSpaceMethod.Parameters.Add(new CodeParameterDeclarationExpression(typeof(Eco.Handles.EcoSpace), "es"));
            classType.Members.Add(setEcoSpaceMethod);

            // The delegate targets the type rather than an instance because GetVMClassType is
            // emitted static.
            CodeDelegateCreateExpression cdgme = new CodeDelegateCreateExpression(new CodeTypeReference("GetVMClassTypeDelegate"), new CodeTypeReferenceExpression(_vMClassDescriptor.Name), "GetVMClassType");

            CodeMethodInvokeExpression cmie = new CodeMethodInvokeExpression(new CodeThisReferenceExpression(), "SetEcoSpace", new CodeExpression[] { new CodePrimitiveExpression(_vMClassDescriptor.Name), new CodeVariableReferenceExpression("es"), cdgme });
            setEcoSpaceMethod.Statements.Add(cmie);
            setEcoSpaceMethod.Comments.Add(new CodeCommentStatement("<summary>", true));
            setEcoSpaceMethod.Comments.Add(new CodeCommentStatement("Setting this will make the ViewModel reset to Content=null, and become online", true));
            setEcoSpaceMethod.Comments.Add(new CodeCommentStatement("</summary>", true));
        }

        /// <summary>
        /// Emits static Create(es, obj), returning the root type. It forwards the root name, es,
        /// obj and the resolver delegate to ViewModelHelper.CreateFromViewModel, then casts the
        /// result to the root class.
        /// </summary>
        private void AddStaticCreateMethod(CodeTypeDeclaration classType)
        {
            var createMethod = new CodeMemberMethod();
            createMethod.Name = "Create";
            createMethod.Attributes = MemberAttributes.Public | MemberAttributes.Static;
            createMethod.Parameters.Add(new CodeParameterDeclarationExpression(typeof(Eco.Handles.EcoSpace), "es"));
            // obj is typed by the span's class, qualified with its package's effective namespace.
            // Example: namespace App.Model and class Order give App.Model.Order.
            createMethod.Parameters.Add(new CodeParameterDeclarationExpression(new CodeTypeReference(ViewModel.Class.Package_.EffectiveNameSpace + "." + ViewModel.Class.RuntimeName), "obj"));
            createMethod.ReturnType = new CodeTypeReference(_vMClassDescriptor.Name);

            CodeDelegateCreateExpression cdgme = new CodeDelegateCreateExpression(new CodeTypeReference("GetVMClassTypeDelegate"), new CodeTypeReferenceExpression(_vMClassDescriptor.Name), "GetVMClassType");

            CodeMethodInvokeExpression cmie = new CodeMethodInvokeExpression(new CodeTypeReferenceExpression("ViewModelHelper"), "CreateFromViewModel", new CodePrimitiveExpression(_vMClassDescriptor.Name), new CodeVariableReferenceExpression("es"), new CodeVariableReferenceExpression("obj"), cdgme);

            // The cast is needed because the helper's result is not typed as the generated class;
            // a wrong runtime type fails at that cast.
            CodeExpression cmie2 = new CodeCastExpression(new CodeTypeReference(_vMClassDescriptor.Name), cmie);

            createMethod.Statements.Add(new CodeMethodReturnStatement(cmie2));
            classType.Members.Add(createMethod);
        }


        /// <summary>
        /// First prunes a VM_Variables descriptor. Then it emits an Execute_ method for each action
        /// entry and a property for every other entry with a non-null value.
        /// </summary>
        private void DoMembersForOneDescriptor(CodeTypeDeclaration classType, VMClassDescriptor vMClassDescriptor)
        {
            // Only keep VM_Variables for which the owning VMClass has a non recursive variable
            if (vMClassDescriptor.ViewModelClass != null && vMClassDescriptor.ViewModelClass.RuntimeName == "VM_Variables" && vMClassDescriptor.ViewModelClass.ViewModel != null)
            {
                // Descriptor keys are matched against variable names, and any key without a
                // matching variable is removed from the descriptor object itself, so the change is
                // visible to anything else holding that descriptor.
                OclVariables oclVariables = vMClassDescriptor.ViewModelClass.ViewModel.OclVariables(false);
                // Iterates a snapshot so that Remove can run inside the loop without altering the
                // sequence being enumerated.
                foreach (var kv in vMClassDescriptor.ToArray()) {
                    bool found = false;
                    foreach (OclVariable viewModelOclVariable in oclVariables.OclVariableCollection) {
                        if (viewModelOclVariable.VariableName == kv.Key) {
                            found = true;
                            break;
                        }
                    }
                    if (!found) {
                        vMClassDescriptor.Remove(kv.Key);
                    }
                }
            }
            foreach (var kv in vMClassDescriptor)
            {
                // Entries with a null value produce no member at all.
                if (kv.Value != null)
                {
                    if (kv.Value.VMMemberKind == VMMemberKind.Action)
                    {
                        classType.Members.Add(DoActionMethod(kv.Key, kv.Value));
                    }
                    else
                    {
                        // Setters are kept only for writable plain or external-id attributes and
                        // for single associations. The second test ignores ReadOnly, so a
                        // read-only single association still gets a setter.
                        bool skipSetter = true;
                        if (kv.Value.ReadOnly == false && (kv.Value.VMMemberKind == VMMemberKind.Attribute || kv.Value.VMMemberKind == VMMemberKind.Attribute_AsExternalId))
                            skipSetter = false;
                        if (skipSetter && kv.Value.VMMemberKind == VMMemberKind.SingleAssociation)
                            skipSetter = false; 

                        // DoProperty may still force the setter off for collection member types.
                        classType.Members.Add(DoProperty(kv.Key, kv.Value, skipSetter, vMClassDescriptor));
                    }
                }
            }
        }

        /// <summary>
        /// Emits static GetVMClassType(desc) as a chain of ifs. Each compares desc.Name with one
        /// descriptor's name and returns typeof that class. A name outside _descriptors reaches the
        /// final throw. Example: descriptors Order and Line give two ifs followed by the throw.
        /// </summary>
        private void CreateTheGetVMClassTypeMethodUsedToResolveTypes(CodeTypeDeclaration classType)
        {
            CodeMemberMethod method = new CodeMemberMethod();
            method.Name = "GetVMClassType";
            // Family maps to protected, so the method is reachable from the generated class and
            // its subclasses.
            method.Attributes = MemberAttributes.Family | MemberAttributes.Static;
            method.Parameters.Add(new CodeParameterDeclarationExpression(typeof(VMClassDescriptor), "desc"));
            method.ReturnType = new CodeTypeReference(typeof(Type));
            foreach (VMClassDescriptor descriptor in _descriptors)
            {
                // The type name is left unqualified; it resolves because every generated class
                // sits in the same namespace.
                string typeName = descriptor.Name;
                CodeConditionStatement ifstm = new CodeConditionStatement(
                    new CodeBinaryOperatorExpression(
                    new CodeFieldReferenceExpression(
                    new CodeVariableReferenceExpression("desc"), "Name"),
                    CodeBinaryOperatorType.IdentityEquality,
                    new CodePrimitiveExpression(descriptor.Name)),
                    new CodeMethodReturnStatement(new CodeTypeOfExpression(new CodeTypeReference(typeName))));
                method.Statements.Add(ifstm);
            }

            CodeThrowExceptionStatement throwstatement = new CodeThrowExceptionStatement(new CodeObjectCreateExpression(new CodeTypeReference(typeof(System.Exception)), new CodePrimitiveExpression("Generated ViewModel code out of data")));
            method.Statements.Add(throwstatement);

            classType.Members.Add(method);
        }

        /// <summary>
        /// Emits the public five-argument constructor, which passes each argument unchanged and in
        /// the same order to the VMClass base constructor. The linker helper calls it with five
        /// nulls.
        /// </summary>
        public CodeConstructor GenerateTechnicalConstructor()
        {

            CodeConstructor constructor = new CodeConstructor();
            constructor.Parameters.Add(new CodeParameterDeclarationExpression(typeof(VMClassDescriptor), "vMClassDescriptor"));
            constructor.Parameters.Add(new CodeParameterDeclarationExpression(typeof(IEcoServiceProvider), "sp"));
            constructor.Parameters.Add(new CodeParameterDeclarationExpression(typeof(VMClass), "ownedby"));
            constructor.Parameters.Add(new CodeParameterDeclarationExpression(typeof(IElement), "content"));
            constructor.Parameters.Add(new CodeParameterDeclarationExpression(typeof(IExternalVariableList), "variables"));
            constructor.BaseConstructorArgs.Add(new CodeVariableReferenceExpression("vMClassDescriptor"));
            constructor.BaseConstructorArgs.Add(new CodeVariableReferenceExpression("sp"));
            constructor.BaseConstructorArgs.Add(new CodeVariableReferenceExpression("ownedby"));
            constructor.BaseConstructorArgs.Add(new CodeVariableReferenceExpression("content"));
            constructor.BaseConstructorArgs.Add(new CodeVariableReferenceExpression("variables"));
            constructor.Attributes = MemberAttributes.Public;
            constructor.Comments.Add(new CodeCommentStatement("<summary>", true));
            constructor.Comments.Add(new CodeCommentStatement("Constructor public for technical reasons, use static Create on ViewModel root to create online ViewModel", true));
            constructor.Comments.Add(new CodeCommentStatement("</summary>", true));

            return constructor;
        }

        /// <summary>
        /// Emits the public parameterless constructor. Without BaseConstructorArgs it implicitly
        /// chains to VMClass's parameterless constructor.
        /// </summary>
        public CodeConstructor GenerateOfflineAndDesignTimeConstructor(bool isRoot)
        {
            CodeConstructor constructor = new CodeConstructor();
            constructor.Comments.Add(new CodeCommentStatement("<summary>", true));
            constructor.Comments.Add(new CodeCommentStatement("This constructor creates an Offline ViewModel class", true));
            constructor.Comments.Add(new CodeCommentStatement("</summary>", true));
            constructor.Attributes = MemberAttributes.Public | MemberAttributes.Final;

            // Only the root wires up typed offline initialization, passing this and the resolver
            // delegate to ViewModelHelper.InitTypedOfflineVMClass.
            if (isRoot)
            {
                CodeDelegateCreateExpression cdgme = new CodeDelegateCreateExpression(new CodeTypeReference("GetVMClassTypeDelegate"), new CodeTypeReferenceExpression(_vMClassDescriptor.Name), "GetVMClassType");
                CodeExpression cmie = new CodeMethodInvokeExpression(new CodeTypeReferenceExpression("ViewModelHelper"), "InitTypedOfflineVMClass", new CodeExpression[] { new CodeThisReferenceExpression(), cdgme });
                constructor.Statements.Add(cmie);
            }

            return constructor;
        }

        /// <summary>
        /// Emits a public void method with no parameters whose only statement is
        /// ExecuteNamedAction(name). Example: action Save yields Execute_Save, which calls
        /// ExecuteNamedAction("Save").
        /// </summary>
        private CodeMemberMethod DoActionMethod(string name, VMMemberDescriptor vMMemberDescriptor)
        {
            CodeMemberMethod codeMemberMethod = new CodeMemberMethod();
            codeMemberMethod.Name = "Execute_" + name;
            codeMemberMethod.Attributes = MemberAttributes.Public | MemberAttributes.Final;
            //set method content
            CodeMethodInvokeExpression codeMethodInvokeExpression = new CodeMethodInvokeExpression(new CodeThisReferenceExpression(), "ExecuteNamedAction", new CodeExpression[] { new CodePrimitiveExpression(name) });
            codeMemberMethod.Statements.Add(codeMethodInvokeExpression);

            CodegenUtils.GenerateGeneratedCodeAttribute(codeMemberMethod.CustomAttributes);

            return codeMemberMethod;
        }

        /// <summary>
        /// Adds [Bindable(true)] to the given collection. The attribute instance only supplies its
        /// type name, which resolves through the System.ComponentModel import emitted in every
        /// unit.
        /// </summary>
        public static void GenerateBindableAttribute(CodeAttributeDeclarationCollection attrs)
        {
            ComponentModel.BindableAttribute attr = new ComponentModel.BindableAttribute(ComponentModel.BindableSupport.Yes);

            // The argument is a boolean literal, so the emitted code uses the bool constructor,
            // not the BindableSupport value used to build attr.
            CodeAttributeDeclaration bindableAttribute = new CodeAttributeDeclaration(attr.GetType().Name, new CodeAttributeArgument(new CodePrimitiveExpression(true)));
            attrs.Add(bindableAttribute);
        }

        /// <summary>
        /// Emits a public property whose getter fetches a runtime holder through
        /// this.GetMemberOfflineAware(name, holderType). There are three branches: native and
        /// presentation kinds, single associations, and everything else treated as a many
        /// association.
        /// </summary>
        private CodeMemberProperty DoProperty(string name, VMMemberDescriptor desc, bool skipSetter, VMClassDescriptor vMClassDescriptor)
        {
            CodeMemberProperty cvp = new CodeMemberProperty();
            cvp.Name = name;
            cvp.Attributes = MemberAttributes.Public | MemberAttributes.Final;
            // Holder type the setter casts to. The single-association branch replaces it; all
            // other setters use NativeTypeAttribute.
            Type nativeAttributeClassType = typeof(NativeTypeAttribute);
            // Tagged values from a matching column, if one is found, become attributes on the
            // property.
            CheckForAndAddTaggedValues(vMClassDescriptor.ViewModelClass, name, cvp.CustomAttributes);

            GenerateBindableAttribute(cvp.CustomAttributes);

            CodeExpression resultMethod;
            CodeExpression value = null;
            if (desc.VMMemberKind == VMMemberKind.Attribute || desc.VMMemberKind == VMMemberKind.Attribute_AsExternalId || desc.VMMemberKind == VMMemberKind.ComboboxPresentation || desc.VMMemberKind == VMMemberKind.vCurrent || desc.VMMemberKind == VMMemberKind.vSelected)
            {
                // A missing MemberType returns the property with its attributes but without getter
                // or setter statements.
                if (desc.MemberType == null)
                    return cvp; /// ERROR     

                string typeName;
                Type runtimeType = typeof(object);
                CodeExpression primitive = null;

                //Bunch of cases to determine the exact type of the member
                Type objectType = desc.MemberType.ObjectType;
                // Enumerations use the model's type name, wrapped as Nullable<E> when AllowNull.
                // runtimeType stays object, so the getter casts Value by that name and passes no
                // default argument.
                if (desc.MemberType.ClassifierType == Eco.UmlRt.ClassifierType.Enumeration)
                {
                    typeName = desc.MemberType.Name;
                    if (desc.AllowNull)
                    {
                        typeName = "Nullable<" + typeName + ">";
                    }
                }
                else if (desc.MemberType.ClassifierType == Eco.UmlRt.ClassifierType.Collection && (desc.MemberType as ICollectionType).ElementType.ClassifierType == Eco.UmlRt.ClassifierType.Enumeration)
                {
                    // Enum collections are exposed as IEnumerable<E>. The getter reads TypedList
                    // from a VMNativeTypeCollection<E>, and the setter is suppressed.
                    typeName = "IEnumerable<" + (desc.MemberType as ICollectionType).ElementType.Name + ">";
                    string nativeTypeCollectionTypeName = "Eco.ViewModel.Runtime.VMNativeTypeCollection<" + (desc.MemberType as ICollectionType).ElementType.Name + ">";
                    CodeMethodInvokeExpression attrx = new CodeMethodInvokeExpression(new CodeMethodReferenceExpression(new CodeThisReferenceExpression(), "GetMemberOfflineAware"));
                    attrx.Parameters.Add(new CodePrimitiveExpression(name));
                    attrx.Parameters.Add(new CodeTypeOfExpression(nativeTypeCollectionTypeName));

                    value = new CodeFieldReferenceExpression(new CodeCastExpression(nativeTypeCollectionTypeName, attrx), "TypedList");
                    skipSetter = true;
                }
                else if (objectType != null)
                {
                    // CLR types give the property type directly. A value type that allows null is
                    // wrapped as Nullable<T>. Example: int with AllowNull becomes int?, which is
                    // generic, so no default value is computed.
                    typeName = objectType.FullName;
                    runtimeType = objectType;
                    // The IsGenericType test keeps an already generic type from being wrapped a
                    // second time.
                    if (desc.AllowNull && (runtimeType.IsPrimitive || runtimeType.IsValueType) && !runtimeType.IsGenericType)
                        runtimeType = typeof(Nullable<>).MakeGenericType(runtimeType);

                    // Non-nullable value types pass a default to GetMemberOfflineAware: MinValue
                    // for TimeSpan and DateTime, Empty for Guid and ViewModelReferenceType, and
                    // otherwise the Activator default, such as 0 for int or false for bool.
                    if (!runtimeType.IsGenericType && runtimeType.IsValueType)
                    {
                        if (objectType == typeof(TimeSpan))
                            primitive = new CodePropertyReferenceExpression(new CodeTypeReferenceExpression(typeof(TimeSpan)), "MinValue");
                        else if (objectType == typeof(DateTime))
                            primitive = new CodePropertyReferenceExpression(new CodeTypeReferenceExpression(typeof(DateTime)), "MinValue");
                        else if (objectType == typeof(Guid))
                            primitive = new CodePropertyReferenceExpression(new CodeTypeReferenceExpression(typeof(Guid)), "Empty");
                        else if (objectType == typeof(ViewModelReferenceType))
                            primitive = new CodePropertyReferenceExpression(new CodeTypeReferenceExpression(typeof(ViewModelReferenceType)), "Empty");
                        else
                            primitive = new CodePrimitiveExpression(Activator.CreateInstance(runtimeType));
                    }
                }
                else
                {
                    // Collections of model classes get no setter. The getter returns TypedList
                    // from a VMNativeTypeCollection cast, with the element name qualified through
                    // the package map.
                    if (desc.MemberType.ClassifierType == Eco.UmlRt.ClassifierType.Collection)
                    {
                        skipSetter = true;
                        string tn = (desc.MemberType as ICollectionType).ElementType.Name;
                        // Example: an element Line in a package whose Id maps to App.Model becomes
                        // App.Model.Line.
                        if ((desc.MemberType as ICollectionType).ElementType.Package != null)
                            tn = _packageidnamespaceDict[(desc.MemberType as ICollectionType).ElementType.Package.Id] + "." + tn;
                        typeName = "IEnumerable<" + tn + ">";
                        // ^^ use this type in code
                        // vv use this actual type as a cast from the Eco Runtime
                        string nativeTypeCollectionTypeName = "Eco.ViewModel.Runtime.VMNativeTypeCollection<" + tn + ">";
                        CodeMethodInvokeExpression attrx = new CodeMethodInvokeExpression(new CodeMethodReferenceExpression(new CodeThisReferenceExpression(), "GetMemberOfflineAware"));
                        attrx.Parameters.Add(new CodePrimitiveExpression(name));
                        attrx.Parameters.Add(new CodeTypeOfExpression(nativeTypeCollectionTypeName));

                        value = new CodeFieldReferenceExpression(new CodeCastExpression(nativeTypeCollectionTypeName, attrx), "TypedList");
                    }
                    else
                    {
                        // Non-collection model types are qualified the same way and read through
                        // the NativeTypeAttribute cast below.
                        string tn = desc.MemberType.Name;
                        if (desc.MemberType.Package != null)
                            tn = _packageidnamespaceDict[desc.MemberType.Package.Id] + "." + tn;
                        typeName = tn;
                    }
                }
                // value is set only by the two collection branches; every other case reads
                // NativeTypeAttribute.Value and casts it.
                if (value == null)
                {
                    CodeMethodInvokeExpression attr = new CodeMethodInvokeExpression(new CodeMethodReferenceExpression(new CodeThisReferenceExpression(), "GetMemberOfflineAware"));
                    attr.Parameters.Add(new CodePrimitiveExpression(name));
                    attr.Parameters.Add(new CodeTypeOfExpression(typeof(NativeTypeAttribute)));
                    if (primitive != null)
                        attr.Parameters.Add(primitive);
                    CodeFieldReferenceExpression codeFieldReferenceExpression = new CodeFieldReferenceExpression(new CodeCastExpression(typeof(NativeTypeAttribute), attr), "Value");

                    // The cast uses the CLR type when one was found, else the type-name string.
                    // Example: an int member yields (int)(...).Value, while an enum Status yields
                    // (Status)(...).Value.
                    if (runtimeType != typeof(object))
                        resultMethod = new CodeCastExpression(runtimeType, codeFieldReferenceExpression);
                    else
                        resultMethod = new CodeCastExpression(typeName, codeFieldReferenceExpression);
                }
                else
                    resultMethod = value;
                // The property type follows the same rule, so the getter cast and the declared
                // type always agree.
                if (runtimeType != typeof(object))
                    cvp.Type = new CodeTypeReference(runtimeType);
                else
                    cvp.Type = new CodeTypeReference(typeName);
            }
            else if (desc.VMMemberKind == VMMemberKind.SingleAssociation)
            {
                // Typed as the target descriptor's generated class. The getter casts
                // VMSingleAssociation.Value to that class, and the setter assigns the same
                // holder's Value.
                string typeName = desc.TargetDescriptorForAssociation.Name;
                CodeMethodInvokeExpression attr = new CodeMethodInvokeExpression(new CodeMethodReferenceExpression(new CodeThisReferenceExpression(), "GetMemberOfflineAware"));
                attr.Parameters.Add(new CodePrimitiveExpression(name));
                attr.Parameters.Add(new CodeTypeOfExpression(typeof(VMSingleAssociation)));
                CodeFieldReferenceExpression codeFieldReferenceExpression = new CodeFieldReferenceExpression(new CodeCastExpression(typeof(VMSingleAssociation), attr), "Value");
                nativeAttributeClassType = typeof(VMSingleAssociation);
                resultMethod = new CodeCastExpression(typeName, codeFieldReferenceExpression);
                cvp.Type = new CodeTypeReference(typeName);
            }
            else //ToMany
            {
                // Any remaining kind is handled as a many association. VMManyAssociation<T> is
                // returned directly as IList<T> without a Value step, and the only caller always
                // passes skipSetter true for these kinds, so no setter is emitted.
                string typeName = desc.TargetDescriptorForAssociation.Name;
                string vmManyAssocTypeName = "VMManyAssociation<" + typeName + ">";
                CodeMethodInvokeExpression attr = new CodeMethodInvokeExpression(new CodeMethodReferenceExpression(new CodeThisReferenceExpression(), "GetMemberOfflineAware"));
                attr.Parameters.Add(new CodePrimitiveExpression(name));
                attr.Parameters.Add(new CodeTypeOfExpression(vmManyAssocTypeName));
                resultMethod = new CodeCastExpression(vmManyAssocTypeName, attr);
                cvp.Type = new CodeTypeReference("IList<" + typeName + ">");
            }
            
            // Every branch that reaches this point has assigned resultMethod, so each emitted
            // property has a getter.
            cvp.GetStatements.Add(new CodeMethodReturnStatement(resultMethod));
            // The setter repeats the same GetMemberOfflineAware lookup without a default argument
            // and assigns the incoming value to the holder's Value.
            if (!skipSetter)
            {
                CodeMethodInvokeExpression attr2 = new CodeMethodInvokeExpression(new CodeMethodReferenceExpression(new CodeThisReferenceExpression(), "GetMemberOfflineAware"));
                attr2.Parameters.Add(new CodePrimitiveExpression(name));
                attr2.Parameters.Add(new CodeTypeOfExpression(nativeAttributeClassType));
                CodeFieldReferenceExpression codeFieldReferenceExpression = new CodeFieldReferenceExpression(new CodeCastExpression(nativeAttributeClassType, attr2), "Value");

                CodeAssignStatement ca = new CodeAssignStatement(codeFieldReferenceExpression, new CodeVariableReferenceExpression("value"));
                cvp.SetStatements.Add(ca);
            }
            return cvp;
        }

        /// <summary>
        /// Finds the view model column whose RuntimeName equals the property name, then looks in
        /// _allcolumns for a column with the same Name whose SpanNestingBase has this view model
        /// class's name, and copies that column's tagged values. The return means at most one
        /// column contributes.
        /// </summary>
        void CheckForAndAddTaggedValues(ViewModelClass vmc, string colname, CodeAttributeDeclarationCollection codeAttributeDeclarationCollection)
        {
            foreach (var vc in vmc.Columns)
            {
                if (vc.RuntimeName == colname)
                {
                    foreach (Column m in _allcolumns)
                    {
                        // Columns without a SpanNestingBase are skipped, so they never contribute
                        // tagged values.
                        if (m.Name == vc.Name && m.SpanNestingBase != null)
                        {
                            if (m.SpanNestingBase.Name == vmc.Name)
                            {
                                CodegenUtils.GenerateTaggedValues(m, codeAttributeDeclarationCollection);
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}
