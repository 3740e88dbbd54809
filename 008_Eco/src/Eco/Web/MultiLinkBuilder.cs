/*
 * Builds a paged data grid for a list of objects, optionally under a collapsible header table for
 * a multi-valued property, along with hyperlinks whose query strings send link, unlink, delete,
 * add and create requests back to the same page. The short MakeNewDataGrid overload forwards to
 * the full one with no owner and no property. The full overload builds the header table first when
 * a property is given. Unless the session marks that section collapsed, it then creates the grid,
 * points its navigator at the current URL and adds action columns. Last it appends the add and
 * create links, and MakeAddNewLink walks the class hierarchy to offer one add link per concrete
 * class.
 */
namespace Eco.Web
{
using System;
using System.Globalization;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Subscription;
using Eco.UmlRt;


public class MultiLinkBuilder
{
    /// <summary>
    /// Forwards with an empty owner id, owner property 0, no selector, an empty class name and no
    /// property, so no header table or per-row action columns are built.
    /// </summary>
    public static AutoFormDataGrid MakeNewDataGrid(string controlName,
        Control host, HttpRequest request, HttpSessionState session,
        EcoSpace ecoSpace, IObjectList list)
    {
        return MakeNewDataGrid(controlName, host, request, session, ecoSpace, list, string.Empty, 0, false, "", null);
    }

    public static AutoFormDataGrid MakeNewDataGrid(string controlName,
        Control host, HttpRequest request, HttpSessionState session,
        EcoSpace ecoSpace, IObjectList list, string ownerId, int ownerProperty, bool selector, string className, IProperty prop)
    {
        // host is required because the grid and the create link are added under it.
        if (host == null) throw new ArgumentNullException("host");
        bool show = true;
        // Turning null into an empty string lets the later comparisons with "" treat a missing
        // owner the same as an empty one.
        if (ownerId == null) ownerId = string.Empty;
        TableCell headerCell = null;
        // With a property, the grid is nested in a full-width outer table. Its first row is the
        // header from BuildMultiLinkHeader, and host is replaced by the cell of a second row, so
        // the grid and the create link sit below the header.
        if (prop != null)
        {
            Table outerTable = ControlBuilder.MakeNewTable("GridTable" + prop.StructuralFeature.Name, host);
            outerTable.CssClass = "EcoAutoFormTable";
            outerTable.Width = Unit.Percentage(100);
            headerCell = BuildMultiLinkHeader(prop, outerTable, "", request, session);
            TableRow outerRow = ControlBuilder.MakeNewTableRow("InnerRowProp" + prop.StructuralFeature.Name, outerTable);
            host = ControlBuilder.MakeNewTableCell("InnerCellControlProp" + prop.StructuralFeature.Name, outerRow);
            ((TableCell)host).Width = Unit.Percentage(100);
        }
        // The collapse key is "MultiLink" plus the owner class name plus the property name, the
        // same key BuildMultiLinkHeader hands to the header. A collapsed section skips the grid,
        // and the method then returns null.
        if (prop != null && WebUtils.IsCollapsedSection(session, "MultiLink" + ((IClass)prop.Owner.UmlType).Name + prop.StructuralFeature.Name))
            show = false;
        AutoFormDataGrid outgrid = null;
	    if (show) {
            outgrid = new AutoFormDataGrid(ecoSpace, list, className, request, host);
            outgrid.ID = controlName;
            outgrid.AutoGenerateColumns = false;
            if (prop != null)
                outgrid.Navigator.PageQueryString = "PageNumber_" + prop.StructuralFeature.Name;
            // Rebuilds the current URL from every query key except this grid's page key, so the
            // navigator can append a new page number without repeating the old one. The first pair
            // gets '?' and later pairs '&'. For example, /Edit.aspx?RootId=5&PageNumber_Items=2
            // becomes /Edit.aspx?RootId=5.
            string localPath = request.Url.LocalPath;
            string queryStringPrefix = "?";
            foreach (string key in request.QueryString.Keys)
            {
                if (key != outgrid.Navigator.PageQueryString)
                {
                    localPath += queryStringPrefix + HttpUtility.UrlEncode(key) + "=" + HttpUtility.UrlEncode(request.QueryString[key]);
                    queryStringPrefix = "&";
                }
            }
            outgrid.Navigator.PageUrl = localPath;
            outgrid.UpdateList(list);
            // Action columns need an owner. Each link repeats RootId and OwnerProperty so the next
            // request knows which owner property to change, and {0} is filled with the row's
            // ExternalId.
            if (ownerId != "")
            {
                // In selector mode each row gets only a link column carrying LinkId; otherwise
                // rows get unlink and delete columns.
                if (selector)
                {
                    HyperLinkColumn linkColumn = new HyperLinkColumn();
                    linkColumn.HeaderText = WebStringRes.sLink;
                    linkColumn.DataNavigateUrlField = "ExternalId";
                    linkColumn.DataNavigateUrlFormatString = request.Url.LocalPath + "?RootId=" + ownerId + "&OwnerProperty=" + ownerProperty.ToString(CultureInfo.InvariantCulture) + "&LinkId={0}";
                    linkColumn.Text = WebStringRes.sLink;
                    outgrid.Columns.Add(linkColumn);
                }
                else
                {
                    // Association-class rows get no unlink column, only delete.
                    if (!list.UmlClass.IsAssociationClass)
                    {
                        HyperLinkColumn unlinkColumn = new HyperLinkColumn();
                        unlinkColumn.HeaderText = WebStringRes.sUnlink;
                        unlinkColumn.DataNavigateUrlField = "ExternalId";
                        unlinkColumn.DataNavigateUrlFormatString = request.Url.LocalPath + "?RootId=" + ownerId + "&OwnerProperty=" + ownerProperty.ToString(CultureInfo.InvariantCulture) + "&UnlinkId={0}";
                        unlinkColumn.Text = WebStringRes.sUnlink;
                        outgrid.Columns.Add(unlinkColumn);
                    }
                    HyperLinkColumn deleteColumn = new HyperLinkColumn();
                    deleteColumn.HeaderText = WebStringRes.sDelete;
                    deleteColumn.DataNavigateUrlField = "ExternalId";
                    deleteColumn.DataNavigateUrlFormatString = request.Url.LocalPath + "?RootId=" + ownerId + "&OwnerProperty=" + ownerProperty.ToString(CultureInfo.InvariantCulture) + "&DeleteId={0}";
                    deleteColumn.Text = WebStringRes.sDelete;
                    outgrid.Columns.Add(deleteColumn);
                }
            }
        }
        // The add-existing and add-new links go into the header cell, so they need a property, an
        // owner, a non-selector grid and a class that is not an association class. They are added
        // even when the section is collapsed.
        if (!selector && ownerId != "" && headerCell != null && !list.UmlClass.IsAssociationClass)
        {
            ControlBuilder.MakeNewBoldText(headerCell, "[");
            HyperLink addLink = new HyperLink();
            addLink.CssClass = "EcoAutoFormActionLink";
            // With path /Edit.aspx, owner id 7, owner property 2 and class Order, this yields
            // /Edit.aspx?OwnerId=7&OwnerProperty=2&Class=Order.
            addLink.NavigateUrl = string.Format(CultureInfo.InvariantCulture, "{0}?{1}={2}&{3}={4}&{5}={6}",
                request.Url.LocalPath,
                "OwnerId", ownerId,
                "OwnerProperty", ownerProperty.ToString(CultureInfo.InvariantCulture),
                "Class", list.UmlClass.Name);
            addLink.Text = WebStringRes.sAddExisting;
            headerCell.Controls.Add(addLink);
            ControlBuilder.MakeNewBoldText(headerCell, "]");
            ControlBuilder.MakeNewSpace(headerCell);
            MakeAddNewLink(list.UmlClass, headerCell, request, ownerId, ownerProperty);
        }
        // The create link goes into host, which is the inner cell when a property was given. It
        // appears for selectors and owner-less grids unless WebUtils reports the class as abstract
        // or a link class.
        if (selector || ownerId == "")
            if (!WebUtils.IsAbstractOrLinkClass(ecoSpace, className)) {
                ControlBuilder.MakeNewBoldText(host, "[");
                HyperLink createLink = new HyperLink();
                createLink.CssClass = "EcoAutoFormActionLink";
                createLink.NavigateUrl = string.Format(CultureInfo.InvariantCulture, "{0}?{1}=1&{2}={3}",
                    request.Url.LocalPath, "Create", "Class", className);
                createLink.Text = WebStringRes.sCreate;
                host.Controls.Add(createLink);
                ControlBuilder.MakeNewBoldText(host, "]");
            }
        // Null when the section was collapsed.
        return outgrid;
    }

