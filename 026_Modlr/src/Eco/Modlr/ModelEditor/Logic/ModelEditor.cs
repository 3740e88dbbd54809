/*
 * Turns an OCL expression tree into readable text with a dictionary of patterns.
 * OclVerbalizingSettings fills that dictionary from a file or from a downloaded page of " *** "
 * separated lines. OclVerbalizing.Populate builds an ExpressionChain of ExpressionChainPart items
 * from a node. DoVerbalizeOnAssignedRoot then writes each part as a placeholder key, looks that
 * key up, and expands the matching template with the part's own values. Each match carries a
 * weight, so keys that keep operation and type names beat more generic ones, and two or three
 * adjacent parts can be replaced by one combined phrase. AssignSetting and Populate must both run
 * before the verbalize call.
 */
#region using
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Eco.Ocl.Support;

#endregion

namespace Eco.Modlr.ModelEditor.Logic
{
    public class OclVerbalizingSettings
    {
        /// <summary>
        /// Maps a placeholder key, as built by ExpressionChainPart.GetAsStringWithOptions, to the
        /// template that replaces it. The Dictionary property returns this same instance, and
        /// loading clears and refills it instead of replacing it.
        /// </summary>
        Dictionary<string,string> _Verbalizepatterns = new Dictionary<string, string>();
        public Dictionary<string, string> Dictionary { get { return _Verbalizepatterns; } }

        public void LoadPatternsFromPath(string filename)
        {
            // A missing file is not an error: it empties the dictionary, so later verbalizing
            // finds no pattern and parts fall back to their placeholder form.
            if (File.Exists(filename))
            {
                var lines = File.ReadAllLines(filename);
                InterpretPatternLines(lines);
            }
            else
            {
                _Verbalizepatterns.Clear();
            }
        }

        /// <summary>
        /// Starts the download and returns at once; onSuccess runs from the completion handler, and
        /// only after the text was read and interpreted without an exception.
        /// </summary>
        public void LoadAndInterpretPatternsFromWiki(Action onSuccess)
        {
            WebClient webClient = new WebClient();  
            webClient.DownloadStringCompleted += (s, e) => {
                try{
                    // Reading Result throws when the download failed or was cancelled, which sends
                    // control to the catch and skips onSuccess; a duplicate-key exception from
                    // InterpretPatternLines ends up there too.
                    var result = e.Result;
                    // Lines are split on line feed only and then go through the same parser as the
                    // file path.
                    var lines = result.Split(new[] { '\n' });
                    InterpretPatternLines(lines);
                    onSuccess();
                }
                catch{}
            };
            webClient.DownloadStringAsync(new Uri("https://learn.example/index.php?title=VerbalizePatterns&action=raw"));
        }

        /// <summary>
        /// Parses lines of the form key *** template. The text before the first separator is the
        /// key and the text up to the next separator is the value. Anything after a second
        /// separator is dropped, and lines with fewer than two non-empty pieces are skipped.
        /// </summary>
        private void InterpretPatternLines(string[] lines)
        {
            // Emptying first makes each load replace the earlier patterns instead of merging with
            // them.
            _Verbalizepatterns.Clear();
            string doublets = "";
            foreach (string l in lines)
            {
                // Example: "[OPERATION:size:Integer] *** number of items" gives the key
                // "[OPERATION:size:Integer]" and the value "number of items", because the
                // separator includes its surrounding spaces.
                string[] pieces = l.Split(new string[] { " *** " }, StringSplitOptions.RemoveEmptyEntries);
                if (pieces.Length > 1)
                {
                    // For a repeated key the first template is kept, and the key is collected for
                    // the error below.
                    if (!_Verbalizepatterns.ContainsKey(pieces[0]))
                    {
                        _Verbalizepatterns.Add(pieces[0], pieces[1]);
                    }
                    else
                    {
                        doublets = doublets + pieces[0] + "\n";
                    }
                }
            }
            // Duplicates are reported only after all lines are parsed, so the dictionary still
            // holds every first occurrence when this exception leaves the method.
            if (doublets != "")
            {
                throw new Exception("Doublets found:\n"+doublets);
            }
        }
    }

