/*
 * Registers the diagram's context-menu actions once in the global action collection and implements
 * the handler behind each one. Each handler receives a NamedObjectAction and is called in two
 * ways: with InitPass set, where it may set Enabled, Checkable or Checked for menu display, and
 * with InitPass cleared, where it does the work. The work mostly goes through the
 * ModlrDiagramRender held in nac.Context and the click point Downpointx/Downpointy, and creation
 * handlers store what they placed in ResultFromAction. Layout handlers build a layout engine over
 * the target diagram and run it, some with a loading animation or a debug overlay.
 */
using Eco.ModelLayer;
using Eco.NamedActions;
using Eco.ObjectRepresentation;
using TelmeVan;
using Modlr;
using Modlr.ClassRender;
using Modlr.Logic;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;

namespace TelmeVan
{
    partial class DiagramActions
    {
        /// <summary>
        /// Static guard: once set, later calls to AddDiagramActions return at once, so the shared
        /// collection never gets the same actions registered twice.
        /// </summary>
        static bool _addDiagramActions;
        internal static void AddDiagramActions()
        {
            if (_addDiagramActions)
                return;
            _addDiagramActions = true;
            // Gives the "Layout" submenu, which the layout actions at the end of this method name
            // as their second argument, the sort label "0100".
            Modlr.Logic.GA.Singleton.Nac.SubmenusSortLabels.Add("Layout","0100");

            //TOOLING SMART TAG CLICK
            //Create stuff actions
            Modlr.Logic.GA.Singleton.Nac.Add(new NamedObjectAction("AbstractDiagram", "", "Add note",
                A_AddNote, "SMARTTAG", "LOCALCREATE", "012", Key.None, ModifierKeys.None));
            // A_AddClass is registered for both Diagram and PlacedClass, so a class can be added
            // from the empty canvas or from an existing class; both place it at the click point.
            Modlr.Logic.GA.Singleton.Nac.Add(new NamedObjectAction("Diagram", "", "Add class",
                A_AddClass, "SMARTTAG", "LOCALCREATE", "01", Key.None, ModifierKeys.None));
            // Its handler sets Checkable and shows the diagram's current Stable flag as the check
            // mark.
            Modlr.Logic.GA.Singleton.Nac.Add(new NamedObjectAction("Diagram", "", "Stable diagram (unchecked is dynamic)...",
                A_StableOrDynamicDiagram, "SMARTTAG", "LOCALCREATE", "11"));
            Modlr.Logic.GA.Singleton.Nac.Add(new NamedObjectAction("Diagram", "", "Vibe information...",
                A_VibeDiagram, "SMARTTAG", "LOCALCREATE", "11"));
            Modlr.Logic.GA.Singleton.Nac.Add(new NamedObjectAction("PlacedClass", "", "Add class",
                A_AddClass, "SMARTTAG", "LOCALCREATE", "00", Key.None, ModifierKeys.None));
            Modlr.Logic.GA.Singleton.Nac.Add(new NamedObjectAction("PlacedClass", "", "Add attributes, assoc. and classes from clipboard json or xml",
                A_AddAttribAssocClassFromClipboardJson, "SMARTTAG", "LOCALCREATE", "07", Key.None, ModifierKeys.None));
            Modlr.Logic.GA.Singleton.Nac.Add(new NamedObjectAction("PlacedClass", "", "Introduce pick from model",
                A_IntroducePickingAvailInModel, "SMARTTAG", "LOCALCREATE", "08"));
            Modlr.Logic.GA.Singleton.Nac.Add(new NamedObjectAction("PlacedClass", "", "Add association",
                A_AddAssociation, "SMARTTAG", "LOCALCREATE", "01", Key.None, ModifierKeys.None));
            Modlr.Logic.GA.Singleton.Nac.Add(new NamedObjectAction("PlacedClass", "", "Add inheritance",
                A_AddInherit, "SMARTTAG", "LOCALCREATE", "02", Key.None, ModifierKeys.None));
            Modlr.Logic.GA.Singleton.Nac.Add(new NamedObjectAction("PlacedClass", "", "Add association class connection",
                A_AddAssocClass, "SMARTTAG", "LOCALCREATE", "03", Key.None, ModifierKeys.None));
            // Registered with an empty type name and Ctrl+E; the handler itself limits which
            // targets enable it during the init pass.
            Modlr.Logic.GA.Singleton.Nac.Add(new NamedObjectAction("", "", "Focus in tree",
                A_FocusInTree, "SMARTTAG", "LOCALCREATE", "04", Key.E, ModifierKeys.Control));
            //--------------------
            //STATE TOOLING SMART TAG CLICK
            //Create stuff actions
            Modlr.Logic.GA.Singleton.Nac.Add(new NamedObjectAction("AttributeStateDiagram", "", "Add start state",
                A_AddStartState, "SMARTTAG", "LOCALCREATE", "01", Key.D1, ModifierKeys.Control));
            // The three top-level state actions use Ctrl+1, Ctrl+2 and Ctrl+3; the in-region
            // variants further down use Ctrl+7, Ctrl+8 and Ctrl+9.
            Modlr.Logic.GA.Singleton.Nac.Add(new NamedObjectAction("AttributeStateDiagram", "", "Add state",
                A_AddState, "SMARTTAG", "LOCALCREATE", "01", Key.D2, ModifierKeys.Control));
            Modlr.Logic.GA.Singleton.Nac.Add(new NamedObjectAction("AttributeStateDiagram", "", "Add final state",
                A_AddEndState, "SMARTTAG", "LOCALCREATE", "01", Key.D3, ModifierKeys.Control));

            // No shortcut: this only switches the render into a transition-drawing mode starting
            // at the clicked state.
            Modlr.Logic.GA.Singleton.Nac.Add(new NamedObjectAction("PlacedState", "", "Add transistion",
                A_AddTransition, "SMARTTAG", "LOCALCREATE", "01", Key.None, ModifierKeys.None));
            // Ctrl+6; the handler enables it only when the placed vertex is a State.
            Modlr.Logic.GA.Singleton.Nac.Add(new NamedObjectAction("PlacedState", "", "Add region",
                A_AddRegion, "SMARTTAG", "LOCALCREATE", "01", Key.D6, ModifierKeys.Control));
            Modlr.Logic.GA.Singleton.Nac.Add(new NamedObjectAction("Region", "", "Add start state in region",
                A_AddStartStateInRegion, "SMARTTAG", "LOCALCREATE", "01", Key.D7, ModifierKeys.Control));
            Modlr.Logic.GA.Singleton.Nac.Add(new NamedObjectAction("Region", "", "Add state in region",
                A_AddStateInRegion, "SMARTTAG", "LOCALCREATE", "01", Key.D8, ModifierKeys.Control));
            Modlr.Logic.GA.Singleton.Nac.Add(new NamedObjectAction("Region", "", "Add final state in region",
                A_AddFinalStateInRegion, "SMARTTAG", "LOCALCREATE", "01", Key.D9, ModifierKeys.Control));
            //--------------------
            //VIA POINT
            Modlr.Logic.GA.Singleton.Nac.Add(new NamedObjectAction("BaseViaPoint", "", "Toggle Square line"
            , A_SquareTheLine, "SMARTTAG", "XMISC", "01", Key.L, ModifierKeys.Control));
            //--------------------
            //Generic Copy and paste
            Modlr.Logic.GA.Singleton.Nac.Add(new NamedObjectAction("", "", "Copy",
                A_Copy, "SMARTTAG", "EDIT", "04", Key.C, ModifierKeys.Control));
            // Copy and Paste carry no type name and their handlers force Enabled to true, so they
            // show for any target.
            Modlr.Logic.GA.Singleton.Nac.Add(new NamedObjectAction("", "", "Paste",
                A_Paste, "SMARTTAG", "EDIT", "05", Key.V, ModifierKeys.Control));
            Modlr.Logic.GA.Singleton.Nac.Add(new NamedObjectAction("", "", "Copy diagram as image",
                A_CopyHiResBitmap, "SMARTTAG", "EDIT", "06"));
            //--------------------
            //Layout actions
            Modlr.Logic.GA.Singleton.Nac.Add(new NamedObjectAction("AbstractDiagram", "Layout", "Layout (Square line cross)",
                A_LayoutClassDiagramSquareLineCross, "SMARTTAG", "XMISCLAYOUT", "14"));
            // All layout entries go into the "Layout" submenu; the expand, cleanup and bend
            // entries share the sort string "15".
            Modlr.Logic.GA.Singleton.Nac.Add(new NamedObjectAction("AbstractDiagram", "Layout", "Layout (Natural line cross)",
                A_LayoutClassDiagramNaturalLineCross, "SMARTTAG", "XMISCLAYOUT", "04"));
            Modlr.Logic.GA.Singleton.Nac.Add(new NamedObjectAction("AbstractDiagram", "Layout", "Layout (Natural line cross Soft expand)",
                A_LayoutClassDiagramNaturalLayoutAndSoftExpand, "SMARTTAG", "XMISCLAYOUT", "02", Key.K, ModifierKeys.Control));
            Modlr.Logic.GA.Singleton.Nac.Add(new NamedObjectAction("AbstractDiagram", "Layout", "Layout Shrink",
                A_LayoutClassDiagramShrink, "SMARTTAG", "XMISCLAYOUT", "06", Key.J, ModifierKeys.Control));
            Modlr.Logic.GA.Singleton.Nac.Add(new NamedObjectAction("AbstractDiagram", "Layout", "Layout Pain level",
                A_GetDiagramPainLevelsForLineCross, "SMARTTAG", "XMISCLAYOUT", "08"));
            Modlr.Logic.GA.Singleton.Nac.Add(new NamedObjectAction("AbstractDiagram", "Layout", "Layout Expand To Avoid Collisions",
                A_LayoutClassDiagramExpandToAvoidCollisions, "SMARTTAG", "XMISCLAYOUT", "15"));
            Modlr.Logic.GA.Singleton.Nac.Add(new NamedObjectAction("AbstractDiagram", "Layout", "Layout Lines Cleanup",
                A_LinesCleanupLayout, "SMARTTAG", "XMISCLAYOUT", "15"));
            // Targets DiagramPlaced rather than AbstractDiagram, which matches the cast in
            // A_BendCrossingLines.
            Modlr.Logic.GA.Singleton.Nac.Add(new NamedObjectAction("DiagramPlaced", "Layout", "Bend Crossing Lines",
                A_BendCrossingLines, "SMARTTAG", "XMISCLAYOUT", "15"));
        }

