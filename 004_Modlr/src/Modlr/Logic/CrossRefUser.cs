/*
 * Holds one cross-reference entry: its message and object context, its grouping, the kind of
 * expression recognised, an optional OCL node, cost scores and a set of used identifiers. Equality
 * and hashing follow MessageContext when it is set, so hashed collections treat entries with the
 * same message text as one entry.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Modlr.Logic
{
    public class CrossRefUser
    {
        public string MessageContext;
        public Object Context;
        public string UsingObjectId;
        public string GroupingName;
        public CrossrefGroupingTypeEnum GroupingType;
        public CrossrefUnderstoodExpressionEnum CrossrefUnderstoodExpression;
        public string OriginalexpressionIfAvailable;
        public Eco.Ocl.Impl.OclNode NodeIfAvailable;
        public int ScoreMax;
        public int ScoreAvg;
        public HashSet<string> UsesList;
        public string OwningSpanId;
        public string OwningClassId;
        /// <summary>
        /// Returns empty text unless both the OCL node and the verbalizer are present; otherwise
        /// the verbalizer renders the node.
        /// </summary>
        public string VerbalizeExpressionIfPossible(Eco.Modlr.ModelEditor.Logic.OclVerbalizing verbalizing)
        {
            if (NodeIfAvailable != null && verbalizing != null)
            {
                StringBuilder sb = new StringBuilder();
                return verbalizing.DoVerbalizeOnThisRoot(NodeIfAvailable);
            }
            return "";
        }
        public override bool Equals(object obj)
        {
            // Without a MessageContext, equality falls back to reference identity.
            if (MessageContext != null)
                return MessageContext.Equals(((CrossRefUser)obj).MessageContext);
            return base.Equals(obj);
        }
        public override int GetHashCode()
        {
            if (MessageContext != null)
                return MessageContext.GetHashCode();
            return base.GetHashCode();
        }
        internal string GetRegistryPresentation()
        {
            // Shows only the text after the first underscore of the enum name; a name without an
            // underscore is shown whole.
            var parts = this.CrossrefUnderstoodExpression.ToString().Split('_');
            var name = parts.Length > 1 ? parts[1] : parts[0];
            // Costs are appended only when ScoreMax is positive, e.g. ScoreMax 5 and ScoreAvg 2
            // add " CostMax:5 CostAVG:2".
            if (ScoreMax > 0)
            {
                name += " CostMax:" + ScoreMax.ToString() + " CostAVG:" + ScoreAvg.ToString();
            }
            return name;
        }
    }
}