    public partial class OclVerbalizing
    {
        OclVerbalizingSettings _OclVerbalizingSettings;

        static string GetNameTypeSafe(IOclType oclType)
        {
            // Falls back to the literal "unknown" when no type is available.
            return oclType != null ? oclType.Name() : "unknown";
        }

        public string DoVerbalizeOnThisRoot(Ocl.Impl.OclNode node)
        {
            Populate(node);
            return DoVerbalizeOnAssignedRoot();
        }

        public string DoVerbalizeOnAssignedRoot()
        {
            // Match weights are cleared once here, not on each turn of the loop, so matches from
            // one turn stay in place for the next.
            MainExpressionChain.MatchPatternsReset();

            string done = "";
            string itstoday = "NOTDONE";
            // Repeats the four passes until the expanded text stops changing. A parent part
            // expands its template with its arguments' text as it stands when the parent is
            // matched. If an argument only gets a pattern in a later, less specific pass, the next
            // turn matches the parent again at its own weight. Equal weights replace, so the
            // parent then picks up the new argument text. The first test always passes, because
            // done starts empty and itstoday does not.
            while (done != itstoday)
            {
                done = itstoday;

                // Weights per pass: keeping names and types gives 20, ignoring operation names or
                // ignoring type names gives 10, and ignoring both gives 0, each plus the number of
                // combined parts (1 to 3). A match only replaces one of equal or lower weight, so
                // specific keys beat generic ones. Of the two 10-level passes, the later one,
                // which ignores type names, wins ties.
                MainExpressionChain.MatchPatternsWithTypesAndOperationNames(_OclVerbalizingSettings.Dictionary, false, false);
                MainExpressionChain.MatchPatternsWithTypesAndOperationNames(_OclVerbalizingSettings.Dictionary, true, false);
                MainExpressionChain.MatchPatternsWithTypesAndOperationNames(_OclVerbalizingSettings.Dictionary, false, true);
                MainExpressionChain.MatchPatternsWithTypesAndOperationNames(_OclVerbalizingSettings.Dictionary, true, true);

                // The expanded text leaves out parts that were absorbed into a combined match.
                itstoday = MainExpressionChain.GetAsStringExpanded().ToString();
            }
            return itstoday;
        }

        public ExpressionChain MainExpressionChain { get; internal set; }
        /// <summary>
        /// Handed to Verbilize together with the chain; each Populate call starts a new one.
        /// </summary>
        public StringBuilder OldStringBuilderResult { get; internal set; }

        public OclVerbalizing()
        {

        }

        /// <summary>
        /// Replaces both the builder and the chain before calling Verbilize, so a second Populate
        /// discards the previous tree and all of its match state.
        /// </summary>
        public void Populate(Ocl.Impl.OclNode oclNode)
        {
            OldStringBuilderResult = new StringBuilder();
            MainExpressionChain = new ExpressionChain();
            Verbilize(oclNode, OldStringBuilderResult, MainExpressionChain);
        }

        /// <summary>
        /// Keeps a reference to the settings object, so patterns loaded into it later take effect
        /// on the next verbalizing run.
        /// </summary>
        public void AssignSetting(OclVerbalizingSettings oclVerbalizingSettings)
        {
            _OclVerbalizingSettings = oclVerbalizingSettings;
        }

        /// <summary>
        /// One step of a chain, told apart by Identifier (ITERATION and OPERATION get special
        /// handling). It carries its nested let and argument chains and the best pattern match
        /// found for it so far.
        /// </summary>
        public class ExpressionChainPart
        {
            /// <summary>
            /// Expanded template text. An empty string means this part was absorbed into the
            /// previous part's combined phrase.
            /// </summary>
            private string _matchedPattern;
            /// <summary>
            /// Set to -1 by MatchPatternsReset, meaning no match yet; the matching passes set
            /// weights from 1 to 23.
            /// </summary>
            private int _matchedPatternWeight;
            public string Identifier { get; internal set; }
            public string Name { get; internal set; }
            public string Type { get; internal set; }

