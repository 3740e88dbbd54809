/*
 * Static helpers for ASP.NET pages built over an EcoSpace. They classify a model property as an
 * EcoPropertyType, turn objects into URL-encoded external ids and back through IExternalIdService,
 * get display names through OCL, and save dirty objects. They also build collapsible header
 * sections and answer questions about the model by class name. Header building runs from
 * AddHeaderRow to AddHeaderTableToCell to GetUrlForHeaderButton to ReintroduceParameter. The
 * collapsed state of a section is shared with IsCollapsedSection only through the session key
 * "Collapse" plus the title.
 */
using System;
using System.Text;
using Eco.Services;
using Eco.Handles;
using Eco.UmlRt;
using Eco.ObjectRepresentation;
using System.Web;
using System.Web.SessionState;
using System.Globalization;
using System.Web.UI.WebControls;


namespace Eco.Web
{
	/// <summary>
	/// Common utility methods.
	/// </summary>
	public sealed class WebUtils
	{
		/// <summary>
		/// The private constructor blocks instances, since every member is static.
		/// </summary>
		private WebUtils() { }

		#region EcoPropertyType GetPropertyType(IProperty property)

		/// <summary>
		/// Gets the EcoPropertyType for a property.
		/// </summary>
		public static EcoPropertyType GetPropertyType(IProperty property)
		{
			if (property == null) throw new ArgumentNullException("property");

			IFeature feature = property.StructuralFeature;

			IAssociationEnd associationEnd = feature as IAssociationEnd;

			// Checks run in a fixed order. A multi-valued end that does not lead to a link object
			// is a MultiLink before anything else is tried, and only an end with an upper bound of
			// exactly 1 reaches SingleLink. A multi-valued ToLinkObject end whose association
			// class is implicit matches no check and falls through to Undefined.
			if (feature.FeatureType == FeatureType.AssociationEnd
				&& (associationEnd.Multiplicity.Upper > 1)
				&& (associationEnd.AssociationEndKind != AssociationEndKind.ToLinkObject)
				) 
				return EcoPropertyType.MultiLink;
			
			// ExplicitLinkRole needs the association class to carry more than the two features
			// that IsImplicitLinkClass accepts.
			if ( associationEnd != null &&
				(associationEnd.Multiplicity.Upper > 1) &&
				(associationEnd.AssociationEndKind == AssociationEndKind.ToLinkObject) &&
				!IsImplicitLinkClass(associationEnd.Association.AssociationClass)
				)
				return EcoPropertyType.ExplicitLinkRole;

			if (feature.FeatureType == FeatureType.Attribute)
				return EcoPropertyType.Attribute;

			if (feature.FeatureType == FeatureType.AssociationEnd
				&& ((IAssociationEnd) feature).Multiplicity.Upper == 1)
				return EcoPropertyType.SingleLink;

			return EcoPropertyType.Undefined;
		}

		#endregion

		#region IObject ObjectForId(EcoSpace ecoSpace, string id)

		/// <summary>
		/// Gets the object for the specified external id.
		/// </summary>
		public static IObject ObjectForId(EcoSpace ecoSpace, string id)
		{
			if (ecoSpace == null) throw new ArgumentNullException("ecoSpace");

			IExternalIdService idService =
				ecoSpace.GetEcoService<IExternalIdService>();

			// Ids arrive in the URL-encoded form that IdForObject produces, so decoding restores
			// the id the service issued.
			return idService.ObjectForId(HttpUtility.UrlDecode(id));
		}

		#endregion

		#region string IdForObject(EcoSpace ecoSpace, IObject obj)

		/// <summary>
		/// Gets the external id for the specified object.
		/// </summary>
		public static string IdForObject(EcoSpace ecoSpace, IObject obj)
		{
			if (ecoSpace == null) throw new ArgumentNullException("ecoSpace");

			IExternalIdService idService =
				ecoSpace.GetEcoService<IExternalIdService>();
            // The id is encoded so that it can be placed in a query string, and ObjectForId
            // reverses this.
            return HttpUtility.UrlEncode(idService.IdForObject(obj));
		}

