namespace TelmeVan
{
    using Eco.Handles;
    using Eco.ModelLayer;
    using Eco.ObjectImplementation;
    using Eco.ObjectRepresentation;
    using Eco.Services;
    using Eco.UmlCodeAttributes;
    using Eco.UmlCodeAttributes.UmlPersistenceAttributes;
    using System;
    using System.CodeDom.Compiler;
    
    [UmlElement(Id="8b92b183-41c5-49f4-8738-419c79474869")]
    [Checksum(-166550590)]
    [Preserve]public class AbstractAction : ModelElement
    {
        public static EventHandler<EventArgs> OnCopy;
    
        public static EventHandler<EventArgs> OnPaste;
    
        #region Methods
        
        [UmlElement(Id="82f02cc2-2e9a-4daa-99e6-9a500b2852fb")]
        public void BringUpOCLEditorForEnableExpression()
        {
            AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().BringUpOCLEditorForEnableExpression(this);
        }
        
        [UmlElement(Id="504d88aa-5eed-4b4c-ad34-7e16c2550cb0")]
        public void BringUpOCLEditorForExecuteExpression()
        {
            AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().BringUpOCLEditorForExecuteExpression(this);
        }
        
        [UmlElement(Id="c7ec092b-f678-476e-8cd2-f7862977ae96")]
        public void BringUpOCLEditorForExecuteRootObjectViewModel()
        {
            AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().BringUpOCLEditorForExecuteRootObjectViewModel(this);
        }
        
        [UmlElement(Id="3428961b-e54f-4d49-b426-bb00dfb45f2f")]
        public void BringUpOCLEditorForExecuteAfterModalOk()
        {
            AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().BringUpOCLEditorForExecuteAfterModalOk(this);
        }
        
        [UmlElement(Id="7e8b03e1-e238-4588-bd65-10ac801451cc")]
        public void EditMenuGroups()
        {
            AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().BringUpEditMenuGroups(this);
        }
        
        [UmlElement(Id="ee2c4a20-50a4-43a0-9c2f-b15be55c0b4a")]
        public void BringUpOclEditorForOnShow()
        {
            AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().BringUpOCLEditorForOnShow(this);
        }
        
        [UmlElement(Id="e5742cc2-1666-45f5-a79e-f83d663fd8fb")]
        public void BringUpOclEditorForViewModelOkEnableExpression()
        {
            AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().BringUpOclEditorForViewModelOkEnableExpression(this);
        }
        
        [UmlElement(Id="dfd463ed-70ff-4b44-b0ce-4ef15d999c34")]
        public void BringUpAccessGroupsEditor()
        {
            AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().BringUpAccessGroupsEditorForAction(this);
        }
        
        [UmlElement(Id="0fc897e5-a103-477e-9718-2e6ca9b65d80")]
        public void ShowViewModelContext()
        {
            if(this is TelmeVan.ContextAction) 
                AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().ShowViewModelContext(this);
        }
        
        [UmlElement(Id="f5e2addd-7a4f-4db2-83d5-d5b6975b6cf3")]
        public void ShowViewModelBringUp()
        {
            AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().ShowViewModelBringUp(this);
        }
        
        [UmlElement(Id="b651bf87-99a3-4b4e-92ed-8f4a2328b678")]
        public void ShowActionUsage()
        {
            AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().ShowActionUsage(this);
        }
        
        [UmlElement(Id="1313f02a-d719-4965-99b4-a6a8a07c1a5c")]
        public void Copy()
        {
            if(OnCopy!=null)
                OnCopy(this, EventArgs.Empty);
        }
        
        [UmlElement(Id="b44ef3ed-fa44-4775-a53e-7846d3dd5b02")]
        public void Paste()
        {
            if(OnPaste!=null)
                OnPaste(this, EventArgs.Empty);
        }
        
        [UmlElement(Id="2ef6e1c8-871f-4702-a95d-68a628a188ff")]
        [UmlMetaAttribute("isQuery", true)]
        public bool CheckExp(string exp, string typeofexp)
        {
            return AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().CheckExp(this, typeofexp);
        }
        public void SetAutoFormTagIfAutoFormAndNotjustTemplate(bool ifAutoFormAndNotjustTemplate)
        {
            if (ifAutoFormAndNotjustTemplate)
                SetTaggedValue("AutoForm", "true");
            else
                SetTaggedValue("AutoFormTemplate", "true");
        } 
        [UmlElement(Id="ce465c38-d95e-4047-8a56-2f5b293c249c")]
        public void BringUpPickMaterialDesignIconForAction()
        {
            AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().BringUpPickMaterialDesignIconForAction(this);
        }
        
        #endregion
        #region model Methods
        
        [UmlElement(Id="17556de3-f525-447b-9ea5-e44d2378a21c")]
        public void BringUpEditor()
        {
            AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().BringUpActionsEditor(this);
        }
        
        public override string GetSearchRepCol(int col) {
            switch (col)
            {
                case 1:
                    return ListPresentation;
                case 2:
                    return "";
            }
            return base.GetSearchRepCol(col);
        }
        
        public override void LateUniqify()
        {
            if (this is ContextAction && ((ContextAction)this).ViewModelContext != null)
            {
                Name = GetUniqueNameInListAvoidClashWithSelf(((ContextAction)this).ViewModelContext.ContextActions.AsIObjectList);
                return;
            }
            if (this is ClassAction && ((ClassAction)this).ClassToPerformActionOn != null)
            {
                Name = GetUniqueNameInListAvoidClashWithSelf(((ClassAction)this).ClassToPerformActionOn.ClassActions().AsIObjectList);
                return;
            }
            if (this is GlobalAction)
            {
                Name = GetUniqueNameInListAvoidClashWithSelf(this.ServiceProvider().GetEcoService<IExtentService>().AllInstances<GlobalAction>().AsIObjectList);
            }
            
        }
        #endregion
        #region constructors
        
        [GeneratedCode("ECO", "7.1.0.0")]
        public AbstractAction(IEcoServiceProvider serviceProvider) : 
                base(serviceProvider)
        {
            try
            {
                ObjectCreated();
            }
            catch (Exception)
            {
                this.Deinitialize(serviceProvider);
                throw;
            }
        }
        
        [GeneratedCode("ECO", "7.1.0.0")]
        public AbstractAction(IContent content) : 
                base(content)
        {
        }

        [GeneratedCode("ECO", "7.1.0.0")]
        public AbstractAction() 
        {
            eco_Content = new EcoOfflineValues();
            ObjectCreated();
        }

        private void ObjectCreated()
        {
            Id = Guid.NewGuid().ToString();
        }
        #endregion
        
        public struct Eco_LoopbackIndices
        {
            public const int Eco_FirstMember = 11;
            
            public const int ShortcutKeyModifierWindows = 11;
            
            public const int CodeComment = 12;
            
            public const int ShortcutKey = 13;
            
            public const int ExecuteExpression = 14;
            
            public const int AreYouSureCancelVerb = 15;
            
            public const int Presentation = 16;
            
            public const int ViewModelIsModal = 17;
            
            public const int AreYouSureExecuteVerb = 18;
            
            public const int HintWhenEnabled = 19;
            
            public const int EnableExpression = 20;
            
            public const int SaveBeforeNavigate = 21;
            
            public const int ViewModelExecuteExpressionOnShow = 22;
            
            public const int DividerGroupTagSortKey = 23;
            
            public const int AreYouSureQuestion = 24;
            
            public const int Id = 25;
            
            public const int EffectiveSortOrder = 26;
            
            public const int ShortcutKeyModifierControl = 27;
            
            public const int ListPresentationTypedDetails = 28;
            
            public const int PresentationInFind = 29;
            
            public const int HintWhenDisabled = 30;
            
            public const int ViewModelModalOkEnableExpression = 31;
            
            public const int ViewModelExecuteExpressionAfterModalOk = 32;
            
            public const int ViewModelRootObjectExpression = 33;
            
            public const int ViewModelIsPopUp = 34;
            
            public const int SubMenuGroup = 35;
            
            public const int ExecuteFrameworkRuntimeAction = 36;
            
            public const int DividerGroupTag = 37;
            
            public const int ShortcutKeyModifierAlt = 38;
            
            public const int ListPresentation = 39;
            
            public const int AutoSave = 40;
            
            public const int SubMenuGroupSortKey = 41;
            
            public const int ShortcutKeyModifierShift = 42;
            
            public const int Symbol = 43;
            
            public const int AccessGroups = 44;
            
            public const int BringUpReport = 45;
            
            public const int BringUpViewModel = 46;
            
            public const int ExecutedBy = 47;
            
            public const int MenuGroup = 48;
            
            public const int OptOutAction = 49;
            
            public const int Eco_MemberCount = 50;
        }
        
        #region Persistence Overrides
        [GeneratedCode("ECO", "7.1.0.0")]
        public override void set_MemberByIndex(int index, object value)
        {
            base.set_MemberByIndex(index, value);
        }
        
        [GeneratedCode("ECO", "7.1.0.0")]
        public override object get_MemberByIndex(int index)
        {
            return base.get_MemberByIndex(index);
        }
        #endregion
        #region Properties
        
        [UmlElement(Id="03edc974-5ce5-4053-b81a-708036623c83", Index=11)]
        [GeneratedCode("ECO", "7.1.0.0")]
        public bool ShortcutKeyModifierWindows
        {
            get
            {
                return (bool)eco_Content.get_MemberByIndex_OfflineAware(11, typeof(bool));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(11, value, "ShortcutKeyModifierWindows");
            }
        }
        
        [UmlTaggedValue("Eco.AllowNULL", "True")]
        [UmlElement(Id="09119154-3bc8-454b-a371-aa02c36f8f16", Index=12)]
        [GeneratedCode("ECO", "7.1.0.0")]
        public string CodeComment
        {
            get
            {
                return (string)eco_Content.get_MemberByIndex_OfflineAware(12, typeof(string));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(12, value, "CodeComment");
            }
        }
        
        [UmlElement(Id="0ad1d6f5-a574-4aa1-85df-76f4d7df69d7", Index=13)]
        [GeneratedCode("ECO", "7.1.0.0")]
        public string ShortcutKey
        {
            get
            {
                return (string)eco_Content.get_MemberByIndex_OfflineAware(13, typeof(string));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(13, value, "ShortcutKey");
            }
        }
        
        [UmlElement(Id="14889211-d595-4298-9c7f-49490a286b5d", Index=14)]
        [GeneratedCode("ECO", "7.1.0.0")]
        public string ExecuteExpression
        {
            get
            {
                return (string)eco_Content.get_MemberByIndex_OfflineAware(14, typeof(string));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(14, value, "ExecuteExpression");
            }
        }
        
        [UmlElement(Id="1dc7b52d-733c-468c-af18-ef3db100dcdc", Index=15)]
        [GeneratedCode("ECO", "7.1.0.0")]
        public string AreYouSureCancelVerb
        {
            get
            {
                return (string)eco_Content.get_MemberByIndex_OfflineAware(15, typeof(string));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(15, value, "AreYouSureCancelVerb");
            }
        }
        
        [UmlElement(Id="2f9cc267-0fcc-4aa7-986c-99e08142a39c", Index=16)]
        [UmlMetaAttribute("initialValue", "<Name>")]
        [GeneratedCode("ECO", "7.1.0.0")]
        public string Presentation
        {
            get
            {
                return (string)eco_Content.get_MemberByIndex_OfflineAware(16, typeof(string));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(16, value, "Presentation");
            }
        }
        
        [UmlElement(Id="345cd842-3228-4fce-8b9d-d32d26b16522", Index=17)]
        [GeneratedCode("ECO", "7.1.0.0")]
        public bool ViewModelIsModal
        {
            get
            {
                return (bool)eco_Content.get_MemberByIndex_OfflineAware(17, typeof(bool));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(17, value, "ViewModelIsModal");
            }
        }
        
        [UmlElement(Id="34da9344-51cf-4727-8e3d-cbd34aac3424", Index=18)]
        [GeneratedCode("ECO", "7.1.0.0")]
        public string AreYouSureExecuteVerb
        {
            get
            {
                return (string)eco_Content.get_MemberByIndex_OfflineAware(18, typeof(string));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(18, value, "AreYouSureExecuteVerb");
            }
        }
        
        [UmlMetaAttribute("isQuery", true)]
        [UmlTaggedValue("Eco.Body", "self.optOutAction.SpanNestingBase->exists(inb|inb=nb)")]
        [UmlElement(Id="48975ab2-b9ba-4fa5-8f65-afe6883e349f")]
        [GeneratedCode("ECO", "7.1.0.0")]
        public bool IsOptOutForNestingBase(TelmeVan.SpanNestingBase nb)
        {
            object result = AsIObject().Invoke("IsOptOutForNestingBase", new object[] {
                        nb});
            return (bool)result;
        }
        
        [UmlElement(Id="48a27254-963f-4a5a-8c8b-e8913a8f70cf", Index=19)]
        [GeneratedCode("ECO", "7.1.0.0")]
        public string HintWhenEnabled
        {
            get
            {
                return (string)eco_Content.get_MemberByIndex_OfflineAware(19, typeof(string));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(19, value, "HintWhenEnabled");
            }
        }
        
        [UmlElement(Id="54f385b6-cefe-4dc9-9739-9ce5f8c1c8b9", Index=20)]
        [GeneratedCode("ECO", "7.1.0.0")]
        public string EnableExpression
        {
            get
            {
                return (string)eco_Content.get_MemberByIndex_OfflineAware(20, typeof(string));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(20, value, "EnableExpression");
            }
        }
        
        [UmlTaggedValue("ModelLayer.DefaultValue", "False")]
        [UmlElement(Id="60b9ed8a-2fef-41ea-a8e2-10b5e13b92ea", Index=21)]
        [GeneratedCode("ECO", "7.1.0.0")]
        public bool SaveBeforeNavigate
        {
            get
            {
                return (bool)eco_Content.get_MemberByIndex_OfflineAware(21, typeof(bool));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(21, value, "SaveBeforeNavigate");
            }
        }
        
        [UmlElement(Id="664931ce-9e59-4688-91b5-0779ff931d3f", Index=22)]
        [GeneratedCode("ECO", "7.1.0.0")]
        public string ViewModelExecuteExpressionOnShow
        {
            get
            {
                return (string)eco_Content.get_MemberByIndex_OfflineAware(22, typeof(string));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(22, value, "ViewModelExecuteExpressionOnShow");
            }
        }
        
        [UmlElement(Id="6a40e68d-09ec-4c6f-b82d-ef9454712505", Index=23)]
        [GeneratedCode("ECO", "7.1.0.0")]
        public string DividerGroupTagSortKey
        {
            get
            {
                return (string)eco_Content.get_MemberByIndex_OfflineAware(23, typeof(string));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(23, value, "DividerGroupTagSortKey");
            }
        }
        
        [UmlElement(Id="77590c2c-5998-4542-908f-d50e3c05db14", Index=24)]
        [GeneratedCode("ECO", "7.1.0.0")]
        public string AreYouSureQuestion
        {
            get
            {
                return (string)eco_Content.get_MemberByIndex_OfflineAware(24, typeof(string));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(24, value, "AreYouSureQuestion");
            }
        }
        [UmlElement(Id="81ac0bdb-bc0c-405c-8a4a-908f39556689", Index=25)]
        [GeneratedCode("ECO", "7.1.0.0")]
        public string Id
        {
            get
            {
                return (string)eco_Content.get_MemberByIndex_OfflineAware(25, typeof(string));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(25, value, "Id");
            }
        }
        
        [UmlTaggedValue("persistence", "transient")]
        [UmlTaggedValue("derived", "True")]
        [UmlElement(Id="83491a13-fbb0-45da-8882-005d6775793f", Index=26)]
        [UmlTaggedValue("Eco.DerivationOCL", "self.MenuGroup.SortKey+\'-\'+self.DividerGroupTag+\'-\'+self.DividerGroupTagSortKey+\'-\'+\r\nif " +
            "self.Presentation=\'<Name>\' then\r\n  self.Name\r\nelse\r\n  self.Presentation\r\nendif")]
        [GeneratedCode("ECO", "7.1.0.0")]
        public string EffectiveSortOrder
        {
            get
            {
                return (string)eco_Content.get_MemberByIndex_OfflineAware(26, typeof(string));
            }
        }
        
        [UmlElement(Id="877c116c-6761-4514-8dae-3c7c45caf836", Index=27)]
        [GeneratedCode("ECO", "7.1.0.0")]
        public bool ShortcutKeyModifierControl
        {
            get
            {
                return (bool)eco_Content.get_MemberByIndex_OfflineAware(27, typeof(bool));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(27, value, "ShortcutKeyModifierControl");
            }
        }
        
        [UmlTaggedValue("derived", "True")]
        [UmlElement(Id="87d8bbb4-e942-4151-bdeb-f01e55031b4f", Index=28)]
        [UmlTaggedValue("Eco.DerivationOCL", "-- overriden in derivation expressions\r\n\'\'")]
        [GeneratedCode("ECO", "7.1.0.0")]
        public string ListPresentationTypedDetails
        {
            get
            {
                return (string)eco_Content.get_MemberByIndex_OfflineAware(28, typeof(string));
            }
        }
        
        [UmlTaggedValue("Eco.AllowNULL", "True")]
        [UmlElement(Id="8ddd2e3f-8b66-4a83-990b-07e4caff6a01", Index=29)]
        [UmlTaggedValue("Eco.DerivationOCL", "\'Derived exp override\'")]
        [UmlTaggedValue("derived", "True")]
        [GeneratedCode("ECO", "7.1.0.0")]
        public string PresentationInFind
        {
            get
            {
                return (string)eco_Content.get_MemberByIndex_OfflineAware(29, typeof(string));
            }
        }
        
        [UmlElement(Id="9517a9b0-0fac-4d54-9a5a-975eaab93118", Index=30)]
        [GeneratedCode("ECO", "7.1.0.0")]
        public string HintWhenDisabled
        {
            get
            {
                return (string)eco_Content.get_MemberByIndex_OfflineAware(30, typeof(string));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(30, value, "HintWhenDisabled");
            }
        }
        
        [UmlElement(Id="96ea55f7-53f0-4973-a047-f0d566ec30de", Index=31)]
        [GeneratedCode("ECO", "7.1.0.0")]
        public string ViewModelModalOkEnableExpression
        {
            get
            {
                return (string)eco_Content.get_MemberByIndex_OfflineAware(31, typeof(string));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(31, value, "ViewModelModalOkEnableExpression");
            }
        }
        
        [UmlElement(Id="a27524da-b41b-412a-a124-a49c327e3be0", Index=32)]
        [GeneratedCode("ECO", "7.1.0.0")]
        public string ViewModelExecuteExpressionAfterModalOk
        {
            get
            {
                return (string)eco_Content.get_MemberByIndex_OfflineAware(32, typeof(string));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(32, value, "ViewModelExecuteExpressionAfterModalOk");
            }
        }
        
        [UmlElement(Id="b365d054-9bf7-4884-8368-250ea1f22cd9", Index=33)]
        [GeneratedCode("ECO", "7.1.0.0")]
        public string ViewModelRootObjectExpression
        {
            get
            {
                return (string)eco_Content.get_MemberByIndex_OfflineAware(33, typeof(string));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(33, value, "ViewModelRootObjectExpression");
            }
        }
        
        [UmlTaggedValue("ModelLayer.DefaultValue", "False")]
        [UmlElement(Id="b54c112f-ccd1-4524-9258-b3619c86bda2", Index=34)]
        [GeneratedCode("ECO", "7.1.0.0")]
        public bool ViewModelIsPopUp
        {
            get
            {
                return (bool)eco_Content.get_MemberByIndex_OfflineAware(34, typeof(bool));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(34, value, "ViewModelIsPopUp");
            }
        }
        
        [UmlTaggedValue("Eco.Body", "self.optOutAction->select(opt|opt.SpanNestingBase=nb)->collect(x|x.Delete)")]
        [UmlElement(Id="b72cbb54-9f9c-4d0f-ba84-389f1f7c87fd")]
        [GeneratedCode("ECO", "7.1.0.0")]
        public void OptInForNestingBase(TelmeVan.SpanNestingBase nb)
        {
            AsIObject().Invoke("OptInForNestingBase", new object[] {
                        nb});
        }
        
        [UmlElement(Id="bf6c8038-a74d-4f7e-8e41-8416a612c9b4", Index=35)]
        [GeneratedCode("ECO", "7.1.0.0")]
        public string SubMenuGroup
        {
            get
            {
                return (string)eco_Content.get_MemberByIndex_OfflineAware(35, typeof(string));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(35, value, "SubMenuGroup");
            }
        }
        
        [UmlElement(Id="c8644a43-d753-464c-84f6-9a8d60ce08fb", Index=36)]
        [GeneratedCode("ECO", "7.1.0.0")]
        public TelmeVan.FrameworkRuntimeAction ExecuteFrameworkRuntimeAction
        {
            get
            {
                return (TelmeVan.FrameworkRuntimeAction)eco_Content.get_MemberByIndex_OfflineAware(36, typeof(TelmeVan.FrameworkRuntimeAction));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(36, value, "ExecuteFrameworkRuntimeAction");
            }
        }
        
        [UmlElement(Id="cfaa54e7-32ed-4e4a-923e-c3536f792d32", Index=37)]
        [GeneratedCode("ECO", "7.1.0.0")]
        public string DividerGroupTag
        {
            get
            {
                return (string)eco_Content.get_MemberByIndex_OfflineAware(37, typeof(string));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(37, value, "DividerGroupTag");
            }
        }
        
        [UmlTaggedValue("Eco.Body", "if self.optOutAction.SpanNestingBase->exists(inb|inb=nb) then\r\n0\r\nelse\r\n  if" +
            " nb.oclType=Span then\r\n let opt=OptOutActionInSpan.Create in\r\n (\r\n    opt.Span:" +
            "=nb.safecast(Span);\r\n    opt.AbstractAction:=self\r\n  )\r\nelse\r\n let opt=Opt" +
            "OutActionInNesting.Create in\r\n (\r\n    opt.Nesting:=nb.safecast(Nesting);\r\n   " +
            " opt.AbstractAction:=self\r\n  )\r\nendif;\r\n0\r\nendif")]
        [UmlElement(Id="d8dbdacc-e4f7-4763-84fa-56ee2d774ead")]
        [GeneratedCode("ECO", "7.1.0.0")]
        public void OptOutForNestingBase(TelmeVan.SpanNestingBase nb)
        {
            AsIObject().Invoke("OptOutForNestingBase", new object[] {
                        nb});
        }
        
        [UmlElement(Id="df60ae95-9874-4d7f-a984-539d539781d1", Index=38)]
        [GeneratedCode("ECO", "7.1.0.0")]
        public bool ShortcutKeyModifierAlt
        {
            get
            {
                return (bool)eco_Content.get_MemberByIndex_OfflineAware(38, typeof(bool));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(38, value, "ShortcutKeyModifierAlt");
            }
        }
        
        [UmlTaggedValue("derived", "True")]
        [UmlElement(Id="ee38a134-09de-4e68-83b2-5bed67cd8c79", Index=39)]
        [UmlTaggedValue("Eco.DerivationOCL", "self.MenuGroup.SortKey+self.MenuGroup.Name+\'-\'+self.DividerGroupTag+\'-\'+self.Div" +
            "iderGroupTagSortKey+\'-\'+\r\nif self.Presentation=\'<Name>\' then\r\n  self.Name\r\nelse\r\n " +
            " self.Presentation+\' [\'+self.Name+\']\'\r\nendif")]
        [GeneratedCode("ECO", "7.1.0.0")]
        public string ListPresentation
        {
            get
            {
                return (string)eco_Content.get_MemberByIndex_OfflineAware(39, typeof(string));
            }
        }
        
        [UmlTaggedValue("ModelLayer.DefaultValue", "False")]
        [UmlElement(Id="efe37f5b-10bd-41e3-a221-5ba54b170d08", Index=40)]
        [GeneratedCode("ECO", "7.1.0.0")]
        public bool AutoSave
        {
            get
            {
                return (bool)eco_Content.get_MemberByIndex_OfflineAware(40, typeof(bool));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(40, value, "AutoSave");
            }
        }
        
        [UmlElement(Id="f8c51366-3acb-428c-b482-a23e11133327", Index=41)]
        [GeneratedCode("ECO", "7.1.0.0")]
        public string SubMenuGroupSortKey
        {
            get
            {
                return (string)eco_Content.get_MemberByIndex_OfflineAware(41, typeof(string));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(41, value, "SubMenuGroupSortKey");
            }
        }
        
        [UmlElement(Id="fc69da78-1291-48c4-9b16-4e1cbe838244", Index=42)]
        [GeneratedCode("ECO", "7.1.0.0")]
        public bool ShortcutKeyModifierShift
        {
            get
            {
                return (bool)eco_Content.get_MemberByIndex_OfflineAware(42, typeof(bool));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(42, value, "ShortcutKeyModifierShift");
            }
        }
        
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SymbolSymbolAbstractActionAbstractAction), Index=0)]
        [UmlMetaAttribute("multiplicity", "0..1")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [UmlElement("AssociationEnd", Id="2127f1ad-4009-4f9f-9e9a-364933f6ccda", Index=43)]
        [GeneratedCode("ECO", "7.1.0.0")]
        public TelmeVan.Symbol Symbol
        {
            get
            {
                return (TelmeVan.Symbol)eco_Content.get_MemberByIndex_OfflineAware(43, typeof(TelmeVan.Symbol));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(43, value, "Symbol");
            }
        }
        
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.AccessGroupAccessGroupsAbstractActionAbstractActions), Index=0)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [UmlElement("AssociationEnd", Id="4f9de435-cf6a-414c-9e63-a21118bd96b6", Index=44)]
        [GeneratedCode("ECO", "7.1.0.0")]
        public Eco.ObjectImplementation.IEcoList<TelmeVan.AccessGroup> AccessGroups
        {
            get
            {
                return (Eco.ObjectImplementation.IEcoList<TelmeVan.AccessGroup>)eco_Content.get_MemberByIndex_OfflineAware(44, typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.AccessGroup>));
            }
        }
        
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ReportBringUpReportAbstractActionShownByActions), Index=0)]
        [UmlMetaAttribute("multiplicity", "0..1")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [UmlElement("AssociationEnd", Id="528876ed-891c-43e7-a0df-39099c9c432d", Index=45)]
        [GeneratedCode("ECO", "7.1.0.0")]
        public TelmeVan.Report BringUpReport
        {
            get
            {
                return (TelmeVan.Report)eco_Content.get_MemberByIndex_OfflineAware(45, typeof(TelmeVan.Report));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(45, value, "BringUpReport");
            }
        }
        
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanBringUpViewModelAbstractActionShowByActions), Index=0)]
        [UmlMetaAttribute("multiplicity", "0..1")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [UmlElement("AssociationEnd", Id="66ccff2d-1b5f-4f08-b161-532556320947", Index=46)]
        [GeneratedCode("ECO", "7.1.0.0")]
        public TelmeVan.Span BringUpViewModel
        {
            get
            {
                return (TelmeVan.Span)eco_Content.get_MemberByIndex_OfflineAware(46, typeof(TelmeVan.Span));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(46, value, "BringUpViewModel");
            }
        }
        
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ColumnExecutedByAbstractActionActionToExecute), Index=1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [UmlElement("AssociationEnd", Id="9bc3d1af-44bf-450c-ae4a-b7c98b6aa491", Index=47)]
        [GeneratedCode("ECO", "7.1.0.0")]
        public Eco.ObjectImplementation.IEcoList<TelmeVan.Column> ExecutedBy
        {
            get
            {
                return (Eco.ObjectImplementation.IEcoList<TelmeVan.Column>)eco_Content.get_MemberByIndex_OfflineAware(47, typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.Column>));
            }
        }
        
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.AbstractActionAbstractActionMenuGroupMenuGroup), Index=0)]
        [UmlMetaAttribute("multiplicity", "0..1")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [UmlElement("AssociationEnd", Id="c8cbc865-c95d-4e61-9d5b-ed84b4092796", Index=48)]
        [GeneratedCode("ECO", "7.1.0.0")]
        public TelmeVan.MenuGroup MenuGroup
        {
            get
            {
                return (TelmeVan.MenuGroup)eco_Content.get_MemberByIndex_OfflineAware(48, typeof(TelmeVan.MenuGroup));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(48, value, "MenuGroup");
            }
        }
        
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.OptOutActionOptOutActionAbstractActionAbstractAction), Index=1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [UmlElement("AssociationEnd", Id="d7d93dfc-76da-43d8-b329-758e5f5ba7bc", Index=49)]
        [GeneratedCode("ECO", "7.1.0.0")]
        public Eco.ObjectImplementation.IEcoList<TelmeVan.OptOutAction> OptOutAction
        {
            get
            {
                return (Eco.ObjectImplementation.IEcoList<TelmeVan.OptOutAction>)eco_Content.get_MemberByIndex_OfflineAware(49, typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.OptOutAction>));
            }
        }
        #endregion
    }
}
