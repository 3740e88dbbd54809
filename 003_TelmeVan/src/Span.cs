using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Eco.Actions.Runtime;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.ViewModel.Runtime;
using Eco.UmlRt;
using Eco.UmlCodeAttributes;
using System.Web;
using System.Xml.Linq;
using Eco.Handles;
using Eco.ModelLayer;
using Eco.Services;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Linq.Expressions;

namespace TelmeVan
{
    [UmlElement(Id = "{254667e9-9c79-4a49-905a-8bc01fa43d37}")]
    [UmlTaggedValue("Eco.DefaultStringRepresentation", "self.Name" ) ]
    [Preserve]
    [Checksum(1017333399)]
    public class Span : SpanNestingBase
    {
        public static Func<string, ViewModelRTCreator> OnDesignTimeResolveOfViewModelRTCreator = null;
        public static Func<IEcoServiceProvider> OnDesignTimeAccessIEcoServiceProvider = null;
        public static Func<ActionsRuntime> OnDesignTimeAccessActionsRuntime = null;
        private static System.Net.Http.HttpClient _httpClientShared = null;

        public static Action<Span, ViewModel, Object> OnRefreshViewModelPlanRTB = null;
        public static Action<Span> OnDoVibeUIDesign = null;
        public static Action<Span> OnDoVibeInformationContentInView = null;

        public string LastKnownFileName { get; set; }

        public int SawA_vCurrentWeCouldNotGetTypeOfInThisPass { get; set; }
        public bool IsMemorySeeker()
        {
            return GetTaggedValueBool("MemorySeeker", false);
        }
        public bool IsSeeker()
        {
            foreach (Nesting n in Nesting)
                if (n.UsedForSeekerColumns)
                    return true;
            return false;
        }
        [UmlElement(Id = "e4cc84b3-d077-42c4-8bc1-e9e99447ecfa")]
        public void ShowSpanEditor()
        {
            ((IElement)AsIObject()).ServiceProvider.GetEcoService<IModlrUIEvents>().ShowViewModelEditor(this);
        }

        [UmlElement(Id = "a0ff2f9e-3998-488e-bc39-8110a7ede260")]
        public void ShowStylesInModel()
        {
            ((IElement)AsIObject()).ServiceProvider.GetEcoService<IModlrUIEvents>().ShowStylesInModel(this);
        }

        public void CleanColumnsThatWherePartOfPCTreeButParentPCWasRemoved()
        {
            foreach (Column c in OwnedColumns.ToArray())
                if (c.PlacingContainer != null && c.PlacingContainer.IsGhost())
                    ((Eco.ModelLayer.MdrSuper)c).AsIObject().Delete();
        }

        [UmlElement(Id = "eb216e44-b9dc-4a85-aa9c-0ade7744b47c")]
        public void RefreshTransientSubColumns()
        {
            RefreshTransientSubColumnsBase(UseSubColumnDisplay);
            foreach (Nesting n in Nesting)
                n.RefreshTransientSubColumnsBase(UseSubColumnDisplay);
        }

        public override string GetSearchRepCol(int col)
        {
            switch (col)
            {
                case 1: return Name;
                //return kind of object in 2
                case 2: return "";
            }
            return base.GetSearchRepCol(col);
        }

