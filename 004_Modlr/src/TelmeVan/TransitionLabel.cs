/*
 * Small marker classes are used as the DataContext of the label widget's text blocks, so the role
 * of a block (name, multiplicity or transition text) and its owning widget can be found from the
 * block.
 */
using System.Windows.Controls;

namespace TelmeVan
{
    public class LabelBase
    {
        /// <summary>
        /// The widget whose text block carries this tag.
        /// </summary>
        internal RootedPointLabelWidget _rootedPointLabelWidget;
        public LabelBase(RootedPointLabelWidget owner)
        {
            _rootedPointLabelWidget = owner;
        }
    }
    public class TransitionLabel : LabelBase
    {
        public TransitionLabel(RootedPointLabelWidget owner) : base(owner)
        {
        }
    }
    public class CardinalityLabel : LabelBase
    {
        public CardinalityLabel(RootedPointLabelWidget owner) : base(owner)
        {
        }

    }
    public class AssociationEndNameLabel : LabelBase
    {
        public AssociationEndNameLabel(RootedPointLabelWidget owner) : base(owner)
        {
        }
    }

}
