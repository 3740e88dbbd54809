/*
 * Builds GA's action registry. Init first fills _conv with three-string ObjectConvert entries. It
 * then gives each submenu label a sort key in _nac.SubmenusSortLabels and adds every
 * NamedObjectAction, each tying a caption and an A_ callback to a type name, a submenu, a context
 * string, a group string, an order string and sometimes a keyboard shortcut. After the built-in
 * actions, ExpandPlugins gets the same _nac, and GA then hooks the static copy and paste events of
 * TelmeVan.AbstractAction. Registering only stores delegates; no A_ callback runs during Init.
 */
namespace Modlr.Logic {
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using System.Windows.Forms.Integration;
using System.Windows.Forms;
using Modlr;
using TelmeVan;
using Eco.Windows.Forms;
using System.ComponentModel;
using System.Xml.Serialization;
public partial class GA : TelmeVan.IModlrUIEvents
{
	/// <summary>
	/// The steps run in a fixed order: conversions, submenu sort keys, built-in actions, plugin
	/// actions, then event hooks. Everything goes into the shared _conv and _nac fields, and
	/// nothing here reads those fields back. Nothing records that Init has already run. A second
	/// call would repeat every Add and attach OnCopyAbstractAction and OnPasteAbstractAction again,
	/// because += on an event appends another delegate; each handler would then run twice per
	/// event.
	/// </summary>
	private void Init()
	{
		// Each ObjectConvert takes three strings: a source type name, a second type name and a
		// lowercase name. Here Class is paired with Package through "package_", with the trailing
		// underscore kept exactly as written.
		_conv.Add(new Eco.NamedActions.ObjectConvert("Class", "Package", "package_"));
		// The third strings are plain literals, so the compiler cannot catch a misspelling in
		// "class", "owner" or any other name in this block.
		_conv.Add(new Eco.NamedActions.ObjectConvert("PlacedClass", "Class", "class"));
		// Attribute here and Method on the next line both pair with Class through the same name
		// "owner", so two source types can share one target and one name.
		_conv.Add(new Eco.NamedActions.ObjectConvert("Attribute", "Class", "owner"));
		_conv.Add(new Eco.NamedActions.ObjectConvert("Method", "Class", "owner"));
		// This is one of only two entries whose second type is neither Class nor Package. Here
		// AssociationEndConnection pairs with AssociationEnd through "associationEnd".
		_conv.Add(new Eco.NamedActions.ObjectConvert("AssociationEndConnection", "AssociationEnd", "associationEnd"));
		// ClassAction pairs with Class through the longer name "classToPerformActionOn", not
		// "owner".
		_conv.Add(new Eco.NamedActions.ObjectConvert("ClassAction", "Class", "classToPerformActionOn"));
		// The BookMark entry below is the other entry not aimed at Class or Package: it pairs with
		// MdrSuper. MdrSuper is also the type name for the last action registered in Init.
		_conv.Add(new Eco.NamedActions.ObjectConvert("Constraint", "Class", "constrainedElement"));
		// Bookmarks
		_conv.Add(new Eco.NamedActions.ObjectConvert("BookMark", "MdrSuper", "bookmarked"));

		// Sorting of submenus
		_nac.SubmenusSortLabels.Add(""					, "0000");
		// Sort keys are four-digit, zero-padded strings, so their string order matches their
		// numeric order. The empty label just above gets "0000", the lowest key. Many actions pass
		// "" as their submenu. A new key must keep the same width, since "100" compares lower than
		// "20" as a string.
		_nac.SubmenusSortLabels.Add(subMenuAddModElem	, "0010");
		_nac.SubmenusSortLabels.Add(subMenuAddDiagrams	, "0020");
		// subTreeOps uses "0025", between "0020" and "0030". The steps of ten leave room to add a
		// label without renumbering the others.
		_nac.SubmenusSortLabels.Add(subTreeOps			, "0025");
		_nac.SubmenusSortLabels.Add(subMenuFeatures		, "0030");
		_nac.SubmenusSortLabels.Add(subMenuViaPoints	, "0040");
		_nac.SubmenusSortLabels.Add(subMenuImpExp		, "0050");
		// subMenuFunctions collects most of the dialog-opening actions registered below, including
		// several added later in Init next to subMenuExtras entries.
		_nac.SubmenusSortLabels.Add(subMenuFunctions	, "0060");
		_nac.SubmenusSortLabels.Add(subMenuExtras		, "0070");
		// subMenuPlugins and subMenuPluginViews get keys "0080" and "0090" like every other label,
		// before ExpandPlugins runs at the end of Init.
		_nac.SubmenusSortLabels.Add(subMenuPlugins		, "0080");
		_nac.SubmenusSortLabels.Add(subMenuPluginViews	, "0090");
		// "0100" keeps four digits, so it still compares after "0090" and subMenuAutoForms stays
		// last.
		_nac.SubmenusSortLabels.Add(subMenuAutoForms	, "0100");

		//--- START OF ACTIONS --

		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					 ,subMenuImpExp					,"Edit referenced packages..."	, new Eco.NamedActions.NameObjectActionCallback(A_EditReferencedPackages)	, "TREE"					, "XMISC" 		, "10")); 
		// Every NamedObjectAction uses one argument layout: type name or "", submenu label or "",
		// caption, callback, context string, group string, two-digit order string, and optionally
		// a Key and ModifierKeys. The first two arguments are empty here, and the order "01"
		// starts the CREATE entries numbered 01 to 05 in subMenuAddModElem.
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					 ,subMenuAddModElem				,"Add Package"					, new Eco.NamedActions.NameObjectActionCallback(A_AddPackage)				, "TREE"				, "CREATE"		, "01"));  
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					 ,subMenuAddModElem				,"Add ViewModel"				, new Eco.NamedActions.NameObjectActionCallback(A_ViewModel)				, "TREE"					, "CREATE"		, "02"));  
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					 ,subMenuAddModElem				,"Add Process definition"		, new Eco.NamedActions.NameObjectActionCallback(A_AddProcessDef)			, "TREE"		, "CREATE"		, "03"));  
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					 ,subMenuAddModElem				,"Add Category"					, new Eco.NamedActions.NameObjectActionCallback(A_Category)					, "TREE"				, "CREATE"		, "04"));  
		// Edit Enumerations carries the CREATE group like the four Add entries above it and takes
		// the last number, "05".
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					 ,subMenuAddModElem				,"Edit Enumerations"			, new Eco.NamedActions.NameObjectActionCallback(A_EditEnums)				, "TREE"					, "CREATE"		, "05"));  

		// The two diagram entries use "02" and "03" under subMenuAddDiagrams. The same order
		// strings also appear under subMenuAddModElem.
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					 ,subMenuAddDiagrams			,"Add Class Diagram"			, new Eco.NamedActions.NameObjectActionCallback(A_AddDiagram)		        , "TREE"				, "CREATE"		, "02"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					 ,subMenuAddDiagrams			,"Add Process Diagram"			, new Eco.NamedActions.NameObjectActionCallback(A_AddProcessDiagram)		, "TREE"				, "CREATE"		, "03"));
		// From here the first argument names a model type. Add Step is tied to "VACDefinition"
		// with no submenu.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("VACDefinition"		 ,""							,"Add Step"						, new Eco.NamedActions.NameObjectActionCallback(A_AddVACStep)				, "TREE"				, "CREATE"		, "04"));
		// PlacedVAC is the first entry in the "DIAG" context rather than "TREE", and it uses group
		// XMISC rather than CREATE.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("PlacedVAC"			 ,""							,"Edit process"					, new Eco.NamedActions.NameObjectActionCallback(A_EditVAC)					, "DIAG"		, "XMISC"	,"10"));

		// The Package entries continue the CREATE numbering with "05" and "06". "05" is therefore
		// used twice in that group, once for an empty type name and once for Package.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Package"			 ,""							,"Add Sub Package"				, new Eco.NamedActions.NameObjectActionCallback(A_AddSubPackage)			, "TREE"				, "CREATE"		, "05"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Package"			 ,""							,"Add Class"					, new Eco.NamedActions.NameObjectActionCallback(A_AddClass)					, "TREE"			, "CREATE"		, "06"));

		// The import/export entries all share subMenuImpExp, context "TREE" and group XMISC. Their
		// order strings run from "08" to "20", and several share "10".
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					 , subMenuImpExp                , "Import BoldforDelphi (.bld) file...", new Eco.NamedActions.NameObjectActionCallback(A_ImportBld)	, "TREE"                 , "XMISC"		, "10"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					 , subMenuImpExp                , "Import EcoModeler (.mmcseco) file...", new Eco.NamedActions.NameObjectActionCallback(A_ImportEcoModeler)	, "TREE"                 , "XMISC"		, "11"));
		// This is the only Bold entry with a type name: export is tied to "Package", while the
		// .bld import above has an empty type name.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Package"			 , subMenuImpExp                , "Export package to Bold bld file...", new Eco.NamedActions.NameObjectActionCallback(A_ExportBld)	, "TREE", "XMISC"		, "12"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					 , subMenuImpExp                , "Import EcoPackage (.ecopkg) file...", new Eco.NamedActions.NameObjectActionCallback(A_ImportEcoPackage)	, "TREE"                 , "XMISC"		, "13"));
		// The Modlr import and the merge entry on the next line both use "10", the same as the
		// .bld import and Edit referenced packages.
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					 , subMenuImpExp                , "Import Modlr (.modlr) file...", new Eco.NamedActions.NameObjectActionCallback(A_ImportEcoModlr)	, "TREE"                 , "XMISC"		, "10"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					 , subMenuImpExp                , "Import and Merge Modlr (.modlr) file...", new Eco.NamedActions.NameObjectActionCallback(A_MergeModlrFile)	, "TREE"                 , "XMISC"		, "10"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					 , subMenuImpExp                , "Import from EcoSpace in Assembly...", new Eco.NamedActions.NameObjectActionCallback(A_ImportAssembly)	, "TREE"                 , "XMISC"		, "14"));
		// A single entry and callback cover both import and export for this target, unlike the
		// split Bld and Snippets pairs.
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					 , subMenuImpExp                , "Import/Export AppCompleteCloud...", new Eco.NamedActions.NameObjectActionCallback(A_ImportAppCompleteCloud), "TREE"                 , "XMISC"		, "15"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					 , subMenuImpExp                , "Import Snippets...", new Eco.NamedActions.NameObjectActionCallback(A_ImportSnippets)	, "TREE"                 , "XMISC"		, "16"));
		// The Snippets import and export are separate entries with consecutive orders "16" and
		// "17".
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					 , subMenuImpExp                , "Export Snippets...", new Eco.NamedActions.NameObjectActionCallback(A_ExportSnippets)	, "TREE"                 , "XMISC"		, "17"));

		// Export ModelInfo uses "18", the same order as the Package-only Adopt package entry
		// further down.
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					 , subMenuImpExp                , "Export ModelInfo MIF file...", new Eco.NamedActions.NameObjectActionCallback(A_ExportModelInfo)	, "TREE"				, "XMISC"		, "18"));

		// The arguments are the same as in the one-line entries, only split across lines. "20" is
		// the highest order in subMenuImpExp.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("" , subMenuImpExp
			, "Import NorviRenServerDataStats..."
			, new Eco.NamedActions.NameObjectActionCallback(A_ImportNorviRenServerDataStats)
		    , "TREE"
			, "XMISC"
			, "20"));

		// Export XMI ("09") and Import XMI ("08") have the lowest orders in this submenu even
		// though they are registered after entries with higher numbers.
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					 , subMenuImpExp                , "Export XMI...", new Eco.NamedActions.NameObjectActionCallback(A_ExportXMI)	, "TREE"                 , "XMISC"		, "09"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					 , subMenuImpExp                , "Import XMI...", new Eco.NamedActions.NameObjectActionCallback(A_ImportXMI)	, "TREE"                 , "XMISC"		, "08"));
		// A_PublishDocumentation is also registered for "Class" under subMenuFunctions in
		// CLASSOPS, so the same callback sits behind two separate entries.
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					 , subMenuImpExp                , "Publish Documentation...", new Eco.NamedActions.NameObjectActionCallback(A_PublishDocumentation)	, "TREE"                 , "XMISC"		, "10"));
		// The caption is shown as written. The entry is limited to the "Package" type name, unlike
		// the neighbouring import entries.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Package"			 , subMenuImpExp                , "Adopt package - make it part if this model", new Eco.NamedActions.NameObjectActionCallback(A_AdoptPackage)	, "TREE"                 , "XMISC"		, "18"));

		// Three Package entries with an empty submenu follow, with orders "18", "19" and "20" in
		// "TREE"/XMISC. Their captions name rule or default options, but the callbacks alone
		// decide what changes.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Package"			 ,""							,"Stricter Require root rules"	
																													, new Eco.NamedActions.NameObjectActionCallback(A_StricterRequiresRootRules)
				                                                                                                    , "TREE", "XMISC", "18"));
		// The caption contains "vCurrent_" with its trailing underscore, kept as written.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Package"			 ,""							,"Stricter vCurrent_ recursion rules"	
																													, new Eco.NamedActions.NameObjectActionCallback(A_StricterVCurrentRecursionRule)
				                                                                                                    , "TREE", "XMISC", "19"));
		// "20" makes this the last of the three Package option entries.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Package"			 ,""							,"Actions - default-opt-out on for new ViewModels"	
																													, new Eco.NamedActions.NameObjectActionCallback(A_DefaultOptOutOnNewViewModels)
				                                                                                                    , "TREE", "XMISC", "20"));

		// Both Diagram entries use order "11" in "TREE"/XMISC.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Diagram"			 ,""							,"Show class diagram..."		, new Eco.NamedActions.NameObjectActionCallback(A_ShowClassDiagram)			, "TREE"                 , "XMISC"		, "11"));

		// The caption states that an unchecked state means dynamic. What that means is up to
		// A_StableOrDynamicDiagram.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Diagram"			 ,""							, "Stable diagram (unchecked is dynamic)..."	
			, new Eco.NamedActions.NameObjectActionCallback(A_StableOrDynamicDiagram)
			, "TREE", "XMISC", "11"));

		// Class entries use the "CLASSOPS" context. Add Method is bound to Ctrl+M.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Class"				 ,""							,"Add Method"					, new Eco.NamedActions.NameObjectActionCallback(A_Method)					, "CLASSOPS"	, "CREATE"	, "04"		, Key.M,ModifierKeys.Control));
		// Add Attribute is bound to Ctrl+A.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Class"				 ,""							,"Add Attribute"				, new Eco.NamedActions.NameObjectActionCallback(A_AddAttribute)				, "CLASSOPS"	, "CREATE"	, "05"		, Key.A,ModifierKeys.Control));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Class"				 ,""							,"Add StateMachine..."			, new Eco.NamedActions.NameObjectActionCallback(A_AddStateMachine)			, "CLASSOPS"	, "CREATE"	, "06"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Class"				 ,""							,"Add Class Action"				, new Eco.NamedActions.NameObjectActionCallback(A_AddClassAction)			, "CLASSOPS"	, "CREATE"	, "07"));
		// The caption ends with a trailing space, which is part of the displayed string.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Class"				 ,""							,"Add Rooted ViewModel "		, new Eco.NamedActions.NameObjectActionCallback(A_AddRootedViewModel)		, "CLASSOPS"	, "CREATE"	, "08"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Class"				 ,""							,"Add Constraint"				, new Eco.NamedActions.NameObjectActionCallback(A_AddConstraint)			, "CLASSOPS"	, "CREATE"	, "09"));

		// Show State diagram uses the group "SHOW", not CREATE or XMISC.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Class"				 ,""							,"Show State diagram..."		, new Eco.NamedActions.NameObjectActionCallback(A_ShowStateDiagramForClass)	, "CLASSOPS"	, "SHOW"	, "10"));
		// The caption "Placed on:" ends in a colon rather than an ellipsis, unlike the dialog
		// entries around it.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Class"				 ,""							,"Placed on:"					, new Eco.NamedActions.NameObjectActionCallback(A_DiagramsForClass)			, "CLASSOPS"	, "XMISC"	, "11"));
		
		// EA-Information has an empty type name and an empty context string, as do several later
		// subMenuFunctions entries.
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					 ,subMenuFunctions				,"EA-Information..."			, new Eco.NamedActions.NameObjectActionCallback(A_ShowEAInfoWindow)			, ""	, "XMISC"	, "09"));

		// Edit and Publish Documentation are both tied to "Class" and both use order "10" within
		// subMenuFunctions.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Class"				 ,subMenuFunctions				,"Edit Documentation..."		, new Eco.NamedActions.NameObjectActionCallback(A_EditDocumentation)		, "CLASSOPS"                 , "XMISC"		, "10"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Class"				 ,subMenuFunctions				,"Publish Documentation..."		, new Eco.NamedActions.NameObjectActionCallback(A_PublishDocumentation)		, "CLASSOPS"                 , "XMISC"		, "10"));
		// Generate code has no type name but uses the "CLASSOPS" context, and it carries Ctrl+G.
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					 ,subMenuFunctions				,"Generate code"				, new Eco.NamedActions.NameObjectActionCallback(A_GenerateCode)				, "CLASSOPS"	, "XMISC"	, "11"		, Key.G,ModifierKeys.Control));
		// ViewModels is bound to Ctrl+F12, the only function-key shortcut in Init.
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					 ,subMenuFunctions          	,"ViewModels...", new Eco.NamedActions.NameObjectActionCallback(A_SpansDialog), "", "XMISC", "12", Key.F12, ModifierKeys.Control));
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					 ,subMenuFunctions				,"Action definitions..."		, new Eco.NamedActions.NameObjectActionCallback(A_ShowActionDef)			, ""					, "XMISC"		, "13"));
		// Reverse database has no type name, context or shortcut, only order "14" under
		// subMenuFunctions.
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					 ,subMenuFunctions				,"Reverse database to model..." , new Eco.NamedActions.NameObjectActionCallback(A_ReverseDatabase)			, ""					, "XMISC"		, "14"));

		// The auto class diagram entry is limited to "Class" and uses "20", the highest order here
		// in subMenuFunctions.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Class"				 ,subMenuFunctions				, "Show Auto class diagram...", new Eco.NamedActions.NameObjectActionCallback(A_ShowAutoClassDiagram), "CLASSOPS"	, "XMISC"	, "20"));

		// AccessGroups uses "16", the same order as StylesInModel, which is registered further
		// down in the same submenu.
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					 ,subMenuFunctions				, "AccessGroups...", new Eco.NamedActions.NameObjectActionCallback(A_ShowAccessGroupsEditor)					, ""	, "XMISC"		, "16"));

		// Create/Refresh has order "20" and Drop has "10", so their numbering runs opposite to
		// their registration order.
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					 ,subMenuAutoForms				, "Create/Refresh AutoForms"	, new Eco.NamedActions.NameObjectActionCallback(A_CreateRefreshAutoForms)	, ""					, "XMISC"		, "20"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					 ,subMenuAutoForms				, "Drop AutoForms"				, new Eco.NamedActions.NameObjectActionCallback(A_DropAutoForms)			, ""					, "XMISC"		, "10"));
		// Adopt AutoForm is the only AutoForms entry tied to a type name, "Span".
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Span"				 ,subMenuAutoForms				, "Adopt this AutoForm and make it your own", new Eco.NamedActions.NameObjectActionCallback(A_AdoptAutoForm)	, ""					, "XMISC"		, "10"));

		// Feature Copy and Paste take Ctrl+C and Ctrl+V in CLASSOPS. The same keys are reused for
		// other type names and contexts further down.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Feature"			 ,""							,"Copy"							, new Eco.NamedActions.NameObjectActionCallback(A_CopyFromAutoClass)		, "CLASSOPS"	, "XMISC"	, "40"		, Key.C,ModifierKeys.Control));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Feature"			 ,""							,"Paste"						, new Eco.NamedActions.NameObjectActionCallback(A_PasteFromAutoClass)		, "CLASSOPS"	, "XMISC"	, "41"		, Key.V,ModifierKeys.Control));
		// Delete and Remove from diagram both use Key.Delete. Delete requires Ctrl in CLASSOPS,
		// while Remove from diagram is in "DIAG" with ModifierKeys.None, so the key alone triggers
		// it.
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					 ,""							,"Delete"						, new Eco.NamedActions.NameObjectActionCallback(A_Delete)						, "CLASSOPS"	, "XDELETE"	, "02" , Key.Delete,ModifierKeys.Control));
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					 ,""							,"Remove from diagram"			, new Eco.NamedActions.NameObjectActionCallback(A_RemoveFromDiagram)		, "DIAG"      , "XDELETE" , "01" , Key.Delete, ModifierKeys.None));

		// A_DeleteViaPoint for "FreeAirViaPoint" is registered here in "DIAG" under
		// subMenuViaPoints, and again in "STATES" without a submenu.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("FreeAirViaPoint"	 ,subMenuViaPoints              ,"Delete via point"				, new Eco.NamedActions.NameObjectActionCallback(A_DeleteViaPoint)		, "DIAG"		, "XMISC"		, "10"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					 , subMenuViaPoints             ,"Re-think this side"			, new Eco.NamedActions.NameObjectActionCallback(A_ReThinkThisSide)		, "DIAG"		, "XMISC"		, "11"));
		// Both Re-think entries use "11"; only the line variant has a shortcut, Ctrl+T.
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					 , subMenuViaPoints             ,"Re-think this line"			, new Eco.NamedActions.NameObjectActionCallback(A_ReThinkThisLine)		, "DIAG"		, "XMISC"		, "11"				,Key.T,ModifierKeys.Control));

		// The documentation note entry has no type name and order "01" in "DIAG".
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					 ,""							, "Add placed documentation Note", new Eco.NamedActions.NameObjectActionCallback(A_AddPlaceDocNote)		, "DIAG"		, "XMISC"		, "01"));

		// The "STATES" context has its own entries, several reusing callbacks from the class and
		// diagram entries.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("PlacedState"		 ,""							,"Add region"					, new Eco.NamedActions.NameObjectActionCallback(A_AddStateRegion)			, "STATES"		, "CREATE"		, "01"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("FreeAirViaPoint"	 ,""							,"Delete via point"				, new Eco.NamedActions.NameObjectActionCallback(A_DeleteViaPoint)		, "STATES"		, "XDELETE"		, "01"));
		// A_Delete is registered here a second time, now in "STATES" with order "00" and the same
		// Ctrl+Delete shortcut as in CLASSOPS.
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					 ,""							,"Delete"						, new Eco.NamedActions.NameObjectActionCallback(A_Delete)						, "STATES"		, "XDELETE"		, "00" ,Key.Delete,ModifierKeys.Control));
			  
		// Entries under subMenuExtras have empty context strings and use XMISC with orders "10" to
		// "12".
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					, subMenuExtras					,"Open Model Debugger..."		, new Eco.NamedActions.NameObjectActionCallback(A_EcoSpaceDebugger)		, ""			, "XMISC"		, "10"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					, subMenuExtras					,"Show autoform..."				, new Eco.NamedActions.NameObjectActionCallback(A_Debug)				, ""					, "XMISC"		, "11"));
		// This conversion entry has the same caption wording as the Package-only option above but
		// a different callback, A_ConvertVMToDefaultOptOut, and no type name.
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					, subMenuExtras					,"Convert all viewmodels to actions default Opt-out"			, new Eco.NamedActions.NameObjectActionCallback(A_ConvertVMToDefaultOptOut)				, ""					, "XMISC"		, "11"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Span"				, subMenuExtras					,"ViewModel plan..."			, new Eco.NamedActions.NameObjectActionCallback(A_ViewModelPlan)		, ""					, "XMISC"		, "12"));
		// StylesInModel goes into subMenuFunctions, not subMenuExtras, although it is written
		// among the Extras entries.
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					,subMenuFunctions          		,"StylesInModel...", new Eco.NamedActions.NameObjectActionCallback(A_ShowStylesInModelEditor), "", "XMISC", "16"));

		// Bookmarks uses Ctrl+Shift+B with group XMISC. The same caption, callback and shortcut
		// are registered again near the end with group "SEARCH".
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					, subMenuFunctions				,"Bookmarks..."					, new Eco.NamedActions.NameObjectActionCallback(A_ShowBookmarks)			, ""					, "XMISC"		, "17", Key.B,ModifierKeys.Control|ModifierKeys.Shift));

		// Find in model uses Ctrl+Shift+F, following the Ctrl+Shift pattern of Bookmarks.
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					, subMenuFunctions				,"Find in model..."				, new Eco.NamedActions.NameObjectActionCallback(A_FindInModel)			, ""				, "XMISC"		, "18",Key.F,ModifierKeys.Control|ModifierKeys.Shift));

		// Experimental
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Span"				, subMenuExtras					,"Experimental Edit as Json..."	, new Eco.NamedActions.NameObjectActionCallback(A_EditAsJson_Span)		, ""		, "XMISC"		, "11"));
		// QueryPlan is tied to "Span" and shares order "11" with the Span JSON entry above it.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Span"				, subMenuExtras					,"QueryPlan..."					, new Eco.NamedActions.NameObjectActionCallback(A_QueryPlan)			, ""		, "XMISC"		, "11"));
		// The caption "Experimental Edit as Json..." is registered for Span, Class and
		// AttributeStateDiagram, each with its own callback.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Class"				, subMenuExtras					,"Experimental Edit as Json..."	, new Eco.NamedActions.NameObjectActionCallback(A_EditAsJson_Class)		, ""		, "XMISC"		, "11"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Class"				, subMenuExtras					,"Experimental Edit as NorviRenText...", new Eco.NamedActions.NameObjectActionCallback(A_EditAsMDriveText_Class), ""	, "XMISC"		, "11"));
		// The Diagram JSON entry covers both export and import with one callback.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Diagram"			, subMenuExtras					,"Experimental Export/Import all on diagram as JSon...", new Eco.NamedActions.NameObjectActionCallback(A_Diagram_JsonExportImport), "", "XMISC", "11"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("AttributeStateDiagram", subMenuExtras				,"Experimental Edit as Json..."	, new Eco.NamedActions.NameObjectActionCallback(A_EditAsJson_StateMachine), ""		, "XMISC"		, "11"));

		// These six entries have no type name, submenu or context. They share group XMISC with
		// orders "12" to "17".
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					,""								,"Used by - Cross Reference"	, new Eco.NamedActions.NameObjectActionCallback(A_UsedByCrossRef)		, ""		, "XMISC"		, "12"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					,""								,"Changed by - Cross Reference"	, new Eco.NamedActions.NameObjectActionCallback(A_ChangedByCrossRef)	, ""		, "XMISC"		, "13"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					,""								,"Real data from NorviRenServer"	, new Eco.NamedActions.NameObjectActionCallback(A_RealDataFromNorviRenServer), ""	, "XMISC"		, "14"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					,""								,"Rename"						, new Eco.NamedActions.NameObjectActionCallback(A_Rename)				, ""		, "XMISC"		, "15"));
		// Snippets here uses a different callback from the Import/Export Snippets entries in
		// subMenuImpExp.
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					,""								,"Snippets"						, new Eco.NamedActions.NameObjectActionCallback(A_Snippets)				, ""		, "XMISC"		, "16"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					,""								,"Expressions"					, new Eco.NamedActions.NameObjectActionCallback(A_Expressions)			, ""		, "XMISC"		, "17"));

		// ViewModels
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Span"				,""								,"Add nested ViewModel class"	, new Eco.NamedActions.NameObjectActionCallback(A_AddSpanNesting)		, "SPANS"	, "SPANS_DP"	, "01"));
		// This entry passes Key.None and ModifierKeys.None explicitly, while other entries without
		// shortcuts leave those arguments out.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Span"				,""								,"Add columns and nestings from clipboard json or xml", new Eco.NamedActions.NameObjectActionCallback(A_AddColumnsAndNestingsFromClipboardJson), "SPANS", "SPANS_DP", "07", Key.None, ModifierKeys.None));
		// Deleting a whole ViewModel class has no shortcut, unlike Delete nested ViewModel class,
		// which uses Ctrl+Delete.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Span"				,""								,"Delete ViewModel class"		, new Eco.NamedActions.NameObjectActionCallback(A_DeleteSpan)			, "SPANS"	, "SPANS_DP"	, "09"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Span"				,""								,"Add or update diagram with used model elements...", new Eco.NamedActions.NameObjectActionCallback(A_UpdateDiagramUsedModelElements), "SPANS", "SPANS_DP", "10"));
		// A_AddSpanNesting is registered for Span, Nesting, Column and PlacingContainer, so the
		// one callback must cope with all four type names.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Nesting"			,""								,"Add nested ViewModel class"	, new Eco.NamedActions.NameObjectActionCallback(A_AddSpanNesting)		, "SPANS"	, "SPANS_DP"	, "01"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Column"			,""								,"Add nested ViewModel class"	, new Eco.NamedActions.NameObjectActionCallback(A_AddSpanNesting)		, "SPANS"	, "SPANS_DP"	, "01"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("PlacingContainer"	,""								,"Add nested ViewModel class"	, new Eco.NamedActions.NameObjectActionCallback(A_AddSpanNesting)		, "SPANS"	, "SPANS_DP"	, "01"));
		// Ctrl+Delete is bound here for "Nesting". The same shortcut is also used for Column,
		// TransientSubCol and AbstractAction entries under the same or other contexts.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Nesting"			,""								,"Delete nested ViewModel class", new Eco.NamedActions.NameObjectActionCallback(A_DeleteNesting)		, "SPANS"	, "SPANS_DP"	, "09", Key.Delete,ModifierKeys.Control));
		// A_AddSpanColumn is likewise registered for Span, Nesting, Column and PlacingContainer,
		// all in "SPANS"/"SPANS_COL" with order "01".
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Span"				,""								,"Add column"					, new Eco.NamedActions.NameObjectActionCallback(A_AddSpanColumn)		, "SPANS"	, "SPANS_COL"	, "01"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Nesting"			,""								,"Add column"					, new Eco.NamedActions.NameObjectActionCallback(A_AddSpanColumn)		, "SPANS"	, "SPANS_COL"	, "01"));
		// Delete column for "Column" uses order "09". TransientSubCol later gets its own delete
		// entry with the same order and shortcut.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Column"			,""								,"Delete column"				, new Eco.NamedActions.NameObjectActionCallback(A_DeleteSpanOrNestingColumn), "SPANS", "SPANS_COL"	, "09", Key.Delete,ModifierKeys.Control));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Column"			,""								,"Add column"					, new Eco.NamedActions.NameObjectActionCallback(A_AddSpanColumn)		, "SPANS"	, "SPANS_COL"	, "01"));
		// This Column entry uses "02", placing it just after Add column in SPANS_COL.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Column"			,""								,"Move selected to new PlacingContainer", new Eco.NamedActions.NameObjectActionCallback(A_AddSelectedIntoNewPC), "SPANS", "SPANS_COL", "02"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("PlacingContainer"	,""								,"Add column"					, new Eco.NamedActions.NameObjectActionCallback(A_AddSpanColumn)		, "SPANS"	, "SPANS_COL"	, "01"));

		// In SPANSMOVE, each of PlacingContainer, Nesting and Column has its own Move up ("10",
		// Ctrl+Up) and Move down ("20", Ctrl+Down) callbacks.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("PlacingContainer"	,""								,"Move up"						, new Eco.NamedActions.NameObjectActionCallback(A_MoveUpPlacingContainer)	, "SPANS"	, "SPANSMOVE"	, "10", Key.Up,ModifierKeys.Control));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("PlacingContainer"	,""								,"Move down"					, new Eco.NamedActions.NameObjectActionCallback(A_MoveDownPlacingContainer)	, "SPANS"	, "SPANSMOVE"	, "20", Key.Down,ModifierKeys.Control));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Nesting"			,""								,"Move up"						, new Eco.NamedActions.NameObjectActionCallback(A_MoveUpNesting)		, "SPANS"	, "SPANSMOVE"	, "10", Key.Up,ModifierKeys.Control));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Nesting"			,""								,"Move down"					, new Eco.NamedActions.NameObjectActionCallback(A_MoveDownNesting)		, "SPANS"	, "SPANSMOVE"	, "20", Key.Down,ModifierKeys.Control));
		// Alphabetical sorting for nestings uses "30", after the move entries.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Nesting"			,""								,"Sort nestings Alphabetical"	, new Eco.NamedActions.NameObjectActionCallback(A_SortNesting)			, "SPANS"	, "SPANSMOVE"	, "30"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Column"			,""								,"Move up"						, new Eco.NamedActions.NameObjectActionCallback(A_MoveUpColumn)			, "SPANS"	, "SPANSMOVE"	, "10", Key.Up,ModifierKeys.Control));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Column"			,""								,"Move down"					, new Eco.NamedActions.NameObjectActionCallback(A_MoveDownColumn)		, "SPANS"	, "SPANSMOVE"	, "20", Key.Down,ModifierKeys.Control));
		// The three Column sort entries use "30", "40" and "50". The two display-order variants
		// differ only in whether x or y is compared first, as their captions state.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Column"			,""								,"Sort columns in Display order x before y", new Eco.NamedActions.NameObjectActionCallback(A_SpanColSortXY), "SPANS", "SPANSMOVE", "30"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Column"			,""								,"Sort columns in Display order y before x", new Eco.NamedActions.NameObjectActionCallback(A_SpanColSortYX), "SPANS", "SPANSMOVE", "40"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Column"			,""								,"Sort columns Alphabetical"	, new Eco.NamedActions.NameObjectActionCallback(A_SpanColSortAlpha)		, "SPANS"	, "SPANSMOVE"	, "50"));

		// In group "EDIT", A_VMThingsCopy ("10", Ctrl+C) and A_VMThingsPaste ("20", Ctrl+V) are
		// shared by Column, Nesting, SpanVariable, Span and PlacingContainer.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Column"			,""								,"Copy"							, new Eco.NamedActions.NameObjectActionCallback(A_VMThingsCopy)			, "SPANS"	, "EDIT"		, "10", Key.C,ModifierKeys.Control));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Column"			,""								,"Paste"						, new Eco.NamedActions.NameObjectActionCallback(A_VMThingsPaste)		, "SPANS"	, "EDIT"		, "20", Key.V,ModifierKeys.Control));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Nesting"			,""								,"Copy"							, new Eco.NamedActions.NameObjectActionCallback(A_VMThingsCopy)			, "SPANS"	, "EDIT"		, "10", Key.C,ModifierKeys.Control));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Nesting"			,""								,"Paste"						, new Eco.NamedActions.NameObjectActionCallback(A_VMThingsPaste)		, "SPANS"	, "EDIT"		, "20", Key.V,ModifierKeys.Control));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("SpanVariable"		,""								,"Copy"							, new Eco.NamedActions.NameObjectActionCallback(A_VMThingsCopy)			, "SPANS"	, "EDIT"		, "10", Key.C,ModifierKeys.Control));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("SpanVariable"		,""								,"Paste"						, new Eco.NamedActions.NameObjectActionCallback(A_VMThingsPaste)		, "SPANS"	, "EDIT"		, "20", Key.V,ModifierKeys.Control));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Span"				,""								,"Copy"							, new Eco.NamedActions.NameObjectActionCallback(A_VMThingsCopy)			, "SPANS"	, "EDIT"		, "10", Key.C,ModifierKeys.Control));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Span"				,""								,"Paste"						, new Eco.NamedActions.NameObjectActionCallback(A_VMThingsPaste)		, "SPANS"	, "EDIT"		, "20", Key.V,ModifierKeys.Control));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("PlacingContainer"	,""								,"Copy"							, new Eco.NamedActions.NameObjectActionCallback(A_VMThingsCopy)			, "SPANS"	, "EDIT"		, "10", Key.C,ModifierKeys.Control));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("PlacingContainer"	,""								,"Paste"						, new Eco.NamedActions.NameObjectActionCallback(A_VMThingsPaste)		, "SPANS"	, "EDIT"		, "20", Key.V,ModifierKeys.Control));

		// Add Variable is registered for both Span ("09") and SpanVariable ("10").
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Span"				,""								,"Add Variable"					, new Eco.NamedActions.NameObjectActionCallback(A_AddSpanVariable)		, "SPANS"	, "SPANS_DP"	, "09"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("SpanVariable"		,""								,"Add Variable"					, new Eco.NamedActions.NameObjectActionCallback(A_AddSpanVariable)		, "SPANS"	, "SPANS_DP"	, "10"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("SpanVariable"		,""								,"Delete Variable"				, new Eco.NamedActions.NameObjectActionCallback(A_DeleteSpanVariable)	, "SPANS"	, "SPANS_DP"	, "11"));
		// The server-side criteria entry uses "70", the highest order in SPANS_DP.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Span"				,""								,"Enable criterias for server side execute...", new Eco.NamedActions.NameObjectActionCallback(A_EditCriteriasForServerSide), "SPANS", "SPANS_DP", "70"));
		// Add Validation rule is registered for Span ("10") and SpanValidationRule ("12"). The
		// delete entry for SpanValidationRule follows with "13".
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Span"				,""								,"Add Validation rule"			, new Eco.NamedActions.NameObjectActionCallback(A_AddSpanValidationRule)	, "SPANS"	, "SPANS_DP"	, "10"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("SpanValidationRule",""								,"Add Validation rule"			, new Eco.NamedActions.NameObjectActionCallback(A_AddSpanValidationRule)	, "SPANS"	, "SPANS_DP"	, "12"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("SpanValidationRule",""								,"Delete Validation rule"		, new Eco.NamedActions.NameObjectActionCallback(A_DeleteValidationRule)	, "SPANS"	, "SPANS_DP"	, "13"));
		// Picking validation rules for a Column uses "60" in SPANS_DP.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("Column"			,""								,"Validation rules"				, new Eco.NamedActions.NameObjectActionCallback(A_PickValidationRules)	, "SPANS"	, "SPANS_DP"	, "60"));

		// States
		_nac.Add(new Eco.NamedActions.NamedObjectAction("TransitionTarget"	,""								,"Add Class Action for Trigger"	, new Eco.NamedActions.NameObjectActionCallback(A_AddClassActionForTrigger)	, "STATES"	, "XX5000"	, "10"));
		// Both TransitionTarget entries share group "XX5000" in "STATES", with orders "10" and
		// "20".
		_nac.Add(new Eco.NamedActions.NamedObjectAction("TransitionTarget"	,""								,"Edit GuardConstraints"		, new Eco.NamedActions.NameObjectActionCallback(A_EditGuardConstraints)		, "STATES"	, "XX5000"	, "20"));

		// Placing containers
		_nac.Add(new Eco.NamedActions.NamedObjectAction("SpanNestingBase"	,""								,"Add Placing container"		, new Eco.NamedActions.NameObjectActionCallback(A_AddPlacingContainer)		, "SPANS"	, "PlacingContainer"	, "10"));
		// Here the group string "PlacingContainer" matches the type name. The orders run from "10"
		// for SpanNestingBase up to "15" for Delete.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("PlacingContainer"	,""								,"Add child Placing container"	, new Eco.NamedActions.NameObjectActionCallback(A_AddChildPlacingContainer)	, "SPANS"	, "PlacingContainer"	, "11"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("PlacingContainer"	,""								,"Child items to Columnar-Layout", new Eco.NamedActions.NameObjectActionCallback(A_ChildPlacingContainerColumnarLayout), "SPANS", "PlacingContainer", "12"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("PlacingContainer"	,""								,"Add sibling Placing container", new Eco.NamedActions.NameObjectActionCallback(A_AddSiblingPlacingContainer)	, "SPANS"	, "PlacingContainer"	, "13"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("PlacingContainer"	,""								,"Make to sibling"				, new Eco.NamedActions.NameObjectActionCallback(A_MakeToSiblingPlacingContainer), "SPANS"	, "PlacingContainer"	, "14"));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("PlacingContainer"	,""								,"Delete Placing container"		, new Eco.NamedActions.NameObjectActionCallback(A_DeletedPlacingContainer)	, "SPANS"	, "PlacingContainer"	, "15"));
		// TransientSubCol has its own delete callback but copies the Column delete entry's
		// context, group, order and Ctrl+Delete shortcut.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("TransientSubCol"	,""								,"Delete column"				, new Eco.NamedActions.NameObjectActionCallback(A_DeleteSpanOrNestingColumn_TransientSubCol), "SPANS", "SPANS_COL", "09", Key.Delete,ModifierKeys.Control));

		// Actions
		_nac.Add(new Eco.NamedActions.NamedObjectAction("AbstractAction"	,""								,"Copy action"					, new Eco.NamedActions.NameObjectActionCallback(A_ActionCopy)			, "ACTIONS"	, "AAA"		, "01", Key.C,ModifierKeys.Control));
		// AbstractAction copy ("01") and paste ("02") are in group "AAA", while delete ("03",
		// Ctrl+Delete) is in "BBB".
		_nac.Add(new Eco.NamedActions.NamedObjectAction("AbstractAction"	,""								,"Paste action"					, new Eco.NamedActions.NameObjectActionCallback(A_ActionPaste)			, "ACTIONS"	, "AAA"		, "02", Key.V,ModifierKeys.Control));
		_nac.Add(new Eco.NamedActions.NamedObjectAction("AbstractAction"	,""								,"Delete action"				, new Eco.NamedActions.NameObjectActionCallback(A_ActionDelete)			, "ACTIONS"	, "BBB"		, "03", Key.Delete,ModifierKeys.Control));

		// Search
		_nac.Add(new Eco.NamedActions.NamedObjectAction("FoundRow"			,""								,"Open"							, new Eco.NamedActions.NameObjectActionCallback(A_FoundRowOpen)		, "SEARCH"	, "BBB"		, "01"));
		// Bookmark this uses Ctrl+D for "FoundRow" here and for "MdrSuper" two lines down, each
		// with its own callback.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("FoundRow"			,""								,"Bookmark this"				, new Eco.NamedActions.NameObjectActionCallback(A_FoundRowBookmark)		, "SEARCH"	, "BBB"		, "02", Key.D,ModifierKeys.Control));
		// This repeats the Bookmarks entry registered earlier with the same caption, callback and
		// Ctrl+Shift+B, but with group "SEARCH" instead of XMISC.
		_nac.Add(new Eco.NamedActions.NamedObjectAction(""					, subMenuFunctions				,"Bookmarks..."					, new Eco.NamedActions.NameObjectActionCallback(A_ShowBookmarks)		, ""		, "SEARCH"	, "17", Key.B,ModifierKeys.Control|ModifierKeys.Shift));
		// MdrSuper is the same type name that the BookMark conversion targets at the top of Init.
		_nac.Add(new Eco.NamedActions.NamedObjectAction("MdrSuper"			,""								,"Bookmark this"				, new Eco.NamedActions.NameObjectActionCallback(A_VMBookmarkMdrSuper)	, ""		, "XMISC"	, "18", Key.D,ModifierKeys.Control));

		// Plugins get the already filled _nac, so any actions they add come after every built-in
		// registration.
		ExpandPlugins(_nac);

		// These are static events, so the handlers stay attached to this GA instance for as long
		// as the subscriptions last. Each call of Init adds one more pair.
		TelmeVan.AbstractAction.OnCopy  += OnCopyAbstractAction;
		TelmeVan.AbstractAction.OnPaste += OnPasteAbstractAction;
	}
}
}