        [UmlElement(Id = "969801b8-8416-4e8e-8707-c8adf3b988db")]
        public void DoViewModelPlanUpdate(ViewModelReferenceType selfVM)
        {
            AsyncDoViewModelPlanUpdate(selfVM);
        }
        async Task<string> AsyncDoViewModelPlanUpdate(ViewModelReferenceType selfVM)
        {
           

            var vm = selfVM.Value as ViewModel;

            ViewModelRTCreator rtcre = null;
            if (OnDesignTimeResolveOfViewModelRTCreator != null)
            {
                rtcre = OnDesignTimeResolveOfViewModelRTCreator(id);
            }
            else
            {
                //GetEcoSpaceService gives you thread sate ecospace and it will do nothing for you
                rtcre = ViewModelDefinitionsInApplication.ViewModelFromName(RuntimeName, EcoServiceHelper.GetEcoSpaceService(this.ServiceProvider()) as EcoSpace
                    );
            }
            if (rtcre == null) return "";
            var docx = XDocument.Parse(rtcre.GetAsXml());
            //e.g. "ViewModelPlanInformationContent" or "ViewModelPlan" or "ViewModelPlanImprovements"
            ClearAttribute(docx, "ViewModelPlanInformationContent");
            ClearAttribute(docx, "ViewModelPlan");
            ClearAttribute(docx, "ViewModelPlanImprovements");

            string datatosend = "Given this NorviRen ViewModelDefinition you can analyze the ocl expressions and deduce What information is shown (expression) and what rules control what is visible(VisibleExpression).\r\n";
            datatosend += "The root is Span and it has a Class reference this is the information class for self in ocl expressions.\r\n";
            datatosend += "Columns are widgets shown on screen - they may point out a ReferedNesting - this nesting then points out the Class reference for context of the expressions in the nesting.\r\n";
            datatosend += "Follow through to ReferedNesting and explain columns seen.\r\n";
            datatosend += "when a Nesting is marked with UsedForSeekerColumns the expression are used for searching the database and the ExpressionForVisible on any owned columns are controlling if the expression is active or not\r\n";
            datatosend += "ReadOnlyExpression and VisibleExpression of Columns are always in the context of the Span.\r\n";
            datatosend += "PlacingContainers are flexboxes that may be defined to make UI responsive - VisibleExpression of the placingcontainer is in the context of the Span or Nesting where it is defined\r\n";
            datatosend += "Give your answer as short as possible to answer the question: What information is shown or used - use Class names when known -  and what rules control what is visible.\r\n";
            datatosend += "Keep a dry and formal tone.\r\n";
            datatosend += docx.ToString();

            this.ViewModelPlanInformationContent = await AsyncAskLLMInternal(datatosend);
            if (!string.IsNullOrEmpty(this.ViewModelPlan))
            {
                string thesecondQuestion = "The goal is to identify the gap in the implementation vs the plan, ie what is missing from the implementation.\r\n";
                thesecondQuestion += "The intended plan for this ViewModel is:\r\n";
                thesecondQuestion += this.ViewModelPlan + "\r\n";
                thesecondQuestion += "The current implementation of the ViewModel covers this:\r\n";
                thesecondQuestion += this.ViewModelPlanInformationContent + "\r\n";
                thesecondQuestion += "Give your answer as short as possible to answer the question: What is not yet fullfilled from the plan.\r\n";
                thesecondQuestion += "Keep a dry and formal tone.\r\n";
                this.ViewModelPlanImprovements = await AsyncAskLLMInternal(thesecondQuestion);
            }
            else
                this.ViewModelPlanImprovements = "";

            var es = EcoServiceHelper.GetEcoSpaceService(this.ServiceProvider()).GetEcoSpace() as EcoSpace;
            IEcoServiceProvider theSPToUse = es;
            if (OnDesignTimeAccessIEcoServiceProvider != null)
                theSPToUse = OnDesignTimeAccessIEcoServiceProvider();

            ActionsRuntime actionsrt = null;
            if (OnDesignTimeAccessActionsRuntime != null)
            {
                actionsrt = OnDesignTimeAccessActionsRuntime();
            }
            else
                actionsrt = ViewModelDefinitionsInApplication.GetActionsRuntime( (EcoServiceHelper.GetEcoSpaceService(this.ServiceProvider()) as EcoSpace).GetType());
            

            if (theSPToUse != null && actionsrt != null)
            {
                string datatosend2 = "Actions comes in 3 variants GlobalActions=MainMenu, ClassActions=ActionAvailableFromAClassOfThatType, ContextActions=OtherViewModelOwnedActions  .\r\n";
                datatosend2 += "Ignore properties without value and with value False. The following actions leading here are found:\r\n";
                int actcount = 0;
                foreach (GlobalActionRuntime act in actionsrt.GlobalActions)
                    if (act.BringUpViewModel_Identity == this.id)
                    {
                        datatosend2 += act.XElementRef.ToString() + "\r\n";
                        actcount++;
                    }
                foreach (var act in actionsrt.ClassActions)
                    if (act.BringUpViewModel_Identity == this.id)
                    {
                        datatosend2 += act.XElementRef.ToString() + "\r\n";
                        actcount++;
                    }
                foreach (var act in actionsrt.ContextActions)
                    if (act.BringUpViewModel_Identity == this.id)
                    {
                        datatosend2 += act.XElementRef.ToString() + "\r\n";
                        actcount++;
                    }
                datatosend2 += "Summarize how a user gets here and what data it brings either in RootObject expression or the OnShow expression.\r\n";
                datatosend2 += "If IsModel or IsPopup is true this should be said otherwise dont mention it. \r\n";
                datatosend2 += "AccessGroup is also important to mention if set and if there is a CodeComment given consider it in your answer. \r\n";
                datatosend2 += "Keep a dry and formal tone.\r\n";
                if(actcount>0)
                    this.ViewModelPlanActionsLeadingHere = await AsyncAskLLMInternal(datatosend2);
                else
                    this.ViewModelPlanActionsLeadingHere = "";


                var datatosend3 = "Actions comes in 2 variants ClassActions=ActionAvailableFromAClassOfThatType, ContextActions=ViewModelOwnedActions.\r\n";
                datatosend3 += "Actions are available per nesting level in the ViewModel. Refreign from using Id and IdRef and instead use Name property. Ignore properties with empty value or False. \r\n";
                string datatosend4 = datatosend3;
                var vm2 = rtcre.Iterate(null, null, "EcoSpaceDefault", null, null, null, theSPToUse, false);
                if (vm2 != null)
                {
                    int actcount3 = 0;
                    int actcount4 = 0;

                   foreach (ViewModelClass vmc in vm2.AllViewModelClasses.Values)
                        if (!vmc.IsAdmin && !vmc.UsedForSeekerColumns)
                    {
                        Boolean boolNavHeaderDone = false;
                        Boolean boolNonNavHeaderDone = false;
                            List<AbstractActionRuntime> absactsonlyforbutton = null;
                            var listofabsact = actionsrt.GetActionsBasedOnViewModelClass(vmc, null, out absactsonlyforbutton  );
                            
                             if (listofabsact.Count > 0)
                            {
                            foreach (AbstractActionRuntime act in listofabsact)
                                {
                                    if (!String.IsNullOrEmpty(act.BringUpViewModel_Identity))
                                    {
                                    if (!boolNavHeaderDone)
                                    {
                                        datatosend3 += "The following actions are available on nesting level " + vmc.Name + ":\r\n";
                                        boolNavHeaderDone = true;
                                    }
                                        datatosend3 += act.XElementRef.ToString() + ":\r\n";
                                        actcount3++;
                                    }
                                    else
                                {
                                    if (!boolNonNavHeaderDone)
                                    {
                                        datatosend4 += "The following actions are available on nesting level " + vmc.Name + ":\r\n";
                                        boolNonNavHeaderDone = true;
                                    }
                                    actcount4++;
                                    datatosend4 += act.XElementRef.ToString() + ":\r\n";
                                }
                            }
                        }


                        foreach (ViewModelColumn vmcol in vmc.Columns)
                            if (vmcol.IsAction && String.IsNullOrEmpty(vmcol.AbstractActionIdRef) && !vmcol.IsInPlacePopup)  // we check if it is an action button
                            {
                            {
                                    if (!boolNonNavHeaderDone)
                                    {
                                        datatosend4 += "The following actions are available on nesting level " + vmc.Name + ":\r\n";
                                        boolNonNavHeaderDone = true;
                                    }

                                    datatosend4 += "<button name='" + vmcol.Name + "' ExpressionForEnable='" + vmcol.ExpressionForEnable + "' ExecuteExpression='" + vmcol.Expression + "' >\r\n";
                                    actcount4++;
                                }
                            }
                    }




                    datatosend3 += "Summarize where actions navigate to from here. Be as brief as possible. \r\n";
                    datatosend3 += "Analyze the AccessGroup, the ocl in Expression, EnableExpression and ViewModelRootObject summarize the what the action does\r\n";
                    datatosend3 += "Keep a dry and formal tone.\r\n";
                    if(actcount3>0)
                    this.ViewModelPlanActionsNavigatingAway = await AsyncAskLLMInternal(datatosend3);
                else
                    this.ViewModelPlanActionsNavigatingAway = "";



                    datatosend4 += "Summarize what actions do. Be as brief as possible. \r\n";
                    datatosend4 += "Analyze the AccessGroup, the ocl in Expression, EnableExpression summarize what information the action creates or changes\r\n";
                    datatosend4 += "Keep a dry and formal tone.\r\n";

                    if (actcount4 > 0)
                        this.ViewModelPlanNonNavigatingActions = await AsyncAskLLMInternal(datatosend4);
                    else
                        this.ViewModelPlanNonNavigatingActions = "";
                }

            }

            //inject presentation in in control -> to HTML widget
            RefreshRTBText(selfVM);

            return "";
        }