        /// <summary>
        /// Runs the square-line layout with the loading animation shown, then passes the finished
        /// layout to the render's debug display.
        /// </summary>
        static void A_LayoutClassDiagramSquareLineCross(NamedObjectAction nac)
        {
            if (!nac.InitPass)
            {
                ModlrLogic.LoadingAnimation(true);
                try
                {
                    // The action's target is taken as the AbstractDiagram to lay out.
                    SquareLayout dl = new SquareLayout((nac.ObjectToPerformActionOn.AsObject as TelmeVan.AbstractDiagram));
                    dl.LayoutDiagramBasedOnLineCrossing();
                    (nac.Context as ModlrDiagramRender).DoLayoutDebug(dl);
                }
                finally
                {
                    // In finally so the animation is switched off even when the layout or the
                    // debug display throws.
                    ModlrLogic.LoadingAnimation(false);
                }
            }
        }

        /// <summary>
        /// Runs the natural layout without a debug display; the finally block switches the loading
        /// animation off whether or not the layout throws.
        /// </summary>
        static void A_LayoutClassDiagramNaturalLineCross(NamedObjectAction nac)
        {
            if (!nac.InitPass)
            {
                try
                {
                    NaturalLayout dl = new NaturalLayout((nac.ObjectToPerformActionOn.AsObject as TelmeVan.AbstractDiagram));
                    dl.LayoutDiagram();
                }
                finally
                {
                    ModlrLogic.LoadingAnimation(false);
                }
            }
        }
        /// <summary>
        /// Same as the natural layout (Ctrl+K), but the soft-expand variant is also handed to
        /// DoLayoutDebug after it runs.
        /// </summary>
        static void A_LayoutClassDiagramNaturalLayoutAndSoftExpand(NamedObjectAction nac)
        {
            if (!nac.InitPass)
            {
                try
                {
                    NaturalLayoutAndSoftExpand dl = new NaturalLayoutAndSoftExpand((nac.ObjectToPerformActionOn.AsObject as TelmeVan.AbstractDiagram));
                    dl.LayoutDiagram();
                    (nac.Context as ModlrDiagramRender).DoLayoutDebug(dl);
                }
                finally
                {
                    ModlrLogic.LoadingAnimation(false);
                }
            }
        }
        /// <summary>
        /// Shrink layout (Ctrl+J), with the same finally block that switches the loading animation
        /// off.
        /// </summary>
        static void A_LayoutClassDiagramShrink(NamedObjectAction nac)
        {
            if (!nac.InitPass)
            {
                try
                {
                    ShrinkLayout dl = new ShrinkLayout((nac.ObjectToPerformActionOn.AsObject as TelmeVan.AbstractDiagram));
                    dl.LayoutDiagram();
                }
                finally
                {
                    ModlrLogic.LoadingAnimation(false);
                }
            }
        }
        /// <summary>
        /// Fills the line count, crossing count, crossing pain and box pain for the diagram through
        /// the contender, then hands the contender to the render so these levels can be shown.
        /// </summary>
        static void A_GetDiagramPainLevelsForLineCross(NamedObjectAction nac)
        {
            if (!nac.InitPass)
            {
                LineCrossingLayoutContender l = new LineCrossingLayoutContender((nac.ObjectToPerformActionOn.AsObject as TelmeVan.AbstractDiagram));
                {
                    int manyLines, manyCross;
                    double crossPain, boxPain;
                    l.CalculatePainLevelsNoLayout(out manyLines, out manyCross, out crossPain, out boxPain);
                    (nac.Context as ModlrDiagramRender).DoLayoutLineCrossingPain(l);
                }
            }
        }
        /// <summary>
        /// Runs the collision-avoiding expand layout directly, with no animation handling and no
        /// try/finally.
        /// </summary>
        static void A_LayoutClassDiagramExpandToAvoidCollisions(NamedObjectAction nac)
        {
            if (!nac.InitPass)
            {
                ExpandLayout dl = new ExpandLayout((nac.ObjectToPerformActionOn.AsObject as TelmeVan.AbstractDiagram));
                dl.LayoutDiagram();
            }
        }
        /// <summary>
        /// Runs the lines cleanup layout over the target diagram, with no animation handling.
        /// </summary>
        private static void A_LinesCleanupLayout(NamedObjectAction nac)
        {
            if (!nac.InitPass)
            {
                LinesCleanupLayout dl = new LinesCleanupLayout((nac.ObjectToPerformActionOn.AsObject as TelmeVan.AbstractDiagram));
                dl.LayoutDiagram();
            }
        }
        /// <summary>
        /// Here the target is a DiagramPlaced: the layout is built over its AbstractDiagramGeneric,
        /// and LayoutDiagram then also gets the DiagramPlaced itself.
        /// </summary>
        private static void A_BendCrossingLines(NamedObjectAction nac)
        {
            if (!nac.InitPass)
            {
                BendCrossingLinesLayout dl = new BendCrossingLinesLayout((nac.ObjectToPerformActionOn.AsObject as TelmeVan.DiagramPlaced).AbstractDiagramGeneric);
                dl.LayoutDiagram((nac.ObjectToPerformActionOn.AsObject as TelmeVan.DiagramPlaced));
            }
        }


