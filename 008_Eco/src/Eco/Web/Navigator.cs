/*
 * A web control that renders first, previous, next and last image buttons, followed by a page and
 * object-range caption, for a paged list. The current page is read from the request query string
 * on each access, under a configurable parameter name, and clamped to the valid range. Setting
 * ItemCount or ItemsPerPage recomputes which buttons are enabled. Render builds each button link
 * by appending the page parameter to PageUrl, which MultiLinkBuilder fills with the current URL
 * minus that parameter, and draws disabled buttons as bare images.
 */
namespace Eco.Web {
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

[ToolboxItem(false)]
[ToolboxData("<{0}:Navigator runat=server></{0}:Navigator>")]
public class Navigator : System.Web.UI.WebControls.WebControl, INamingContainer {
	/// <summary>
	/// These initial values are overwritten during construction, because the constructor's
	/// ItemsPerPage assignment runs EnableControls.
	/// </summary>
	private bool FirstButtonEnabled = true;
	private bool PreviousButtonEnabled = true;
	private bool NextButtonEnabled = true;
	private bool LastButtonEnabled = true;

	private string pageQueryString = "PageNumber";

	private string firstEnabledUrl = "/images/navigator/FirstEnabled.gif";
	private string firstDisabledUrl = "/images/navigator/FirstDisabled.gif";
	private string previousEnabledUrl = "/images/navigator/PreviousEnabled.gif";
	private string previousDisabledUrl = "/images/navigator/PreviousDisabled.gif";
	private string nextEnabledUrl = "/images/navigator/NextEnabled.gif";
	private string nextDisabledUrl = "/images/navigator/NextDisabled.gif";
	private string lastEnabledUrl = "/images/navigator/LastEnabled.gif";
	private string lastDisabledUrl = "/images/navigator/LastDisabled.gif";

	private string pageUrl = String.Empty;
	
	private int itemCount;
	private int itemsPerPage;

	/// <summary>
	/// Assigning the property rather than the field also runs EnableControls.
	/// </summary>
	public Navigator() {
		ItemsPerPage = 10;
	}

	/// <summary>
	/// Relies on PageNumber, which reads the query string, so the result depends on the request
	/// available when the setter runs. With 25 items at 10 per page, PageCount is 3, and on page
	/// index 2 Next and Last turn off. With no items all four buttons are off.
	/// </summary>
	private void EnableControls(){
		FirstButtonEnabled = PageNumber > 0;
		PreviousButtonEnabled = PageNumber > 0;
		NextButtonEnabled = PageNumber < PageCount - 1;
		LastButtonEnabled = PageNumber < (PageCount - 1); 

	}

	// Publics
	
	[DefaultValue("PageNumber")]
	public string PageQueryString {
		get {return pageQueryString;}
		set {pageQueryString = value;}
	}

