/*
 * Builds a debug HTML page that shows a view model's live data laid out like JSON, with AngularJS
 * bindings where the values go. The constructor creates the view model, writes header text, then
 * walks its class descriptor. DoMembersAsJsonHtmlRep writes the braces and id binding for one
 * class, and AddMemberBindingAsHtml writes each member, calling back into DoMembersAsJsonHtmlRep
 * for associations. Recursive associations become named ng-template scripts, kept in a dictionary
 * and appended after the query plan text. GetCompleteHtmlString returns the finished page.
 */
using Eco.Handles;
using Eco.UmlRt;
using System.Collections.Generic;

namespace Eco.MVC
{
    public class AngularJSViewUICreatorDebug
    {
        public AngularJSViewUICreatorDebug(string name, EcoSpace ecoSpace)
        {
            // The view model is disposed at the end of the constructor, once the descriptor walk
            // and the query plan text no longer need it.
            var vmClass = Eco.ViewModel.Runtime.ViewModelHelper.CreateFromViewModel(name, ecoSpace, null, false);
            _sb = new System.Text.StringBuilder();
            _sb.AppendLine("<h1>The ViewModel <b>" + name + "</b> as Json data</h1>");
            _sb.AppendLine("<div>This is the data that NorviRen Turnkey serves up and that you may bind against with AngularJS or WPF Xaml</div>");
            _sb.AppendLine("<div>Look at the <a href='Turnkey/Development'>development page</a> to find how we suggest that you bind to this data with AngularJS</div>");
            _sb.AppendLine("<div>This data is <b>live</b> so if you change the data in a UI the changes will show in this view</div>");
            // Binding paths start at "root.", and tree level 1 gives the first 20px of
            // indentation.
            DoMembersAsJsonHtmlRep("root.", 1, vmClass.VMClassDescriptor, _sb);
            _sb.AppendLine("<div><b>Query plan information</b></div>");
            _sb.AppendLine("<div>" + vmClass.ViewModelClass.ViewModel.DebugInfoAboutQueryPlans().Replace("\n", "<br>") + "</div>");
            // Templates are appended only after the whole walk, so each recursive template appears
            // once, at the end of the page.
            foreach (var templ in _memoryOfDoneRecurseTemplates.Values)
            {
                _sb.AppendLine(templ);
            }
            vmClass.Dispose();
        }
        /// <summary>
        /// The prefix must end with a dot. Output goes to sbToAddTo, which is either the page
        /// builder or a recursive template's builder.
        /// </summary>
        private void DoMembersAsJsonHtmlRep(string prefix, int treelevel, Eco.ViewModel.Runtime.VMClassDescriptor cdec, System.Text.StringBuilder sbToAddTo)
        {
            sbToAddTo.AppendLine("{");
            var count = cdec.Values.Count;
            string s = "";
            // Above four members, each separator also carries a line break. Five members print one
            // per line, while three stay on one line.
            if (count > 4)
                s = "<br/>";
            sbToAddTo.AppendLine("<span>\"VMClassId\" : \"</span><span ng-bind='" + prefix + "VMClassId.asString'></span>\",");
            foreach (var member in cdec.Values)
            {
                // The count reaches zero at the last member, so no comma follows it.
                count--;
                string sep = "";
                if (count != 0)
                    sep = " , " + s;
                AddMemberBindingAsHtml(prefix, treelevel, member, sep, sbToAddTo);
            }
            sbToAddTo.AppendLine("}");
        }
        private void AddMemberBindingAsHtml(string prefix, int treelevel, Eco.ViewModel.Runtime.VMMemberDescriptor member, string separator, System.Text.StringBuilder sbToAddTo)
        {
            // Indentation is 20px per level, so level 3 gives 60px.
            string markginLeft = @"style = 'margin-left: " + (treelevel * 20).ToString() + "px'";
            if (member.TargetDescriptorForAssociation != null)
            {
                sbToAddTo.AppendLine("<div " + markginLeft + ">\"" + member.Name + "\" : [");
                // A single association nests the target's members under the extended prefix, such
                // as "root.Owner.". Other associations repeat one table row per element.
                if (member.VMMemberKind == Eco.ViewModel.Runtime.VMMemberKind.SingleAssociation)
                {
                    DoMembersAsJsonHtmlRep(prefix + member.Name + ".", treelevel + 1, member.TargetDescriptorForAssociation, sbToAddTo);
                }
                else
                {
                    if (member.IsRecurseAssociation)
                    {
                        // Each recursive target name gets only one template.
                        if (!_memoryOfDoneRecurseTemplates.ContainsKey(member.TargetDescriptorForAssociation.Name))
                        {
                            System.Text.StringBuilder recurseTemplateSb = new();
                            // The empty placeholder is stored before recursing, so a nested
                            // occurrence of the same target finds the key and emits only an
                            // ng-include instead of recursing forever.
                            _memoryOfDoneRecurseTemplates.Add(member.TargetDescriptorForAssociation.Name, "");
                            recurseTemplateSb.AppendLine("<script type='text/ng-template' id='" + member.TargetDescriptorForAssociation.Name + "'>");
                            recurseTemplateSb.AppendLine("<table>");
                            recurseTemplateSb.AppendLine("<tbody>");
                            // The template repeats over the prefix of the first occurrence that
                            // created it.
                            recurseTemplateSb.AppendLine("  <tr ng-repeat='row in " + prefix + member.Name + "' >");
                            recurseTemplateSb.AppendLine("    <td>");
                            recurseTemplateSb.AppendLine("<div " + markginLeft + ">");
                            // Inside a repeated row, bindings are relative to "row." rather than
                            // to the outer path.
                            DoMembersAsJsonHtmlRep("row.", treelevel + 1, member.TargetDescriptorForAssociation, recurseTemplateSb);
                            recurseTemplateSb.AppendLine("<span>{{$last ? '' :', '}}</span>");
                            recurseTemplateSb.AppendLine("</div>");
                            recurseTemplateSb.AppendLine("    </td>");
                            recurseTemplateSb.AppendLine("  </tr>");
                            recurseTemplateSb.AppendLine("</tbody>");
                            recurseTemplateSb.AppendLine("</table>");
                            recurseTemplateSb.AppendLine("</script>");
                            _memoryOfDoneRecurseTemplates[member.TargetDescriptorForAssociation.Name] = recurseTemplateSb.ToString();
                        }
                        // The quoted name inside ng-include refers to the template id written
                        // above.
                        sbToAddTo.AppendLine(@"<div ng-include=""'" + member.TargetDescriptorForAssociation.Name + @"'"">");
                        sbToAddTo.AppendLine("</div>");
                    }
                    else
                    {
                        sbToAddTo.AppendLine("<div " + markginLeft + ">");
                        sbToAddTo.AppendLine("<table>");
                        sbToAddTo.AppendLine("<tbody>");
                        sbToAddTo.AppendLine("  <tr ng-repeat='row in " + prefix + member.Name + "' >");
                        sbToAddTo.AppendLine("    <td>");
                        sbToAddTo.AppendLine("<div " + markginLeft + ">");
                        DoMembersAsJsonHtmlRep("row.", treelevel + 1, member.TargetDescriptorForAssociation, sbToAddTo);
                        // $last leaves out the comma after the final row.
                        sbToAddTo.AppendLine("<span>{{$last ? '' :', '}}</span>");
                        sbToAddTo.AppendLine("</div>");
                        sbToAddTo.AppendLine("    </td>");
                        sbToAddTo.AppendLine("  </tr>");
                        sbToAddTo.AppendLine("</tbody>");
                        sbToAddTo.AppendLine("</table>");
                        sbToAddTo.AppendLine("</div>");
                    }
                }
                // The closing bracket takes the same separator as a plain member.
                sbToAddTo.AppendLine(@"]" + separator + "</div>");
            }
            else
            {
                string filter = "";
                if (member.MemberType.IsDecimalNumberType())
                    filter = " | number";
                // The date check runs second, so it would override the number filter if both held.
                if (member.MemberType.IsDateTimeOrTimeSpanType())
                    filter = " | date:'long'";
                sbToAddTo.AppendLine("<span>\"" + member.Name + "\" : \"</span><span ng-bind='" + prefix + member.Name + filter + "'></span>\"" + separator);
            }
        }
        /// <summary>
        /// Returns the HTML built by the constructor.
        /// </summary>
        public string GetCompleteHtmlString()
        {
            return _sb.ToString();
        }
        private System.Text.StringBuilder _sb;
        /// <summary>
        /// Maps a target descriptor name to its template HTML, which is empty while that template
        /// is still being built.
        /// </summary>
        Dictionary<string, string> _memoryOfDoneRecurseTemplates = new Dictionary<string, string>();
    }
}