        /// <summary>
        /// Enabled is set before the InitPass check, so it is true in both passes for any target;
        /// the execution pass asks the render for a high-resolution image copy.
        /// </summary>
        static void A_CopyHiResBitmap(NamedObjectAction nac)
        {
            nac.Enabled = true;
            if (!nac.InitPass)
            {
                (nac.Context as ModlrDiagramRender).CopyHiResolution();
            }
        }
        /// <summary>
        /// Copies the render's current selection; enabled for any target.
        /// </summary>
        static void A_Copy(NamedObjectAction nac)
        {
            nac.Enabled = true;
            if (!nac.InitPass)
            {
                (nac.Context as ModlrDiagramRender).CopySelectedContent();
            }
        }

        /// <summary>
        /// Pastes clipboard content into the render; enabled for any target.
        /// </summary>
        static void A_Paste(NamedObjectAction nac)
        {
            nac.Enabled = true;
            if (!nac.InitPass)
            {
                (nac.Context as ModlrDiagramRender).PasteClipboardContent();
            }
        }

        /// <summary>
        /// Toggles whether the line through the clicked via point is drawn square; the init pass
        /// shows the current state as a check mark.
        /// </summary>
        static void A_SquareTheLine(NamedObjectAction nac)
        {
            ViaPointWidget vpw = null;
            // The via point widget is found through the DataContext of the clicked WPF Shape; when
            // the tag is not a Shape, or its DataContext is not a ViaPointWidget, vpw stays null
            // and the action is disabled.
            if (nac.PopulateProvidedTag is System.Windows.Shapes.Shape)
                vpw = (nac.PopulateProvidedTag as System.Windows.Shapes.Shape).DataContext as ViaPointWidget;
            nac.Checkable = true;
            if (vpw != null)
            {
                nac.Checked = vpw.IsSquare();
            }
            nac.Enabled = vpw != null;
            if (!nac.InitPass)
            {
                // Checked was just read from IsSquare in this same call, so a square line is
                // unsquared and a non-square line is squared.
                if (nac.Checked) vpw.UnSquareTheLine();
                else vpw.SquareTheLine();
            }
        }

