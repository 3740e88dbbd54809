/*
 * Declares the hooks an OCL editor uses to reach designer features. The first interface covers
 * model menus that insert expression text through a callback, closing or applying the editor, and
 * opening another editor with the given type and variable services. It also covers tooltips and
 * filling RichTextBoxes with model documentation, state diagram info and edit hints. The second
 * interface reports the current OCL error and its clearing, and adds an option for a second
 * opinion on an expression, each given a FrameworkElement for any UI. The third exposes a service
 * provider and a settable self object.
 */
using System;
using System.ComponentModel.Design;
using System.Windows;
using System.Windows.Controls;
using Eco.UmlRt;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Support;
using Eco.Services;
using Eco.Exceptions;

namespace NorviRen.WPF
{
    public interface IExtraDesignerFunctionsForOclEditor
    {
        MenuItem GetModelAsMenu(ItemCollection items, IClass theclass, Action<string> insertExpressionPartAction,string InjectedExpressionToExtend);
        void CloseOk();
        void CloseCancel();
        void ApplyAndCloseOk();
        void BringUpAnother(string v, bool binariesOutOfDate, ITypeService m_TypeService, IEcoTypeSystem m_TypeSystem, IVariableFactoryService varfactservice, IExternalVariableList m_Variables, IClassifier m_Context, IHelpService m_HelpService);
        object OuterForm { get; }
        string GetToolTipTextModelElement(object mlme);
        object ResolveModelElementToMetaModelElement(IModelElement modelElement);
        void InsertStateDiagramInfoInRTB(IAttribute astateattribute, RichTextBox operatorInfo);
        bool InsertModelDocumentationInRTB(IModelElement modelElement, RichTextBox modelElementRTB);
        void ExpressionAnalyze();
        void OnModelAccess();
        void FillAndShowUsedByMenu(ItemCollection items, IClass theclass, IFeature feature);
        void InsertEditThisInRTB(IModelElement element, RichTextBox operatorInfo, string hint);
    }
    public interface IExtraDesignerFunctionsForOclEditor2
    {
        void InformThisIsTheCurrentError(EcoOclErrorException orgex, EcoOclErrorException secondaryex, FrameworkElement parentToShowAnyUI);
        void ErrorWasCleared(FrameworkElement parentToShowAnyUI);
        void AddOptionForSecondPairOfEyes(FrameworkElement parentToShowAnyUI, string ocl, string message, IClassifier context, IClassifier expectedType);
    }
    public interface IObjRefInformation
    {
        IEcoServiceProvider SP { get; }
        IObject SelfRef { get; set; }
    }
}