            public bool IsTypeCollection()
            {
                if (Type == null) return false;
                // Any type text that contains "Collection(" counts, wherever it appears.
                return Type.Contains("Collection(");
            }

            public string InnerTypeOfCollection()
            {
                // Removes every "Collection(" and every closing parenthesis: Collection(Person)
                // gives Person, and Collection(Collection(Person)) also gives Person.
                return Type.Replace("Collection(", "").Replace(")", "");
            }

            public string LoopVarType { get; internal set; }
            public string ConstValue { get; internal set; }
            public ExpressionChain LetAssignChain { get; internal set; }
            public ExpressionChain LetActChain { get; internal set; }
            List<ExpressionChain> _ArgumentSubExpressions = new List<ExpressionChain>();
            public List<ExpressionChain> ArgumentSubExpressions { get { return _ArgumentSubExpressions; } }

            public string LoopVarName { get; internal set; }

            /// <summary>
            /// Full form with real names, types and nested argument chains and no placeholders.
            /// </summary>
            internal StringBuilder GetAsString() { return GetAsStringWithOptions(true, false,false,""); }

            /// <summary>
            /// Fills a template with this part's values. The postfix picks the placeholders that
            /// belong to this part: empty for the first part of a combined key, 2 or 3 for the
            /// parts after it. For example, &lt;NAME2&gt; is left alone while the first part is
            /// expanded. Nested let and argument chains are inserted as their own expanded text.
            /// </summary>
            internal string DoExpand(string template, bool ignoreOperationNames, bool ignoreTypeNames, string postfix) 
            { 
                //note that we expand the arguments that may themselves use same postfix, we must replace the outer things first ...
                template = template.Replace("<NAME" + postfix + ">",Name);
                template = template.Replace("<LOOPVARNAME" + postfix + ">",LoopVarName);
                template = template.Replace("<LOOPVARTYPE" + postfix + ">",LoopVarType);
                template = template.Replace("<CONSTVALUE" + postfix + ">",ConstValue);
                // A collection type fills <T> with the element type and <COLLECTION(T)> with the
                // whole type; any other type fills <T> as is. Example: Collection(Person) gives
                // Person and Collection(Person).
                if (IsTypeCollection())
                {
                    template = template.Replace("<T" + postfix + ">", InnerTypeOfCollection());
                    template = template.Replace("<COLLECTION(T" + postfix + ")>",Type);
                }
                else
                {
                    template = template.Replace("<T" + postfix + ">",Type);
                }
                if (LetAssignChain != null)
                    template = template.Replace("<LETASSIGNEXP" + postfix + ">",LetAssignChain.GetAsStringExpanded().ToString());
                if (LetActChain != null)
                    template = template.Replace("<LETACTEXP" + postfix + ">", LetActChain.GetAsStringExpanded().ToString());
                // Numbered slots count from 1: <ARG_1> is the first argument, and <ARG2_1> is the
                // first argument of the second part in a combined key.
                int argcounter = 0;
                foreach(var e in ArgumentSubExpressions)
                {
                    argcounter++;
                    template = template.Replace("<ARG" + postfix + "_" + argcounter.ToString() + ">", e.GetAsStringExpanded().ToString());
                }
                // With three or more arguments the key holds <ARG_N0>, <ARG_NMINUS1> and <ARG_N>,
                // and the template text between the first two tags is reused as the separator for
                // the middle arguments. Example: "<ARG_N0> + <ARG_NMINUS1> + <ARG_N>" with a, b,
                // c, d gives divider " + ", rest "b + c", and result "a + b + c + d". With three
                // arguments rest is just b. Unless both tags appear in that order, nothing is
                // replaced here.
                if(ArgumentSubExpressions.Count > 2)
                {
                    var tag0 = "<ARG" + postfix + "_N0>";
                    var indexTag0 = template.IndexOf(tag0);
                    var tagN = "<ARG" + postfix + "_NMINUS1>";
                    var indexTagN = template.IndexOf(tagN);
                    if (indexTag0 > -1 && indexTagN > indexTag0 + tag0.Length)
                    {
                        //try expanding with divider substring
                        var dividerSubString = template.Substring(indexTag0 + tag0.Length, indexTagN - (indexTag0 + tag0.Length));
                        var rest = "";
                        // Collects zero-based arguments 2 to Count-2, each preceded by the
                        // divider; argument 1 is put in front afterwards without one.
                        for (int i = 2; i < ArgumentSubExpressions.Count-1; i++)
                        {
                            rest = rest + dividerSubString + ArgumentSubExpressions[i].GetAsStringExpanded().ToString();
                        }
                        rest = ArgumentSubExpressions[1].GetAsStringExpanded().ToString() + rest;

                        template = template.Replace(tag0, ArgumentSubExpressions[0].GetAsStringExpanded().ToString());
                        template = template.Replace(tagN, rest);
                        template = template.Replace("<ARG" + postfix + "_N>", ArgumentSubExpressions[ArgumentSubExpressions.Count-1].GetAsStringExpanded().ToString());
                    }
                }

                return template;
            }