        /// <summary>
        /// Places a new note on the render's AbstractDiagram at the click point and returns it
        /// through ResultFromAction.
        /// </summary>
        static void A_AddNote(NamedObjectAction nac)
        {
            if (!nac.InitPass)
            {
                nac.ResultFromAction = ModlrLogic.PlaceNewNoteOnAbstractDiagram((nac.Context as ModlrDiagramRender).Eml,
                    (nac.Context as ModlrDiagramRender).AbstractDiagram,
                    new Point(
                            nac.NamedObjectActionCollection.Downpointx,
                            nac.NamedObjectActionCollection.Downpointy)
                    );
            }
        }

        /// <summary>
        /// Enabled for any diagram; the execution pass hands the current EcoSpace and the target
        /// Diagram to VibeDiagram.
        /// </summary>
        static void A_VibeDiagram(NamedObjectAction nac)
        {
            nac.Enabled = true;
            if (!nac.InitPass)
                Eco.Modlr.ModelEditor.Logic.VibeUIDesign.VibeDiagram(GA.Singleton.GetCurrentEcoSpace(), nac.ObjectToPerformActionOn.AsObject as Diagram);
        }

        /// <summary>
        /// Checked mirrors Diagram.Stable in both passes; the execution pass lets
        /// SetStableOrDynamicOnDiagram change the setting.
        /// </summary>
        static void A_StableOrDynamicDiagram(NamedObjectAction nac)
        {
            nac.Checkable = true;
            nac.Checked = (nac.ObjectToPerformActionOn.AsObject as Diagram).Stable;
            if (!nac.InitPass)
                ModlrLogic.SetStableOrDynamicOnDiagram(GA.Singleton.GetCurrentEcoSpace(), nac.ObjectToPerformActionOn.AsObject as Diagram);
        }

