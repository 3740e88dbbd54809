/*
 * Builds a page from the object model at run time, and what it shows depends on the request
 * parameters. On load, SetupPage reads the parameters and takes one path. It can create an object
 * and redirect to it. It can show a creation form that lists frozen attributes first. It can apply
 * delete, unlink or link actions and redirect to a clean URL. Otherwise it renders a class list, a
 * filterable object list, or a single object's attributes, roles, operations and state machines.
 * The builders record each editable control in the binding lists, and the button handlers use
 * those lists on postback to apply the values, save, filter or refresh. The EcoSpace is obtained
 * through an overridable hook at setup and released through another when the page unloads.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Collections.Generic;
using System.Linq;

using Eco.UmlRt;
using Eco.Services;
using Eco.ObjectRepresentation;

namespace Eco.Web
{
    /// <summary>
    /// Page that builds forms for browsing, creating, editing and linking objects from the model.
    /// </summary>
    public class AutoForm : System.Web.UI.Page
    {
        /// <summary>
        /// Both return null here. SetupPage dereferences EcoSpace, and every builder adds its main
        /// table under ParentControl, so a derived page is expected to override both.
        /// </summary>
        protected virtual Eco.Handles.EcoSpace EcoSpace { get { return null; } }
        protected virtual Control ParentControl { get { return null; } }

        /// <summary>
        /// Called at the start of SetupPage, before the root handle is given the EcoSpace. It is
        /// paired with DoneWithEcoSpace, which Page_Unload calls.
        /// </summary>
        protected virtual void RetrieveEcoSpace()
        {
        }

        protected virtual void DoneWithEcoSpace()
        {
        }

        /// <summary>
        /// Set on the first SetupPage call, so a later call on the same page instance returns at
        /// once and builds no duplicate controls.
        /// </summary>
        private bool m_PageSetupGuard = false;
        /// <summary>
        /// CreateAttributeControl adds one binding per control, in build order. SubmitBtn_Click and
        /// CreateBtn_Click apply them, GetFilterAsOcl asks each for a filter fragment, and
        /// RefreshPropertyControls re-reads them.
        /// </summary>
        private ArrayList myPropertyBindings = new ArrayList();
        /// <summary>
        /// Handed to MethodCallBuilder and StatePageBuilder. SetMethodButtonsEnabledStatus treats
        /// every entry as a MethodButtonBinding.
        /// </summary>
        private ArrayList myMethodBindings = new ArrayList();
        /// <summary>
        /// Holds the object being shown or created. It is cast to RootHandle to receive the
        /// EcoSpace and a static type name, and to ElementHandle so Delete and CreateBtn_Click can
        /// read the element back. It is also passed to the operation and state machine builders.
        /// </summary>
        private Eco.Handles.ReferenceHandle rh = new Eco.Handles.ReferenceHandle();
        /// <summary>
        /// Assigned only by BuildObjectList when the Results section is expanded. Filter replaces
        /// its list with the filtered one.
        /// </summary>
        private AutoFormDataGrid mainGrid = null;

        private void Page_Load(object sender, System.EventArgs e)
        {
            SetupPage();
        }

        /// <summary>
        /// Request.Params searches the query string, form, cookies and server variables. A missing
        /// key becomes string.Empty, so callers compare against string.Empty rather than null.
        /// </summary>
        private string ExtractParameter(string parameterName)
        {
            string param = Request.Params[parameterName];
            return (param != null) ? param : string.Empty;
        }

        /// <summary>
        /// Parses OwnerProperty as an invariant-culture integer. Absent or unparsable values give
        /// -1, which LinkNewObjectAndRedirect reads as "no owner". For example, OwnerProperty=3
        /// gives 3, and OwnerProperty=x gives -1.
        /// </summary>
        private int ExtractPropertyIndex()
        {
            string indexParam = ExtractParameter("OwnerProperty");
            int indexAsInt;
            if (indexParam != string.Empty && int.TryParse(indexParam, NumberStyles.Integer, CultureInfo.InvariantCulture, out indexAsInt))
                return indexAsInt;
            else
                return -1;
        }

        /// <summary>
        /// A Create parameter takes priority over everything else. Without it, DeleteId, UnlinkId
        /// and LinkId are each applied if present, so all three can run in one request before the
        /// redirect. A view is built only when none of them was given.
        /// </summary>
        private void SetupPage()
        {
            if (m_PageSetupGuard)
                return;

            m_PageSetupGuard = true; // Protect against being run more than once

            // Must run before the root handle is wired and before any path touches EcoSpace.
            RetrieveEcoSpace();

            // Setup RootHandle with EcoSpace

            ((Eco.Handles.RootHandle)rh).EcoSpace = EcoSpace;

            // Runs before any builder adds header rows, so the Collapse and Expand parameters of
            // this request are already stored in the session.
            HandleSectionVisibility();

            string rootIdStr = ExtractParameter("RootId");
            string classNameOfObjToCreateStr = ExtractParameter("Class");
            bool createParam = false;
            bool createFrozenParam = false;
            // Any non-empty Create value counts. The class named by Class then decides whether the
            // object is created at once or a form is shown first.
            if (ExtractParameter("Create") != string.Empty) // If Create parameter is passed
                if (WebUtils.HasFrozenAttribute(EcoSpace, classNameOfObjToCreateStr))
                    createFrozenParam = true;
                else
                    createParam = true;

            if (createParam) // Create a new object directly
            {
                // Creates the object immediately. LinkNewObjectAndRedirect ends the response, so
                // no controls are built on this path.
                IObject newObj = ActionExecutor.CreateObject(EcoSpace, classNameOfObjToCreateStr, true);
                LinkNewObjectAndRedirect(newObj);
            }
            else
            {
                // Get name of class, an Id to an object or objects of the class (optional), and property number (optional).
                // Decide what to do based on given parameters.

                if (createFrozenParam) // Create a new object normally but use freeze attributes to decide what to show
                {
                    // Found by name among all classes. The form builder reads its Name and
                    // AllStructuralFeatures.
                    IClass myClass = EcoSpace.TypeSystem.AllClasses.GetItemByName(classNameOfObjToCreateStr);

                    IObject newObj = null;
                    // On the first request no object exists yet, so the attribute controls are
                    // built with a null object and show empty defaults. On postback a fresh object
                    // is placed in the handle before the controls are rebuilt, so the bindings
                    // CreateBtn_Click applies refer to that object.
                    if (IsPostBack)
                    {
                        newObj = ActionExecutor.CreateObject(EcoSpace, classNameOfObjToCreateStr, false);
                        rh.SetElement(newObj);
                        ((Eco.Handles.RootHandle)rh).StaticValueTypeName = classNameOfObjToCreateStr;
                    }

                    // Built after the handle is set, so the bindings and the handle refer to the
                    // same new object.
                    BuildNewObjectWithFreezeAttributesControls(myClass, newObj); // Freeze Attributes Create page
                }
                else
                {
                    bool actionPerformed = false;
                    IObject obj = null;
                    // obj stays null when RootId is empty. In that case the Unlink and Link calls
                    // below receive a null owner, and the view selection falls through to the
                    // class or object list.
                    if (rootIdStr != null && rootIdStr.Length > 0)
                        obj = WebUtils.ObjectForId(EcoSpace, rootIdStr);

                    string deleteIdParam = ExtractParameter("DeleteId");
                    if (deleteIdParam != string.Empty)
                    {
                        // Deletion goes by the id string alone and does not involve obj.
                        ActionExecutor.Delete(EcoSpace, deleteIdParam);
                        actionPerformed = true;
                    }

                    // Unlink and Link both take the owner property index from OwnerProperty and
                    // the other object's id from their own parameter.
                    string unlinkIdParam = ExtractParameter("UnlinkId");
                    if (unlinkIdParam != string.Empty)
                    {
                        ActionExecutor.Unlink(EcoSpace, obj, ExtractPropertyIndex(), unlinkIdParam);
                        actionPerformed = true;
                    }

                    string linkIdParam = ExtractParameter("LinkId");
                    if (linkIdParam != string.Empty)
                    {
                        ActionExecutor.Link(EcoSpace, obj, ExtractPropertyIndex(), linkIdParam);
                        actionPerformed = true;
                    }

                    // The redirect keeps only RootId and drops the action parameters, so reloading
                    // the page does not repeat the action. For example,
                    // page?RootId=5&OwnerProperty=2&UnlinkId=9 redirects to page?RootId=5. The
                    // redirect is called with endResponse false, so Flush and End follow it.
                    if (actionPerformed)
                    {
                        // If an action such as link, unlink, delete etc. has been performed we want to do a redirect to a "clean" page
                        string newURL = Request.Url.LocalPath + "?RootId=" + Request.Params["RootId"];
                        Response.Redirect(newURL, false);
                        Response.Flush();
                        Response.End();
                    }
                    else
                    {
                        // With no Class and no object, the class list is shown. With a Class and
                        // no object, that class's objects are listed, with OwnerId and
                        // OwnerProperty carried along for linking. Whenever an object was
                        // resolved, its details are shown and any Class value is ignored.
                        if (classNameOfObjToCreateStr == string.Empty && obj == null)
                            BuildClassList();
                        else if (classNameOfObjToCreateStr != string.Empty && obj == null)
                            BuildObjectList(ExtractParameter("OwnerId"), ExtractPropertyIndex(), classNameOfObjToCreateStr);
                        else if (obj != null)
                        {
                            // The handle must hold the object before BuildControls, because the
                            // operation and state machine builders receive it.
                            rh.SetElement(obj);
                            ((Eco.Handles.RootHandle)rh).StaticValueTypeName = obj.UmlClass.Name;
                            BuildControls(obj);
                        }
                        // The page is bound only on the first request. On postback, Filter binds
                        // the grid itself after changing its list.
                        if (!IsPostBack)
                        {
                            DataBind(); // Needed to populate the grids initially
                        }
                    }
                }
            }
        }

        private void Page_Unload(object sender, System.EventArgs e)
        {
            // Releases whatever RetrieveEcoSpace obtained, once the page has been processed.
            DoneWithEcoSpace();
        }

        public override void DataBind()
        {
            // Calls ElementHandle.EnsureAllBindingLists before the standard binding of child
            // controls. The first-request DataBind in SetupPage goes through this override.
            Eco.Handles.ElementHandle.EnsureAllBindingLists();
            base.DataBind();
        }

        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent subscribes Page_Load and Page_Unload before base.OnInit, so both
        /// handlers are in place when the Load and Unload events fire.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        ///		<summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        ///		</summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            this.Unload += new System.EventHandler(this.Page_Unload);
        }
        #endregion

        /// <summary>
        /// Writes all changed objects to the persistent store.
        /// </summary>
        public void UpdateDatabase()
        {
            // Passes the full list from the dirty list service to the persistence service in a
            // single call, rather than saving objects one by one.
            IPersistenceService persistenceService = EcoSpace.GetEcoService<IPersistenceService>();
            IDirtyListService dirtyListService = EcoSpace.GetEcoService<IDirtyListService>();
            persistenceService.UpdateDatabaseWithList(dirtyListService.AllDirtyObjects());
        }

        /// <summary>
        /// Redirects to the new object's page. When both OwnerId and a valid OwnerProperty are
        /// present, it also links the new object into that property of the owner and keeps both
        /// parameters in the URL. For example, new id 17, OwnerId=4 and OwnerProperty=2 give
        /// path?RootId=17&amp;OwnerId=4&amp;OwnerProperty=2, and object 17 is linked into property
        /// 2 of object 4.
        /// </summary>
        private void LinkNewObjectAndRedirect(IObject obj)
        {
            // Get OwnerProperty from parameter if it exists
            int ownerProperty = ExtractPropertyIndex();

            // Get OwnerId from parameter if it exists
            string ownerIdStr = ExtractParameter("OwnerId");

            // Get RootId for newly created object
            string newObjRootId = WebUtils.IdForObject(EcoSpace, obj);

            // Build URL for new page
            StringBuilder urlBuilder = new StringBuilder(string.Format(CultureInfo.InvariantCulture, "{0}?{1}={2}",
                Request.Url.LocalPath, "RootId", newObjRootId));
            // Both values are required. An OwnerId without a parsable OwnerProperty redirects
            // without linking.
            if (ownerIdStr != string.Empty && ownerProperty != -1)
            {
                // Resolved here because ActionExecutor.Link takes the owner as an object but the
                // linked object as an id string.
                var ownerObj = WebUtils.ObjectForId(EcoSpace, ownerIdStr);
                urlBuilder.Append(string.Format(CultureInfo.InvariantCulture, "&{0}={1}&{2}={3}", "OwnerId", ownerIdStr, "OwnerProperty", ownerProperty));
                ActionExecutor.Link(EcoSpace, ownerObj, ownerProperty, newObjRootId);
            }

            Response.Redirect(urlBuilder.ToString());
            Response.Flush();
            Response.End();
        }

        /// <summary>
        /// Lists every class except implicit link classes, one row each, with a Show link
        /// (?Class=Name). Classes that are not abstract also get a Create link
        /// (?Create=1&amp;Class=Name).
        /// </summary>
        private void BuildClassList()
        {
            Table mainTable = ControlBuilder.MakeNewTable("MainTable", ParentControl);
            mainTable.CssClass = "EcoAutoFormMainTable";
            SetPageTitle(mainTable, WebStringRes.sAllClassesTitle);

            TableRow classRow = ControlBuilder.MakeNewTableRow("RowClassDropDown", mainTable);
            TableCell classCell = ControlBuilder.MakeNewTableCell("CellControlClassDropDown", classRow);
            classCell.CssClass = "EcoAutoFormControlCell";
            classCell.ColumnSpan = 2;

            Table classListTable = ControlBuilder.MakeNewTable("ClassListTable", classCell);
            classListTable.CssClass = "EcoAutoFormTable";

            // Rows are built only on the first request. A postback renders the outer tables
            // without class rows.
            if (!IsPostBack)
            {
                // Copying into a List<IClass> gives the typed sequence that OrderBy needs. OrderBy
                // on a string key uses the default string comparer, so the order follows the
                // current culture.
                List<IClass> allClasses = new List<IClass>();
                foreach (IClass theClass in EcoSpace.TypeSystem.AllClasses)
                    allClasses.Add(theClass); // Convert IEcoList to List<IClass>
                foreach (IClass theClass in allClasses.OrderBy(x => x.Name)) // OrderBy sorts the list by Linq
                {
                    if (!WebUtils.IsImplicitLinkClass(EcoSpace, theClass.Name))
                    {
                        TableRow currentRow = ControlBuilder.MakeNewTableRow("RowClasses" + theClass.Name, classListTable);
                        TableCell labelCell = ControlBuilder.MakeNewTableCell("CellLabelClass" + theClass.Name, currentRow);
                        TableCell linkShowCell = ControlBuilder.MakeNewTableCell("CellLinkShowClass" + theClass.Name, currentRow);
                        TableCell linkCreateCell = ControlBuilder.MakeNewTableCell("CellLinkCreateClass" + theClass.Name, currentRow);

                        labelCell.CssClass = "EcoAutoFormLabelCell";
                        linkShowCell.CssClass = "EcoAutoFormControlCell";
                        linkCreateCell.CssClass = "EcoAutoFormControlCell";

                        Label lbl = ControlBuilder.MakeNewLabel(labelCell, theClass.Name);
                        HyperLink showLink = ControlBuilder.MakeNewHyperLink("LinkShowClass" + theClass.Name, linkShowCell);
                        showLink.Text = WebStringRes.sShow;
                        showLink.NavigateUrl = string.Format(CultureInfo.InvariantCulture, "{0}?{1}={2}", Request.Url.LocalPath, "Class", theClass.Name);
                        if (!theClass.IsAbstract)
                        {
                            HyperLink createLink = ControlBuilder.MakeNewHyperLink(WebStringRes.sCreate, linkCreateCell);
                            createLink.Text = WebStringRes.sCreate;
                            createLink.NavigateUrl = string.Format(CultureInfo.InvariantCulture, "{0}?{1}=1&{2}={3}", Request.Url.LocalPath, "Create", "Class", theClass.Name);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows an optional filter section and a grid of all instances of the class. When OwnerId
        /// is given, the grid is built with linking buttons that use ownerId and ownerProperty, so
        /// an object can be picked for the owner's role.
        /// </summary>
        private void BuildObjectList(string ownerId, int ownerProperty, string className)
        {
            Table mainTable = ControlBuilder.MakeNewTable("MainTable", ParentControl);
            mainTable.CssClass = "EcoAutoFormMainTable";
            SetPageTitle(mainTable, WebStringRes.sAllObjectsOfClassTitle(className), true);

            WebUtils.AddHeaderRow(mainTable, "Filter", WebStringRes.sFilterHeader, Request, Session);
            IClassifier theClass = EcoSpace.TypeSystem.GetClassifierByName(className);
            if (!WebUtils.IsCollapsedSection(Session, "Filter"))
            {
                if (theClass != null)
                {
                    foreach (IFeature currentFeature in theClass.Features)
                    {
                        // Only attributes become filter fields. With a null object,
                        // CreateAttributeControl reads no values, and the bindings it adds later
                        // supply fragments to GetFilterAsOcl.
                        if (currentFeature.FeatureType == FeatureType.Attribute)
                            CreateAttributeControl(null, currentFeature as IAttribute, mainTable, false); // Create filter controls
                    }
                }

                // The Filter button is added only while the Filter section is expanded, together
                // with its fields.
                TableRow currentrow = ControlBuilder.MakeNewTableRow("RowFilterButton" + className, mainTable);
                TableCell checkcell = ControlBuilder.MakeNewTableCell("CellControlFilterButton" + className, currentrow);
                checkcell.CssClass = "EcoAutoFormControlCell";
                Button filterBtn = new Button();
                filterBtn.Text = WebStringRes.sFilterButtonText;
                filterBtn.Click += new EventHandler(this.FilterBtn_Click);
                checkcell.Controls.Add(filterBtn);
            }

            // On postback the list stays null and the grid is built without data. FilterBtn_Click
            // then supplies a list through Filter.
            IObjectList objectList = null;
            if (!IsPostBack)
            {
                IOclService oclService = EcoSpace.GetEcoService<IOclService>();
                // For class Person this evaluates the expression Person.allInstances().
                objectList = (IObjectList)oclService.Evaluate(className + ".allInstances()");
            }

            WebUtils.AddHeaderRow(mainTable, "Results", WebStringRes.sResultsHeader, Request, Session);
            if (!WebUtils.IsCollapsedSection(Session, "Results"))
            {
                TableRow resultsrow = ControlBuilder.MakeNewTableRow("RowClass" + className, mainTable);
                TableCell resultscell = ControlBuilder.MakeNewTableCell("CellControlClass" + className, resultsrow);
                resultscell.CssClass = "EcoAutoFormControlCell";
                resultscell.ColumnSpan = 2;

                string id = "MainGrid";
                bool makeLinkingButtons = false;
                // Only the presence of OwnerId decides this. ownerProperty is passed through even
                // when it is -1.
                if (ownerId != null && ownerId.Length > 0)
                    makeLinkingButtons = true;
                mainGrid = MultiLinkBuilder.MakeNewDataGrid(id, resultscell, Request, Session, EcoSpace, objectList,
                    ownerId, ownerProperty, makeLinkingButtons, className, null);
            }
        }

        /// <summary>
        /// Build page for creating a new object, attributes with the FreezeAttribute attribute that
        /// are mandatory to fill in shows up in the top of the page, followed by the other attributes.
        /// </summary>
        private void BuildNewObjectWithFreezeAttributesControls(IClass cls, IObject obj)
        {
            // Both header rows are always added. The attribute rows below are built whether or not
            // a section is collapsed.
            Table mainTable = ControlBuilder.MakeNewTable("MainTable", ParentControl);
            mainTable.CssClass = "EcoAutoFormMainTable";
            SetPageTitle(mainTable, WebStringRes.sCreateNewOfClass(cls.Name), true);

            WebUtils.AddHeaderRow(mainTable, "MandatoryAttributes", WebStringRes.sKeyAttributesHeader, Request, Session);

            // First pass: only attributes marked Freeze. Features that are not attributes cast to
            // null and are skipped.
            for (int i = 0; i < cls.AllStructuralFeatures.Count; i++)
            {
                var sf = cls.AllStructuralFeatures[i] as IAttribute;
                if (sf != null)
                    if (sf.SaveAction == Eco.UmlRt.SaveAction.Freeze)
                        CreateAttributeControl(obj, sf, mainTable, false); // Create attribute controls with FreezeAttribute
            }

            WebUtils.AddHeaderRow(mainTable, "Attributes", WebStringRes.sPropertiesHeader, Request, Session);

            // Second pass over the same list: every other attribute. Each attribute therefore
            // appears exactly once, in feature order within its group.
            for (int i = 0; i < cls.AllStructuralFeatures.Count; i++)
            {
                var sf = cls.AllStructuralFeatures[i] as IAttribute;

                if (sf != null)
                    if (sf.SaveAction != Eco.UmlRt.SaveAction.Freeze)
                        CreateAttributeControl(obj, sf, mainTable, false); // Create normal attribute controls
            }

            // The Create button posts back. By then SetupPage has rebuilt these rows against a
            // freshly created object, which CreateBtn_Click fills and saves.
            TableRow createrow = ControlBuilder.MakeNewTableRow("RowCreateButton", mainTable);
            TableCell labelcreatecell = ControlBuilder.MakeNewTableCell("CellLabelCreateButton", createrow);
            TableCell checkcreatecell = ControlBuilder.MakeNewTableCell("CellControlCreateButton", createrow);

            labelcreatecell.CssClass = "EcoAutoFormLabelCell";
            checkcreatecell.CssClass = "EcoAutoFormControlCell";
            Button createBtn = new Button();
            createBtn.Text = WebStringRes.sCreate;
            createBtn.CssClass = "EcoAutoFormButton";
            createBtn.Click += new EventHandler(this.CreateBtn_Click);
            checkcreatecell.Controls.Add(createBtn);
        }

        /// <summary>
        /// Makes three passes over obj.Properties, and each pass renders only one kind of property,
        /// so rows are grouped by kind but keep property order within a group. The operations and
        /// state machine sections follow. They share rh and myMethodBindings with the method
        /// builders.
        /// </summary>
        private void BuildControls(IObject obj)
        {
            Table mainTable = ControlBuilder.MakeNewTable("MainTable", ParentControl);
            mainTable.CssClass = "EcoAutoFormMainTable";

            string objAsString = WebUtils.GetObjectDisplayName(EcoSpace, obj);
            HyperLink classLink = WebUtils.GetObjectClassLink(Request, EcoSpace, obj);

            SetPageTitle(mainTable, WebStringRes.sSelectedObjectAsString(objAsString), true, classLink);

            IPropertyCollection propColl = obj.Properties;

            // The property index i in these passes is the number used as OwnerProperty in the
            // link, unlink and grid URLs. It must keep matching the index that ActionExecutor
            // receives.
            for (int loopCount = 0; loopCount < 3; loopCount++)
            {
                bool proceed = true;

                // Loop 0: show attributes. 1: show single link roles. 2: show multi link roles
                if (loopCount == 0)
                {
                    WebUtils.AddHeaderRow(mainTable, "Attributes", WebStringRes.sPropertiesHeader, Request, Session);
                    if (WebUtils.IsCollapsedSection(Session, "Attributes"))
                        proceed = false;
                }
                else if (loopCount == 1)
                {
                    WebUtils.AddHeaderRow(mainTable, "Roles", WebStringRes.sRolesHeader, Request, Session);
                    if (WebUtils.IsCollapsedSection(Session, "Roles"))
                        proceed = false;
                }
                else if (loopCount == 2)
                {
                    if (WebUtils.IsCollapsedSection(Session, "Roles"))
                        proceed = false; // Multi link roles are collapsed together with the Roles section
                }

                if (proceed)
                {
                    for (int i = 0; i < propColl.Count; i++)
                    {
                        IProperty prop = propColl[i];
                        IStructuralFeature currentSF = prop.StructuralFeature;

                        EcoPropertyType propType = WebUtils.GetPropertyType(prop);

                        // Used as the control ID and as a prefix for the Link and Unlink
                        // hyperlinks. For example, a property named Address gives ecoPropAddress,
                        // ecoPropAddressLink and ecoPropAddressUnlink.
                        string opponentPropertyId = "ecoProp" + currentSF.Name;
                        bool componentReadOnly = prop.ReadOnly;

                        // Explicit link roles are rendered the same way as multi-links, as a grid
                        // in the third pass.
                        if ((propType == EcoPropertyType.MultiLink) || (propType == EcoPropertyType.ExplicitLinkRole))
                        {
                            var assocEnd = currentSF as IAssociationEnd;
                            if (loopCount == 2 && assocEnd.IsNavigable) // Only show navigable multilinks
                            {
                                TableRow linksrow = ControlBuilder.MakeNewTableRow("RowProp" + currentSF.Name, mainTable);
                                TableCell labellinkscell = ControlBuilder.MakeNewTableCell("CellLabelProp" + currentSF.Name, linksrow);
                                TableCell checklinkscell = ControlBuilder.MakeNewTableCell("CellControlProp" + currentSF.Name, linksrow);

                                labellinkscell.CssClass = "EcoAutoFormLabelCell";
                                checklinkscell.CssClass = "EcoAutoFormControlCell";
                                Label role = ControlBuilder.MakeNewLabel(labellinkscell, currentSF);
                                var objList = prop as IObjectList;
                                // The grid receives this object's id and index i, so its link
                                // actions refer back to this property of this object. No linking
                                // buttons and no class name are passed.
                                MultiLinkBuilder.MakeNewDataGrid(opponentPropertyId, checklinkscell, Request, Session, EcoSpace, objList,
                                    WebUtils.IdForObject(EcoSpace, obj), i, false, string.Empty, prop);
                            }
                        }
                        else if (propType == EcoPropertyType.Attribute)
                        {
                            if (loopCount == 0) // Only show attributes
                            {
                                CreateAttributeControl(obj, currentSF, mainTable, componentReadOnly);
                            }
                        }
                        else if (propType == EcoPropertyType.SingleLink)
                        {
                            var assocEnd = currentSF as IAssociationEnd;
                            if (loopCount == 1 && assocEnd.IsNavigable) // Only show navigable single links
                            {
                                TableRow linkrow = ControlBuilder.MakeNewTableRow("RowProp" + currentSF.Name, mainTable);
                                TableCell labellinkcell = ControlBuilder.MakeNewTableCell("CellLabelProp" + currentSF.Name, linkrow);
                                TableCell checklinkcell = ControlBuilder.MakeNewTableCell("CellControlProp" + currentSF.Name, linkrow);

                                labellinkcell.CssClass = "EcoAutoFormLabelCell";
                                checklinkcell.CssClass = "EcoAutoFormControlCell";
                                Label role = ControlBuilder.MakeNewLabel(labellinkcell, currentSF);

                                // In this branch the property is a single object reference. A null
                                // ObjectInstance means nothing is linked, so only the [link]
                                // action is shown.
                                var singlelinkObj = prop as IObject;
                                if (singlelinkObj.ObjectInstance != null)
                                {
                                    HyperLink roleObjLink = ControlBuilder.MakeNewHyperLink(opponentPropertyId, checklinkcell);
                                    roleObjLink.CssClass = "EcoAutoFormObjectLink";
                                    roleObjLink.NavigateUrl = string.Format(CultureInfo.InvariantCulture, "{0}?{1}={2}",
                                        Request.Url.LocalPath, "RootId", WebUtils.IdForObject(EcoSpace, singlelinkObj));
                                    roleObjLink.Text = WebUtils.GetObjectDisplayName(EcoSpace, singlelinkObj);
                                    ControlBuilder.MakeNewSpace(checklinkcell);
                                    // Show [unlink] button unless it is an inner link
                                    if (!WebUtils.IsInnerLink(prop.StructuralFeature))
                                    {
                                        ControlBuilder.MakeNewBoldText(checklinkcell, "[");
                                        HyperLink unlinkBtn = ControlBuilder.MakeNewHyperLink(
                                            opponentPropertyId + "Unlink", checklinkcell);
                                        unlinkBtn.CssClass = "EcoAutoFormActionLink";
                                        // Produces, for example,
                                        // page?RootId=5&OwnerProperty=3&UnlinkId=9. SetupPage then
                                        // unlinks object 9 from property 3 of object 5 and
                                        // redirects to page?RootId=5.
                                        unlinkBtn.NavigateUrl = string.Format(CultureInfo.InvariantCulture, "{0}?{1}={2}&{3}={4}&{5}={6}",
                                            Request.Url.LocalPath, "RootId", WebUtils.IdForObject(EcoSpace, obj),
                                            "OwnerProperty", i.ToString(CultureInfo.InvariantCulture), "UnlinkId", WebUtils.IdForObject(EcoSpace, singlelinkObj));
                                        unlinkBtn.Text = WebStringRes.sUnlink;
                                        ControlBuilder.MakeNewBoldText(checklinkcell, "]");
                                        ControlBuilder.MakeNewSpace(checklinkcell);
                                    }
                                }

                                // Don't add link button for inner links
                                if (!WebUtils.IsInnerLink(prop.StructuralFeature))
                                {
                                    ControlBuilder.MakeNewBoldText(checklinkcell, "[");
                                    HyperLink linkBtn = ControlBuilder.MakeNewHyperLink(opponentPropertyId + "Link", checklinkcell);
                                    linkBtn.CssClass = "EcoAutoFormActionLink";
                                    // Opens the object list of the role's type, for example
                                    // page?OwnerId=5&OwnerProperty=3&Class=Address. Because
                                    // OwnerId is present, BuildObjectList builds the grid with
                                    // linking buttons.
                                    linkBtn.NavigateUrl = string.Format(CultureInfo.InvariantCulture, "{0}?{1}={2}&{3}={4}&{5}={6}",
                                        Request.Url.LocalPath, "OwnerId", WebUtils.IdForObject(EcoSpace, obj),
                                        "OwnerProperty", i.ToString(CultureInfo.InvariantCulture),
                                        "Class", prop.StructuralFeature.Type_.Name);
                                    linkBtn.Text = WebStringRes.sLink;
                                    ControlBuilder.MakeNewBoldText(checklinkcell, "]");
                                }
                            }
                        }
                    }

                    // The Submit and Delete buttons belong to the attribute pass. They are
                    // therefore absent when the Attributes section is collapsed.
                    if (loopCount == 0)
                    {
                        TableRow submitRow = ControlBuilder.MakeNewTableRow("RowSubmitButton", mainTable);
                        TableCell labelSubmitcell = ControlBuilder.MakeNewTableCell("CellLabelSubmitButton", submitRow);
                        TableCell checkSubmitcell = ControlBuilder.MakeNewTableCell("CellControlSubmitButton", submitRow);
                        labelSubmitcell.CssClass = "EcoAutoFormLabelCell";
                        checkSubmitcell.CssClass = "EcoAutoFormControlCell";

                        Button submitBtn = new Button();
                        submitBtn.Text = WebStringRes.sSubmitButtonText;
                        submitBtn.CssClass = "EcoAutoFormButton";
                        submitBtn.Click += new EventHandler(this.SubmitBtn_Click);
                        checkSubmitcell.Controls.Add(submitBtn);

                        Button deleteBtn = new Button();
                        deleteBtn.Text = WebStringRes.sDeleteButtonText;
                        deleteBtn.CssClass = "EcoAutoFormButton";
                        deleteBtn.Click += new EventHandler(this.DeleteBtn_Click);
                        checkSubmitcell.Controls.Add(deleteBtn);
                    }
                }
            }

            // Built after all property sections and added under ParentControl with the same main
            // table. Operations and state machines each have their own collapsible header.
            WebUtils.AddHeaderRow(mainTable, "Operations", WebStringRes.sMethodsHeader, Request, Session);
            if (!WebUtils.IsCollapsedSection(Session, "Operations"))
                MethodCallBuilder.BuildControls(ParentControl, EcoSpace, rh, obj.UmlClass, mainTable,
                    myMethodBindings, this, Response, Request, Session);

            WebUtils.AddHeaderRow(mainTable, "StateMachines", WebStringRes.sStateMachinesHeader, Request, Session);
            if (!WebUtils.IsCollapsedSection(Session, "StateMachines"))
                StatePageBuilder.BuildControls(ParentControl, EcoSpace, rh, mainTable, myMethodBindings, this, "SM",
                    Response, Request, Session);
        }

        /// <summary>
        /// Rebuilds the result list from the class name in the request, plus the select clause made
        /// from the filter bindings. For example, Person.allInstances()-&gt;select(c|...). The new
        /// list is handed to the grid, DisplayQueue.DisplayAll runs, and then only the grid is
        /// rebound.
        /// </summary>
        private void Filter()
        {
            string filterOcl = GetFilterAsOcl();
            string classNameStr = Request.Params["Class"];
            IOclService oclService = EcoSpace.GetEcoService<IOclService>();
            IObjectList objectList = (IObjectList)oclService.Evaluate(classNameStr + ".allInstances()" + filterOcl);
            mainGrid.UpdateList(objectList);
            Eco.Handles.DisplayQueue.DisplayAll();
            mainGrid.DataBind();
        }

        private void Delete()
        {
            // On postback, SetupPage has already placed the viewed object in the handle, which is
            // where this reads it from.
            IObject obj = (IObject)((Eco.Handles.ElementHandle)rh).Element;

            // The redirect target, that object's class list, is built before deleting, so it does
            // not depend on the object after deletion.
            string newLocation = string.Format(CultureInfo.InvariantCulture, "{0}?{1}={2}", Request.Url.LocalPath,
                "Class", obj.UmlClass.Name);

            ActionExecutor.Delete(EcoSpace, obj);
            Response.Redirect(newLocation);
            Response.Flush();
            Response.End();
        }

        /// <summary>
        /// Copies every bound control value into the object, saves the EcoSpace, updates the
        /// enabled state of the method buttons and refreshes all property controls. Any exception
        /// ends the sequence and is shown as a browser alert instead of failing the page.
        /// </summary>
        private void SubmitBtn_Click(object source, EventArgs e)
        {
            try
            {
                foreach (EcoPropertyBinding epb in myPropertyBindings)
                    epb.Apply();
                WebUtils.SaveSpace(EcoSpace);
                SetMethodButtonsEnabledStatus();
                // Refresh all property controls (Needed for calculated attributes such as Name in Person when FirstName and LastName change)
                RefreshPropertyControls();
            }
            catch (Exception ex)
            {
                ShowMessage(ex.ToString());
            }
        }

        /// <summary>
        /// The bindings were built against the object that SetupPage created on this postback.
        /// Applying them and saving happens before the owner link and redirect, so the new object's
        /// page shows the entered values.
        /// </summary>
        private void CreateBtn_Click(object source, EventArgs e)
        {
            try
            {
                foreach (EcoPropertyBinding epb in myPropertyBindings)
                    epb.Apply();
                WebUtils.SaveSpace(EcoSpace);
                // Redirects to the new object and, when OwnerId and OwnerProperty came with the
                // request, links it to that owner.
                LinkNewObjectAndRedirect(((Eco.Handles.ElementHandle)rh).Element as IObject);
            }
            catch (Exception ex)
            {
                ShowMessage(ex.ToString());
            }
        }

        /// <summary>
        /// Wraps Filter so that a failing OCL expression or binding is reported through
        /// ShowMessage.
        /// </summary>
        private void FilterBtn_Click(object source, EventArgs e)
        {
            try
            {
                Filter();
            }
            catch (Exception ex)
            {
                ShowMessage(ex.ToString());
            }
        }

        /// <summary>
        /// Wraps Delete so that a failing delete is reported through ShowMessage instead of
        /// redirecting.
        /// </summary>
        private void DeleteBtn_Click(object source, EventArgs e)
        {
            try
            {
                Delete();
            }
            catch (Exception ex)
            {
                ShowMessage(ex.ToString());
            }
        }

        /// <summary>
        /// Expects the sender to be a ListBox. With an item selected, it redirects to the object
        /// list for the class named by the item's text. With nothing selected, the page stays.
        /// </summary>
        private void ClassList_SelectedIndexChanged(object source, EventArgs e)
        {
            try
            {
                var lst = source as ListBox;
                if (lst.SelectedItem != null)
                {
                    string newLocation = string.Format(CultureInfo.InvariantCulture, "{0}?{1}={2}", Request.Url.LocalPath,
                        "Class", lst.SelectedItem.Text);
                    Response.Redirect(newLocation);
                    Response.Flush();
                    Response.End();
                }
            }
            catch (Exception ex)
            {
                ShowMessage(ex.ToString());
            }
        }

        /// <summary>
        /// Joins the non-empty fragments from the bindings with " and " and wraps them in a select
        /// clause. For example, fragments a, empty and b give -&gt;select(c|a and b). With no
        /// fragments the result is empty, so the query stays plain allInstances().
        /// </summary>
        private string GetFilterAsOcl()
        {
            StringBuilder ocl = new StringBuilder();

            string filterPiece = string.Empty;
            foreach (EcoPropertyBinding epb in myPropertyBindings)
            {
                filterPiece = epb.AppendToFilter();
                if (filterPiece.Length > 0)
                {
                    if (ocl.Length > 0)
                        ocl.Append(" and ");
                    ocl.Append(filterPiece);
                }
            }

            if (ocl.Length > 0)
                return string.Format(CultureInfo.InvariantCulture, "->select(c|{0})", ocl.ToString());
            else
                return string.Empty;
        }

        /// <summary>
        /// Tells each binding to refresh its control. SubmitBtn_Click calls this after saving, so
        /// derived values also show their new state.
        /// </summary>
        public void RefreshPropertyControls()
        {
            foreach (EcoPropertyBinding epb in myPropertyBindings)
                epb.Refresh();
        }

        /// <summary>
        /// Tells each method binding to update its button state. SubmitBtn_Click calls this after
        /// saving, since the object's state may have changed.
        /// </summary>
        public void SetMethodButtonsEnabledStatus()
        {
            foreach (MethodButtonBinding mb in myMethodBindings)
                mb.SetButtonEnabledState();
        }

        /// <summary>
        /// Adds one row with a label cell and a control cell. Boolean attributes get a checkbox,
        /// plus a null-state checkbox when nulls are allowed. Every other attribute type gets a
        /// text box. A null obj means filter mode: no value is read, allowNull stays false, the
        /// state-attribute check is skipped and no length limit is set. Every control is registered
        /// in myPropertyBindings.
        /// </summary>
        private void CreateAttributeControl(IObject obj, IStructuralFeature sf, Table table, bool componentReadOnly)
        {
            var allowNull = false;
            string opponentPropertyId = "ecoProp" + sf.Name;
            TableRow attrrow = ControlBuilder.MakeNewTableRow("RowProp" + sf.Name, table);
            TableCell labelcell = ControlBuilder.MakeNewTableCell("CellLabelProp" + sf.Name, attrrow);
            TableCell checkcell = ControlBuilder.MakeNewTableCell("CellControlProp" + sf.Name, attrrow);

            labelcell.CssClass = "EcoAutoFormLabelCell";
            checkcell.CssClass = "EcoAutoFormControlCell";

            if (obj != null)
            {
                IAttribute attr = sf as IAttribute;
                // When editing, state attributes are always read-only, whatever the caller passed.
                if (attr.IsStateAttribute)
                    componentReadOnly = true;
                allowNull = attr.AllowNull;
            }

            if (sf.Type_.ObjectType == typeof(bool))
            {
                CheckBox checkNullState = null;
                CheckBox checkAttribute = ControlBuilder.MakeNewCheckBox(opponentPropertyId, checkcell, sf.Name);
                checkAttribute.CssClass = "EcoAutoFormControl";
                checkAttribute.Enabled = !componentReadOnly;

                // In filter mode the starting value is false, so the checkbox begins unchecked.
                object val = obj != null ? obj.Properties[sf].AsObject : false;
                if (allowNull)
                {
                    // Add checkbox that controls if an attribute may have a "null" value
                    checkNullState = ControlBuilder.MakeNewCheckBox(opponentPropertyId + "NullState", checkcell, WebStringRes.sNullValue);
                    checkNullState.CssClass = "EcoAutoFormControl";
                    // The null-state box is checked exactly when the stored value is null. The
                    // main box is then shown unchecked.
                    checkNullState.Checked = (val == null);
                    checkNullState.Enabled = !componentReadOnly;
                }

                if (val == null) val = false; // show as "unchecked" in regular case
                checkAttribute.Checked = (bool)val;
                myPropertyBindings.Add(new CheckBoxAsBooleanBinding(checkAttribute, checkNullState, sf, obj));
            }
            else
            {
                // In filter mode the text box starts empty. When editing, a null value is
                // displayed as the literal text <NULL>.
                object val = obj != null ? obj.Properties[sf].AsObject : string.Empty;
                if (val == null)
                    val = "<NULL>";
                // Only this branch adds a label. The boolean branch passes sf.Name to
                // MakeNewCheckBox instead.
                ControlBuilder.MakeNewLabel(labelcell, sf.Name);
                TextBox textAttribute = ControlBuilder.MakeNewTextBox(opponentPropertyId, checkcell);
                textAttribute.CssClass = "EcoAutoFormControl";
                textAttribute.Text = val.ToString();
                textAttribute.ReadOnly = componentReadOnly;
                if (obj != null) // Only change if we are not filtering
                {
                    // Reads the Length tagged value. MaxLength is set only when it parses to a
                    // positive integer. For example, "50" gives a limit of 50, while an empty,
                    // unparsable or zero value leaves the text box unlimited.
                    string length = sf.TaggedValues.ValueForTag(EcoTaggedValues.Length.Tag);
                    int maxLength;
                    if (int.TryParse(length, NumberStyles.Integer, CultureInfo.InvariantCulture, out maxLength))
                        if (maxLength > 0)
                            textAttribute.MaxLength = maxLength;
                }
                myPropertyBindings.Add(new TextBoxAsAttributeBinding(textAttribute, sf, obj));
            }
        }

        /// <summary>
        /// Removes CRLF pairs and escapes single quotes, so the message fits inside a single-quoted
        /// JavaScript string. For example, It's gone becomes alert('It\'s gone');. The script
        /// element is added under ParentControl.
        /// </summary>
        public void ShowMessage(string msg)
        {
            if (msg == null)
                throw new ArgumentNullException("msg");
            msg = msg.Replace("\r\n", "");
            HtmlGenericControl s = new HtmlGenericControl("script");
            s.InnerText = string.Format(CultureInfo.InvariantCulture, "alert('{0}');", msg.Replace("'", "\\'"));
            ParentControl.Controls.Add(s);
        }

        /// <summary>
        /// Short overloads chain to the four-argument version, with no All Classes link and no
        /// class link by default.
        /// </summary>
        private void SetPageTitle(Table table, string msg)
        {
            SetPageTitle(table, msg, false);
        }

        private void SetPageTitle(Table table, string msg, bool addAllClassesLink)
        {
            SetPageTitle(table, msg, addAllClassesLink, null);
        }

        /// <summary>
        /// Without a class link, msg is a label in the title cell. With a class link, the link
        /// takes the title cell and msg moves into the inner link table, but only if
        /// addAllClassesLink is true. Without the All Classes link, the title cell spans three
        /// columns.
        /// </summary>
        private void SetPageTitle(Table table, string msg, bool addAllClassesLink, HyperLink classLink)
        {
            TableRow titlerow = ControlBuilder.MakeNewTableRow("RowTitle", table);
            TableCell titlecell = ControlBuilder.MakeNewTableCell("CellTitle", titlerow);
            titlecell.CssClass = "EcoAutoFormTitleCell";
            titlecell.Wrap = false;
            titlecell.VerticalAlign = VerticalAlign.Middle;

            if (classLink == null)
                ControlBuilder.MakeNewLabel(titlecell, msg);
            else
                titlecell.Controls.Add(classLink);

            if (addAllClassesLink)
            {
                TableCell titlelinkcell = ControlBuilder.MakeNewTableCell("CellTitleLink", titlerow);
                titlelinkcell.CssClass = "EcoAutoFormTitleCell";
                titlelinkcell.HorizontalAlign = HorizontalAlign.Left;
                titlelinkcell.Wrap = false;
                titlelinkcell.Width = Unit.Percentage(100);
                Table titlelinktable = ControlBuilder.MakeNewTable("TableTitleLink", titlelinkcell);
                TableRow titlelinkrow = ControlBuilder.MakeNewTableRow("RowTitleLink", titlelinktable);
                titlelinktable.CssClass = "EcoAutoFormTable";

                if (classLink != null)
                {
                    TableCell titleclasscell = ControlBuilder.MakeNewTableCell("CellTitleClassLink", titlelinkrow);
                    titleclasscell.CssClass = "EcoAutoFormTitleCell";
                    titleclasscell.HorizontalAlign = HorizontalAlign.Left;
                    titleclasscell.Wrap = false;
                    titleclasscell.Width = Unit.Percentage(100);
                    ControlBuilder.MakeNewLabel(titleclasscell, msg);
                }

                TableCell titleallclassescell = ControlBuilder.MakeNewTableCell("CellTitleAllClassesLink", titlelinkrow);
                titleallclassescell.CssClass = "EcoAutoFormTitleCell";
                titleallclassescell.HorizontalAlign = HorizontalAlign.Right;
                titleallclassescell.Wrap = false;
                HyperLink showAllLink = ControlBuilder.MakeNewHyperLink("LinkAllClasses", titleallclassescell);
                showAllLink.Text = WebStringRes.sAllClassesTitle;
                // Points at the bare page path. With no parameters, SetupPage shows the class
                // list.
                showAllLink.NavigateUrl = Request.Url.LocalPath;
            }
            else
            {
                titlecell.ColumnSpan = 3;
            }
        }

        /// <summary>
        /// The first visit in a session marks the Filter section collapsed. Collapse=X sets the
        /// session key CollapseX, and Expand=X removes it. For example, ?Collapse=Roles sets
        /// CollapseRoles, and a later ?Expand=Roles removes that key again.
        /// </summary>
        private void HandleSectionVisibility()
        {
            if (Session["Started"] == null) // First time user arrives, collapse filter
            {
                Session["CollapseFilter"] = true; // "CollapseFilter" means the filter should be collapsed/hidden
                Session["Started"] = true;
            }
            string collapseSessionStr = Request.Params["Collapse"];
            // The flag is written only if it is absent, so repeating a Collapse request leaves the
            // session unchanged.
            if (!String.IsNullOrEmpty(collapseSessionStr))
                if (Session["Collapse" + collapseSessionStr] == null)
                    Session["Collapse" + collapseSessionStr] = true;

            string expandSessionStr = Request.Params["Expand"];
            if (!String.IsNullOrEmpty(expandSessionStr))
                if (Session["Collapse" + expandSessionStr] != null)
                    Session.Remove("Collapse" + expandSessionStr);
        }
    }
}
