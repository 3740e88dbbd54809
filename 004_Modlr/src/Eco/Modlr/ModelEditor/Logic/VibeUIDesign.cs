/*
 * Uses an LLM to change model content and to fill a running space with demo data. For a diagram, a
 * prompt made of a format sample, the diagram's current content and its Plan is sent, and the JSON
 * reply is applied: classes and attributes are found or created, missing associations are added,
 * and new view models are created, placed and given auto-forms before layout passes run. For a
 * view model, the span is written to XML, stripped of detail and given short tokens in place of
 * its ids; the returned XML is mapped back and read into the span after its placing containers are
 * cleared. A content review sends a view model's JSON description and shows the answer in a
 * dialog, while demo data creation builds objects in a first JSON pass and links them in a second.
 * Each request is wrapped in paired TimyOpStart and TimyOpStop calls, and each reply is trimmed to
 * its JSON or XML part before parsing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Eco.Services;
using Modlr.Logic;
using Eco.ModelLayer;
using TelmeVan;
using Eco.Modlr.ModelEditor.NoUI;
using ModlrExtendedModelLayer;
using System.Text.RegularExpressions;
using Eco.ObjectRepresentation;
using System.Xml.Linq;
using Console = System.Console;
using MessageBox = System.Windows.MessageBox;
using System.Text.Json.Serialization;

namespace Eco.Modlr.ModelEditor.Logic
{
    /// <summary>
    /// Static entry points with no fields; the only shared state set here is the static hook on
    /// Diagram assigned in VibeDiagram, and everything else lives in the passed objects and the eco
    /// space.
    /// </summary>
    public static class VibeUIDesign
    {
        /// <summary>
        /// Starts the UI design request without awaiting it, so this returns once the async method
        /// reaches its first await; the returned Task is discarded and nothing reports completion
        /// back to the caller.
        /// </summary>
        public static void OnDoVibeUIDesign(Span span)
        {
            AsyncOnDoVibeUIDesign(span);
        }

        /// <summary>
        /// Starts the content review without awaiting it; the Task is discarded, so the caller
        /// continues while the LLM request runs.
        /// </summary>
        public static void OnDoVibeInformationContentInView(Span span)
        {
            AsyncOnDoVibeInformationContentInView(span);
        }

         /// <summary>
         /// The eco space parameter is not read; the diagram alone is bound to the dialog.
         /// </summary>
         internal static void VibeDiagram(EcoModelLayerSpace_WithDiagrams ecoModelLayerSpace_WithDiagrams
            ,Diagram diagram)
        {
            // Assigned before the dialog opens and never reset here, so the static hook keeps
            // pointing at the callback after the dialog closes and applies to any Diagram that
            // invokes it.
            Diagram.OnVibeInformationToMatchPlanHook = VibeInformationToMatchPlanHookCallback;

            // Opens a generic WPF dialog bound to the diagram under the view model named
            // VibeDiagramVM; ShowDialog blocks until the user closes it.
            var win = global::Modlr.Logic.ModlrLogic.GenericWPFWindowToShowAsDialog(diagram, "VibeDiagramVM","Vibe information", out var us);
            win.ShowDialog();
        }

        /// <summary>
        /// Adapter that matches the hook's void signature; the Task is dropped, so the hook returns
        /// before the LLM answers.
        /// </summary>
        internal static void VibeInformationToMatchPlanHookCallback(Diagram diag)
        {
            AsyncVibeInformationToMatchPlanHook(diag);
        }

        /// <summary>
        /// Returns an empty string on every path; results are applied to the model as side effects
        /// and problems are reported with message boxes.
        /// </summary>
        internal static async Task<string> AsyncVibeInformationToMatchPlanHook(Diagram diag)
        {
            // A deleted diagram produces no request and no change.
            if (diag.AsIObject().Deleted) return "";
            // The current model content goes into the prompt, so the reply can reuse existing
            // classes rather than create them again.
            string theCurrentContent=diag.GetTajsonInformationVibe();
            // Sample reply in the shape the parser below reads: PlacedClasses with Attributes,
            // Associations with End1 and End2 fields, and PlacedViewModels with Name,
            // TypeOfViewModel, Class and Plan. The single quotes are only in the sample text;
            // JsonDocument.Parse rejects single-quoted strings, so a reply is accepted only when
            // it uses double quotes.
            string oneshotformatlearning=
                @"{
  'PlacedClasses': [
    {
      'Name': 'Thing',
      'Attributes': [
        {
          'Name': 'SomeDateTime',
          'AttributeType': 'DateTime'
        },
        {
          'Name': 'SomeInt',
          'AttributeType': 'Integer'
        },
        {
          'Name': 'SomeString',
          'AttributeType': 'String'
        }
      ]
    },
    
    {
      'Name': 'Detail',
      'Attributes': [
        {
          'Name': 'Attribute1',
          'AttributeType': 'String'
        },
        {
          'Name': 'Attribute2',
          'AttributeType': 'String'
        },
        {
          'Name': 'Attribute3',
          'AttributeType': 'String'
        }
      ]
    }
  ],
   'Associations': [
    {
      'End1Name': 'Thing',
      'End1ClassName': 'Thing',
      'End1Multiplicity': '0..1',
      'End1Aggregation': 'None',
      'End2ClassName': 'Detail',
      'End2Name': 'Details',
      'End2Multiplicity': '0..*',
      'End2Aggregation': 'Composite'
    }
    
  ],
 'PlacedViewModels': [
    {
      'Name': 'ThingValueStore',
      'TypeOfViewModel': 'valuestore',
      'Class': 'Thing',
      'Plan': 'List and maintain all things'
    },
    {
      'Name': 'ThingSeeker',
      'TypeOfViewModel': 'seeker',
      'Class': 'Thing',
      'Plan': 'Search things in db'
    },
    {
      'Name': 'ThingDocument',
      'TypeOfViewModel': 'document',
      'Class': 'Thing',
      'Plan': 'Manage one thing'
    }
  ]}";
            // States the rules the parsing code depends on: the allowed attribute types,
            // multiplicities written as '0..1' or '0..*', End1 fields describing the far end, and
            // at most one composite end; the diagram's Plan is appended last.
            string prompt =
@"You will maintain an NorviRen UML model based on the user supplied plan. 
From the given plan isolate suggested information Classes, associations and attributes - while considering what is already present. 
Avoid changes unless absolutly necessary.
Answer to be given in Json with Class names - you will use what exists and add new, but do not return existing things, only what you add.
Each class has a list of named attributes and each attribute has one of the types String,Text,Double,Integer,DateTime,Boolean,Image.
In a seperate list give all Associations, each association has 2 named ends with target class and multiplicity given as '0..1' or '0..*', association ends state Aggregation with none or composite.
End1Name, End1ClassName, End1Multiplicity all refer to the far end of the association meaning that End2ClassName points to End1ClassName with End1Name and End1Multiplicity
Aggregation: Only one of End1Aggregation and End2Aggregation can be composite, setting composite on End2Aggregation denotes that End1ClassName owns End2ClassName. 
You will also suggest UI-ViewModels to deliver on the user plan. The UI may be one of 3 types; 'Seeker' that search the database for a given class, 'Document' that shows contents of an object of the given class, or a ValueStore that lists all of given class.
Each ViewModel should get a plan-description of its purpose.
If a reference to a system user is needed the class name is SysUser.
In your answer follow this format exactly:
" + oneshotformatlearning + @"
This is what we currently have:
"+theCurrentContent+@"
This is the user supplied plan:
" + diag.Plan;
            // The eco space comes from the diagram's own service provider; the 'as' cast yields
            // null when that space is not an EcoModelLayerSpace_WithDiagrams.
            var es = (Eco.Services.EcoServiceHelper.GetEcoSpaceService(diag.ServiceProvider()).
                GetEcoSpace() as EcoModelLayerSpace_WithDiagrams);

            string res = "";
            // The finally block makes TimyOpStop run even when AsyncAskLLM throws, keeping start
            // and stop paired.
            ModlrLogic.TimyOpStart("Vibing Information");
            try
            {
                res = await Span.AsyncAskLLM(prompt);
            }
            finally
            {
                ModlrLogic.TimyOpStop();
            }
            // A null or empty reply only shows a message; the model is not touched.
            if (string.IsNullOrEmpty(res))
            {
                MessageBox.Show("LLM did not return a result, try again");
            }
            else
            {
                // All three default to the full reply, so when no braces are found the whole text
                // goes to the JSON parser.
                string reducedresPriorTojson = res;
                string reducedresAfterTojson = res;
                string onlyjson = res;

                // Fences mark where explanation text ends and starts, braces mark the JSON.
                // Example: 'Here ```json {...} ``` done' yields onlyjson from the first '{' to the
                // last '}' inclusive, 'Here ' before the first fence and ' done' after the last
                // fence.
                int backtickfirstpos = res.IndexOf("```");
                int backticklastpos = res.LastIndexOf("```");
                int jsonlstart = res.IndexOf("{");
                int jsonstop = res.LastIndexOf("}");
                // Without code fences the brace positions stand in, so text before the first brace
                // and after the last brace is treated as explanation.
                if (backtickfirstpos < 0) backtickfirstpos = jsonlstart;
                if (backticklastpos < 0) backticklastpos = jsonstop;

                // JSON is cut out only when an opening brace exists and a closing brace follows
                // it.
                if (jsonlstart > -1 && jsonstop > jsonlstart)
                {
                    onlyjson = res.Substring(jsonlstart, (jsonstop + 1) - jsonlstart);
                    reducedresPriorTojson = res.Substring(0, backtickfirstpos);
                    // Math.Min keeps the start index inside the string; with the brace fallback, a
                    // closing brace in the last two characters would otherwise put backticklastpos
                    // + 3 past the end.
                    reducedresAfterTojson = res.Substring(Math.Min(backticklastpos + 3, res.Length));
                    string explanation = reducedresPriorTojson;
                    if (explanation.Length < reducedresAfterTojson.Length) explanation = reducedresAfterTojson;
                }

                try
                {
                    // Stable is set to false before any change from the reply is applied.
                    diag.Stable = false;
                    // Counts positions handed out for this reply; shared by the class and view
                    // model sections, so both draw from one position sequence in the order the
                    // sections arrive.
                    int newplacedthingcount = 0;
                    // A parse failure, or a KeyNotFoundException from GetProperty on a missing
                    // field, lands in the catch below, which reports invalid JSON; changes already
                    // made for earlier elements stay in the model.
                    JsonDocument doc = JsonDocument.Parse(onlyjson); //System.Text.Json

                    // Sections are handled in the order they appear in the reply; top-level names
                    // other than the three known ones are ignored.
                    foreach (JsonProperty property in doc.RootElement.EnumerateObject())
                    {
                        if (property.Name == "PlacedClasses")
                        {
                            if (property.Value.ValueKind == JsonValueKind.Array)
                            {
                                foreach (JsonElement jsonpc in property.Value.EnumerateArray())
                                {
                                    // Name is required; a missing one throws into the catch and
                                    // stops processing of the rest of the reply.
                                    var namep = jsonpc.GetProperty("Name").GetString();

                                    // Finds or creates both the class and its placed class on this
                                    // diagram, so a name the model lacks becomes a new class.
                                    PlacedClass pcInModel = GetPlacedClassOnDiagBasedOnName(es, diag, namep);
                                    Class cInModel = pcInModel.Class;

                                    // A placed class at (0,0) is treated as not yet positioned and
                                    // gets a grid slot: for count 1, x = 100 and y = (0+1)*1*100 =
                                    // 100; for count 7, x = 200 and y = (1+1)*2*100 = 400.
                                    if (pcInModel.x == 0 & pcInModel.y == 0)
                                    {
                                        newplacedthingcount++;
                                        pcInModel.x = (newplacedthingcount % 5) * 100;
                                        pcInModel.y = ((Math.Truncate((double)newplacedthingcount / 5)) + 1) * (newplacedthingcount % 5) * 100;
                                    }
                                    pcInModel.Size = 1;


                                    // When the diagram has no colour for new items, or holds the
                                    // specific value tested here, it is replaced by LightSalmon
                                    // packed into one int as ARGB: alpha in bits 24 to 31, then
                                    // red, green and blue.
                                    if (diag.ColorOnNew == 0 || diag.ColorOnNew == 16752762)
                                    {
                                        var argb = System.Windows.Media.Colors.LightSalmon;
                                        diag.ColorOnNew = (((argb.A << 24) | (argb.R << 16) | (argb.G << 8) | argb.B));
                                    }
                                    ;
                                    // Every processed placed class is first reset to the default
                                    // colour; only classes without a DefaultColor tagged value
                                    // then take the diagram's colour and get that tag plus a Vibed
                                    // timestamp, so classes tagged earlier keep the default colour
                                    // on this diagram.
                                    pcInModel.Color = PlacedClass.GetDefaultColor();
                                    if (string.IsNullOrEmpty(cInModel.GetTaggedValue(Eco.UmlRt.EcoTaggedValues.DefaultColor.Tag)))
                                    {
                                        cInModel.SetTaggedValue(Eco.UmlRt.EcoTaggedValues.DefaultColor.Tag, diag.ColorOnNew.ToString());
                                        cInModel.SetTaggedValue("Vibed", DateTime.Now.ToString("yyyy-MM-dd HH:mm"));
                                        pcInModel.Color = diag.ColorOnNew;

                                    }

                                    // Attributes are matched by exact, case-sensitive name against
                                    // AllFeatures, and the first attribute match is reused instead
                                    // of adding a second one.
                                    foreach (JsonElement jsonattr in jsonpc.GetProperty("Attributes").EnumerateArray())
                                    {
                                        // Name and AttributeType are both required on each
                                        // attribute entry.
                                        var namea = jsonattr.GetProperty("Name").GetString();
                                        var typea = jsonattr.GetProperty("AttributeType").GetString();
                                        Eco.ModelLayer.Attribute attrib = null;
                                        foreach (var feat in cInModel.AllFeatures)
                                        {
                                            if (feat is Eco.ModelLayer.Attribute && feat.Name == namea)
                                            {
                                                attrib = feat as Eco.ModelLayer.Attribute;
                                                break;

                                            }
                                        }
                                        if (attrib == null)
                                        {
                                            // A new attribute is created in es, renamed if needed,
                                            // allowed to be null and added to the class's Feature
                                            // list.
                                            attrib = new Eco.ModelLayer.Attribute(es);
                                            // Case-insensitive check against class name plus ID:
                                            // for class Thing, an attribute named 'thingid'
                                            // becomes 'thingidentity'.
                                            if (String.Compare(namea, cInModel.Name + "ID", true) == 0)
                                                namea += "entity"; //avoids collision with automatic  primary key.
                                            attrib.Name = namea;
                                            attrib.SetTaggedValue(Eco.UmlRt.EcoTaggedValues.AllowNULL.Tag, "true");
                                            cInModel.Feature.Add(attrib);
                                        }
                                        // The type is written for existing and new attributes
                                        // alike, so a reply can change the type of an attribute
                                        // already in the model.
                                        attrib.AttributeTypeNullable = typea;
                                        attrib = null;
                                    }
                                }
                            }
                        }
                        else if (property.Name == "Associations")
                        {
                            if (property.Value.ValueKind == JsonValueKind.Array)
                            {
                                Dictionary<string, JsonElement> assdict = new Dictionary<string, JsonElement>();

                                foreach (JsonElement jsonae in property.Value.EnumerateArray())
                                {
                                    // All eight end fields are required; a missing one throws into
                                    // the catch and the remaining entries are not processed.
                                    string End1Name = jsonae.GetProperty("End1Name").GetString();
                                    string End1ClassName = jsonae.GetProperty("End1ClassName").GetString();
                                    string End1Multiplicity = jsonae.GetProperty("End1Multiplicity").GetString();
                                    string End1Aggregation = jsonae.GetProperty("End1Aggregation").GetString();

                                    string End2Name = jsonae.GetProperty("End2Name").GetString();
                                    string End2ClassName = jsonae.GetProperty("End2ClassName").GetString();
                                    string End2Multiplicity = jsonae.GetProperty("End2Multiplicity").GetString();
                                    string End2Aggregation = jsonae.GetProperty("End2Aggregation").GetString();

                                    // Both end classes are found or created by name, so an
                                    // association may bring in classes not listed under
                                    // PlacedClasses; their placed classes get no grid slot here
                                    // because only the PlacedClasses section assigns one.
                                    PlacedClass pcInModel1 = GetPlacedClassOnDiagBasedOnName(es, diag, End1ClassName);
                                    PlacedClass pcInModel2 = GetPlacedClassOnDiagBasedOnName(es, diag, End2ClassName);

                                    AssociationEnd aefound = null;
                                    // The association counts as present when End1's class already
                                    // has an end named End2Name; then nothing is changed, not even
                                    // multiplicity or aggregation.
                                    foreach (var ae in pcInModel1.Class.AssociationEnd)
                                    {
                                        if (ae.Name == End2Name)
                                        {
                                            aefound = ae;
                                            break;
                                        }
                                    }
                                    if (aefound == null)
                                    {
                                        // AddRelation_Internal creates the association with its
                                        // two ends; names, multiplicities and aggregation from the
                                        // reply are then copied onto ae1 and ae2.
                                        ModlrLogic.AddRelation_Internal(es, pcInModel1.Class, pcInModel2.Class, out AssociationEnd ae1, out AssociationEnd ae2, out Association a1);
                                        ae1.Name = End1Name;
                                        ae2.Name = End2Name;
                                        ae1.Multiplicity = End1Multiplicity;
                                        ae2.Multiplicity = End2Multiplicity;
                                        // Aggregation text is compared case-insensitively and only
                                        // 'composite' changes an end; any other value leaves the
                                        // end as created.
                                        if (End1Aggregation.ToLower() == "composite") ae1.Aggregation = Eco.UmlRt.AggregationKind.Composite;
                                        if (End2Aggregation.ToLower() == "composite") ae2.Aggregation = Eco.UmlRt.AggregationKind.Composite;

                                        // The Vibed timestamp goes on the association itself,
                                        // reached through ae2.
                                        ae2.Association.SetTaggedValue("Vibed", DateTime.Now.ToString("yyyy-MM-dd HH:mm"));
                                        // Shows the new association on this diagram, starting from
                                        // End1's placed class.
                                        ModlrLogic.ReIntroduceAssociationEndOnDiagram_internal(es, diag, pcInModel1, ae1, null);
                                        ae1 = null; ae2 = null; a1 = null;
                                    }
                                    aefound = null;
                                }
                            }
                        }

                        else if (property.Name == "PlacedViewModels")
                        {
                            if (property.Value.ValueKind == JsonValueKind.Array)
                            {
                                foreach (JsonElement jsonvm in property.Value.EnumerateArray())
                                {
                                    // All four view model fields are required; a missing one
                                    // throws into the catch below.
                                    var namevm = jsonvm.GetProperty("Name").GetString();
                                    var TypeOfViewModelVM = jsonvm.GetProperty("TypeOfViewModel").GetString();
                                    var ClassVM = jsonvm.GetProperty("Class").GetString();
                                    var PlanVM = jsonvm.GetProperty("Plan").GetString();
                                    //check if it does NOT exist, only add non-existing
                                    var span = ModlrLogic.FindViewModelFromName(es, namevm);
                                    var theclass = ModlrLogic.FindClassFromName(es, ClassVM);
                                    // A view model is created only when no view model has this
                                    // name and the named class exists; otherwise continue skips
                                    // creation and placement, so existing view models are neither
                                    // changed nor moved.
                                    if (span == null && theclass != null)
                                    {
                                        // The new view model gets name, Vibed timestamp, class and
                                        // plan from the reply before the auto-form logic fills it.
                                        span = ModlrLogic.CreateViewModel(es);
                                        span.Name = namevm;
                                        span.SetTaggedValue("Vibed", DateTime.Now.ToString("yyyy-MM-dd HH:mm"));
                                        span.Class = theclass;
                                        span.ViewModelPlan = PlanVM;
                                        // TypeOfViewModel is compared case-sensitively against
                                        // 'document' and 'seeker'; any other value, including
                                        // 'valuestore' or a capitalised 'Seeker', takes the value
                                        // store branch.
                                        if (TypeOfViewModelVM == "document")
                                        {
                                            // Document view models require a root object; the
                                            // three form calls differ only in which of the first
                                            // three flags is true, and each branch files the view
                                            // model under its own menu group.
                                            span.RequiresRootObject = true;
                                            ViewModelBasedAutoForms.ClearAndRefillSpecificFormWithAutoFormLogic(es, span, true, false, false, false, "SysSuperClass");
                                            AssignMenuGroup(es, span, "Views");
                                        }
                                        else if (TypeOfViewModelVM == "seeker")
                                        {
                                            ViewModelBasedAutoForms.ClearAndRefillSpecificFormWithAutoFormLogic(es, span, false, true, false, false, "SysSuperClass");
                                            AssignMenuGroup(es, span, "Seekers");
                                        }
                                        else
                                        {
                                            ViewModelBasedAutoForms.ClearAndRefillSpecificFormWithAutoFormLogic(es, span, false, false, true, false, "SysSuperClass");
                                            AssignMenuGroup(es, span, "ValueStores");
                                        }
                                    }
                                    else continue;
                                    //find a position to place it
                                    newplacedthingcount++;
                                    // Continues the counter used for classes: after three newly
                                    // placed classes the first view model gets count 4, so x = 400
                                    // and y = (0+1)*4*100 = 400.
                                    int x = (newplacedthingcount % 5) * 100;
                                    double y = ((Math.Truncate((double)newplacedthingcount / 5)) + 1) * (newplacedthingcount % 5) * 100;

                                    // Places the view model at that point on the diagram and then
                                    // fixes its size at 100 by 100.
                                    var pvm = global::Modlr.Logic.ModlrLogic.PlaceViewModelOnDiagram(es, diag, span, new System.Windows.Point(x, y));
                                    pvm.Width = 100;
                                    pvm.Height = 100;

                                }

                            }
                        }


                    }


                    // Layouts run only when every section was applied without an exception, since
                    // they sit inside the try; ExpandLayout runs once, then NaturalLayout twice on
                    // the same diagram.
                    var layout = new ExpandLayout(diag);
                    layout.LayoutDiagram();

                    var layout2 = new NaturalLayout(diag);
                    layout2.LayoutDiagram();
                    layout2.LayoutDiagram();
                }
                catch
                {
                    // Shows the extracted JSON text after the message; the exception itself is not
                    // reported.
                    MessageBox.Show("Returned json not valid:" + onlyjson);
                }


            }
            return "";
        }

        /// <summary>
        /// For each global action that shows this view model, sets its menu group to the first
        /// existing group with exactly this name, or creates one with SortKey 99999; actions that
        /// are not GlobalAction keep their group.
        /// </summary>
        private static void AssignMenuGroup(EcoModelLayerSpace_WithDiagrams es, Span span, string Group)
        {
            //find a group to give it
            foreach (AbstractAction a in span.ShowByActions)
            {
                if (a is GlobalAction)
                {
                    a.MenuGroup = es.AllInstances<MenuGroup>().Where(n => n.Name == Group).FirstOrDefault();
                    if (a.MenuGroup == null)
                    {
                        a.MenuGroup = new MenuGroup(es);
                        a.MenuGroup.Name = Group;
                        a.MenuGroup.SortKey = "99999";
                    }
                }
            }

        }

        /// <summary>
        /// Get-or-create by name: a missing or deleted class is replaced by a new class with that
        /// name, and a placed class with the default colour is created on this diagram when the
        /// class has none there. New objects go into es; nothing is deleted.
        /// </summary>
        private static PlacedClass GetPlacedClassOnDiagBasedOnName(Eco.ModelLayer.EcoModelLayerSpace es, Diagram diag, string namep)
        {
            Class classInModel = ModlrLogic.FindClassFromName(es,namep);
            if (classInModel == null || classInModel.AsIObject().Deleted)
            {
                classInModel = ModlrLogic.CreateClass(es);
                classInModel.Name = namep;
            }

            PlacedClass pcInModel = null;
            // When a class is placed more than once on this diagram, only the first placed class
            // found is used.
            foreach (PlacedClass pc in classInModel.PlacedClass())
            {
                if (pc.Diagram == diag)
                {
                    pcInModel = pc;
                    break;
                }
            }

            // A deleted placed class counts as missing and a fresh one is created.
            if (pcInModel == null || pcInModel.AsIObject().Deleted)
            {
                pcInModel = new PlacedClass(es);
                pcInModel.Diagram = diag;
                pcInModel.Color = PlacedClass.GetDefaultColor();
                classInModel.PlacedClass().Add(pcInModel);
            }

            return pcInModel;

        }


        /// <summary>
        /// Returns an empty string on every path; the span is changed in place by reading the
        /// returned XML.
        /// </summary>
        private static async Task<string> AsyncOnDoVibeUIDesign(Span span)
        {
            if (span == null) return "";
            var es = global::Modlr.Logic.GA.Singleton.GetCurrentEcoSpace();
            // A span without a container gets a Row container holding all its owned columns,
            // arranged in columns when there are two or more, so the XML sent always carries a
            // starting visual layout.
            if (span.PlacingContainer == null)
            {
                span.PlacingContainer = new PlacingContainer(es);
                span.PlacingContainer.Type = PlacingContainerType.Row;
                foreach (Column c in span.OwnedColumns)
                    span.PlacingContainer.Columns.Add(c);
                if (span.OwnedColumns.Count > 1)
                    global::Modlr.Logic.GA.PlacingContainerColumnarLayout(span.PlacingContainer);
            }
            // Maps each original id value to a short token for the outbound XML; reversed after
            // the reply to restore the originals.
            Dictionary<string, string> llmDontLikeGuids = new Dictionary<string, string>();

            // Writes the span with design type info and all values including defaults, then parses
            // that text into an XDocument for trimming.
            SpanXmlWriter w = new SpanXmlWriter();
            w.IncludeModelIndependantTypeInfoForDesign = true;
            w.IncludeAllEvenDefaultValues = true;// set significant to false to avoid saving of those many default values
            StringWriter sw = new StringWriter();
            w.WriteSpan(span, sw);
            var vmxml = sw.ToString();
            var xdoc = XDocument.Parse(vmxml);

            if (xdoc?.Root != null)
            {
                // Root attributes whose names start with ViewModelPlan, Col, Row or Stereotype are
                // removed; ToArray snapshots the attributes, because removing while enumerating
                // the live list would break the loop.
                foreach (var attr in xdoc.Root.Attributes().ToArray())
                {
                    if (attr.Name.LocalName.StartsWith("ViewModelPlan")
                        || attr.Name.LocalName.StartsWith("Col")
                        || attr.Name.LocalName.StartsWith("Row")
                        || attr.Name.LocalName.StartsWith("Stereotype"))
                    {
                        attr.Remove();
                    }
                }

                // Each of these element kinds is removed wherever it occurs under the root,
                // TaggedValue included, so none of them appear in the prompt.
                IEnumerable<XElement> dropthese1 = xdoc.Root.Descendants(XName.Get("OptOutActionInNesting"));
                foreach (XElement xelem in dropthese1.ToArray())
                    xelem.Remove();
                IEnumerable<XElement> dropthese2 = xdoc.Root.Descendants(XName.Get("OptOutActionInSpan"));
                foreach (XElement xelem in dropthese2.ToArray())
                    xelem.Remove();
                IEnumerable<XElement> dropthese3 = xdoc.Root.Descendants(XName.Get("SpanVariables"));
                foreach (XElement xelem in dropthese3.ToArray())
                    xelem.Remove();

                IEnumerable<XElement> dropthese35 = xdoc.Root.Descendants(XName.Get("AccessGroups"));
                foreach (XElement xelem in dropthese35.ToArray())
                    xelem.Remove();

                IEnumerable<XElement> dropthese4 = xdoc.Root.Descendants(XName.Get("SpanValidations"));
                foreach (XElement xelem in dropthese4.ToArray())
                    xelem.Remove();

                IEnumerable<XElement> dropthese5 = xdoc.Root.Descendants(XName.Get("OptOutConstraints"));
                foreach (XElement xelem in dropthese5.ToArray())
                    xelem.Remove();
                IEnumerable<XElement> dropthese6 = xdoc.Root.Descendants(XName.Get("TaggedValue"));
                foreach (XElement xelem in dropthese6.ToArray())
                    xelem.Remove();

                // Column cleanup: attributes are dropped by name prefix, covering style, position,
                // group box, periodicity, stereotype and visibility; Expression itself is kept
                // except on columns marked IsAction, while other names beginning with Expression
                // are always removed.
                IEnumerable<XElement> cleancolumns = xdoc.Root.Descendants(XName.Get("Column"));
                foreach (XElement xelem in cleancolumns.ToArray())
                {
                    bool dropTheExpressionAlso = false;
                    var isaction = xelem.Attribute("IsAction"); //we will show only the action

                    // IsAction must be exactly the text 'True' for the expression to be dropped.
                    if (isaction != null && isaction.Value == "True")
                    {
                        dropTheExpressionAlso = true;
                    }
                    foreach (var attr in xelem.Attributes().ToArray())
                    {
                        if (
                            attr.Name.LocalName.StartsWith("Expression")
                            || attr.Name.LocalName.StartsWith("Style")
                            || attr.Name.LocalName.StartsWith("YPos")
                            || attr.Name.LocalName.StartsWith("XPos")
                            || attr.Name.LocalName.StartsWith("IsGroupBox")
                            || attr.Name.LocalName.StartsWith("ActionPeriodicity")
                            || attr.Name.LocalName.StartsWith("Stereotype")
                            || attr.Name.LocalName.StartsWith("Visible")
                            )
                        {
                            if (attr.Name.LocalName == "Expression")
                            {
                                if (dropTheExpressionAlso)
                                    attr.Remove();
                            }
                            else
                                attr.Remove();
                        }
                    }
                    // A column's nested PlacingContainer holding an inner PlacingContainer with
                    // idref is flattened into a PlacingContainerIdRef attribute; the reply
                    // handling rebuilds the nested pair from that attribute.
                    var pcref = xelem.Element(XName.Get("PlacingContainer"));
                    if (pcref != null)
                    {
                        var pcrefref = pcref.Element(XName.Get("PlacingContainer"));
                        if (pcrefref != null)
                        {
                            // Reads the inner element's idref, which must be present for this step
                            // to succeed.
                            var thepcrefvalue = pcrefref.Attribute(XName.Get("idref")).Value;
                            xelem.SetAttributeValue(XName.Get("PlacingContainerIdRef"), thepcrefvalue);
                            pcref.Remove();

                        }
                    }
                }
                // Every remaining PlacingContainer element loses attributes starting with
                // VisibleExpression, Style or Stereotype.
                IEnumerable<XElement> cleanpcs = xdoc.Root.Descendants(XName.Get("PlacingContainer"));
                foreach (XElement xelem in cleanpcs.ToArray())
                {
                    foreach (var attr in xelem.Attributes().ToArray())
                    {
                        if (attr.Name.LocalName.StartsWith("VisibleExpression")
                            || attr.Name.LocalName.StartsWith("Style")
                            || attr.Name.LocalName.StartsWith("Stereotype")
                            )
                        {
                            attr.Remove();
                        }
                    }
                }
                // The root's Nesting wrapper is renamed ContainerOfNestings and each nesting's
                // PlacingContainer child becomes ContainerOfPlacingContainer with an InfoToLLM
                // note; a nesting without one gets an empty one. The reply handling turns these
                // names back into Nesting and PlacingContainer.
                var thenestinghead = xdoc.Root.Element(XName.Get("Nesting"));
                if (thenestinghead!= null)
                {
                    thenestinghead.Name = "ContainerOfNestings";
                    var listofnestings = thenestinghead.Elements(XName.Get("Nesting"));
                    // Only the direct Nesting children of the wrapper are visited.
                    foreach( var xelem in listofnestings)
                    {
                        var doesithavethePCNode = xelem.Element(XName.Get("PlacingContainer"));
                        if (doesithavethePCNode == null)
                        {
                            doesithavethePCNode = new XElement(XName.Get("PlacingContainer"));
                            xelem.Add(doesithavethePCNode);
                        } 
                        doesithavethePCNode.SetAttributeValue(XName.Get("InfoToLLM"),"This is the container of placingcontainer");
                        doesithavethePCNode.Name = "ContainerOfPlacingContainer";
                    }
                }
                // The root's own PlacingContainer link gets the same rename and note as those in
                // the nestings.
                var pcLinkElement = xdoc.Root.Element(XName.Get("PlacingContainer"));
                if (pcLinkElement != null)
                {
                    pcLinkElement.SetAttributeValue(XName.Get("InfoToLLM"), "This is the container of placingcontainer ");
                    pcLinkElement.Name = "ContainerOfPlacingContainer";
                }

                //Sanitize GUID:s..
                // go through all items and replace guids with simpler identity
                IEnumerable<XElement> allelements = xdoc.Descendants();

                // Values of id, idref and PlacingContainerIdRef share one dictionary, so a
                // container's id and every reference to it become the same token.
                foreach (XElement xelem in allelements.ToArray())
                {
                    var idattrib = xelem.Attribute(XName.Get("id"));
                    var idrefattrib = xelem.Attribute(XName.Get("idref"));
                    var idrefpc = xelem.Attribute(XName.Get("PlacingContainerIdRef"));
                    if (idattrib != null)
                        ReplaceGuidWithSimpler(llmDontLikeGuids, idattrib);
                    if (idrefattrib != null)
                        ReplaceGuidWithSimpler(llmDontLikeGuids, idrefattrib);
                    if (idrefpc != null)
                        ReplaceGuidWithSimpler(llmDontLikeGuids, idrefpc);
                }

            }

            string planInfo = "";
            // The view model plan is added to the prompt only when it is not empty.
            if (!string.IsNullOrEmpty(span.ViewModelPlan))
            {
                planInfo += "Extra input: " + span.ViewModelPlan;
            }

            // Tells the model the rules the returned XML must keep: each Column points to one
            // PlacingContainer, containers hold either containers or columns, PC-prefixed flex
            // settings are plain numbers, and id and idref values are copied verbatim so they can
            // be mapped back.
            string prompt =
@"The below xml is a declarative ViewModel from NorviRen. 
The PlacingContainer is like a Flexbox , the Column is a UI widget. 
Information hierarcy is done with one root level called Span , this own Columns, a Column may refer a Nesting, Nestings also own columns. Nesting columns may refer to another Nesting.
Visual hierarcy is done with PlacingContainers only. You can place PlacingContainers in other PlacingContainers. You cannot place Columns in Columns.
Columns state wich PlacingContainer they sit in - they can only be in one.
You shall keep PlacinContainers homogenonous - either only holding other PlacingContainers, or only Columns, not a mix.
These are the Flexbox settings on Columns: PCSelfAlign, PCMinSizeSecondary, PCMinSize, PCMaxSizeSecondary, PCMaxSize, PCMarginTop, PCMarginRight, PCMarginLeft, PCMarginBottom, PCIndex, PCIgnoreContent and PCGrow. 
All Min,Max,Margin sizes are given in numbers only - no postfix px or other.
The order of Columns in PlacingContainers is controlled by the PCIndex value on column, you may move columns within a Span or a Nesting but not between.

The property ModelIndependantDesign on Column has the value of the type of the displayed data, *collection means its a list possibly used by a ReferedNesting, *Class is object reference possibly used by a ReferedNesting.
If a list uses a Nesting that does not have a PlacingContainer it will be displayed as table, if however a list uses a nesting that do have a PlacingContainer it will be rendered as a list view where the first level PlacingContainer controls the list view layout and the in this case mandatory second level PlacingContainer control rows in the list view 
When a column points out another column ColumnForPickList it means that it will render as a Picker-control and the ColumnForPickList defines the list and will not actually show. But keep PickList-pairs in the same PlacingContainer .

Your answer should be XML in the same format - with updated content.
To save output tokens you SHOULD skip attributes you have not given new values to, you must keep the id and idref though.
Your job is to introduce PlacingContainer elements, set their flex properties, build a user friendly visual hierarchy and make sure columns reference them. Give new placingcontainers unique ids.
You must keep all other xml-elements, use attributes id and idref verbatim from input. 

Your job is to introduce PlacingContainer elements, set their flex properties, build a user friendly, modern, responsive, visual hierarchy and make sure columns reference them. Give new placingcontainers unique ids.
Columns within the same Span/Nesting should be grouped by PlacingContainer on subject similairity based on name and expression.

" + planInfo + @"
Input xml:
";
            string res = "";
            ModlrLogic.TimyOpStart("Vibing UI");
            try
            {
                // The trimmed root element is appended after the prompt text.
                res = await Span.AsyncAskLLM(prompt + xdoc.Root.ToString());
            }
            finally
            {
                ModlrLogic.TimyOpStop();
            }
            if  (string.IsNullOrEmpty(res))
            {
                MessageBox.Show("LLM did not return a result, try again");
            }
            else {
                string reducedresPriorToXML = res;
                string reducedresAfterToXML = res;
                string onlyxml = res;

                int backtickfirstpos = res.IndexOf("```");
                int backticklastpos = res.LastIndexOf("```");
                // The XML runs from the first '<Span' to the first '</Span>', plus seven
                // characters for that closing tag. Example: for 'ok <Span a="1"></Span>', xmlstart
                // is 3 and onlyxml ends at the final '>'.
                int xmlstart = res.IndexOf("<Span");
                int xmlstop = res.IndexOf("</Span>");
                if (backtickfirstpos < 0) backtickfirstpos = xmlstart;
                if (backticklastpos < 0) backticklastpos = xmlstop;

                // Without both markers in that order nothing is changed and the user is asked to
                // retry.
                if (xmlstart > -1 && xmlstop > xmlstart)
                {
                    onlyxml = res.Substring(xmlstart, (xmlstop + 7) - xmlstart);
                    reducedresPriorToXML = res.Substring(0, backtickfirstpos);
                    reducedresAfterToXML = res.Substring(backticklastpos + 3, res.Length - backticklastpos - 3);
                    string explanation = reducedresPriorToXML;
                    if (explanation.Length < reducedresAfterToXML.Length) explanation = reducedresAfterToXML;

                    //clear all placingcontainers
                    TrackToBottomAndDisconnect(span.PlacingContainer);
                    // Together with the disconnect just above, this clears the span's layout
                    // before the reply is parsed, so an exception from XDocument.Parse or the
                    // reader leaves the span without a placing container; the new layout arrives
                    // only through the reader.
                    span.PlacingContainer = null;
                    // Only the span's direct Nesting list is visited; each nesting's containers
                    // are unlinked and its link set to null.
                    foreach (var nest in span.Nesting)
                    {
                        TrackToBottomAndDisconnect(nest.PlacingContainer);
                        nest.PlacingContainer = null;
                    }

                    XDocument returnxml = XDocument.Parse(onlyxml);
                    if (returnxml?.Root != null)
                    {
                        
                        // Every returned column loses Expression, and a PlacingContainerIdRef is
                        // expanded back into the nested PlacingContainer and idref form the
                        // outbound XML had; the flat attribute stays on the element.
                        IEnumerable<XElement> cleancolumns = returnxml.Root.Descendants(XName.Get("Column"));
                        foreach (XElement xelem in cleancolumns.ToArray())
                        {
                            var attr = xelem.Attribute(XName.Get("Expression"));
                            if (attr != null) attr.Remove();
                            var pcidref = xelem.Attribute(XName.Get("PlacingContainerIdRef"));
                            if (pcidref != null){       
                                var lev1 = new XElement(XName.Get("PlacingContainer"));
                                var lev2 = new XElement(XName.Get("PlacingContainer"));
                                lev2.SetAttributeValue(XName.Get("idref"), pcidref.Value);
                                xelem.Add(lev1);
                                lev1.Add(lev2);
                            }
                        }

                        IEnumerable<XElement> allelements = returnxml.Descendants();
                        // Reverses the token map; tokens are unique because each embeds a
                        // different count, so Add never meets a duplicate key.
                        Dictionary<string, string> llmDontLikeGuidsReverse = new Dictionary<string, string>();
                        foreach (var pair in llmDontLikeGuids)
                            llmDontLikeGuidsReverse.Add(pair.Value, pair.Key);


                        // Renamed elements get their original names back before their ids are
                        // mapped.
                        foreach (XElement xelem in allelements.ToArray())
                        {
                            if (xelem.Name == XName.Get("ContainerOfPlacingContainer"))
                            {
                                xelem.Name = XName.Get("PlacingContainer");
                            }
                            if (xelem.Name == XName.Get("ContainerOfNestings"))
                            {
                                xelem.Name = XName.Get("Nesting");
                            }

                            var idattrib = xelem.Attribute(XName.Get("id"));
                            var idrefattrib = xelem.Attribute(XName.Get("idref"));
                            // When an element has both id and idref, the idref value wins and both
                            // attributes receive the same Guid.
                            string guid = "";
                            string guidThatLLMCanHandle = "";
                            if (idattrib != null) guidThatLLMCanHandle = idattrib.Value;
                            if (idrefattrib != null) guidThatLLMCanHandle = idrefattrib.Value;
                            if (!string.IsNullOrEmpty(guidThatLLMCanHandle))
                            {
                                // Known tokens return to their original value; unknown ones, such
                                // as ids of containers the reply added, get a fresh Guid that is
                                // recorded so later idrefs with the same token receive the same
                                // Guid.
                                if (llmDontLikeGuidsReverse.ContainsKey(guidThatLLMCanHandle))
                                {
                                    guid = llmDontLikeGuidsReverse[guidThatLLMCanHandle];
                                }
                                else
                                {
                                    guid = Guid.NewGuid().ToString();
                                    llmDontLikeGuidsReverse.Add(guidThatLLMCanHandle, guid);
                                }

                                if (idattrib != null) idattrib.Value = guid;
                                if (idrefattrib != null) idrefattrib.Value = guid;

                            }
                        }

                        //read change back into the span
                        var knowntrack=new Eco.ModelLayer.KnownAndNewModlrFileReaderTracker();
                        SpanXmlReader r = new SpanXmlReader(es,false, knowntrack);// set significant to value of control - so we do not destroy information in the span by it being set to false
                        // The rebuilt XML is read into es by SpanXmlReader; the span it returns is
                        // not used further here.
                        using (StringReader stringread = new StringReader(returnxml.ToString()))
                        {
                            var tempspan = r.ReadTagSpan(stringread);
                        }
                        // The explanation, the longer of the text before the first fence and after
                        // the last, is shown only when it exceeds six characters.
                        if (explanation.Length>6)
                        MessageBox.Show(explanation);
                    }
                    else MessageBox.Show("Not valid XML");
                }
                else
                {
                    // Reached when the reply lacks an opening '<Span' or a '</Span>' after it; the
                    // span is left unchanged.
                    MessageBox.Show("LLM did not return a complete result, try again");
                }
            }

            return "";
        }

        /// <summary>
        /// Swaps an attribute value for a short token, reusing the token already given to that
        /// value. Tokens join 'GUID', the current map size and '1' as text: the first value gets
        /// GUID01, the second GUID11, the twelfth GUID111. Empty values stay as they are.
        /// </summary>
        private static void ReplaceGuidWithSimpler(Dictionary<string, string> llmDontLikeGuids, XAttribute targetattr)
        {
            string mapid = "";
            var originalValue = targetattr.Value;
            if (!string.IsNullOrEmpty(originalValue))
            {
                if (llmDontLikeGuids.ContainsKey(originalValue))
                {
                    mapid = llmDontLikeGuids[originalValue];
                }
                else
                {
                    mapid = "GUID" + llmDontLikeGuids.Values.Count.ToString() + 1.ToString();
                    llmDontLikeGuids.Add(originalValue, mapid);
                }
                targetattr.Value = mapid;

            }
        }


        /// <summary>
        /// Gives only the container passed in a new Guid id; its children are not visited and null
        /// is ignored.
        /// </summary>
        private static void CreateNewIdOnPCAndTrackDown(PlacingContainer placingContainer)
        {
            if (placingContainer == null) return;
            placingContainer.id = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Depth-first: each child is emptied before its parent's ChildContainers list is cleared;
        /// ToArray snapshots the list before recursing. Containers are only unlinked here, not
        /// deleted.
        /// </summary>
        private static void TrackToBottomAndDisconnect(PlacingContainer placingContainer)
        {

            if (placingContainer == null) return;
            foreach (var pc in placingContainer.ChildContainers.ToArray())
                TrackToBottomAndDisconnect(pc);
            placingContainer.ChildContainers.Clear();

        }

        /// <summary>
        /// Names of every Diagram in the current space in extent order, with duplicates kept.
        /// </summary>
        internal static List<string> GetListOfClassDiagramNames()
        {
            var diags =  global::Modlr.Logic.GA.Singleton.GetCurrentEcoSpace().Extents.AllInstances<TelmeVan.Diagram>();
            List<string> result = new List<string>();
            foreach(var diag in diags)
            {
                result.Add(diag.Name);
            }
            return result;
        }

        /// <summary>
        /// Asks for keep or drop and include or ignore suggestions on a view model's content and
        /// shows them; returns an empty string.
        /// </summary>
        private static async Task<string> AsyncOnDoVibeInformationContentInView(Span span)
        {
            // The JSON comes from evaluating an action-language expression on the span, and that
            // JSON is inserted into the prompt after the plan.
            string json = EcoServiceHelper.GetActionLanguageService(span).Evaluate(span, "self.AsTajson(Span.ViewModels.TajsonInformationVibeForViewModel, false)").GetValue<string>();
            string prompt =
@"The following is declarative ViewModel description from NorviRen.
The plan for this UI is:"+span.ViewModelPlan+@". 
Based on what we have and what is in the neigbourhood suggest what to add, keep and remove, state the reason for your suggestions. 
Your answer should fill in the SuggestKeepOrDrop with either 'keep' or 'drop', and SuggestInclude with either 'include' or 'ignore':
AsString is considered meta-data and if Name or the like is present that is more important to keep.:
" + json + @"
";
            string res = "";
            ModlrLogic.TimyOpStart("Vibing content");
            try
            {
                res = await Span.AsyncAskLLM(prompt);
            }
            finally
            {
                ModlrLogic.TimyOpStop();
            }

            // Same trimming as the diagram request: full reply by default, JSON cut from the first
            // '{' to the last '}' when both exist in order.
            string reducedresPriorTojson = res;
            string reducedresAfterTojson = res;
            string onlyjson = res;

            int backtickfirstpos = res.IndexOf("```");
            int backticklastpos = res.LastIndexOf("```");
            int jsonlstart = res.IndexOf("{");
            int jsonstop = res.LastIndexOf("}");
            if (backtickfirstpos < 0) backtickfirstpos = jsonlstart;
            if (backticklastpos < 0) backticklastpos = jsonstop;

            if (jsonlstart > -1 && jsonstop > jsonlstart)
            {
                onlyjson = res.Substring(jsonlstart, (jsonstop + 1) - jsonlstart);
                reducedresPriorTojson = res.Substring(0, backtickfirstpos);
                reducedresAfterTojson = res.Substring(Math.Min(backticklastpos + 3, res.Length));
                string explanation = reducedresPriorTojson;
                if (explanation.Length < reducedresAfterTojson.Length) explanation = reducedresAfterTojson;
            }

            

            try
            {

                Dictionary<string, IObject> keysforobjects = new Dictionary<string, IObject>();

                // Parsing serves only as a check: the JsonDocument is not read afterwards, but a
                // parse failure skips the dialog and falls into the empty catch.
                JsonDocument doc = JsonDocument.Parse(onlyjson); //System.Text.Json
                // The dialog's view model receives the span's service provider, the span and the
                // raw JSON text.
                VibeVMContentHead vibevmcontentHead = new VibeVMContentHead(span.ServiceProvider())
                {
                    RawJson = onlyjson
                };
                vibevmcontentHead.Span = span;
                var win=global::Modlr.Logic.ModlrLogic.GenericWPFWindowToShowAsDialog(vibevmcontentHead, "VibeVMContentVM",
                    "Vibe results",out var us);
                win.ShowDialog();

 
            }
            catch (Exception eme)
            {

            }

            // The full reply is shown after the dialog closes, and also when parsing failed.
            MessageBox.Show(res);

            return "";
        }

        /// <summary>
        /// Creates demo objects in es from an LLM reply; the diagram is looked up by name in the
        /// current GA space, so the model description and the target objects may come from
        /// different spaces.
        /// </summary>
        internal static async Task<string> CreateDemoDataThroughVibingDiagram(string diagram, Eco.Handles.DefaultEcoSpace es)
        {

            var diags = global::Modlr.Logic.GA.Singleton.GetCurrentEcoSpace().Extents.AllInstances<TelmeVan.Diagram>();
            TelmeVan.Diagram diag = null;
            // The first diagram with that name decides: a deleted match returns at once, and when
            // no name matches nothing happens.
            foreach (TelmeVan.Diagram onediag in diags)
                if (onediag.Name == diagram)
                {
                    if (onediag.AsIObject().Deleted) return "";
                    diag = onediag; break;
                }
            if (diag!=null)
            {
                string theCurrentContent = diag.GetTajsonInformationVibe();
                // Sample reply shape: Objects with ClassName, a string Id and Name/Value
                // attributes, and Associations linking two Ids through end names.
                string oneshotformatlearning =
                    @"{
  'Objects': [
    {
      'ClassName': 'Thing',
      'Id':'1',
      'Attributes': [
        {
          'Name': 'SomeDateTime',
          'Value': '2024-12-13 12:00'
        },
        {
          'Name': 'SomeInt',
          'Value': '2'
        },
        {
          'Name': 'SomeString',
          'Value': 'Hello world'
        }
      ]
    },
    
    {
      'ClassName': 'Detail',
      'Id':'2',
      'Attributes': [
        {
          'Name': 'Attribute1',
          'Value': 'Some String'
        },
        {
          'Name': 'Attribute2',
          'Value': 'World'
        },
        {
          'Name': 'Attribute3',
          'Value': 'Hello'
        }
      ]
    }
  ],
   'Associations': [
    {
      'End1Name': 'Thing',
 'End1Id': '1',
      'End1ClassName': 'Thing',
      'End2ClassName': 'Detail',
      'End2Name': 'Details',
 'End2Id': '2'
               }
    
  ]}";
                // Asks for at least 10 objects, unique integer Ids, values within the listed type
                // limits and about three objects per many-end.
                string prompt =
    @"Based the supplied NorviRen model you will create demo data objects, fill their properties and associate the objects together. 
Do at least 10 objects in total. 
The objects must all have a generated Id-property with a unique integer value within the set that is used to associate the objects together. 
Answer to be given in Json with ClassName and Id for each object.
The List of Attributes per object always has the Name and Value properties filled in.
Each object should get a list of named attributes with its generated values. The types has the following limitation on data String:255 charachters ,Text:no-limit ,Double,Integer,DateTime:ansi-format, Boolean,Image:can-be-ignored-or-valid-png-url .
Variation and reference to relevant historic events and humor in the data is appreciated.
Respect multiplicity given as '0..1' or '0..*' and when having a many-end assign aproximate 3 objects to it.
End1Name, End1ClassName, End1Multiplicity all refer to the far end of the association meaning that End2ClassName points to End1ClassName with End1Name and End1Multiplicity
In your answer follow this format exactly:
" + oneshotformatlearning + @"
This is the model:
" + theCurrentContent + @"
This is the user supplied plan for that model:
" + diag.Plan;

                string res = "";
                ModlrLogic.TimyOpStart("Vibing demo data");
                try
                {
                    res = await Span.AsyncAskLLM(prompt);
                }
                finally
                {
                    ModlrLogic.TimyOpStop();
                }
                // A null or empty reply only shows a message and creates no objects.
                if (string.IsNullOrEmpty(res))
                {
                    MessageBox.Show("LLM did not return a result, try again");
                }
                else
                {
                    string reducedresPriorTojson = res;
                    string reducedresAfterTojson = res;
                    string onlyjson = res;

                    int backtickfirstpos = res.IndexOf("```");
                    int backticklastpos = res.LastIndexOf("```");
                    int jsonlstart = res.IndexOf("{");
                    int jsonstop = res.LastIndexOf("}");
                    if (backtickfirstpos < 0) backtickfirstpos = jsonlstart;
                    if (backticklastpos < 0) backticklastpos = jsonstop;

                    if (jsonlstart > -1 && jsonstop > jsonlstart)
                    {
                        onlyjson = res.Substring(jsonlstart, (jsonstop + 1) - jsonlstart);
                        reducedresPriorTojson = res.Substring(0, backtickfirstpos);
                        reducedresAfterTojson = res.Substring(Math.Min(backticklastpos + 3, res.Length));
                        string explanation = reducedresPriorTojson;
                        if (explanation.Length < reducedresAfterTojson.Length) explanation = reducedresAfterTojson;
                    }

                    try
                    {
                        diag.Stable = false;
                        int newplacedthingcount = 0;

                        // Maps each reply Id to the object created for it; filled by the object
                        // pass and read by the association pass.
                        Dictionary<string, IObject> keysforobjects = new Dictionary<string, IObject>();

                        JsonDocument doc = JsonDocument.Parse(onlyjson); //System.Text.Json

                        // Two passes over the root: all objects are created first, so associations
                        // can refer to any Id regardless of where it appears in the reply.
                        foreach (JsonProperty property in doc.RootElement.EnumerateObject())
                        {
                            if (property.Name == "Objects")
                            {
                                if (property.Value.ValueKind == JsonValueKind.Array)
                                {
                                    foreach (JsonElement jsonpc in property.Value.EnumerateArray())
                                    {
                                        // Entries without ClassName or Id are skipped; GetString
                                        // throws when Id is not a JSON string, which ends the
                                        // whole import in the outer catch.
                                        if (jsonpc.TryGetProperty("ClassName", out var namep))
                                        {
                                            if (jsonpc.TryGetProperty("Id", out var idp))
                                            {

                                                // A class name unknown to the type system, or a
                                                // classifier that is not a class, skips the entry.
                                                var iclass = es.TypeSystem.GetClassifierByName(namep.GetString()) as Eco.UmlRt.IClass;
                                                if (iclass != null)
                                                {

                                                    // A repeated Id keeps the first object; later
                                                    // entries with the same Id are ignored entirely.
                                                    if (!keysforobjects.ContainsKey(idp.GetString()))
                                                    {
                                                        IObject io = es.ObjectFactory.CreateNewObject(iclass);
                                                        keysforobjects.Add(idp.GetString(), io);
                                                        if (jsonpc.TryGetProperty("Attributes", out var attribp))
                                                        {
                                                            foreach (JsonElement attr in attribp.EnumerateArray())
                                                            {
                                                                if (attr.TryGetProperty("Name", out var attrnamep))
                                                                {
                                                                    if (attr.TryGetProperty("Value", out var attrvaluep))
                                                                    {
                                                                        // Attribute names the object lacks are skipped
                                                                        // without error.
                                                                        var prop = io.Properties.TryGetName(attrnamep.GetString());
                                                                        if (prop != null)
                                                                        {
                                                                            // Each value is converted from text to the
                                                                            // property's type; a failing conversion or set
                                                                            // leaves that property unset and moves on to the
                                                                            // next attribute.
                                                                            try
                                                                            {
                                                                                object somevalue = Eco.Persistence.DatablockConverter.ConvertValueFromString(prop.UmlType.ObjectType, attrvaluep.GetString(), null);
                                                                                prop.SetValue(somevalue);
                                                                            }
                                                                            catch (Exception ep)
                                                                            {
                                                                                var e = ep;
                                                                            }
                                                                        }

                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }

                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Second pass: only Associations entries are read now that every object
                        // exists.
                        foreach (JsonProperty property in doc.RootElement.EnumerateObject())
                        {
                            if (property.Name == "Associations")
                            {
                                if (property.Value.ValueKind == JsonValueKind.Array)
                                {
                                    foreach (JsonElement jsonpc in property.Value.EnumerateArray())
                                    {
                                        // Class names in the entry are not used; ends are found
                                        // only through Ids and end names.
                                        if (jsonpc.TryGetProperty("End1Name", out var End1Name) &&
                                            jsonpc.TryGetProperty("End1Id", out var End1Id) &&
                                            jsonpc.TryGetProperty("End2Name", out var End2Name) &&
                                            jsonpc.TryGetProperty("End2Id", out var End2Id))
                                        {
                                            // Both Ids must belong to objects created in the first
                                            // pass, otherwise the entry is skipped.
                                            if (keysforobjects.TryGetValue(End1Id.GetString(), out var io1) && keysforobjects.TryGetValue(End2Id.GetString(), out var io2))
                                              {
                                                    // Any exception while looking up or setting the link
                                                    // drops only this association.
                                                    try
                                                    {
                                                        // Crossed lookup: the End1 object's property named
                                                        // End2Name and the End2 object's property named
                                                        // End1Name. The link is set through one
                                                        // single-reference side, the End2 object's first;
                                                        // when neither side is a single reference nothing is
                                                        // linked.
                                                        var prop1 = io1.Properties[End2Name.GetString()];
                                                        var prop2 = io2.Properties[End1Name.GetString()];
                                                        if (prop1 != null && prop2 != null)
                                                        {
                                                            if (prop2 is Eco.ObjectRepresentation.IObjectReference)
                                                            {
                                                                (prop2 as Eco.ObjectRepresentation.IObjectReference).SetValue(io1.AsObject);
                                                            }
                                                            else if (prop1 is Eco.ObjectRepresentation.IObjectReference)
                                                            {
                                                                prop1.SetValue(io2.AsObject);
                                                            }

                                                        }


                                                    }
                                                    catch (Exception gv)
                                                    {
                                                        var e3 = gv;
                                                    }
                                              }
                                        }
                                    }
                                }
                            }
                        }

                    }
                    catch (Exception e)
                    {

                    }


                }
            }

            // Returns an empty string in every case, including when the diagram is not found or
            // the reply is rejected.
            return "";
        }
    }



}