	[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public int PageNumber {
		// A missing, empty or unparsable value gives page 0. A number at or above PageCount is
		// lowered to the last page, and a negative number is raised to 0. The upper clamp runs
		// first, so with PageCount 0 the value becomes -1 and the lower clamp then turns it into
		// 0.
		get {
			if (Page != null && Page.Request != null && !String.IsNullOrEmpty(Page.Request.QueryString[PageQueryString])) {
				int pageNumber;
				try {
					pageNumber = int.Parse(Page.Request.QueryString[PageQueryString]);
				} catch {
					return 0;
				}
				if (pageNumber >= PageCount) {
					pageNumber = PageCount - 1;
				}
				if (pageNumber < 0) {
					pageNumber = 0;
				}
				return pageNumber;
			} else {
				return 0;
			}
		}
	}
	[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public int ItemCount {
		get {return itemCount;}
		set {
			itemCount = value;
			EnableControls();
		}
	} 

	[Description("Number of items per page"), DefaultValue(10)]
	public int ItemsPerPage{
		get {return itemsPerPage;}
		set {
			itemsPerPage = value;
			EnableControls();
		}
	}

	[Browsable(false)]
	public int PageCount{
		get {
			// Guards against dividing by zero; otherwise rounds up, so 21 items at 10 per page
			// give 3 pages.
			if (ItemsPerPage == 0){
				return 0;
			}
    		return (int)Math.Ceiling(ItemCount / (double)ItemsPerPage);
		}
	}

	[Browsable(false)]
	public int FirstItem {
		// Zero-based index of the first item on the current page.
		get { return PageNumber * ItemsPerPage; }
	}

	[Browsable(false)]
	public int LastItem {
		get {
			// Capped at the last existing item, so with 25 items, 10 per page and page index 2,
			// FirstItem is 20 and LastItem is 24 rather than 29. With no items it returns -1.
			int lastItem = FirstItem + ItemsPerPage - 1;
			return lastItem < ItemCount ? lastItem : ItemCount-1;
		}
	}

	// Images
	
	[DefaultValue("/images/navigator/FirstEnabled.gif")]
	public string FirstEnabledUrl {
		get { return firstEnabledUrl; }
		set { firstEnabledUrl = value; }
	}

	[DefaultValue("/images/navigator/PreviousEnabled.gif")]
	public string PreviousEnabledUrl {
		get { return previousEnabledUrl; }
		set { previousEnabledUrl = value; }
	}
	
	[DefaultValue("/images/navigator/NextEnabled.gif")]
	public string NextEnabledUrl {
		get { return nextEnabledUrl; }
		set { nextEnabledUrl = value; }
	}
	
	[DefaultValue("/images/navigator/LastEnabled.gif")]
	public string LastEnabledUrl {
		get { return lastEnabledUrl; }
		set { lastEnabledUrl = value; }
	}

	[DefaultValue("/images/navigator/FirstDisabled.gif")]
	public string FirstDisabledUrl {
		get { return firstDisabledUrl; }
		set { firstDisabledUrl = value; }
	}
	
	[DefaultValue("/images/navigator/PreviousDisabled.gif")]
	public string PreviousDisabledUrl {
		get { return previousDisabledUrl; }
		set { previousDisabledUrl = value; }
	}
	
	[DefaultValue("/images/navigator/NextDisabled.gif")]
	public string NextDisabledUrl {
		get { return nextDisabledUrl; }
		set { nextDisabledUrl = value; }
	}
	
	[DefaultValue("/images/navigator/LastDisabled.gif")]
	public string LastDisabledUrl {
		get { return lastDisabledUrl; }
		set { lastDisabledUrl = value; }
	}

	// URL:s

	public string PageUrl {
		get { return pageUrl; }
		set { this.pageUrl = value; }
	}

	private void RenderButton(string url, string alt, int targetPageNumber, bool enabled, HtmlTextWriter writer){
		string pageUrl; 
		// Picks the separator by whether PageUrl already has a query string: /Edit.aspx?RootId=5
		// becomes /Edit.aspx?RootId=5&PageNumber=1, while /Edit.aspx becomes
		// /Edit.aspx?PageNumber=1.
		if (PageUrl.IndexOf('?') >= 0){
			pageUrl = PageUrl + "&" + PageQueryString + "=" + targetPageNumber;
		} else {
			pageUrl = PageUrl + "?" + PageQueryString + "=" + targetPageNumber; 
		}

		// Writes an hyperlinks href, ie. <a href="pageUrl">
		if (enabled){
			// Only enabled buttons are wrapped in an anchor, so a disabled button's computed URL
			// is never written.
			writer.WriteBeginTag("a");
			writer.WriteAttribute("href", pageUrl);
			writer.Write('>');           
		}

		// Write image tag, ie. <img src="gif url" border="0"/>
		writer.WriteBeginTag("img");
		writer.WriteAttribute("src", url);
		writer.WriteAttribute("alt", "[ " + alt + " ]");
		writer.WriteAttribute("border", "0");
		writer.Write('>');
		writer.WriteEndTag("img");

		if (enabled){
			writer.WriteEndTag("a");
		}
	}

	/// <summary>
	/// The Previous and Next targets are PageNumber minus and plus one. An out-of-range target,
	/// such as -1 on the first page, belongs to a disabled button and is not emitted.
	/// </summary>
	protected override void Render(HtmlTextWriter writer) {
		// Update images to reflect controls enabled/disabled
    string firstImage = FirstButtonEnabled ? FirstEnabledUrl : FirstDisabledUrl;
		string previousImage = PreviousButtonEnabled ? PreviousEnabledUrl : PreviousDisabledUrl;
		string nextImage = NextButtonEnabled ? NextEnabledUrl : NextDisabledUrl;
		string lastImage = LastButtonEnabled ? LastEnabledUrl : LastDisabledUrl;

		RenderButton(firstImage, "First", 0, FirstButtonEnabled, writer);
		RenderButton(previousImage, "Previous", PageNumber-1, PreviousButtonEnabled, writer);
		RenderButton(nextImage, "Next", PageNumber+1, NextButtonEnabled, writer);
		RenderButton(lastImage, "Last", PageCount-1, LastButtonEnabled, writer);
		// Page and object numbers are shown one-based, so page index 2 of 3 reads Page 3/3.
		writer.Write(" Page {0}/{1}", PageNumber+1, PageCount);
		writer.Write(" - Objects {0}-{1}", FirstItem+1, LastItem+1);
	}
}
}