        /// <summary>
        /// The class to place is looked up with the ADDCLASS drag id, and the result is placed on
        /// the render's Diagram at the click point.
        /// </summary>
        static void A_AddClass(NamedObjectAction nac)
        {
            if (!nac.InitPass)
            {
                Class cl = ModlrLogic.FindClassFromId((nac.Context as ModlrDiagramRender).Eml, DragActionData.ADDCLASS);
                nac.ResultFromAction = ModlrLogic.PlaceClassOnDiagram((nac.Context as ModlrDiagramRender).Eml,
                    (nac.Context as ModlrDiagramRender).Diagram,
                    cl,
                    new Point(
                            nac.NamedObjectActionCollection.Downpointx,
                            nac.NamedObjectActionCollection.Downpointy));
            }
        }

        /// <summary>
        /// Builds a "Model below" submenu whose contents are created only when it is first shown;
        /// the execution pass does nothing here.
        /// </summary>
        static void A_IntroducePickingAvailInModel(NamedObjectAction nac)
        {
            nac.Enabled = true;
            // Nothing is built when pc is null; a placed class that has no Class or no Diagram
            // gets an initialised but empty submenu.
            PlacedClass pc = nac.ObjectToPerformActionOn.GetValue<PlacedClass>();
            if (nac.InitPass && (pc != null))
            {
                nac.InitSubMenuList();
                if (pc.Class != null && pc.Diagram != null)
                {
                    // Called with the native menu item for this action; only a WPF MenuItem gets
                    // the child entry.
                    nac.NativePopulateAction = (menuitemtypedasobject) =>
                    {
                        if (menuitemtypedasobject is MenuItem)
                        {
                            MenuItem mi = menuitemtypedasobject as MenuItem;
                            MenuItem submi = new MenuItem() { Header = "Model below" };
                            // Filling is deferred to the first time the child becomes visible, and
                            // the Items.Count == 1 check limits it to when "Model below" is still
                            // the only child.
                            submi.IsVisibleChanged += (s, e) =>
                            {
                                if (submi.Visibility == Visibility.Visible && (mi.Items.Count == 1))
                                {
                                    new Eco.Handles.DisplayQueueThis(() =>
                                    //lets put execution on the display queue so no one else mess with our menu (Default origin is a bit electric)
                                    {
                                        // The same conditions are checked again inside the queued
                                        // work, since the item may have been detached or filled
                                        // between queuing and running.
                                        if (mi.Parent != null && submi.Visibility == Visibility.Visible && (mi.Items.Count == 1))
                                        {
                                            // The ModelAsMenu is not stored; any effect on
                                            // mi.Items comes from its construction with the placed
                                            // class.
                                            ModelAsMenu mam = new ModelAsMenu(mi.Items, pc);
                                        }
                                    });
                                }
                            };
                            mi.Items.Add(submi);
                        }
                    };
                }
            }
        }