		#endregion

		#region string GetObjectDisplayName(EcoSpace ecoSpace, IObject obj)

		/// <summary>
		/// Gets the display name for the object.
		/// </summary>
		public static string GetObjectDisplayName(EcoSpace ecoSpace, IObject obj)
		{
			if (ecoSpace == null) throw new ArgumentNullException("ecoSpace");

			IOclService oclService = ecoSpace.GetEcoService<IOclService>();

			// Evaluates the OCL expression self.asString on the object and turns the resulting
			// value into text.
			return oclService.Evaluate(obj, "self.asString").AsObject.ToString();
		}

		#endregion

		#region string GetObjectClassName(IObject obj)

		/// <summary>
		/// Gets the class name for the specifed object.
		/// </summary>
		public static string GetObjectClassName(IObject obj)
		{
			if (obj == null) throw new ArgumentNullException("obj");

			return obj.UmlClass.Name;
		}

		#endregion

		#region HyperLink GetObjectClassLink(HttpRequest request, EcoSpace ecoSpace, IObject obj)

		/// <summary>
		/// Creates a link for the class of the object.
		/// </summary>
		public static HyperLink GetObjectClassLink(
			HttpRequest request, EcoSpace ecoSpace, IObject obj)
		{
			if (request == null) throw new ArgumentNullException("request");
			if (ecoSpace == null) throw new ArgumentNullException("ecoSpace");
			if (obj == null) throw new ArgumentNullException("obj");

			string className = GetObjectClassName(obj);

			// The link gets the id "Class"+className+"Link" and no parent. Its URL is the current
			// path with Class set to the UML type name, for example /Page.aspx?Class=Person.
			HyperLink link = ControlBuilder.MakeNewHyperLink("Class" + className + "Link", null);
			link.NavigateUrl = string.Format(CultureInfo.InvariantCulture, "{0}?{1}={2}",
				request.Url.LocalPath, "Class", obj.UmlType.Name);

			link.Text = className;

			return link;
		}

		#endregion

		#region void SaveSpace(EcoSpace ecoSpace)

		/// <summary>
		/// Saves the specified EcoSpace.
		/// </summary>
		public static void SaveSpace(EcoSpace ecoSpace)
		{
			if (ecoSpace == null) throw new ArgumentNullException("ecoSpace");

			IPersistenceService persistence = ecoSpace.GetEcoService<IPersistenceService>();
			IDirtyListService dirtyList = ecoSpace.GetEcoService<IDirtyListService>();
			// Hands every object that the dirty list holds to the persistence service in one
			// update call.
			persistence.UpdateDatabaseWithList(dirtyList.AllDirtyObjects());
		}

		#endregion

		#region static void AddHeaderRow

		/// <summary>
		/// Adds the header section rows.
		/// </summary>
		public static void AddHeaderRow(Table table, string title, string text,
			HttpRequest request, HttpSessionState session)
		{
			// Row and cell ids come from the title, so two headers with the same title in one
			// table get the same ids.
			TableRow tr = ControlBuilder.MakeNewTableRow("RowHeader" + title, table);

			TableCell tc = ControlBuilder.MakeNewTableCell("CellHeader" + title, tr);
			tc.CssClass = "EcoAutoFormHeaderCell";
			// The header cell spans two columns of the outer table.
			tc.ColumnSpan = 2;

			AddHeaderTableToCell(tc, title, text, request, session);
		}

		#endregion

		#region static TableCell AddHeaderTableToCell