        private static void ClearAttribute(XDocument docx, string attriname)
        {
            var attr = docx.Root.Attribute(attriname);
            if (attr != null)
            {
                attr.Value = "";
            }
        }

        public static async Task<string> AsyncAskLLM(string datatosend)
        {
            return await AsyncAskLLMInternal(datatosend);
        }
        private static async Task<string> AsyncAskLLMInternal(string datatosend, bool retryonce = true)
        {
            if (_httpClientShared == null)
            {
                _httpClientShared = new System.Net.Http.HttpClient();
                _httpClientShared.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                _httpClientShared.Timeout = TimeSpan.FromMinutes(5);
            }

            var datatosendjsonsafe = System.Text.Json.JsonSerializer.Serialize(datatosend);
            var request1 = new System.Net.Http.HttpRequestMessage();
            request1.Method =new HttpMethod("POST");
            request1.RequestUri = new Uri("https://generativelanguage.googleapis.com/v1beta/models/gemini-2.5-flash:generateContent");
            request1.Headers.Add("x-goog-api-key", "YOUR_API_KEY");
            request1.Headers.Add("Host", "generativelanguage.googleapis.com");
            string template = @"{
    ""contents"": [
      {
        ""parts"": [
          {
            ""text"": "+datatosendjsonsafe+ @"
          }
        ]
      }
    ]
  }";

            StringContent content = new System.Net.Http.StringContent(template);

            request1.Content = content;
            var response = await _httpClientShared.SendAsync(request1);
            if (response.IsSuccessStatusCode)
            {
                var json_response = await response.Content.ReadAsStringAsync();
                var jsonObject = JObject.Parse(json_response);

                var allmessages = jsonObject["candidates"];

                var stop = (string)allmessages[0]["finishReason"];

                var finalmessage = allmessages[0]["content"]["parts"][0]["text"];

                return finalmessage.ToString();
            }
            else if (retryonce)
            {
                System.Threading.Thread.Sleep(1000);
                return await AsyncAskLLMInternal(datatosend, false);
            }

            return "Issue:" + response.StatusCode.ToString();
        }

        [UmlElement(Id = "8d90d8a8-d36e-40cc-83ae-eaa8c6470c16")]
        public void RefreshRTBText(ViewModelReferenceType selfVM)
        {
            var vm = selfVM.Value as ViewModel;
            if (vm != null)
            {
                var column = vm.RootViewModelClass.ColumnFromName("InfoAsRTB");
                if (column != null)
                {
                    if (OnRefreshViewModelPlanRTB != null)
                    {
                        var control = column.SpawnedArtifacts["control"];
                        OnRefreshViewModelPlanRTB(this, vm, control);
                    }
                }
            }
        }

        [UmlElement(Id = "ddf903e4-7f2f-48b7-98c7-0bf52f3d4e62")]
        public void DoVibeUIDesign(ViewModelReferenceType selfVM)
        {
            if (OnDoVibeUIDesign != null) OnDoVibeUIDesign(this);
        }

        [UmlElement(Id = "4bfc4b87-a754-4b0d-ba9b-3b01255c6c64")]
        [UmlMetaAttribute("isQuery", true)]
        public string GetTypeOfViewModel()
        {

            if (IsSeeker()) return "seeker";
            else if (RequiresRootObject) return "document";
            else return "valuestore";
        }

        [UmlElement(Id = "ad12aa49-5c70-43a2-8eac-df5f930f72e4")]
        public void DoVibeInformationContent(ViewModelReferenceType selfVM)
        {
            if (OnDoVibeInformationContentInView != null) OnDoVibeInformationContentInView(this);
        }

        private int _UseSubColumnCreationEnsurerDeriveThisIsJustADummyThatIncreaseForEachUpdate = 0;

        [GeneratedCode("ECO", "7.2.0.0")]
        public Span(IEcoServiceProvider serviceProvider) : base(serviceProvider)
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

        [GeneratedCode("ECO", "7.2.0.0")]
        public Span(IContent content) : base(content)
        {
        }

        [GeneratedCode("ECO", "7.2.0.0")]
        public Span()
        {
            eco_Content = new EcoOfflineValues();
            ObjectCreated();
        }

