/*
 * Builds a debugging HTML page that shows a named ViewModel's data shape as JSON-like text. Each
 * value is an AngularJS ng-bind expression, so the client fills in the live values. The
 * constructor creates a runtime view model and writes a heading. It then walks the class
 * descriptor recursively through DoMembersAsJsonHtmlRep and AddMemberBindingAsHtml, appends
 * query-plan text and disposes the view model. GetCompleteHtmlString returns the accumulated
 * markup.
 */
using Eco.ViewModel.Runtime;
using System.Text;

namespace Eco.MVC
{
    public class AngularJSViewUICreatorDebug
    {
        /// <summary>
        /// Filled entirely inside the constructor; GetCompleteHtmlString only reads it afterwards.
        /// </summary>
        StringBuilder _sb = null;
        public AngularJSViewUICreatorDebug(string name, Eco.Handles.EcoSpace ecoSpace)
        {
            // Passes a null root object. The instance is used only for its descriptor and
            // query-plan text, then disposed.
            var x = Eco.ViewModel.Runtime.ViewModelHelper.CreateFromViewModel(name, ecoSpace, (Eco.ObjectRepresentation.IEcoObject)null, false);
            _sb = new StringBuilder();
            _sb.AppendLine("<h1>The ViewModel <b>" + name + "</b> as Json data</h1>");
            _sb.AppendLine("<div>This is the data that NorviRen Turnkey serves up and that you may bind against with AngularJS or WPF Xaml</div>");
            _sb.AppendLine("<div>Look at the <a href='Turnkey/Development'>development page</a> to find how we suggest that you bind to this data with AngularJS</div>");
            _sb.AppendLine("<div>This data is <b>live</b> so if you change the data in a UI the changes will show in this view</div>");
            // Binding paths start at "root." and indentation starts at level 1, which is 20px.
            DoMembersAsJsonHtmlRep("root.", 1, x.VMClassDescriptor);

            _sb.AppendLine("<div><b>Query plan information</b></div>");
            // Newlines become <br> so the multi-line debug text keeps its line breaks in HTML.
            _sb.AppendLine("<div>" + x.ViewModelClass.ViewModel.DebugInfoAboutQueryPlans().Replace("\n","<br>") + "</div>");

            x.Dispose();
        }

        /// <summary>
        /// Mutually recursive with AddMemberBindingAsHtml. Prefix is the AngularJS expression path
        /// ending in a dot, for example "root.Owner.".
        /// </summary>
        void DoMembersAsJsonHtmlRep(string prefix, int treelevel, VMClassDescriptor cdec)
        {
            _sb.AppendLine("{");
            var propCount = cdec.Values.Count;
            var memberSeparator = "";
            // With more than four members, a <br/> follows each comma so long objects wrap, while
            // short ones stay on one line.
            if (propCount > 4)
                memberSeparator = "<br/>";

            // VMClassId is always written first with its own trailing comma, so a comma precedes
            // the first member even when there are no other members.
            _sb.AppendLine("<span>\"VMClassId\" : \"</span><span ng-bind='" + prefix + "VMClassId.asString'></span>\",");

            foreach (var member in cdec.Values)
            {
                // Counts down so only the last member gets no separator; for three members the
                // counts are 2, 1, 0.
                propCount--;
                string newSep = "";
                if (propCount != 0)
                    newSep = " , " + memberSeparator;
                AddMemberBindingAsHtml(prefix, treelevel, member, newSep);
            }
            _sb.AppendLine("}");
        }

        void AddMemberBindingAsHtml(string prefix, int treelevel, VMMemberDescriptor member, string separator)
        {
            // For example, treelevel 2 gives margin-left 40px.
            var memberStyle = "style = 'margin-left: " + (treelevel * 20).ToString() + "px'";
            if (member.TargetDescriptorForAssociation != null)
            {
                _sb.AppendLine("<div " + memberStyle + ">\"" + member.Name + "\" : [");
                // A VMMember association is a single nested object, rendered inline with the path
                // extended. Any other kind is rendered as a list through ng-repeat.
                if (member.VMMemberKind == VMMemberKind.VMMember)
                {
                    DoMembersAsJsonHtmlRep(prefix + member.Name + ".", treelevel + 1, member.TargetDescriptorForAssociation);
                }
                else
                {
                    _sb.AppendLine("<div " + memberStyle + ">");
                    _sb.AppendLine("<table>");
                    _sb.AppendLine("<tbody>");
                    _sb.AppendLine("  <tr ng-repeat='row in " + prefix + member.Name + "' >");
                    _sb.AppendLine("    <td>");
                    _sb.AppendLine("<div " + memberStyle + ">");
                    // Inside ng-repeat the loop variable is the current element, so nested paths
                    // restart at "row." rather than the outer prefix.
                    DoMembersAsJsonHtmlRep("row.", treelevel + 1, member.TargetDescriptorForAssociation);
                    // AngularJS $last hides the comma after the final row.
                    _sb.AppendLine("<span>{{$last ? '' :', '}}</span>");
                    _sb.AppendLine("</div>");
                    _sb.AppendLine("    </td>");
                    _sb.AppendLine("  </tr>");
                    _sb.AppendLine("</tbody>");
                    _sb.AppendLine("</table>");
                    _sb.AppendLine("</div>");
                }
                _sb.AppendLine("]" + separator + "</div>");
            }
            else
            {
                // A non-association member becomes a single quoted ng-bind span.
                _sb.AppendLine("<span>\"" + member.Name + "\" : \"</span><span ng-bind='" + prefix + member.Name + "'></span>\"" + separator);
            }
        }

        public string GetCompleteHtmlString()
        {
            return _sb.ToString();
        }

    }


}