            /// <summary>
            /// Builds the bracketed text for this part, used both as a dictionary key and as
            /// fallback output. With fulldetails every real value is shown. Otherwise values become
            /// placeholders with the postfix, except the name of ITERATION and OPERATION parts
            /// while operation names are kept, and the type unless type names are ignored. Example:
            /// an OPERATION named size of type Integer with no arguments gives
            /// [OPERATION:size:Integer], gives [OPERATION:size:&lt;T&gt;] when types are ignored,
            /// and gives [OPERATION:&lt;NAME&gt;:&lt;T&gt;] when both are ignored.
            /// </summary>
            internal StringBuilder GetAsStringWithOptions(bool fulldetails,bool ignoreoperationnames, bool ignoreTypeNames, string postfix)
            {
                StringBuilder result = new StringBuilder();
                string name2 = Name;
                string looplocalname = LoopVarName;
                string looplocaltype = LoopVarType;
                string constvalue = ConstValue;
                string assignchain = "";
                string actchain = "";
                string type2 = Type;
                // Let chains are first written in full form and are only turned into placeholders
                // in the branch below.
                if (LetAssignChain != null)
                    assignchain = "ASSIGN(" + LetAssignChain.GetAsString() + "):";
                if (LetActChain != null)
                    actchain = "IN(" + LetActChain.GetAsString() + "):";
                if (!fulldetails)
                {
                    if ((Identifier == "ITERATION" || Identifier == "OPERATION") && !ignoreoperationnames)
                        name2 = Name;
                    else
                        name2 = "<NAME" + postfix + ">";
                    if (!String.IsNullOrEmpty(looplocalname))
                        looplocalname = "<LOOPVARNAME" + postfix + ">";
                    if (!String.IsNullOrEmpty(looplocaltype))
                        looplocaltype = "<LOOPVARTYPE" + postfix + ">";
                    if (!String.IsNullOrEmpty(constvalue))
                        constvalue = "<CONSTVALUE" + postfix + ">";
                    if (!String.IsNullOrEmpty(assignchain))
                        assignchain = "<LETASSIGNEXP" + postfix + ">";
                    if (!String.IsNullOrEmpty(actchain))
                        actchain = "<LETACTEXP" + postfix + ">";
                    if (ignoreTypeNames)
                    {
                        if (IsTypeCollection())
                            type2 = "<COLLECTION(T" + postfix + ")>";
                        else
                            type2 = "<T" + postfix + ">";
                    }
                    else
                    {
                        // A kept collection type is written with upper-case COLLECTION(, so
                        // Collection(Person) becomes COLLECTION(Person) in the key.
                        if (IsTypeCollection())
                            type2 = Type.Replace("Collection(", "COLLECTION(");
                        else
                            type2 = Type;
                    }
                }
                // Segments for absent values are left out entirely, so a key only has slots for
                // the values the part actually has.
                result.Append("[" + Identifier + ":" + name2 + ":");
                if (!String.IsNullOrEmpty(looplocalname))
                    result.Append(looplocalname + ":");
                if (!String.IsNullOrEmpty(looplocaltype))
                    result.Append(looplocaltype + ":");
                if (!String.IsNullOrEmpty(constvalue))
                    result.Append(constvalue + ":");
                if (!String.IsNullOrEmpty(assignchain))
                    result.Append(assignchain + ":");
                if (!String.IsNullOrEmpty(actchain))
                    result.Append(actchain + ":");
                if (ArgumentSubExpressions.Count > 0)
                {
                    result.Append("(");
                    bool first = true;
                    int counter = 0;
                    foreach (var arg in ArgumentSubExpressions)
                    {
                        counter++;
                        if (!first)
                            result.Append(",");
                        if (fulldetails)
                            result.Append(arg.GetAsString());
                        else
                        {
                            // With three or more arguments the slots are
                            // <ARG_N0>,<ARG_NMINUS1>,<ARG_N>, so one key covers any such count;
                            // with one or two they are <ARG_1> and <ARG_2>.
                            if(ArgumentSubExpressions.Count >= 3)
                            {
                                if (counter == 1)
                                    result.Append("<ARG" + postfix + "_N0>");
                                else if (counter == 3)
                                    result.Append("<ARG" + postfix + "_N>");
                                else
                                    result.Append("<ARG" + postfix + "_NMINUS1>");
                            }
                            else
                                result.Append("<ARG" + postfix + "_" + (counter) + ">");
                        }
                        first = false;
                        // This stop also applies with fulldetails, so the full form shows at most
                        // three arguments.
                        if (counter == 3)
                            break; //try to say E1.2+E2.2 for many params instead of E1.2+E2.2+E3.2+E4.2+...
                    }
                    result.Append("):");
                }
                result.Append(type2 + "]");
                return result;
            }