		/// <summary>
		/// Adds a table to an cell to create a title section with a +/- button.
		/// </summary>
		/// <returns>The cell containing the text of the header.</returns>
		public static TableCell AddHeaderTableToCell(TableCell tableCell, string title, string text,
			HttpRequest request, HttpSessionState session)
		{
			if (session == null) throw new ArgumentNullException("session");

			Table innerTable = ControlBuilder.MakeNewTable("Table" + title, tableCell);
			innerTable.CssClass = "EcoAutoFormTable";

			TableRow tr = ControlBuilder.MakeNewTableRow("RowInnerHeader" + title, innerTable);
			TableCell tcl = ControlBuilder.MakeNewTableCell("CellLabelHeader" + title, tr);
			TableCell tcbtn = ControlBuilder.MakeNewTableCell("CellButtonHeader" + title, tr);

			tcl.CssClass = "EcoAutoFormHeaderLabelCell";
			tcbtn.CssClass = "EcoAutoFormHeaderButtonCell";

			innerTable.Width = Unit.Percentage(100);

			Label label = ControlBuilder.MakeNewLabel(tcl, text);
			label.CssClass = "EcoAutoFormHeaderLabel";


			HyperLink link = ControlBuilder.MakeNewHyperLink("LinkExpand" + title, tcbtn);
			link.CssClass = "EcoAutoFormHeaderButton";

			// Only the presence of the session key counts, not its value. A collapsed section
			// shows "+" to expand it, and an open one shows "-" to collapse it.
			if (session["Collapse" + title] != null)
			{
				link.Text = "+";
			}
			else
			{
				link.Text = "-";
			}

			// When no key is present the section counts as expanded, so the link asks for
			// Collapse=title; otherwise it asks for Expand=title.
			link.NavigateUrl = GetUrlForHeaderButton(session["Collapse" + title] == null, title, request);

			// Returns the label cell rather than the inner table, so callers can reach the cell
			// that holds the header text.
			return tcl;
		}

		#endregion

		#region static string GetUrlForHeaderButton

		/// <summary>
		/// The the URI for a +/- button.
		/// </summary>
		static string GetUrlForHeaderButton(bool expanded, string title, HttpRequest request)
		{
			// Carries RootId, OwnerId, OwnerParameter and Class over from the current request, so
			// a toggled page keeps the same context. Each carried pair ends with '&' and the
			// toggle pair comes last. For example, with only RootId=5 present, an expanded section
			// titled Links gives /Page.aspx?RootId=5&Collapse=Links.
			StringBuilder sb = new StringBuilder();
            sb.Append(ReintroduceParameter("RootId", request));
            sb.Append(ReintroduceParameter("OwnerId", request));
            sb.Append(ReintroduceParameter("OwnerParameter", request));
            sb.Append(ReintroduceParameter("Class", request));

			if (expanded)
				sb.Append(string.Format(CultureInfo.InvariantCulture,
							"{0}={1}", "Collapse", title));
			else
				sb.Append("Expand=" + title);

			string param = string.Empty;
			// The toggle pair is always appended, so the builder is never empty here and the "?"
			// is always added.
			if (sb.Length > 0) param = "?" + sb.ToString();

			return request.Url.LocalPath + param;
		}

		#endregion

		#region static string ReintroduceParameter

		/// <summary>
		/// Reintroduces a parameter that might have been lost in a UrlEncoded string.
		/// </summary>
		static string ReintroduceParameter(string paramName, HttpRequest request)
		{
			string encoded = string.Empty;

			// request.Params searches the query string, form, cookies and server variables. Its
			// value is appended as returned, without encoding it again.
			string paramValue = request.Params[paramName];
			if (paramValue == null)
			{
				paramValue = string.Empty;
			}
			// A missing or empty parameter adds nothing, so no empty pairs appear in the URL.
			if (paramValue != string.Empty) 
				encoded = string.Format(CultureInfo.InvariantCulture,
					"{0}={1}&", paramName, paramValue);

			return encoded;
		}
		#endregion

        #region bool IsAbstractOrLinkClass(string className)

