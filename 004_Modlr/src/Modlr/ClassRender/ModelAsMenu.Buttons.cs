using System.Windows;
using Eco.ModelLayer;
using Eco.UmlRt.Impl;

namespace Modlr.ClassRender
{
    public partial class ModelAsMenu
    {
        /// <summary>
        /// After a widget click: takes the association end, link role, target type and suggested
        /// names the viewer saw, and shows the column buttons that fit it. A many end gets the
        /// grid nestings; a single end the single-link nesting (when there is an alternate
        /// expression) and the combo setter. Nothing navigated shows none.
        /// </summary>
        private void CheckButtonsVisibility()
        {
            _lastAESeen = _WPFClassViewer.LastAssociationEndSeen;
            _linkroleName = _WPFClassViewer.LinkRoleName;
            _TargetTypeForAssociation = _WPFClassViewer.TargetTypeForAssociation;
            _suggestedName1 = _WPFClassViewer.SuggestedName;
            _suggestedName2 = _WPFClassViewer.SuggestedNameAltAttribute;
            if (_addGridNesting == null)
                return;
            bool single = _lastAESeen != null && MultiplicityImpl.GetMultiplicity(_lastAESeen.Multiplicity).IsSingle;
            bool many = _lastAESeen != null && !single;
            Visibility manyVisibility = many ? Visibility.Visible : Visibility.Collapsed;
            _addGridNesting.Visibility = manyVisibility;
            _addGridCreateDeleteNesting.Visibility = manyVisibility;
            _addGridPickerAddRemoveNesting.Visibility = manyVisibility;
            _addSingleLink.Visibility = single && !string.IsNullOrEmpty(_builtexpressionSecondary) ? Visibility.Visible : Visibility.Collapsed;
            _addSingleLinkWithSetter.Visibility = single ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