            /// <summary>
            /// Clears the match on this part and then, depth first, on every let and argument chain
            /// below it.
            /// </summary>
            internal void MatchPatternsReset()
            {
                _matchedPatternWeight = -1;
                _matchedPattern = "";
                if (LetAssignChain != null)
                    LetAssignChain.MatchPatternsReset();
                if (LetActChain != null)
                    LetActChain.MatchPatternsReset();
                foreach (var exp in ArgumentSubExpressions)
                {
                    exp.MatchPatternsReset();
                }
            }

            /// <summary>
            /// Ties replace the earlier match, so a later pass of equal weight wins. An empty text
            /// hides this part, because it was absorbed into the previous part's combined match.
            /// </summary>
            public void SetMatched(string text, int weight)
            {
                // After a reset the weight is -1, so the first match of any weight is accepted.
                if (weight >= _matchedPatternWeight)
                {
                    _matchedPatternWeight = weight;
                    _matchedPattern = text;
                }
            }

            /// <summary>
            /// An unmatched part returns its placeholder form with real operation names and types;
            /// a matched part returns its template text, even when that text is empty.
            /// </summary>
            internal string GetAsStringExpanded()
            {
                if(_matchedPattern == null || _matchedPatternWeight < 0)
                {
                    return this.GetAsStringWithOptions(false,false,false,"").ToString(); 
                }
                return _matchedPattern;
            }
        }


        /// <summary>
        /// An ordered list of parts, joined with dots in the full form.
        /// </summary>
        public class ExpressionChain:List<ExpressionChainPart>
        {
            public StringBuilder GetAsString()
            {
                StringBuilder result = new StringBuilder();
                bool first = true;
                foreach (var part in this)
                {
                    if (!first)
                        result.Append(".");
                    result.Append(part.GetAsString());
                    first = false;
                }
                return result;
            }

            /// <summary>
            /// Readable text: each part's expansion joined by a comma and a space, skipping the
            /// empty ones left by combined matches.
            /// </summary>
            public StringBuilder GetAsStringExpanded()
            {
                StringBuilder result = new StringBuilder();
                bool first = true;
                foreach (var part in this)
                {
                    var text = part.GetAsStringExpanded();
                    if (string.IsNullOrEmpty(text))
                        continue;
                    if (!first)
                        result.Append(", ");

                    result.Append(text);
                    first = false;
                }
                return result;
            }