        /// <summary>
        /// Imports attributes, associations and classes into the clicked target from clipboard
        /// text, which may be JSON or XML.
        /// </summary>
        static void A_AddAttribAssocClassFromClipboardJson(NamedObjectAction nac)
        {
            try
            {
                // Enabled only when the clipboard holds text; the outermost empty catch swallows
                // any exception here, including clipboard access failures, so a failing init pass
                // just leaves the menu as it was.
                nac.Enabled = Clipboard.ContainsText(TextDataFormat.Text);//just in case
                if (!nac.InitPass)
                {
                    string data = Clipboard.GetText();
                    try
                    {
                        object o;
                        try
                        {
                            // JSON is tried first; if it throws, the text is treated as XML.
                            o = Newtonsoft.Json.JsonConvert.DeserializeObject(data);
                        }
                        catch
                        {
                            try
                            {
                                XDocument doc = XDocument.Parse(data);
                                // XML is turned into JSON text through Json.NET, so both formats
                                // reach the same code; for example <Person><Name>x</Name></Person>
                                // becomes {"Person":{"Name":"x"}}.
                                data = Newtonsoft.Json.JsonConvert.SerializeXNode(doc);
                                o = Newtonsoft.Json.JsonConvert.DeserializeObject(data);
                            }
                            catch
                            {
                                // Rethrowing passes the XML parse error on to the catch that shows
                                // a message, so the user sees the XML error text rather than the
                                // JSON one.
                                throw;
                            }
                        }
                        // Only a top-level JSON object is accepted; an array such as [1,2] or a
                        // bare value such as 42 is not a dictionary and shows the "No valid Json"
                        // message instead.
                        if (o is IDictionary<string, Newtonsoft.Json.Linq.JToken>)
                        {
                            // The recursive helper gets the object tree, the clicked target, the
                            // click point and the render's Diagram.
                            AddAttribAndAssocAndClassesFromClipboardJsonRecurse(o as IDictionary<string, Newtonsoft.Json.Linq.JToken>, nac.ObjectToPerformActionOn,
                                new Point(
                                        nac.NamedObjectActionCollection.Downpointx,
                                        nac.NamedObjectActionCollection.Downpointy),
                                (nac.Context as ModlrDiagramRender).Diagram
                                );
                        }
                        else
                            MessageBox.Show("No valid Json in clipboard");
                    }
                    catch (Exception xc)
                    {
                        // Catches parse failures in both formats and any exception from the
                        // recursive import, and shows the error text instead of failing the
                        // action.
                        MessageBox.Show("Failed to interpret Json/Xml in clipboard " + xc.Message);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Enabled only when the placed vertex is a State; the execution pass adds a region to that
        /// State.
        /// </summary>
        static void A_AddRegion(NamedObjectAction nac)
        {
            nac.Enabled = (nac.ObjectToPerformActionOn.AsObject as PlacedState).Vertex is State;
            if (!nac.InitPass)
            {
                ModlrLogic.AddStateRegion((nac.Context as ModlrDiagramRender).Eml, (nac.ObjectToPerformActionOn.AsObject as PlacedState).Vertex as State);
            }
        }

        /// <summary>
        /// Looks up the start-state vertex by its drag id within the render's attribute state
        /// diagram and places it at the click point; the null region argument places it outside any
        /// region.
        /// </summary>
        static void A_AddStartState(NamedObjectAction nac)
        {
            if (!nac.InitPass)
            {
                Vertex cl = ModlrLogic.FindStateFromId((nac.Context as ModlrDiagramRender).Eml, DragActionData.ADDSTARTSTATE, (nac.Context as ModlrDiagramRender).AttribStateDiagram);
                nac.ResultFromAction = ModlrLogic.PlaceStateOnDiagram((nac.Context as ModlrDiagramRender).Eml,
                    (nac.Context as ModlrDiagramRender).AttribStateDiagram,
                    cl,
                    new Point(
                            nac.NamedObjectActionCollection.Downpointx,//really new loc, not dialog
                            nac.NamedObjectActionCollection.Downpointy),
                    null);
            }
        }

        /// <summary>
        /// The in-region variants share AddStateCommon, which also converts the click point into
        /// the clicked region's coordinates.
        /// </summary>
        static void A_AddStartStateInRegion(NamedObjectAction nac)
        {
            if (!nac.InitPass)
            {
                Vertex cl = ModlrLogic.FindStateFromId((nac.Context as ModlrDiagramRender).Eml, DragActionData.ADDSTARTSTATE, (nac.Context as ModlrDiagramRender).AttribStateDiagram);
                nac.ResultFromAction = AddStateCommon(nac, cl);
            }
        }

        /// <summary>
        /// Places vertex v inside the clicked Region, converting the click point from MainCanvas
        /// coordinates into those of the clicked visual.
        /// </summary>
        static PlacedState AddStateCommon(NamedObjectAction nac , Vertex v)
        {
            Point p = new Point(
                            nac.NamedObjectActionCollection.Downpointx,//really new loc, not dialog
                            nac.NamedObjectActionCollection.Downpointy);
            // The action's target is used as the Region that receives the new state.
            Region r = (nac.ObjectToPerformActionOn.AsObject as Region);
            // TransformToVisual maps canvas coordinates into the coordinates of the visual passed
            // in PopulateProvidedTag; for example, if that visual sits at (200,150) on the canvas
            // with no scaling, a click at (250,180) becomes (50,30).
            System.Windows.Media.GeneralTransform gt = (nac.Context as ModlrDiagramRender).MainCanvas.TransformToVisual(nac.PopulateProvidedTag as System.Windows.Media.Visual);
            p = gt.Transform(p);
            return ModlrLogic.PlaceStateOnDiagram((nac.Context as ModlrDiagramRender).Eml,
                (nac.Context as ModlrDiagramRender).AttribStateDiagram,
                v,
                p,
               r);
        }

        /// <summary>
        /// Same as the start state in a region, but uses the plain state id.
        /// </summary>
        static void A_AddStateInRegion(NamedObjectAction nac)
        {
            if (!nac.InitPass)
            {
                Vertex cl = ModlrLogic.FindStateFromId((nac.Context as ModlrDiagramRender).Eml, DragActionData.ADDSTATE, (nac.Context as ModlrDiagramRender).AttribStateDiagram);
                nac.ResultFromAction = AddStateCommon(nac,cl);
            }
        }
        /// <summary>
        /// Same as the start state in a region, but uses the final state id.
        /// </summary>
        static void A_AddFinalStateInRegion(NamedObjectAction nac)
        {
            if (!nac.InitPass)
            {
                Vertex cl = ModlrLogic.FindStateFromId((nac.Context as ModlrDiagramRender).Eml, DragActionData.FINALSTATE, (nac.Context as ModlrDiagramRender).AttribStateDiagram);
                nac.ResultFromAction = AddStateCommon(nac, cl);
            }
        }

        /// <summary>
        /// Places a plain state at the click point on the attribute state diagram, outside any
        /// region.
        /// </summary>
        static void A_AddState(NamedObjectAction nac)
        {
            if (!nac.InitPass)
            {
                Vertex cl = ModlrLogic.FindStateFromId((nac.Context as ModlrDiagramRender).Eml, DragActionData.ADDSTATE, (nac.Context as ModlrDiagramRender).AttribStateDiagram);
                nac.ResultFromAction = ModlrLogic.PlaceStateOnDiagram((nac.Context as ModlrDiagramRender).Eml,
                    (nac.Context as ModlrDiagramRender).AttribStateDiagram,
                    cl,
                    new Point(
                            nac.NamedObjectActionCollection.Downpointx,//really new loc, not dialog
                            nac.NamedObjectActionCollection.Downpointy),
                null
                    );
            }
        }

        /// <summary>
        /// The only top-level state action that sets Enabled, and only when the render has an
        /// attribute state diagram.
        /// </summary>
        static void A_AddEndState(NamedObjectAction nac)
        {
            nac.Enabled=(nac.Context as ModlrDiagramRender).AttribStateDiagram!=null;
            if (!nac.InitPass)
            {
                // Looks up the final-state vertex by its drag id and places it at the click point,
                // outside any region.
                Vertex cl = ModlrLogic.FindStateFromId((nac.Context as ModlrDiagramRender).Eml, DragActionData.FINALSTATE, (nac.Context as ModlrDiagramRender).AttribStateDiagram);
                nac.ResultFromAction = ModlrLogic.PlaceStateOnDiagram((nac.Context as ModlrDiagramRender).Eml,
                    (nac.Context as ModlrDiagramRender).AttribStateDiagram,
                    cl,
                    new Point(
                            nac.NamedObjectActionCollection.Downpointx,//really new loc, not dialog
                            nac.NamedObjectActionCollection.Downpointy),
                null);
            }
        }

        /// <summary>
        /// Selects the clicked element's model object in the tree.
        /// </summary>
        static void A_FocusInTree(NamedObjectAction nac)
        {
            object o = nac.ObjectToPerformActionOn.AsObject;
            if (nac.InitPass)
            {
                // Enabled only for placed classes, attributes, methods, placed view models and
                // association end connections.
                nac.Enabled = (o is PlacedClass || o is Eco.ModelLayer.Attribute || o is Method || o is PlacedViewModel || o is AssociationEndConnection);
            }
            else
            {
                // Diagram wrappers are mapped to the model object the tree holds: a placed class
                // to its Class, a connection to its AssociationEnd, a placed view model to its
                // Span; attributes and methods are passed unchanged.
                if (o is PlacedClass)
                    o = (o as PlacedClass).Class;
                if (o is AssociationEndConnection)
                    o = (o as AssociationEndConnection).AssociationEnd;
                if (o is PlacedViewModel)
                    o = (o as PlacedViewModel).Span;
                ModlrLogic.FocusInTree(o);
            }
        }

        /// <summary>
        /// Enabled only when the placed class has a Class whose owning package is not a referenced
        /// package; the execution pass puts the render into its add-association-class state
        /// starting at the click point.
        /// </summary>
        static void A_AddAssocClass(NamedObjectAction nac)
        {
            Class c = (nac.ObjectToPerformActionOn.AsObject as PlacedClass).Class;
            nac.Enabled = c != null && !GA.Singleton.GetCurrentEcoSpace().IsReferencedPackage(c.OwningPackage);
            if (!nac.InitPass)
            {
                (nac.Context as ModlrDiagramRender).EnterAddAssociationClassState(nac.ObjectToPerformActionOn.AsObject,
                 nac.NamedObjectActionCollection.Downpointx, nac.NamedObjectActionCollection.Downpointy);
            }
        }

        /// <summary>
        /// Same rule as for association classes: disabled when there is no Class or when its
        /// package is referenced; execution enters the render's add-inheritance state at the click
        /// point.
        /// </summary>
        static void A_AddInherit(NamedObjectAction nac)
        {
            Class c = (nac.ObjectToPerformActionOn.AsObject as PlacedClass).Class;
            nac.Enabled = c != null && !GA.Singleton.GetCurrentEcoSpace().IsReferencedPackage(c.OwningPackage);
            if (!nac.InitPass)
            {
                (nac.Context as ModlrDiagramRender).EnterAddInheritanceState(nac.ObjectToPerformActionOn.AsObject,
                 nac.NamedObjectActionCollection.Downpointx, nac.NamedObjectActionCollection.Downpointy);
            }
        }

        /// <summary>
        /// No enablement check; the execution pass puts the render into its add-association state
        /// from the target at the click point.
        /// </summary>
        static void A_AddAssociation(NamedObjectAction nac)
        {
            if (!nac.InitPass)
            {
                (nac.Context as ModlrDiagramRender).EnterAddAssociationState(nac.ObjectToPerformActionOn.AsObject,
                 nac.NamedObjectActionCollection.Downpointx, nac.NamedObjectActionCollection.Downpointy);
            }
        }

        /// <summary>
        /// The execution pass starts transition drawing in the render from the clicked state at the
        /// click point.
        /// </summary>
        static void A_AddTransition(NamedObjectAction nac)
        {
            if (!nac.InitPass)
            {
                (nac.Context as ModlrDiagramRender).EnterAddTransistionState(nac.ObjectToPerformActionOn.AsObject,
                 nac.NamedObjectActionCollection.Downpointx, nac.NamedObjectActionCollection.Downpointy);
            }
        }
    }
}
