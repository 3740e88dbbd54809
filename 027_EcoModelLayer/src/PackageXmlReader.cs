/*
 * Loads an XML model file into ECO objects and then checks the result for dangling references.
 * ReadPackage hands an XmlTextReader to ReadElement, which recursively turns each element into an
 * object. ReadElement resolves id and idref values through the tracker's per-run table, or a
 * name-keyed datatype cache, so repeated references reuse one object. Attribute text is converted
 * by ValueFromString, and child elements fill single references or lists. After loading,
 * CheckModelConsistency reports package-less classes into a ModelConsistencyResult and deletes
 * association ends and associations left incomplete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Reflection;
using Eco.ObjectRepresentation;
using Eco.ObjectImplementation;
using Eco.Handles;
using Eco.UmlRt;
using static Eco.UmlRt.UmlTaggedValues;
using System.ComponentModel;
using System.Linq;
using System.Globalization;
using Eco.Persistence;
using System.IO;
using Eco.UmlRt.Impl;
using System.Xml.Serialization;
using System.Collections.Concurrent;

namespace Eco.ModelLayer {
	public class PackageXmlReader {
		#region Private field Initialization and Init
		private IEcoServiceProvider ecoServiceProvider;
		public IEcoServiceProvider EcoServiceProvider {
			get {
				return ecoServiceProvider;
			}
		}
		/// <summary>
		/// Keyed by datatype Name: seeded in the constructor from every existing Datatype instance
		/// and extended by GetEnsuredElementById, so one datatype name always maps to one object.
		/// </summary>
		private Dictionary<string, Datatype> datatypes = new Dictionary<string, Datatype>();
		/// <summary>
		/// Holds EffectiveName attribute values captured during reading, because that feature is
		/// derived and cannot be assigned; GetName uses them as a fallback.
		/// </summary>
		private Dictionary<IObject, string> effectiveNames = new Dictionary<IObject, string>();
		private bool _tolerateUnknownClassesInFile;
		private KnownAndNewModlrFileReaderTracker _knownAndNewModlrFileReaderTracker;
		/// <summary>
		/// The tracker is initialised before anything else reads its tables; if two existing
		/// datatypes share a name, the later one enumerated wins in the cache.
		/// </summary>
		public PackageXmlReader(IEcoServiceProvider esp, bool tolerateUnknownClassesInFile, KnownAndNewModlrFileReaderTracker knownAndNewModlrFileReaderTracker){
			_knownAndNewModlrFileReaderTracker = knownAndNewModlrFileReaderTracker;
			_knownAndNewModlrFileReaderTracker.EnsureInit(esp);
			_tolerateUnknownClassesInFile = tolerateUnknownClassesInFile;
			this.ecoServiceProvider = esp;
			var es = esp.GetEcoService<Eco.Services.IExtentService>();
			var dts = es.AllInstances(typeof(Datatype));
			foreach(var el in dts){
				var dt = el.AsObject as Datatype;
				datatypes[dt.Name] = dt;
			}
		}
		#endregion

		#region ValueFromString
		/// <summary>
		/// Checks explicit types first and parses them with the invariant culture, so "1.5" becomes
		/// 1.5 even on a comma-decimal machine. Other types go by reflection to a static
		/// Parse(string, IFormatProvider), then Parse(string), then the type's TypeDescriptor
		/// converter. Parse failures throw to the caller.
		/// </summary>
		private object ValueFromString(string value, Type t) {
			object result = null;
			if (t == typeof(string))
				result = value;
			else if (t == typeof(Expression))
				result = Expression.Parse(value);
			else if (t.IsEnum)
				result = Enum.Parse(t, value);
			else if (t == typeof(int)) {
				result = int.Parse(value, CultureInfo.InvariantCulture);
			} else if (t == typeof(bool)) {
				result = bool.Parse(value);
			} else if (t == typeof(double)) {
				result = double.Parse(value, CultureInfo.InvariantCulture);
			} else if (t == typeof(DateTime)) {
				result = DateTime.Parse(value, CultureInfo.InvariantCulture);
			} else {
				var method = t.GetMethod("Parse", new Type[] { typeof(string), typeof(IFormatProvider) });
				if (method != null)
					result = method.Invoke(null, new object[] { value, CultureInfo.InvariantCulture });
				else {
					method = t.GetMethod("Parse", new Type[] { typeof(string) });
					if (method != null)
						result = method.Invoke(null, new object[] { value });
					else
						result = TypeDescriptor.GetConverter(t).ConvertFrom(value);
				}
			}
			return result;
		}
		#endregion

		#region KnownElements
		public Hashtable KnownElementsCurrentFilerun { get { return _knownAndNewModlrFileReaderTracker.KnownElementsCurrentFilerun; } }
		public Hashtable KnownElementsPriorThisFilerun { get { return _knownAndNewModlrFileReaderTracker.KnownElementsPriorThisFilerun; } }
		#endregion

		#region GetEnsuredElement
		/// <summary>
		/// Datatypes are found or created by name in the datatype cache only. Other classes are
		/// looked up in the current run's table and created and registered on a miss, so later
		/// idrefs find the same object. If CreateObject tolerated an unknown class, null is
		/// returned and nothing is registered.
		/// </summary>
		private IObject GetEnsuredElementById(string id, string classname) {
			if (classname == "BehavioralFeature") classname = "Method";
			IObject result = null;
			if (classname.Equals("Datatype")) {
				Datatype dt;
				datatypes.TryGetValue(id, out dt);
				if (dt == null) {
					dt = new Datatype(this.ecoServiceProvider);
					dt.Name = id;
					datatypes[id] = dt;
				}
				result = dt.AsIObject();
			} else {
				var maybeObject = KnownElementsCurrentFilerun[id];
				if (maybeObject != null) {
					result = maybeObject as IObject;
					// Only reused objects pass through this hook; newly created ones do not.
					PotentiallyPolishFoundObjectBeforeUse(maybeObject as IObject);
				} else {
					bool objectCreated;
					result = CreateObject(classname, out objectCreated);
					if (objectCreated) {
						if ((result.AsObject is Datatype) || (result.AsObject is Enumeration))
							result.Properties["Name"].AsObject = id;
						else {
							// The id is assigned only where the property is writable; the object
							// is registered under the id either way.
							if (!result.Properties["id"].ReadOnly)
								result.Properties["id"].AsObject = id;
						}
						KnownElementsCurrentFilerun[id] = result;
					}
				}
			}

			return result;
		}

		protected virtual void PotentiallyPolishFoundObjectBeforeUse(IObject obj) {
		}
		#endregion
		
		#region ShouldWeReallyAssignThis
		/// <summary>
		/// Without a handler, or when the reference is not on a single-valued opposite end, the
		/// reference is always resolved; otherwise the handler's GoAhead decides.
		/// </summary>
		private bool ShouldWeReallyAssignThis(string theid, bool isPartofAssociationThatIsSingleInOtherEnd) {
			if (OnConsiderResolveOfReference != null && isPartofAssociationThatIsSingleInOtherEnd) {
				OnConsiderResolveOfReferenceArgs args = new OnConsiderResolveOfReferenceArgs { IDRef = theid };
				args.SingleInOtherEnd = true;
				OnConsiderResolveOfReference(this, args);
				return args.GoAhead;
			}
			return true;
		}
		#endregion
		
		public event EventHandler<OnConsiderResolveOfReferenceArgs> OnConsiderResolveOfReference;
		
		#region ReadElement
		public IObject ReadElement(XmlReader xr) {
			return ReadElement(xr, false);
		}
		/// <summary>
		/// Skips to the next start or end tag; at an end tag it returns null without consuming it,
		/// which is how the list loop below knows its children are exhausted.
		/// </summary>
		public IObject ReadElement(XmlReader xr, bool isPartofAssociationThatIsSingleInOtherEnd) {
			if (xr.EOF)
				return null;
			while (xr.NodeType != XmlNodeType.Element && !(xr.NodeType == XmlNodeType.EndElement))
				xr.Read();
			if (xr.NodeType == XmlNodeType.Element) {
				var classname = xr.Name;
				IObject result;
				var id = xr.GetAttribute("idref");
				// An idref element is only a reference: its other attributes and its children are
				// not read here.
				if (id != null) {
					if (ShouldWeReallyAssignThis(id, isPartofAssociationThatIsSingleInOtherEnd))
						result = GetEnsuredElementById(id, classname);
					else
						result = null;
				} else {
					var arg = xr.GetAttribute("id");
					if (classname == "Enumeration")
						arg = xr.GetAttribute("Name");

					// With no id, Name (for Enumeration) or Id attribute, a fresh object is
					// created and never registered, so nothing can refer back to it.
					if (arg == null) {
						arg = xr.GetAttribute("Id");
					}
					if (arg != null) {
						if (ShouldWeReallyAssignThis(arg, isPartofAssociationThatIsSingleInOtherEnd))
							result = GetEnsuredElementById(arg, classname);
						else
							result = null;
					} else {
						bool objectCreated;
						result = CreateObject(classname, out objectCreated);
					}
					 // Only attributes naming a non-derived or reverse-derived feature are
					 // assigned; a conversion error leaves the property unchanged rather than
					 // stopping the load.
					 for (int i = 0; i < xr.AttributeCount; i++) {
						xr.MoveToAttribute(i);
						if (result != null) {
							var prop = result.UmlClass.AllStructuralFeatures.GetItemByName(xr.Name) as Eco.UmlRt.IAttribute;
							if (prop != null && (!prop.IsDerived || prop.IsReverseDerived)) {
								try {
									Eco.ObjectRepresentation.IProperty p = result.Properties[xr.Name];
									p.AsObject = ValueFromString(xr.Value, prop.Type_.ObjectType);
								} catch (Exception) {
									// Load should not crash for this.
								}
							} else if (prop != null && prop.Name == "EffectiveName") {
								effectiveNames[result] = xr.Value;
							} else {
							}
						}
					}
					// Returns from the last attribute to the element so IsEmptyElement and Read
					// act on the element itself.
					xr.MoveToElement();
					// Read properties
					if (!xr.IsEmptyElement) {
						xr.Read();
						while (!(xr.NodeType == XmlNodeType.EndElement)) {
							if (xr.NodeType == XmlNodeType.Element) {
								bool singleInOtherEnd = false;
								Eco.ObjectRepresentation.IProperty p = null;
								bool skip = false;
								try {
									// Each child element names a property of result. An unknown
									// name, or a null result, throws here; the whole subtree is
									// then skipped, and skip suppresses the extra Read because
									// Skip already moved past its end tag.
									p = result.Properties[xr.Name];
									singleInOtherEnd = xr.GetAttribute("SingleInOtherEnd") == "true";
								} catch {
									p = null;
									if (!xr.IsEmptyElement) {
										xr.Skip();
										skip = true;
									}
								}
								if (p != null && !xr.IsEmptyElement) {
									xr.Read();
									if (p is IObject) {
										// Object
										if (!(p.StructuralFeature is AssociationEndToLinkObject))
										{
											// Link-object ends are not read from the file.
											p.AsElement.AsObject = ReadElement(xr, singleInOtherEnd)?.AsObject;
										}
									} else if (p is IObjectList) {
										// List
										IObjectList list = p as IObjectList;
										while (!(xr.NodeType == XmlNodeType.EndElement)) {
											var o = ReadElement(xr, singleInOtherEnd);
											// Null results (vetoed, unknown class or end of list)
											// are dropped, and items for immutable lists are read
											// but discarded.
											if (o != null && list.Mutable)
												list.Add(o);
										}
									}
								}
								if (!skip)
									xr.Read();
							} else
								xr.Read();
						}

					}
				}
				// Consumes the element's end tag, or the empty element itself, leaving the reader
				// on the following node.
				xr.Read();
				return result;
			} else {
				return null;
			}
		}
		#endregion

		#region PartOfCatchingModlrsWithUnknownStuff
		/// <summary>
		/// Singleton classes yield their existing instance through oclSingleton instead of a new
		/// object. A failure is swallowed only when tolerance is enabled and the exception message
		/// mentions the class name; then objectcreated is false and null is returned.
		/// </summary>
		private IObject CreateObject(string classname, out bool objectcreated) {
			IObject result;
			var objectFactory = ecoServiceProvider.GetEcoService(typeof(Eco.Services.IObjectFactoryService)) as Eco.Services.IObjectFactoryService;
			try {
				var type = ecoServiceProvider.GetEcoService<Eco.Services.ITypeSystemService>().TypeSystem.GetClassifierByName(classname) as Eco.UmlRt.IClass;
				if (null != type && type.TaggedValues.ValueForTagBoolean(EcoTaggedValues.IsSingleton.Tag, false)) {
					result = ecoServiceProvider.GetEcoService<Eco.Services.IActionLanguageService>().Evaluate(classname + ".oclSingleton") as IObject;
				} else
					result = objectFactory.CreateNewObject(classname);
					
				objectcreated = true;	
			} catch(Exception e){
				if (_tolerateUnknownClassesInFile && e.Message.Contains(classname)){
					objectcreated = false;
					result = null;
				} else
					throw;
			}
			return result;
		}
		#endregion
		
		#region ReadPackage
		/// <summary>
		/// No resolver means external resources are not fetched, and dropping whitespace nodes
		/// keeps ReadElement's node stepping aligned. The cast yields null if the root object is
		/// not a Package.
		/// </summary>
		public Package ReadPackage(TextReader tr) {
			XmlTextReader xr = new XmlTextReader(tr);
			xr.XmlResolver = null;
			xr.WhitespaceHandling = WhitespaceHandling.None;
			var obj = ReadElement(xr);
			return obj.AsObject as Package;
		}
		#endregion
		
		#region GetName
		/// <summary>
		/// Falls back from Name to a captured EffectiveName, then to "&lt;unnamed&gt;".
		/// </summary>
		string GetName(ModelElement me) {
			if (!string.IsNullOrEmpty(me.Name))
				return me.Name;
			else if (effectiveNames.ContainsKey(me.AsIObject()))
				return effectiveNames[me.AsIObject()];
			else
				return "<unnamed>";
		}
		#endregion
		
		#region CheckModelConsistency
		/// <summary>
		/// A class without a package is treated as a placeholder for an unknown class, and each
		/// subclass, association end and link-class use of it is reported. Ends without a
		/// participant are deleted before associations are checked, so an association that lost an
		/// end is caught by the second query. ToArray takes a copy so that deletions do not disturb
		/// the enumeration.
		/// </summary>
		public virtual void CheckModelConsistency(ModelConsistencyResult res) {
			var sb = new StringBuilder();
			var es = ecoServiceProvider.GetEcoService<Eco.Services.IExtentService>();
			IEcoList<Class> allClasses = es.AllInstances<Class>();
			foreach (var c in allClasses) {
				StringBuilder sbc = new StringBuilder();
				if (c.Package_ == null) {
					foreach (Class sc in c.Subclasses)
						res.AddError(string.Format("Unknown superclass for class {0}, id: {1}", sc.Name, c.id), c);
					foreach (AssociationEnd ae in c.AssociationEnd)
						res.AddError(string.Format("Unknown class refered by \"{1}.{2}\" in association \"{0}\", id: {3}", GetName(ae.Association), ae.OtherEnd.Participant.Name, GetName(ae), c.id), c);
					if (c.Association != null)
						res.AddError(string.Format("Unknown link-class in association {0}, id: {1}", c.Association.Name, c.id), c);
				}
			}
			IList<AssociationEnd> aes = ecoServiceProvider.GetEcoService<Eco.Services.IOclService>().Evaluate("AssociationEnd.allinstances->select(x|x.Participant->isempty)").GetAsIList<AssociationEnd>();
			foreach (AssociationEnd x in aes.ToArray()) {
				if (x.AsIObject().IsDeletable)
					x.AsIObject().Delete();
			}

			IList<Association> assocs = ecoServiceProvider.GetEcoService<Eco.Services.IOclService>().Evaluate("Association.allinstances->select(x|x.AssociationEnd->size<2)").GetAsIList<Association>();
			foreach (Association x in assocs.ToArray()) {
				if (x.AsIObject().IsDeletable)
					x.AsIObject().Delete();
			}
		}
		#endregion
	}
	
	/// <summary>
	/// errors counts identical messages; unresolvedClasses acts as a set of the classes involved.
	/// </summary>
	public class ModelConsistencyResult {
		public ModelConsistencyResult(KnownAndNewModlrFileReaderTracker knownAndNewModlrFileReaderTracker) {
			this.KnownAndNewModlrFileReaderTracker = knownAndNewModlrFileReaderTracker;
		}
		public KnownAndNewModlrFileReaderTracker KnownAndNewModlrFileReaderTracker { get; private set; }
		Dictionary<string, int> errors = new Dictionary<string, int>();
		Dictionary<Class, Class> unresolvedClasses = new Dictionary<Class, Class>();
		public IEnumerable<Class> UnresolvedClasses { get { return unresolvedClasses.Keys; } }
		
		public void AddError(string error, Class c) {
			if (errors.ContainsKey(error))
				errors[error]++;
			else
				errors[error] = 1;
			unresolvedClasses[c] = c;
		}
		
		/// <summary>
		/// Lists each distinct message once with an (xN) suffix when repeated. Because i is tested
		/// before it is incremented, the check succeeds on the 22nd message, so at most 22 lines
		/// are printed before "...".
		/// </summary>
		public string Errors {
			get {
				var sb = new StringBuilder();
				int i = 0;
				foreach (var error in errors.Keys) {
					sb.Append(error);
					if (errors[error] > 1)
						sb.Append(" (x" + errors[error] + ")");
					sb.AppendLine();
					if (i++ > 20) {
						sb.AppendLine("...");
						break;
					}
				}
				return sb.ToString();
			}
		}
		/// <summary>
		/// AddError always records its class, so this is true exactly when any error was added.
		/// </summary>
		public bool HasErrors { get { return unresolvedClasses.Count > 0; } }
	}
}