            public void MatchPatternsReset()
            {
                foreach (var part in this)
                {
                    part.MatchPatternsReset();
                }
            }

            /// <summary>
            /// Runs one pass of the pattern dictionary over every part. Each part's let and
            /// argument chains are matched first, so their expanded text is ready for the part's
            /// own template. A two-part key is only tried when the single-part key matched, and a
            /// three-part key only when the two-part key matched. Each level raises the first
            /// part's weight by one and gives the following parts an empty match at that weight.
            /// </summary>
            public void MatchPatternsWithTypesAndOperationNames(Dictionary<string, string> patterns, bool ignoreOperationNames, bool ignoreTypeNames)
            {
                for (int index = 0; index < this.Count; index++)
                {
                    if (this[index].LetAssignChain != null)
                        this[index].LetAssignChain.MatchPatternsWithTypesAndOperationNames(patterns, ignoreOperationNames, ignoreTypeNames);
                    if (this[index].LetActChain != null)
                        this[index].LetActChain.MatchPatternsWithTypesAndOperationNames(patterns, ignoreOperationNames, ignoreTypeNames);
                    foreach (var exp in this[index].ArgumentSubExpressions)
                    {
                        exp.MatchPatternsWithTypesAndOperationNames(patterns, ignoreOperationNames, ignoreTypeNames);
                    }
                    // Example: ignoring only type names gives baseWeight 10, so a single match
                    // scores 11, a pair 12 and a triple 13.
                    int baseWeight = 0;
                    if(!ignoreOperationNames)
                        baseWeight += 10;
                    if(!ignoreTypeNames)
                        baseWeight += 10;
                    var thisExpression = this[index].GetAsStringWithOptions(false, ignoreOperationNames, ignoreTypeNames,"").ToString();
                    if (patterns.ContainsKey(thisExpression))
                    {
                        var rawResult = this[index].DoExpand(patterns[thisExpression], ignoreOperationNames, ignoreTypeNames, "");
                        this[index].SetMatched(rawResult,baseWeight +1);
                        //check with combinations of two or three
                        if(index + 1 < this.Count)
                        {
                            // The pair key is the first key, a dot, and the next part's key with
                            // postfix 2, so its slots read <NAME2>, <T2>, <ARG2_1> and so on.
                            var combi = thisExpression + "."
                                + this[index+1].GetAsStringWithOptions(false, ignoreOperationNames,ignoreTypeNames, "2").ToString();
                            if (patterns.ContainsKey(combi))
                            {
                                var rawcombi = this[index].DoExpand(patterns[combi], ignoreOperationNames, ignoreTypeNames, "");
                                // The combined template is expanded for the first part's plain
                                // slots, then for the second part's 2-suffixed slots.
                                var rawResult2 = this[index + 1].DoExpand(rawcombi, ignoreOperationNames, ignoreTypeNames, "2");
                                this[index].SetMatched(rawResult2, baseWeight +2);
                                // An empty match at the same weight hides the absorbed part from
                                // GetAsStringExpanded, and a later pass of lower weight cannot
                                // bring it back.
                                this[index + 1].SetMatched("", baseWeight+2);
                                if(index + 2 < this.Count){
                                    var combi2 = combi + "."
                                        + this[index + 2].GetAsStringWithOptions(false, ignoreOperationNames, ignoreTypeNames,"3").ToString();
                                    if(patterns.ContainsKey(combi2))
                                    {
                                        var rawcombi2 = this[index].DoExpand(patterns[combi2], ignoreOperationNames, ignoreTypeNames, "");
                                        var rawresult2 = this[index + 1].DoExpand(rawcombi2, ignoreOperationNames, ignoreTypeNames, "2");
                                        var rawresult3 = this[index + 2].DoExpand(rawresult2, ignoreOperationNames, ignoreTypeNames, "3");
                                        this[index].SetMatched(rawresult3, baseWeight +3);
                                        this[index + 1].SetMatched("", baseWeight+3);
                                        this[index + 2].SetMatched("", baseWeight+3);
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
