using Eco.UmlRt;

namespace NorviRen.WPF
{
   public partial class NewOclEditor
   {
      /// <summary>
      /// The lower right corner documents the tree node in focus: an operation's signature, and
      /// a model element's name with its documentation. No node clears both.
      /// </summary>
      private void UpdateDocumentationCorner(TreeNode node)
      {
         PlainTextToRTB(operatorInfo, node != null && node.OclOperator != null ? OperationHelpString(node.OclOperator) : "");
         string doc = "";
         if (node != null && node.ModelElement != null)
         {
            doc = node.ModelElement.Name;
            string text = node.ModelElement.TaggedValues == null ? null : UmlTaggedValues.Documentation.GetValue(node.ModelElement.TaggedValues, null);
            if (!string.IsNullOrEmpty(text))
               doc += "\r\n" + text;
         }
         PlainTextToRTB(modelElementRTB, doc);
      }
   }
}