        private void ObjectCreated()
        {
            id = Guid.NewGuid().ToString();
        }

        [GeneratedCode("ECO", "7.2.0.0")]
        public override void set_MemberByIndex(int index, object value)
        {
            switch (index)
            {
                case Eco_LoopbackIndices.HideSidebar:
                    HideSidebar = (bool)value;
                    break;
                case Eco_LoopbackIndices.Savebar:
                    Savebar = (bool)value;
                    break;
                case Eco_LoopbackIndices.HideMenubar:
                    HideMenubar = (bool)value;
                    break;
                default:
                    base.set_MemberByIndex(index, value);
                    break;
            }
        }

        [GeneratedCode("ECO", "7.2.0.0")]
        public override object get_MemberByIndex(int index)
        {
            return base.get_MemberByIndex(index);
        }

        [UmlElement(Id = "0e8bb47a-a5e3-4a32-af4f-a9ccd4a9594e", Index = Eco_LoopbackIndices.RequiresRootObject)]
        [UmlMetaAttribute("initialValue", "false")]
        [UmlTaggedValue("ModelLayer.DefaultValue", "False")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public bool RequiresRootObject
        {
            get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.RequiresRootObject, typeof(bool)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.RequiresRootObject, value, "RequiresRootObject"); }
        }

        [UmlElement(Id = "136d3f7e-4a88-4aee-93e0-84345df573f5", Index = Eco_LoopbackIndices.HideSidebar)]
        [UmlTaggedValue("derived", "True")]
        [UmlTaggedValue("persistence", "transient")]
        [UmlTaggedValue("Eco.DerivedSettable", "True")]
        [UmlTaggedValue("Eco.DerivationOCL", "self.GetTaggedValue( 'HideSidebar' ).tolower='true'")]
        [UmlTaggedValue("Eco.DerivationOCLSet", "self.SetTaggedValue( 'HideSidebar',(not self.HideSidebar).asstring)")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public bool HideSidebar
        {
            get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.HideSidebar, typeof(bool)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.HideSidebar, value, "HideSidebar"); }
        }

        [UmlElement(Id = "156110a0-d19f-4329-90bd-15c126256704", Index = Eco_LoopbackIndices.RowHeight)]
        [UmlMetaAttribute("initialValue", "20")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public int RowHeight
        {
            get { return (int)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.RowHeight, typeof(int)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.RowHeight, value, "RowHeight"); }
        }

        [UmlElement(Id = "46433b4e-d9f9-4dfc-b432-50be5fcb541f", Index = Eco_LoopbackIndices.CodeGen)]
        [UmlMetaAttribute("initialValue", "false")]
        [UmlTaggedValue("ModelLayer.DefaultValue", "False")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public bool CodeGen
        {
            get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.CodeGen, typeof(bool)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.CodeGen, value, "CodeGen"); }
        }

        [UmlElement(Id = "4b37388f-0f40-4a8f-b42c-330177e6d67c", Index = Eco_LoopbackIndices.UsePlacingHints)]
        [UmlMetaAttribute("initialValue", "true")]
        [UmlTaggedValue("ModelLayer.DefaultValue", "True")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public bool UsePlacingHints
        {
            get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.UsePlacingHints, typeof(bool)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.UsePlacingHints, value, "UsePlacingHints"); }
        }

        [UmlElement(Id = "50b8efac-ef69-4ea8-b667-51d04b96f0b6", Index = Eco_LoopbackIndices.UseSubColumnDisplay)]
        [UmlTaggedValue("ModelLayer.DefaultValue", "False")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public bool UseSubColumnDisplay
        {
            get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.UseSubColumnDisplay, typeof(bool)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.UseSubColumnDisplay, value, "UseSubColumnDisplay"); }
        }

        [UmlElement(Id = "57b5dd5f-d26f-4618-8009-2442c77a066d", Index = Eco_LoopbackIndices.ExpressionForAccess)]
        [UmlTaggedValue("Eco.Length", "-1")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public string ExpressionForAccess
        {
            get { return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ExpressionForAccess, typeof(string)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ExpressionForAccess, value, "ExpressionForAccess"); }
        }

        [UmlElement(Id = "63650cfd-d91a-4de0-ae84-3ec022873a4c", Index = Eco_LoopbackIndices.TabOrder)]
        [GeneratedCode("ECO", "7.2.0.0")]
        public SpanTabOrderEnum TabOrder
        {
            get { return (SpanTabOrderEnum)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.TabOrder, typeof(SpanTabOrderEnum)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.TabOrder, value, "TabOrder"); }
        }

        [UmlElement(Id = "6c5c7b4a-f191-433c-929a-58d080d84b2e", Index = Eco_LoopbackIndices.UseSubColumnCreationEnsurer)]
        [UmlTaggedValue("derived", "True")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public int UseSubColumnCreationEnsurer
        {
            get { return (int)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.UseSubColumnCreationEnsurer, typeof(int)); }
        }

        [UmlElement(Id = "6e1a4942-eee5-487a-8b7c-308a4e4d2917", Index = Eco_LoopbackIndices.ColCount)]
        [GeneratedCode("ECO", "7.2.0.0")]
        public int ColCount
        {
            get { return (int)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ColCount, typeof(int)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ColCount, value, "ColCount"); }
        }

        [UmlTaggedValue("Eco.AllowNULL", "True")]
        [UmlElement(Id = "76071387-e00f-41f2-9f7e-12143202a77d", Index = Eco_LoopbackIndices.ViewModelPlanNonNavigatingActions)]
        [UmlTaggedValue("ModelLayer.DefaultValue", "")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public string ViewModelPlanNonNavigatingActions
        {
            get { return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ViewModelPlanNonNavigatingActions, typeof(string)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ViewModelPlanNonNavigatingActions, value, "ViewModelPlanNonNavigatingActions"); }
        }

        [UmlElement(Id = "8ca91a5e-60a2-4fbf-b068-6703be1c6c09", Index = Eco_LoopbackIndices.Savebar)]
        [UmlTaggedValue("derived", "True")]
        [UmlTaggedValue("persistence", "transient")]
        [UmlTaggedValue("Eco.DerivedSettable", "True")]
        [UmlTaggedValue("Eco.DerivationOCL", "self.GetTaggedValue( 'Savebar' ).tolower='true'")]
        [UmlTaggedValue("Eco.DerivationOCLSet", "self.SetTaggedValue( 'Savebar',(not self.Savebar).asstring)")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public bool Savebar
        {
            get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Savebar, typeof(bool)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Savebar, value, "Savebar"); }
        }

        [UmlTaggedValue("Eco.AllowNULL", "True")]
        [UmlElement(Id = "8e7e2a31-09c1-4252-bf2b-931387541679", Index = Eco_LoopbackIndices.ViewModelPlanImprovements)]
        [UmlTaggedValue("ModelLayer.DefaultValue", "")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public string ViewModelPlanImprovements
        {
            get { return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ViewModelPlanImprovements, typeof(string)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ViewModelPlanImprovements, value, "ViewModelPlanImprovements"); }
        }

        [UmlTaggedValue("Eco.AllowNULL", "True")]
        [UmlElement(Id = "9e4bb71f-bc93-4a63-9c93-9d5f3b306445", Index = Eco_LoopbackIndices.ViewModelPlan)]
        [UmlTaggedValue("ModelLayer.DefaultValue", "")]
        [UmlTaggedValue("Eco.Length", "2000")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public string ViewModelPlan
        {
            get { return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ViewModelPlan, typeof(string)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ViewModelPlan, value, "ViewModelPlan"); }
        }

        [UmlElement(Id = "a4470348-562f-4f9d-a44f-43b9e3f56cd3", Index = Eco_LoopbackIndices.PresentationName)]
        [UmlTaggedValue("derived", "True")]
        [UmlTaggedValue("Eco.DerivationOCL", "if self.Category->isempty then\r\n self.Name\r\nelse\r\n self.Category.Name+' : '+self.Name\r\nendif")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public string PresentationName
        {
            get { return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PresentationName, typeof(string)); }
        }

        [UmlTaggedValue("Eco.AllowNULL", "True")]
        [UmlElement(Id = "bbcd6536-f2d5-4cff-b0e9-bea8e5d288df", Index = Eco_LoopbackIndices.ViewModelPlanInformationContent)]
        [UmlTaggedValue("ModelLayer.DefaultValue", "")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public string ViewModelPlanInformationContent
        {
            get { return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ViewModelPlanInformationContent, typeof(string)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ViewModelPlanInformationContent, value, "ViewModelPlanInformationContent"); }
        }

        [UmlElement(Id = "cde11795-9b38-46ae-bbbf-bafafc783b13", Index = Eco_LoopbackIndices.HideMenubar)]
        [UmlTaggedValue("derived", "True")]
        [UmlTaggedValue("persistence", "transient")]
        [UmlTaggedValue("Eco.DerivedSettable", "True")]
        [UmlTaggedValue("Eco.DerivationOCL", "self.GetTaggedValue( 'HideMenubar' ).tolower='true'")]
        [UmlTaggedValue("Eco.DerivationOCLSet", "self.SetTaggedValue( 'HideMenubar',(not self.Hidemenubar).asstring)")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public bool HideMenubar
        {
            get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.HideMenubar, typeof(bool)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.HideMenubar, value, "HideMenubar"); }
        }

        [UmlElement(Id = "d6e538ee-1a7b-4e52-9f49-e75720613d15", Index = Eco_LoopbackIndices.ExpressionForReadOnly)]
        [UmlTaggedValue("ModelLayer.DefaultValue", "")]
        [UmlTaggedValue("Eco.Length", "-1")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public string ExpressionForReadOnly
        {
            get { return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ExpressionForReadOnly, typeof(string)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ExpressionForReadOnly, value, "ExpressionForReadOnly"); }
        }

        [UmlTaggedValue("Eco.AllowNULL", "True")]
        [UmlElement(Id = "e9e46c0c-4f22-47c6-9fd1-44a9cb803d65", Index = Eco_LoopbackIndices.ViewModelPlanActionsLeadingHere)]
        [UmlTaggedValue("ModelLayer.DefaultValue", "")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public string ViewModelPlanActionsLeadingHere
        {
            get { return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ViewModelPlanActionsLeadingHere, typeof(string)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ViewModelPlanActionsLeadingHere, value, "ViewModelPlanActionsLeadingHere"); }
        }

        [UmlElement(Id = "eb008023-d88a-49e8-acfb-f716290efd07", Index = Eco_LoopbackIndices.ColWidth)]
        [UmlMetaAttribute("initialValue", "50")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public int ColWidth
        {
            get { return (int)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ColWidth, typeof(int)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ColWidth, value, "ColWidth"); }
        }

        [UmlElement(Id = "fe869743-63b3-4528-864b-a59b41e74090", Index = Eco_LoopbackIndices.ActionsAreOptInNotOptOut)]
        [UmlTaggedValue("ModelLayer.DefaultValue", "False")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public bool ActionsAreOptInNotOptOut
        {
            get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ActionsAreOptInNotOptOut, typeof(bool)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ActionsAreOptInNotOptOut, value, "ActionsAreOptInNotOptOut"); }
        }

        [UmlElement(Id = "ff49c5c0-9f82-4dab-8a01-d310bb1a22e9", Index = Eco_LoopbackIndices.RowCount)]
        [GeneratedCode("ECO", "7.2.0.0")]
        public int RowCount
        {
            get { return (int)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.RowCount, typeof(int)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.RowCount, value, "RowCount"); }
        }

        [UmlTaggedValue("Eco.AllowNULL", "True")]
        [UmlElement(Id = "ff51d02d-013a-4ee5-b6fd-d71b30e10928", Index = Eco_LoopbackIndices.ViewModelPlanActionsNavigatingAway)]
        [UmlTaggedValue("ModelLayer.DefaultValue", "")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public string ViewModelPlanActionsNavigatingAway
        {
            get { return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ViewModelPlanActionsNavigatingAway, typeof(string)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ViewModelPlanActionsNavigatingAway, value, "ViewModelPlanActionsNavigatingAway"); }
        }

        [UmlElement("AssociationEnd", Id = "{0960d707-8ba5-44d8-baa4-a6cf0e854a09}", Index = Eco_LoopbackIndices.Nesting)]
        [UmlMetaAttribute("aggregation", AggregationKind.Composite)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanNesting), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.Ordered", "True")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public IEcoList<Nesting> Nesting
        {
            get { return (IEcoList<Nesting>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Nesting, typeof(IEcoList<Nesting>)); }
        }

        [UmlElement("AssociationEnd", Id = "{976c7213-9032-41a9-8e41-4b2ba76c7479}", Index = Eco_LoopbackIndices.OwnedColumns)]
        [UmlMetaAttribute("aggregation", AggregationKind.Composite)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanColumn), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.Ordered", "True")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public IEcoList<Column> OwnedColumns
        {
            get { return (IEcoList<Column>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.OwnedColumns, typeof(IEcoList<Column>)); }
        }

        [UmlElement("AssociationEnd", Id = "{fcce9032-e065-4514-966c-15c0efc3df53}", Index = Eco_LoopbackIndices.Class)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanClass), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..1")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public Eco.ModelLayer.Class Class
        {
            get { return (Eco.ModelLayer.Class)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Class, typeof(Eco.ModelLayer.Class)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Class, value, "Class"); }
        }

        [UmlElement("AssociationEnd", Id = "03dc7e4b-a1ce-40b8-9770-622909a72949", Index = Eco_LoopbackIndices.ContextActions)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanViewModelContextContextActionContextActions), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.DeleteAction", "Cascade")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public IEcoList<ContextAction> ContextActions
        {
            get { return (IEcoList<ContextAction>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ContextActions, typeof(IEcoList<ContextAction>)); }
        }

        [UmlElement("AssociationEnd", Id = "2094f705-8e26-4aa9-962b-842f175b2649", Index = Eco_LoopbackIndices.PossibleActions)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanSpanPossibleActionsAbstractActionPossibleActions), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public IEcoList<AbstractAction> PossibleActions
        {
            get { return (IEcoList<AbstractAction>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PossibleActions, typeof(IEcoList<AbstractAction>)); }
        }

        [UmlElement("AssociationEnd", Id = "26cba781-c9e9-4479-879f-0b269638c864", Index = Eco_LoopbackIndices.VACDefinition)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanSpansVACDefinitionVACDefinition), Index = 0)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public IEcoList<VACDefinition> VACDefinition
        {
            get { return (IEcoList<VACDefinition>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.VACDefinition, typeof(IEcoList<VACDefinition>)); }
        }

        [UmlElement("AssociationEnd", Id = "2c1959a0-0c9f-4fa0-9ba0-4731b074dcfb", Index = Eco_LoopbackIndices.SpanValidations)]
        [UmlMetaAttribute("aggregation", AggregationKind.Composite)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanSpanSpanValidationRuleSpanValidations), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public IEcoList<SpanValidationRule> SpanValidations
        {
            get { return (IEcoList<SpanValidationRule>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.SpanValidations, typeof(IEcoList<SpanValidationRule>)); }
        }

        [UmlElement("AssociationEnd", Id = "3400fe56-ad4e-4df5-b0e9-ee0887a74029", Index = Eco_LoopbackIndices.OptOutConstraints)]
        [UmlMetaAttribute("aggregation", AggregationKind.Aggregate)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanOptedOutInSpanConstraintOptOutConstraints), Index = 0)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public IEcoList<Eco.ModelLayer.Constraint> OptOutConstraints
        {
            get { return (IEcoList<Eco.ModelLayer.Constraint>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.OptOutConstraints, typeof(IEcoList<Eco.ModelLayer.Constraint>)); }
        }

        [UmlElement("AssociationEnd", Id = "4709fe77-13a1-4a33-80b6-ac0f830718b8", Index = Eco_LoopbackIndices.AccessGroups)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanViewModelsAccessGroupAccessGroups), Index = 0)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public IEcoList<AccessGroup> AccessGroups
        {
            get { return (IEcoList<AccessGroup>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AccessGroups, typeof(IEcoList<AccessGroup>)); }
        }

        [UmlElement("AssociationEnd", Id = "5345ca90-b620-4058-83e9-c4b8c58bb83d", Index = Eco_LoopbackIndices.ShowByActions)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanBringUpViewModelAbstractActionShowByActions), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public IEcoList<AbstractAction> ShowByActions
        {
            get { return (IEcoList<AbstractAction>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ShowByActions, typeof(IEcoList<AbstractAction>)); }
        }

        [UmlElement("AssociationEnd", Id = "68bf2c59-eab6-44ae-b6cf-b6e246cbf088", Index = Eco_LoopbackIndices.CriteriaForServerSideExecute)]
        [UmlMetaAttribute("aggregation", AggregationKind.Composite)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanSpanCriteriaForServerSideExecuteCriteriaForServerSideExecute), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..1")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public CriteriaForServerSideExecute CriteriaForServerSideExecute
        {
            get { return (CriteriaForServerSideExecute)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.CriteriaForServerSideExecute, typeof(CriteriaForServerSideExecute)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.CriteriaForServerSideExecute, value, "CriteriaForServerSideExecute"); }
        }

        [UmlElement("AssociationEnd", Id = "745d8276-98bf-4ecb-b7b5-3333e75faf01", Index = Eco_LoopbackIndices.ApplicationViewModel)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanSpanApplicationViewModelApplicationViewModel), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public IEcoList<ApplicationViewModel> ApplicationViewModel
        {
            get { return (IEcoList<ApplicationViewModel>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ApplicationViewModel, typeof(IEcoList<ApplicationViewModel>)); }
        }

        [UmlElement("AssociationEnd", Id = "7fddad5f-a8c2-4fe1-abb1-fe6388805aad", Index = Eco_LoopbackIndices.DuckTypesTo)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanDuckTypedByClassDuckTypesTo), Index = 0)]
        [UmlMetaAttribute("multiplicity", "0..1")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public Eco.ModelLayer.Class DuckTypesTo
        {
            get { return (Eco.ModelLayer.Class)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.DuckTypesTo, typeof(Eco.ModelLayer.Class)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.DuckTypesTo, value, "DuckTypesTo"); }
        }

        [UmlElement("AssociationEnd", Id = "85896372-807f-47cb-938b-c9475e4d948f", Index = Eco_LoopbackIndices.Category)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanSpanCategoryCategory), Index = 0)]
        [UmlMetaAttribute("multiplicity", "0..1")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public Category Category
        {
            get { return (Category)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Category, typeof(Category)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Category, value, "Category"); }
        }

        [UmlElement("AssociationEnd", Id = "86c954c2-148d-43c0-8763-bcc1820a0856", Index = Eco_LoopbackIndices.MountedInColumn)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ColumnMountedInColumnSpanMountedViewModel), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public IEcoList<Column> MountedInColumn
        {
            get { return (IEcoList<Column>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.MountedInColumn, typeof(IEcoList<Column>)); }
        }

        [UmlElement("AssociationEnd", Id = "8b469ff0-daa2-4bdc-a528-2af58033a814", Index = Eco_LoopbackIndices.AllPossibleActionsForCompleteViewModel)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanSpan2AbstractActionAllPossibleActionsForCompleteViewModel), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.DerivationOCL", "self.PossibleActions->union(self.Nesting.PossibleActions)")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public IEcoList<AbstractAction> AllPossibleActionsForCompleteViewModel
        {
            get { return (IEcoList<AbstractAction>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AllPossibleActionsForCompleteViewModel, typeof(IEcoList<AbstractAction>)); }
        }

        [UmlElement("AssociationEnd", Id = "9a1afb45-8bae-4e62-b914-3e3edd6e001f", Index = Eco_LoopbackIndices.OptOutActionInSpan)]
        [UmlMetaAttribute("aggregation", AggregationKind.Composite)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.OptOutActionInSpanOptOutActionInSpanSpanSpan), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public IEcoList<OptOutActionInSpan> OptOutActionInSpan
        {
            get { return (IEcoList<OptOutActionInSpan>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.OptOutActionInSpan, typeof(IEcoList<OptOutActionInSpan>)); }
        }

        [UmlElement("AssociationEnd", Id = "9af7f7c4-be41-49e6-b2dc-bab29970a1cf", Index = Eco_LoopbackIndices.IncludesMounted)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanIncludesMountedSpanSpan_parent), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.DerivationOCL", "let localmounted=self.OwnedColumns->reject(x|x.ReferedNesting->notempty).MountedViewModel->union(self.Nesting.OwnedColumns->reject(x|x.ReferedNesting->notempty).MountedViewModel)->asset in\r\n(\r\nlocalmounted->union(localmounted.IncludesMounted)->asset\r\n)")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public IEcoList<Span> IncludesMounted
        {
            get { return (IEcoList<Span>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.IncludesMounted, typeof(IEcoList<Span>)); }
        }

        [UmlElement("AssociationEnd", Id = "9edf84ea-8ef2-4320-8e3d-435afba5a33a", Index = Eco_LoopbackIndices.RowSplitterPosition)]
        [UmlMetaAttribute("aggregation", AggregationKind.Composite)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SplitterPositionRowSplitterPositionSpanSpan2), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public IEcoList<SplitterPosition> RowSplitterPosition
        {
            get { return (IEcoList<SplitterPosition>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.RowSplitterPosition, typeof(IEcoList<SplitterPosition>)); }
        }

        [UmlElement("AssociationEnd", Id = "a464af51-44ec-4a55-9a19-2c469fe6a4a8", Index = Eco_LoopbackIndices.AllNonOptOutActionsForCompleteViewModel)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.AbstractActionAllNonOptOutActionsForCompleteViewModelSpanSpan3), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.DerivationOCL", "self.PossibleActions->reject(a|a.OptOutAction->filterontype(OptOutActionInSpan)->select(ao| ao.safeCast(OptOutActionInSpan).Span=self )->size>0)\r\n->union(\r\nself.Nesting->collect(n|n,n.PossibleActions->reject(a|a.OptOutAction->filterontype(OptOutActionInNesting)->select(ao| ao.safeCast(OptOutActionInNesting).Nesting->exists(n2|n2=n) )->size>0 ))\r\n.part2)\r\n->union(self.OwnedColumns->select(IsAction)\r\n.ActionToExecute)\r\n->union(self.Nesting.OwnedColumns->select(IsAction)\r\n.ActionToExecute)")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public IEcoList<AbstractAction> AllNonOptOutActionsForCompleteViewModel
        {
            get { return (IEcoList<AbstractAction>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AllNonOptOutActionsForCompleteViewModel, typeof(IEcoList<AbstractAction>)); }
        }

        [UmlElement("AssociationEnd", Id = "caa9531e-7798-4318-94f0-b11fdebe5808", Index = Eco_LoopbackIndices.SpanVariables)]
        [UmlMetaAttribute("aggregation", AggregationKind.Composite)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanSpanSpanVariableSpanVariables), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public IEcoList<SpanVariable> SpanVariables
        {
            get { return (IEcoList<SpanVariable>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.SpanVariables, typeof(IEcoList<SpanVariable>)); }
        }

        [UmlElement("AssociationEnd", Id = "d0406d90-401a-4aa6-a232-231a2668a7ba", Index = Eco_LoopbackIndices.Reports)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ReportReportsSpanSpan), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public IEcoList<Report> Reports
        {
            get { return (IEcoList<Report>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Reports, typeof(IEcoList<Report>)); }
        }

        [UmlElement("AssociationEnd", Id = "d8fa473a-7d4e-4c50-b941-fcc7803c8651", Index = Eco_LoopbackIndices.ColumnSplitterPosition)]
        [UmlMetaAttribute("aggregation", AggregationKind.Composite)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SplitterPositionColumnSplitterPositionSpanSpan), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public IEcoList<SplitterPosition> ColumnSplitterPosition
        {
            get { return (IEcoList<SplitterPosition>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ColumnSplitterPosition, typeof(IEcoList<SplitterPosition>)); }
        }

        [UmlElement("AssociationEnd", Id = "e872c91b-5dd7-4c20-95da-307f93a85bbb", Index = Eco_LoopbackIndices.PossibleConstraints)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ConstraintPossibleConstraintsSpanSpanPossibleConstraints), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.DerivationOCL", "self.Class->union(self.Nesting.Class).AllSuperClassesAndSelf.Constraint->asset")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public IEcoList<Eco.ModelLayer.Constraint> PossibleConstraints
        {
            get { return (IEcoList<Eco.ModelLayer.Constraint>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PossibleConstraints, typeof(IEcoList<Eco.ModelLayer.Constraint>)); }
        }

        [UmlElement("AssociationEnd", Id = "f86fae4b-bc4a-404b-be63-0259d9db59be", Index = Eco_LoopbackIndices.PlacedViewModel)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanSpanPlacedViewModelPlacedViewModel), Index = 0)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public IEcoList<PlacedViewModel> PlacedViewModel
        {
            get { return (IEcoList<PlacedViewModel>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PlacedViewModel, typeof(IEcoList<PlacedViewModel>)); }
        }

        private void UseSubColumnCreationEnsurerDerive(ref int res)
        {
            _UseSubColumnCreationEnsurerDeriveThisIsJustADummyThatIncreaseForEachUpdate++;
            res = _UseSubColumnCreationEnsurerDeriveThisIsJustADummyThatIncreaseForEachUpdate;
            RefreshTransientSubColumns();
        }

        private void PossibleActionsDerive(ref List<AbstractAction> res)
        {
            res = new List<AbstractAction>();
            if (Class != null)
            {
                foreach (Eco.ModelLayer.Class c in Class.AllSuperClassesAndSelf)
                    foreach (ClassAction classAction in Class_ClassActions_Extender.ClassActions(c))
                        if (!classAction.IsDragAction)
                            res.Add(classAction);
            }
            foreach (ContextAction contextAction in ContextActions)
                res.Add(contextAction);
            foreach (Column column in OwnedColumns)
                if (column.IsAction && column.ActionToExecute != null)
                    res.Add(column.ActionToExecute);
        }

        public struct Eco_LoopbackIndices
        {
            public const int Eco_FirstMember = 26;
            public const int RequiresRootObject = 26;
            public const int HideSidebar = 27;
            public const int RowHeight = 28;
            public const int CodeGen = 29;
            public const int UsePlacingHints = 30;
            public const int UseSubColumnDisplay = 31;
            public const int ExpressionForAccess = 32;
            public const int TabOrder = 33;
            public const int UseSubColumnCreationEnsurer = 34;
            public const int ColCount = 35;
            public const int ViewModelPlanNonNavigatingActions = 36;
            public const int Savebar = 37;
            public const int ViewModelPlanImprovements = 38;
            public const int ViewModelPlan = 39;
            public const int PresentationName = 40;
            public const int ViewModelPlanInformationContent = 41;
            public const int HideMenubar = 42;
            public const int ExpressionForReadOnly = 43;
            public const int ViewModelPlanActionsLeadingHere = 44;
            public const int ColWidth = 45;
            public const int ActionsAreOptInNotOptOut = 46;
            public const int RowCount = 47;
            public const int ViewModelPlanActionsNavigatingAway = 48;
            public const int Nesting = 49;
            public const int OwnedColumns = 50;
            public const int Class = 51;
            public const int ContextActions = 52;
            public const int PossibleActions = 53;
            public const int VACDefinition = 54;
            public const int SpanValidations = 55;
            public const int OptOutConstraints = 56;
            public const int AccessGroups = 57;
            public const int ShowByActions = 58;
            public const int CriteriaForServerSideExecute = 59;
            public const int ApplicationViewModel = 60;
            public const int DuckTypesTo = 61;
            public const int Category = 62;
            public const int MountedInColumn = 63;
            public const int AllPossibleActionsForCompleteViewModel = 64;
            public const int OptOutActionInSpan = 65;
            public const int IncludesMounted = 66;
            public const int RowSplitterPosition = 67;
            public const int AllNonOptOutActionsForCompleteViewModel = 68;
            public const int SpanVariables = 69;
            public const int Reports = 70;
            public const int ColumnSplitterPosition = 71;
            public const int PossibleConstraints = 72;
            public const int PlacedViewModel = 73;
            public const int Eco_MemberCount = 74;
        }
    }

}
