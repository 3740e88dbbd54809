// The functions the model-driven pages (055's Razor renderer and BootstrapMenuRenderer) call from
// their onclick attributes. The page's form carries the view model's values; an action posts it.
// Relative urls ("Home/WAct?...", "./Home/WAct/...") resolve against the page's <base href>.

// Posts the page's form to url: an action column (SubmitAction(event, this, url)) or a modal's
// Ok/Cancel (SubmitAction($(this), url)), so the edits go along with the action.
function SubmitAction(eventOrElement, element, url) {
  if (url === undefined) { url = element; element = eventOrElement; }
  else if (eventOrElement && eventOrElement.preventDefault) eventOrElement.preventDefault();
  var form = $(element).closest("form")[0] || document.forms[0];
  form.action = url;
  form.method = "post";
  form.submit();
}

// A side-menu action: after its are-you-sure question (when it has one) the form goes to url.
function NavigateTo(event, element, url, areYouSure) {
  if (areYouSure && !window.confirm(areYouSure)) return;
  SubmitAction(event, element, url);
}

// A grid row clicked: it becomes the current row (its checkbox alone checked) and the form is
// posted, so the page comes back with the actions of that row.
function SetCurrentRow(event, row) {
  if ($(event.target).closest("button, a, input, select, textarea").length) return;
  var $row = $(row);
  $row.siblings().removeClass("vmCurrentRow").find("input.selector").prop("checked", false);
  $row.addClass("vmCurrentRow").find("input.selector").first().prop("checked", true);
  $row.closest("form")[0].submit();
}

// A row of a multi-select grid clicked: it is selected or unselected (posted with the form).
function ToggleRow(event, row) {
  if ($(event.target).is("input.selector")) return;
  var $box = $(row).find("input.selector").first();
  $box.prop("checked", !$box.prop("checked"));
  $(row).toggleClass("vmSelectedRow", $box.prop("checked"));
}
