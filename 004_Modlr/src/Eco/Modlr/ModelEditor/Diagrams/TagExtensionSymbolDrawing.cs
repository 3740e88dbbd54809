/*
 * Builds and caches a lookup that goes from model element kind to tag to value to a VisualBrush
 * made from a symbol's XAML, then draws matching small icons next to model elements.
 * DeriveListOfSymbols reads every Symbol and TagExtension from the current Eco space under an
 * auto-subscription. Any change to what it read fires the subscriber, which marks the lookup stale
 * and drops the subscriptions. DrawExtensionSymbols rebuilds the lookup lazily when it is stale or
 * the current Eco space has changed. It then adds one icon for each fixed condition or tagged
 * value that has a brush.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using Eco.ObjectRepresentation;
using Eco.Subscription;
using Eco.Services;
using TelmeVan;
using Modlr.Logic;

namespace Eco.Modlr.ModelEditor.Diagrams {
	/// <summary>
	/// Helping out where there is need to draw TagExtensions
	/// </summary>
	public class TagExtensionSymbolDrawing {
		private EventSubscriber _sub;
		/// <summary>
		/// Starts true so the first draw builds the lookup.
		/// </summary>
		private bool _isListOfSymbolsInvalid;
		/// <summary>
		/// The space the lookup was built from; it is compared by reference on each draw.
		/// </summary>
		private Eco.Handles.EcoSpace _ecoSpace;
		// dict type, name, value, brush
		private Dictionary<string, Dictionary<string, Dictionary<string, VisualBrush>>> _typesWithTagExtensions;

		/// <summary>
		/// It is typically made by one graphiceditor
		/// </summary>
		public TagExtensionSymbolDrawing() {
			_sub = new EventSubscriber();
			_sub.Receive += new EventHandler(_sub_Receive);
			_isListOfSymbolsInvalid = true;
		}

		void _sub_Receive(object sender, EventArgs e) {
			_isListOfSymbolsInvalid = true;
			// Subscriptions are cancelled because the next rebuild registers fresh ones.
			_sub.CancelAllSubscriptions();
		}

		public void DeriveListOfSymbols() {
			// This flag is cleared before the space check, so with no active space the previous
			// lookup, or none, is kept.
			_isListOfSymbolsInvalid = false;
			_ecoSpace = GA.Singleton.GetCurrentEcoSpace();
			if (_ecoSpace == null || !_ecoSpace.Active) return;
			// Reads inside this block register with _sub, so edits to them raise Receive.
			using (_ecoSpace.GetEcoService<IAutoSubscriptionService>().StartSubscribe(_sub.AsISubscriber, "")) {
				IExtentService es = _ecoSpace.GetEcoService<IExtentService>();
				// Shared across all GetBrush calls in this build, so a symbol used several times
				// is parsed only once.
				Dictionary < TelmeVan.Symbol, VisualBrush > brushdict = new Dictionary<Symbol, VisualBrush>();
				Dictionary<string, TelmeVan.Symbol> dict = new Dictionary<string, Symbol>();
				// Symbols are indexed by Id, and Add throws if two symbols share an Id.
				foreach (TelmeVan.Symbol sym in es.AllInstances<Symbol>())
					dict.Add(sym.Id, sym);
				_typesWithTagExtensions = new Dictionary<string, Dictionary<string, Dictionary<string, VisualBrush>>>();
				// here we add corerefs on methods, attributes and classes
				_typesWithTagExtensions.Add("Method", new Dictionary<string, Dictionary<string, VisualBrush>>());
				_typesWithTagExtensions["Method"].Add("DEFAULT", new Dictionary<string, VisualBrush>());
				_typesWithTagExtensions.Add("Attribute", new Dictionary<string, Dictionary<string, VisualBrush>>());
				_typesWithTagExtensions["Attribute"].Add("DEFAULT", new Dictionary<string, VisualBrush>());
				_typesWithTagExtensions.Add("Class", new Dictionary<string, Dictionary<string, VisualBrush>>());
				_typesWithTagExtensions["Class"].Add("DEFAULT", new Dictionary<string, VisualBrush>());

				if (dict.ContainsKey("TriggerMethodSymbolID")) {
					_typesWithTagExtensions["Method"]["DEFAULT"].Add("TriggerMethodSymbolID", GetBrush(dict["TriggerMethodSymbolID"], brushdict));
				}
				if (dict.ContainsKey("StateDiagramSymbolID")) {
					_typesWithTagExtensions["Attribute"]["DEFAULT"].Add("StateDiagramSymbolID", GetBrush(dict["StateDiagramSymbolID"], brushdict));
				}
				if (dict.ContainsKey("ConstraintsSymbolID")) {
					_typesWithTagExtensions["Class"]["DEFAULT"].Add("ConstraintsSymbolID", GetBrush(dict["ConstraintsSymbolID"], brushdict));
				}
				if (dict.ContainsKey("TransientSymbolID")) {
					_typesWithTagExtensions["Class"]["DEFAULT"].Add("TransientSymbolID", GetBrush(dict["TransientSymbolID"], brushdict));
				}

				foreach (TelmeVan.TagExtension texte in es.AllInstances<TelmeVan.TagExtension>()) {
					foreach (TaggedValueType ttype in texte.TaggedValueType) {
						// The kind key is the enum text of UseForTaggable, which must match the
						// UmlClass name used in GetDictionaryFromType.
						if (!_typesWithTagExtensions.ContainsKey(ttype.UseForTaggable.ToString())) {
							_typesWithTagExtensions.Add(ttype.UseForTaggable.ToString(), new Dictionary<string, Dictionary<string, VisualBrush>>());
						}
						Dictionary<string, Dictionary<string, VisualBrush>> dictTypesExtension = _typesWithTagExtensions[ttype.UseForTaggable.ToString()];
						if (!dictTypesExtension.ContainsKey(ttype.Name)) dictTypesExtension.Add(ttype.Name, new Dictionary<string, VisualBrush>());
						Dictionary<string, VisualBrush> nameToValueBrushDict = dictTypesExtension[ttype.Name];
						// SYMBNOTEMPTY holds the fallback icon for any non-empty value. When
						// several extensions repeat a tag name, the first definition wins, and the
						// same holds for value entries.
						if (ttype.SymbolWhenNotEmpty != null && !nameToValueBrushDict.ContainsKey("SYMBNOTEMPTY")) {
							nameToValueBrushDict.Add("SYMBNOTEMPTY", GetBrush(ttype.SymbolWhenNotEmpty, brushdict));
						}
						foreach (TaggedValueTypeValue ttvalue in ttype.TaggedValueTypeValue) {
							if (ttvalue.Symbol != null && !nameToValueBrushDict.ContainsKey(ttvalue.Value)) {
								nameToValueBrushDict.Add(ttvalue.Value, GetBrush(ttvalue.Symbol, brushdict));
							}
						}
					}
				}
			}
		}

		private VisualBrush GetBrush(TelmeVan.Symbol symbol, Dictionary<Symbol, VisualBrush> brushdict) {
			// A failed parse, or XAML that is not a UIElement, caches null, so that symbol is not
			// retried in this build and draws nothing.
			if (!brushdict.ContainsKey(symbol)) {
				VisualBrush vb = null;
				try {
					object o = XamlReader.Parse(symbol.XamlDefinition);
					if (o is UIElement) {
						StackPanel sp = new StackPanel(
						);
						sp.Children.Add(o as UIElement);
						vb = new VisualBrush();
						vb.Visual = sp;
					}
				} catch {
				}
				brushdict.Add(symbol, vb);
			}
			return brushdict[symbol];
		}

		internal void DrawExtensionSymbols(Eco.ObjectRepresentation.IEcoObject ecoobj, StackPanel panelforreficons, double size) {
			if (_isListOfSymbolsInvalid || _ecoSpace != GA.Singleton.GetCurrentEcoSpace()) DeriveListOfSymbols();

			// The kind dictionary is chosen by the object's UML class name, such as Method,
			// Attribute or Class.
			Dictionary<string, Dictionary<string, VisualBrush>> dict = GetDictionaryFromType(ecoobj.AsIObject().UmlClass.Name);
			if (dict != null && dict.Count > 0) {
				Eco.ModelLayer.ModelElement modellayerobj = ecoobj.GetValue<Eco.ModelLayer.ModelElement>();
				if (modellayerobj == null) return;
				// A 5 by 5 spacer goes in before any icons whenever the element's kind has
				// entries.
				panelforreficons.Children.Add(new Grid() { Width = 5, Height = 5 });
				if (modellayerobj is Eco.ModelLayer.Attribute && (modellayerobj as Eco.ModelLayer.Attribute).StateAttributeFor != null) DrawOneSymbol(panelforreficons, size, dict, "DEFAULT", "StateDiagramSymbolID", "This is a state attribute");
				if (modellayerobj is Eco.ModelLayer.Method && (modellayerobj as Eco.ModelLayer.Method).Trigger.Count > 0) DrawOneSymbol(panelforreficons, size, dict, "DEFAULT", "TriggerMethodSymbolID", "This method is used as a trigger");
				if (modellayerobj is Eco.ModelLayer.Class && (modellayerobj as Eco.ModelLayer.Class).Constraint.Count > 0) DrawOneSymbol(panelforreficons, size, dict, "DEFAULT", "ConstraintsSymbolID", String.Format("This class has {0} constraints", (modellayerobj as Eco.ModelLayer.Class).Constraint.Count));
				if (modellayerobj is Eco.ModelLayer.Class && (modellayerobj as Eco.ModelLayer.Class).GetTaggedValue("persistence") == "transient") DrawOneSymbol(panelforreficons, size, dict, "DEFAULT", "TransientSymbolID", "This class is transient");

				// Each tagged value is looked up under its tag name, with its value used as the
				// tooltip hint.
				foreach (Eco.ModelLayer.TaggedValue tvalue in modellayerobj.TaggedValue) {
					DrawOneSymbol(panelforreficons, size, dict, tvalue.Tag, tvalue.Value);
				}
			}
		}

		/// <summary>
		/// Uses the value itself as the tooltip hint.
		/// </summary>
		private static void DrawOneSymbol(StackPanel panelforreficons, double size, Dictionary<string, Dictionary<string, VisualBrush>> dict, string tag, string value) {
			DrawOneSymbol(panelforreficons, size, dict, tag, value, value);
		}

		private static void DrawOneSymbol(StackPanel panelforreficons, double size, Dictionary<string, Dictionary<string, VisualBrush>> dict, string tag, string value,string hint) {
			if (dict.ContainsKey(tag)) {
				Dictionary<string, VisualBrush> nameToValueBrushDict = dict[tag];
				switch (value) {
					case null: break;
					default:
						// Example: with entries Red and SYMBNOTEMPTY under tag Color, value Red
						// draws the Red brush and Blue falls back to SYMBNOTEMPTY. An empty value
						// looks up the empty key, and null draws nothing.
						if (value != "" && !nameToValueBrushDict.ContainsKey(value)) value = "SYMBNOTEMPTY";
						if (nameToValueBrushDict.ContainsKey(value)) {
							VisualBrush vb = nameToValueBrushDict[value];
							// Null brushes left by failed parses are skipped.
							if (vb != null) {
								Grid g = new Grid { Width = size, Height = size, Background = vb };
								g.ToolTip = ModlrLogic.GetWPFToolTip(null, tag, hint);
								panelforreficons.Children.Add(g);
							}
						}
						break;
				}
			}
		}

		private Dictionary<string, Dictionary<string, VisualBrush>> GetDictionaryFromType(string classname) {
			// Returns null when no build has run or the kind has no entries.
			if (_typesWithTagExtensions != null && _typesWithTagExtensions.ContainsKey(classname)) {
				return _typesWithTagExtensions[classname];
			} else return null;
		}
	}
}