    /// <summary>
    /// Recurses through SubTypes so each non-abstract class in the hierarchy rooted at c gets its
    /// own create link, and abstract classes add only their subtypes. For example, an abstract
    /// Shape with subtypes Circle and Square yields two links.
    /// </summary>
    private static void MakeAddNewLink(IClass c, TableCell headerCell, HttpRequest request, string ownerId, int ownerProperty)
    {
        if (!c.IsAbstract)
        {
            ControlBuilder.MakeNewBoldText(headerCell, "[");
            HyperLink addNewLink = new HyperLink();
            addNewLink.CssClass = "EcoAutoFormActionLink";
            addNewLink.NavigateUrl = string.Format(CultureInfo.InvariantCulture, "{0}?{1}=1&{2}={3}&{4}={5}&{6}={7}",
                request.Url.LocalPath,
                "Create",
                "OwnerId", ownerId,
                "OwnerProperty", ownerProperty.ToString(CultureInfo.InvariantCulture),
                "Class", c.Name);
            addNewLink.Text = WebStringRes.sAddNew + " " + c.Name;
            headerCell.Controls.Add(addNewLink);
            ControlBuilder.MakeNewBoldText(headerCell, "]");
            ControlBuilder.MakeNewSpace(headerCell);
        }
        foreach (IClass subType in c.SubTypes)
        {
            MakeAddNewLink(subType, headerCell, request, ownerId, ownerProperty);
        }
    }

    /// <summary>
    /// Adds a full-width header row and returns the cell that WebUtils.AddHeaderTableToCell gives
    /// back for the section key; MakeNewDataGrid puts its add links into that cell.
    /// </summary>
    private static TableCell BuildMultiLinkHeader(IProperty prop, Table table, string controlPrefix, HttpRequest request, HttpSessionState session)
    {
        TableRow tableRow = ControlBuilder.MakeNewTableRow(controlPrefix + "RowMultiLinkHeader" + prop.StructuralFeature.Name, table);
        TableCell tc = ControlBuilder.MakeNewTableCell(controlPrefix + "CellMultiLinkHeader" + prop.StructuralFeature.Name, tableRow);
        tc.Width = Unit.Percentage(100);
        tc.CssClass = "EcoAutoFormMultiLinkHeaderCell";
        return WebUtils.AddHeaderTableToCell(tc, "MultiLink" + ((IClass)prop.Owner.UmlType).Name + prop.StructuralFeature.Name, "", request, session);
    }
}
}