        /// <summary>
        /// Determines if the class is abstract or belongs to a link class.
        /// </summary>
        public static bool IsAbstractOrLinkClass(EcoSpace ecoSpace, string className)
        {
            // Short-circuits, so IsLinkClass runs only for a class that is not abstract. Each call
            // looks up the classifier by name again.
            return IsAbstractClass(ecoSpace, className) 
                || IsLinkClass(ecoSpace, className);
        }
        #endregion

		#region bool IsAbstractClass(string className)

		/// <summary>
		/// Determines if the class is abstract.
		/// </summary>
        public static bool IsAbstractClass(EcoSpace ecoSpace, string className)
        {
            if (ecoSpace == null) throw new ArgumentNullException("ecoSpace");

            // The name is resolved through the type system, and the result is used without a null
            // check.
            IClassifier type = ecoSpace.TypeSystem.GetClassifierByName(className);
            return type.IsAbstract;
        }
		#endregion

		#region bool IsLinkClass(string className)

		/// <summary>
		/// Determines if the class belongs to a link class.
		/// </summary>
		public static bool IsLinkClass(EcoSpace ecoSpace, string className)
		{
			if (ecoSpace == null) throw new ArgumentNullException("ecoSpace");

			IClassifier type = ecoSpace.TypeSystem.GetClassifierByName(className);
			IClass cls = type as IClass;

			return cls.IsAssociationClass;
		}

		#endregion

		#region static bool IsImplicitLinkClass(IClass c)

		static bool IsImplicitLinkClass(Eco.UmlRt.IClass c)
		{
			// A link class counts as implicit when it has exactly two structural features,
			// inherited ones included. A link class with one added attribute has three and is
			// explicit.
			return c.IsAssociationClass && c.AllStructuralFeatures.Count == 2;
		}

		#endregion

		#region static bool IsInnerLink(IStructuralFeature sf)

		/// <summary>
		/// Determines if the association end is an inner link.
		/// </summary>
		public static bool IsInnerLink(IStructuralFeature sf)
		{
			// Tests the type before casting, so any feature that is not an association end gives
			// false.
			return sf is IAssociationEnd &&
				((IAssociationEnd) sf).AssociationEndKind == AssociationEndKind.InnerLink;
		}

		#endregion

		#region static bool IsImplicitLinkClass(EcoSpace ecoSpace, string className)

		/// <summary>
		/// Determines if the class is an implicit link class.
		/// </summary>
		public static bool IsImplicitLinkClass(EcoSpace ecoSpace, string className)
		{
			if (ecoSpace == null) throw new ArgumentNullException("ecoSpace");

			IClassifier type = ecoSpace.TypeSystem.GetClassifierByName(className);

			IClass cls = type as IClass;

			// Delegates to the private overload that takes the class.
			return WebUtils.IsImplicitLinkClass(cls);
		}

		#endregion

		#region bool IsCollapsedSection(HttpSessionState session)

		/// <summary>
		/// Determines if the section is currently collapsed.
		/// </summary>
		public static bool IsCollapsedSection(HttpSessionState session, string title)
		{
            if (session == null) throw new ArgumentNullException("session");

            // Uses the same "Collapse"+title key that AddHeaderTableToCell reads.
            return session["Collapse"+title] != null;
		}

		#endregion

        #region bool HasFrozenAttribute(string className)

        /// <summary>
        /// Determines if the class contains a frozen attribute
        /// </summary>
        public static bool HasFrozenAttribute(EcoSpace es, string className)
        {
            // Looks the class up in AllClasses and returns false for an unknown name, so no
            // exception is thrown for that case.
            IClass c = es.TypeSystem.AllClasses.GetItemByName(className);
            if (c == null) return false;

            // Scans the features including inherited ones and returns true at the first attribute
            // whose SaveAction is Frozen.
            foreach (IStructuralFeature sf in c.AllStructuralFeatures)
                if (sf.FeatureType == FeatureType.Attribute)
                    if (sf.SaveAction == SaveAction.Frozen)
                        return true;

            return false;
        }

        #endregion
    }
}
