/*
 * Imports tab-separated rows into Eco objects through a view model. The first row holds headers
 * and each later row stands for one object. Every row is first resolved to an existing object by a
 * key lookup or to a newly created one. Only then is each object set as the content of the row
 * view model class and its cells written column by column. A name of the form ViewModel.Nesting
 * makes a nested view model class the row, reached through an association of the root class, and
 * created link objects are finally checked for duplicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.IO;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Handles;
using Eco.Linq;
using Eco.UmlRt;
using Eco.UmlRt.Impl;
using Eco.Persistence;
using Eco.Support;
using Eco.Framework.Impl.Frontside;

namespace Eco.ViewModel.Runtime
{
	public class ImportTabSeperated
	{
		/// <summary>
		/// Reads the whole stream as text, splits every line on tab characters with no quote
		/// handling, and runs the list overload without starting variables.
		/// </summary>
		public static void ImportTabSep(Stream stream, String viewmodelName, bool useKey, String keycolumn, string optionalFilter, EcoSpace ecoSpaceX, bool cacheLookupLists)
		{
			String line;
			var thezeOutsideLines = new List<string[]>();
			using (var sr = new StreamReader(stream))
			{
				while ((line = sr.ReadLine()) != null)
				{
					thezeOutsideLines.Add(line.Split(new[] { '\t' }));
				}
			}
			ImportTabSep(thezeOutsideLines, viewmodelName, useKey, keycolumn, optionalFilter, ecoSpaceX, cacheLookupLists, varsfromstartingvm: null);
		}

		public static void ImportTabSep(List<string[]> lines, String viewmodelName, bool useKey, String keycolumn, string optionalFilter, EcoSpace ecoSpaceX, bool cacheLookupLists, IExternalVariableList varsfromstartingvm)
        {
			// A dot in the name selects a nested row class, which has its own header check and
			// setup.
			if (viewmodelName.Contains("."))
			{
				ImportTabSep_NestingSupport(lines, viewmodelName, useKey, keycolumn, optionalFilter, ecoSpaceX, cacheLookupLists, varsfromstartingvm);
			}
			else
			{
				// Row 0 is the header, so input with only a header, or with no lines at all, does
				// nothing.
				if (lines.Count > 1)
				{
					ViewModelRTCreator theview = ViewModelDefinitionsInApplication.ViewModelFromName(viewmodelName, ecoSpaceX.GetType());
					if (theview == null)
						throw new Exception("No Viewmodel named " + viewmodelName + " found");

					// Iterating the definition against the space's type yields the root view model
					// class, whose model class is the type of the objects looked up or created.
					var v = theview.Iterate(null, null, ecoSpaceX.GetType().Name, ecoSpaceX.GetType(), ecoSpaceX, null, ecoSpaceX, false);
					bool persistent = ecoSpaceX.GetEcoService<IPersistenceService>().IsPersistent;

					//for each header, we need: A list of lookup-dictionaries
					Dictionary<String, Dictionary<String, IObject>> thelistOfLookUps = new Dictionary<string, Dictionary<string, IObject>>();


					// This live instance of the root class has its content switched to each
					// imported object in turn.
					var vmclassROW = ViewModelHelper.CreateFromViewModel(viewmodelName, ecoSpaceX, null, false);


					//create null object, and link-class list
					List<IObject> linkclasscreated = new List<IObject>();
					var vars = ecoSpaceX.GetEcoService<IVariableFactoryService>().CreateVariableList();
					vars.Add("vKeyValue", typeof(String));

					var lookedupObjects = new Dictionary<IObject, string[]>();

					// Find or create objects
					var headers = lines[0];
					// Every row is resolved before any value is written, so two rows with the same
					// new key each create their own object, because the first one has no key value
					// yet when the second is looked up.
					Import_CreateOrLookUpObjects(lines, useKey, keycolumn, optionalFilter, ecoSpaceX, v.RootViewModelClass.IClass as IClass, out thelistOfLookUps, out linkclasscreated, out lookedupObjects);

					//Now we have the objects in a dictionary together with all the data in string[]
					//Time to dress the objects with the data!
					Import_DressCreatedObjectsWithData(ecoSpaceX, cacheLookupLists, vmclassROW, thelistOfLookUps, linkclasscreated, headers, lookedupObjects);
				}
			}

		}








        private static void ImportTabSep_NestingSupport(List<string[]> lines, String viewmodelName, bool useKey, String keycolumn, string optionalFilter, EcoSpace ecoSpaceX, bool cacheLookupLists, IExternalVariableList varsfromstartingvm)
        {
			if (lines.Count > 1)
			{
				// Expects exactly two parts: "Orders.Lines" gives view model Orders and nested
				// class Lines, while "A.B.C" is rejected.
				String[] a = viewmodelName.Split(new[] { '.' });
				if (a.Length != 2)
					throw new Exception("Give row builder as ViewModel.RowBuilderNesting in name");
				String rowbuildername = a[1];
				viewmodelName = a[0];
				var theview = ViewModelDefinitionsInApplication.ViewModelFromName(viewmodelName, ecoSpaceX.GetType());
				if (theview == null)
					throw new Exception("No Viewmodel named " + viewmodelName + " found");

				VMClass vmclass = ViewModelHelper.CreateFromViewModel(viewmodelName, ecoSpaceX, null, false);

				//Find the Vmclass of the row builder


				var viewmodel = vmclass.ViewModelClass.ViewModel;
				// External variables of the starting view model are copied by name into this one.
				// Any failure while copying a variable is swallowed, and that variable is left
				// unchanged.
				if (varsfromstartingvm != null)
				{
					var ivl = viewmodel.GetIExternalVariableList();
					foreach (IExternalVariable v in ivl)
					{
						try
						{
							ivl[v.Name].Element.Assign(varsfromstartingvm[v.Name].Element);
						}
						catch { }
					}
				}


				if (!vmclass.ViewModelClass.ViewModel.AllViewModelClasses.ContainsKey(rowbuildername))
					throw new Exception("No Nesting named " + rowbuildername + " found in " + viewmodelName);
				var vmclassdescROW = vmclass.ViewModelClass.ViewModel.AllViewModelClasses[rowbuildername];
				VMClassDescriptor rowbuilderDescriptor = null;
				// The row class is reached through the first member of the root class whose
				// association targets the named nested class. Without such a member there is no
				// descriptor to create it from.
				foreach (var vmmemberDesc in vmclass.VMClassDescriptor.Values)
				{
					if (vmmemberDesc.TargetDescriptorForAssociation != null)
					{
						if (vmmemberDesc.TargetDescriptorForAssociation.ViewModelClass == vmclassdescROW)
						{
							rowbuilderDescriptor = vmmemberDesc.TargetDescriptorForAssociation;
							break;
						}
					}
				}
				if (rowbuilderDescriptor == null)
					throw new Exception("Cannot find the rowbuilder " + rowbuildername + ", it must have an association to the ViewModel");

				// Creating the row instance under the root VMClass ties it to the root's context,
				// and its model class decides the type of the imported objects.
				var vmclassROW = rowbuilderDescriptor.CreateInstance(vmclass, null);


				//for each header, we need: A list of lookup-dictionaries
				Dictionary<String, Dictionary<String, IObject>> thelistOfLookUps;

				List<IObject> linkclasscreated;

				Dictionary<IObject, string[]> lookedupObjects;

				var headers = lines[0];
				Import_CreateOrLookUpObjects(lines, useKey, keycolumn, optionalFilter, ecoSpaceX, vmclassROW.ViewModelClass.IClass as IClass, out thelistOfLookUps, out linkclasscreated, out lookedupObjects);

				//Now we have the objects in a dictionary together with all the data in string[]
				//Time to dress the objects with the data!
				Import_DressCreatedObjectsWithData(ecoSpaceX, cacheLookupLists, vmclassROW, thelistOfLookUps, linkclasscreated, headers, lookedupObjects);
			}

		}

		/// <summary>
		/// Maps each data row to one object. With useKey, the first cell is searched by OCL and the
		/// first hit is reused; without useKey, or when nothing is found, a new object of classtype
		/// is created. Created link-class objects are listed for the later duplicate check. When
		/// several rows resolve to the same object, only the first row's cells are kept.
		/// </summary>
		private static void Import_CreateOrLookUpObjects(List<string[]> lines, bool useKey, string keycolumn, string optionalFilter, EcoSpace ecoSpaceX, IClass classtype, 
			out Dictionary<string, Dictionary<string, IObject>> thelistOfLookUps, out List<IObject> linkclasscreated, out Dictionary<IObject, string[]> lookedupObjects)
        {
			bool persistent = ecoSpaceX.GetEcoService<IPersistenceService>().IsPersistent;
			thelistOfLookUps = new Dictionary<string, Dictionary<string, IObject>>();

			//create null object, and link-class list
			linkclasscreated = new List<IObject>();

			// vKeyValue is the variable the OCL select compares against, and it is overwritten for
			// each row.
			var vars = ecoSpaceX.GetEcoService<IVariableFactoryService>().CreateVariableList();
			vars.Add("vKeyValue", typeof(string));

			lookedupObjects = new Dictionary<IObject, string[]>();
			for (int i = 1; i < lines.Count; i++)
			{
				string[] test = lines[i];
				IObject v = null;
				//if we have keyvalue, we need to look it up...
				if (useKey)
				{
					//find the object from the lookup key
					var iv = vars["vKeyValue"];
					// The key always comes from column 0, whatever position keycolumn has among
					// the headers.
					iv.Element.AsObject = test[0];
					IObjectList theresult;

					// With keycolumn Code and class Product this gives
					// Product.allinstances->select(a|a.Code= vKeyValue).
					string oclexpression = classtype.Name + ".allinstances->select(a|a." + keycolumn + "= vKeyValue)";

					// If an optionalFilter is provided, we use it instead
					if (!String.IsNullOrEmpty(optionalFilter))
                    {
						// The filter text is appended directly after .allinstances in place of the
						// key select, so it is expected to begin with an operation such as
						// ->select(...) and may refer to vKeyValue.
						oclexpression = classtype.Name + ".allinstances" + optionalFilter;
                    }

					// In a persistent space the search runs through the PS service; otherwise it
					// is evaluated by the in-memory OCL service.
					if (persistent)
						theresult = ecoSpaceX.GetEcoService<IOclPsService>().Execute(null, oclexpression, vars);
					else
						theresult = ecoSpaceX.GetEcoService<IOclService>().Evaluate(oclexpression, vars) as IObjectList;
					if (theresult.Count > 0)
						v = theresult[0];
				}
				//if we could not find anything, we need to create one instead...
				if (v == null)
				{
					// A created object has no key value yet, so a later row with the same key will
					// not find it.
					v = ecoSpaceX.GetEcoService<IObjectFactoryService>().CreateNewObject(classtype);
					if (v.UmlClass.IsLinkClass)
						linkclasscreated.Add(v);
				}
				if (!lookedupObjects.ContainsKey(v))
					lookedupObjects.Add(v, test);
			}
		}

        /// <summary>
        /// Points the row view model instance at each resolved object and walks the header row with
        /// a running column index. A header naming a column writes the cell at that index. A header
        /// naming only an action runs that action once per row if it may execute, and any other
        /// header is skipped. The index advances for every header, so with headers Name, Extra, Age
        /// and cells a, b, 7, Age receives 7. Rows shorter than the header row leave their missing
        /// columns untouched.
        /// </summary>
        private static void Import_DressCreatedObjectsWithData(EcoSpace ecoSpaceX, bool cacheLookupLists, VMClass vmclassROW, Dictionary<string, Dictionary<string, IObject>> thelistOfLookUps, List<IObject> linkclasscreated, string[] headers, Dictionary<IObject, string[]> lookedupObjects)
		{
			foreach (var pair in lookedupObjects)
			{
				var v = pair.Key;
				var test = pair.Value;

				int starti = 0;
				vmclassROW.SetContentEvenIfThisIsNotRoot(v);

				foreach (var thecolheader in headers)
				{
					if (vmclassROW.AsDictionary.ContainsKey(thecolheader))
					{
						if (test.Length > starti)
						{
							var incommingstring = test[starti];

							var themembertoset = vmclassROW.AsDictionary[thecolheader];
							ApplyImportValueToVMMember(ecoSpaceX, incommingstring, themembertoset, cacheLookupLists, thelistOfLookUps);
						}
					}
					else if (vmclassROW.VMClassDescriptor.ContainsKey(thecolheader))
					{
						if (vmclassROW.VMClassDescriptor[thecolheader].VMMemberKind == VMMemberKind.Action)
						{
							//Execute with empty args - assume that this handled itself. 
							if (vmclassROW.CanExecuteNamedAction(thecolheader, true))
								vmclassROW.ExecuteNamedAction(thecolheader);
						}
					}
					starti++;
				}
			}

			// The link check reads the class layout from the first created link object, so it runs
			// only when at least one exists.
			if (linkclasscreated.Count > 0)
			{
				HandleCreatedLinkClassAdministrationAndChecks(linkclasscreated);
			}
		}

		/// <summary>
		/// Writes one imported string into one view model member and returns a log of what was done
		/// rather than throwing for values it cannot place. Variables and attributes that are not
		/// derived, or are reverse-derived, get the parsed value. Single association ends are
		/// resolved through a pick-list lookup, through an _AddNew action when the lookup misses,
		/// or through a _Lookup action when there is no pick list. Other kinds of members are left
		/// unchanged.
		/// </summary>
		public static string ApplyImportValueToVMMember(EcoSpace ecoSpaceX, String theincommingstring, VMAbstractMember themembertoset, bool cacheLookupLists, Dictionary<String, Dictionary<String, IObject>> thelistOfLookUps)
		{
			var logs = new StringBuilder(10000);
			//set structurefeatures
			if (themembertoset is VMNativeTypeAttribute)
			{
				// Read-only members are only logged.
				if (themembertoset.Owner.GetReadOnly(themembertoset.Name, true))
				{
					logs.AppendLine(themembertoset.Name + " is READ ONLY.");
				}
				else
				{
					var vmattr = ((VMNativeTypeAttribute)themembertoset).IElement as IProperty;
					var vmvar = ((VMNativeTypeAttribute)themembertoset).IElement as IVariable;
					//see if it's a var
					if (vmvar != null && vmattr == null)
					{
						// Logged values longer than 50 characters are cut to their first 50
						// followed by "...".
						logs.AppendLine("Variable '" +  themembertoset.Name + "' set to value '" + (theincommingstring.Length <= 50 ? theincommingstring + "'" : theincommingstring.Substring(0, 50) + "..."));
						var value = GetParsedValue(vmvar.UmlType.ObjectType, theincommingstring);
						((VMNativeTypeAttribute)themembertoset).IElement.AsObject = value;
					}

					else if (vmattr != null && vmattr.StructuralFeature != null && (!vmattr.StructuralFeature.IsDerived || vmattr.StructuralFeature.IsReverseDerived))
					{
						if (vmattr.StructuralFeature is IAttribute)
						{
							var theattr = vmattr.StructuralFeature as IAttribute;
							var simpletype = theattr.Type_ as ISimpleType;
							// Nullable types are stripped, so an int? attribute is parsed as int.
							Type ty = TypeSupport.StripNullable(simpletype.ObjectType);

							object theIncommingValue;
							// An empty cell means null only for attributes that allow null; for
							// other attributes it goes to the parser.
							if (theattr.AllowNull && String.IsNullOrEmpty(theincommingstring))
								theIncommingValue = null;
							else
								theIncommingValue = GetParsedValue(ty, theincommingstring);
							// A null result, such as the one from the cell text NULL, is written
							// only when the attribute allows null; otherwise the attribute keeps
							// its value.
							if (theIncommingValue != null || (theIncommingValue == null && theattr.AllowNull))
							{
								// A length of -1 skips the cut; otherwise longer strings are cut,
								// so with length 5 the text abcdefg becomes abcde.
								if (theIncommingValue is String && theattr.Length != -1)
								{
									if ((theIncommingValue as string).Length > theattr.Length)
										theIncommingValue = (theIncommingValue as string).Substring(0, theattr.Length);
								}
								// State attributes are never set by import.
								if (!theattr.IsStateAttribute)
								{
									((VMNativeTypeAttribute)themembertoset).IElement.AsObject = theIncommingValue;
									logs.AppendLine("Attribute '" + themembertoset.Name + "' set to value '" + (theincommingstring.Length <= 50 ? theincommingstring + "'" : theincommingstring.Substring(0, 50) + "..."));
								}
							}
						}
						else if (vmattr.StructuralFeature is IAssociationEnd)
						{
							logs.AppendLine("'" + themembertoset.Name + "' is an association end.");

							var ae = vmattr.StructuralFeature as IAssociationEnd;
							// Only normal and inner-link ends are handled; ends of other kinds get
							// only the log line above.
							if (ae.AssociationEndKind == AssociationEndKind.Normal || ae.AssociationEndKind == AssociationEndKind.InnerLink)
							{
								var vmcol = themembertoset.ViewModelColumn;
								if (vmcol.ColumnForPickList != null)
								{
									string theexpression = vmcol.ColumnForPickList.Expression;

									// Without a detail association, pick-list objects are matched
									// on their asstring text.
									string theDetailExpression = "self.asstring";
									//Check for detailAssociationColumn
									if (vmcol.ColumnForPickList.DetailAssociation != null &&
										vmcol.ColumnForPickList.DetailAssociation.Columns.Count > 0)
									{
										theDetailExpression = vmcol.ColumnForPickList.DetailAssociation.Columns[0].Expression;
									}

									Dictionary<String, IObject> thedictToLookUpValue = null;
									// Lookups are cached per pick-list expression and detail
									// expression, so rows sharing a pick list reuse one
									// dictionary. When cacheLookupLists is false, the entry is
									// dropped and rebuilt on every call.
									var lookupkey = theexpression + "#" + theDetailExpression;
									if (!cacheLookupLists && thelistOfLookUps.ContainsKey(lookupkey))
										thelistOfLookUps.Remove(lookupkey);

									if (thelistOfLookUps.ContainsKey(lookupkey))
									{
										thedictToLookUpValue = thelistOfLookUps[lookupkey];
									}
									else
									{
										// The pick-list expression runs with the row's element and
										// variables, so with caching off its result can differ
										// from row to row.
										var thelist = ecoSpaceX.GetEcoService<IOclService>().Evaluate(themembertoset.Owner.Element, theexpression, themembertoset.Owner.Variables) as IObjectList;
										thedictToLookUpValue = new Dictionary<string, IObject>();
										thelistOfLookUps.Add(lookupkey, thedictToLookUpValue);
										foreach (IObject oo in thelist)
										{
											var key =
											ecoSpaceX.GetEcoService<IOclService>().Evaluate(oo, theDetailExpression).AsObject;
											// Only string keys are stored, and they are
											// lower-cased, so matching is case-insensitive. The
											// first object found for a key wins.
											if (key is string)
											{
												string s = (key as string).ToLower();
												if (!thedictToLookUpValue.ContainsKey(s))
													thedictToLookUpValue.Add(s, oo);
											}
										}
									}

									logs.AppendLine("Lookup for '" + themembertoset.Name + "' contains " + thedictToLookUpValue.Count + " values.");

									if (thedictToLookUpValue.ContainsKey(theincommingstring.ToLower()))
									{
										logs.AppendLine("Value '" + theincommingstring + "' was found in lookup list.");

										InnerLinkFrontsidePolicy cprop = null;
										// Inner-link ends get elevated privileges only around the
										// assignment and are set back to standard right after it.
										if (ae is AssociationEndInnerLink)
										{
											var property = (((VMNativeTypeAttribute)themembertoset).IElement as SingleLinkPropertyImpl).MemberPolicy;
											cprop = property;
											if (cprop != null)
												cprop.ElevatedPriviliges();
										}
										((VMNativeTypeAttribute)themembertoset).IElement.Assign(thedictToLookUpValue[theincommingstring.ToLower()]);
										if (cprop != null) cprop.StandardPriviliges();
									}
									else
									{
										logs.AppendLine("'" + theincommingstring + "' was NOT found in lookup.");
										//Are there an *_AddNew, do that instead
										var addnewvmcol = themembertoset.Owner.ViewModelClass.ColumnFromName(themembertoset.Name + "_AddNew");
										if (addnewvmcol != null)
										{
											logs.AppendLine("Found " + themembertoset.Name + "_AddNew ', and will execute it to create new object and add it to single association.");

											JsonHierarchyImportExport.TryToUpdateImportKeyVariable(themembertoset.Owner, theincommingstring);

											EcoServiceHelper.GetActionLanguageService(themembertoset.Owner.ViewModelClass.ViewModel.EcoSpace).Evaluate((IObject)themembertoset.Owner.Element, addnewvmcol.Expression, themembertoset.Owner.Variables);

										}
										else
										{
											logs.AppendLine(themembertoset.Name + "_AddNew not found");
											// Logging the first key makes it possible to compare
											// its format with the incoming value.
											if (thedictToLookUpValue.Count > 0)
												logs.AppendLine("First key in lookup list is '" + thedictToLookUpValue.ElementAt(0).Key + "'.");
										}
									}

								}
								else
								{
									// Without a pick list, a member_Lookup column of the display
									// class is run in the same way and is left to set the
									// association itself.
									var addnewvmcol = themembertoset.ViewModelColumn.OwningDisplayClass.ColumnFromName(themembertoset.Name + "_Lookup");
									if (addnewvmcol != null)
									{
										logs.AppendLine("Found " + themembertoset.Name + "_Lookup ', and will execute it to set single association.");

										JsonHierarchyImportExport.TryToUpdateImportKeyVariable(themembertoset.Owner, theincommingstring);

										logs.AppendLine("Executing '" + vmcol.Name + "_Lookup' with '" + theincommingstring + "' key value.");

										logs.AppendLine("Executing '" + addnewvmcol.Expression + "'");
										EcoServiceHelper.GetActionLanguageService(themembertoset.Owner.ViewModelClass.ViewModel.EcoSpace).Evaluate((IObject)themembertoset.Owner.Element, addnewvmcol.Expression, themembertoset.Owner.Variables);
									}
									else
										logs.AppendLine("Did NOT find *_Lookup '" + vmcol.Name + "_Lookup'");

								}

							}
						}
					}
				}
			}
			else if (themembertoset is VMSingleAssociation)
			{
				//Ignore for now
			}
			return logs.ToString();
		}



		/// <summary>
		/// Deletes created link objects that are incomplete or that join a pair already joined by
		/// another link object. The first two inner-link ends in the first object's properties are
		/// taken as the two roles, and their indexes are used on every object in the list. Each
		/// remaining object's roles are followed to the linked objects and the link lists there are
		/// searched. If L1 and L2 both join A and B, whichever is processed first is deleted.
		/// </summary>
		public static void HandleCreatedLinkClassAdministrationAndChecks(List<IObject> linkclasscreated)
		{
			//find the metaties
			int? optionalindex = null;
			int? requiredindex = null;
			for (int i = 0; i < linkclasscreated[0].Properties.Count; i++)
			{
				if (linkclasscreated[0].Properties[i].StructuralFeature is IAssociationEnd)
				{
					if (linkclasscreated[0].Properties[i].StructuralFeature is AssociationEndInnerLink)
					{
						if (optionalindex == null)
						{
							optionalindex = i;
						}
						else if (requiredindex == null)
						{
							requiredindex = i;
						}
					}
				}
			}
			// Without two inner-link roles nothing is checked or deleted.
			if (optionalindex != null && requiredindex != null)
			{
				//some stuff created - filter away dupes
				foreach (IObject io in linkclasscreated)
				{
					IProperty rolemin1 = null;
					IProperty rolemin2 = null;

					rolemin1 = io.Properties[optionalindex.Value];
					rolemin2 = io.Properties[requiredindex.Value];

					if (rolemin1 != null && rolemin2 != null &&
						(rolemin1 as IObjectReference).AsIObject() != null && (rolemin2 as IObjectReference).AsIObject() != null &&
						!(rolemin1 as IObjectReference).AsIObject().IsNullInstance && !(rolemin2 as IObjectReference).AsIObject().IsNullInstance)
					{
						// Follows each role to the linked object and takes that object's property
						// for the opposite end, which holds the link objects attached to it.
						var rolemin1InOtherIobject = ((rolemin1 as IObjectReference).AsIObject()).Properties[(((rolemin1.StructuralFeature as IAssociationEnd).OppositeEnd)).IndexInAllStructuralFeatures];
						var rolemin2InOtherIobject = ((rolemin2 as IObjectReference).AsIObject()).Properties[(((rolemin2.StructuralFeature as IAssociationEnd).OppositeEnd)).IndexInAllStructuralFeatures];

						if (rolemin1InOtherIobject.AsObject is IObjectListProvider && rolemin2InOtherIobject.AsObject is IObjectListProvider)
						{
							// Iterating a copy made with ToArray keeps the loop independent of the
							// list while objects are deleted.
							foreach (IObject othersEnd in ((rolemin1InOtherIobject.AsObject as IObjectListProvider).AsIObjectList).ToArray())
							{
								//check if the optional role is pointing to a duplicate
								IObject otherIObjectInThirdObject = (othersEnd.Properties[requiredindex.Value] as IObjectReference).AsIObject();
								if (otherIObjectInThirdObject == rolemin2InOtherIobject.Owner as IObject)
								{
									if (io != othersEnd)
									{
										string iosts = (rolemin1InOtherIobject.Owner as IObject).DefaultStringRepresentation;
										string ioststh = (rolemin2InOtherIobject.Owner as IObject).DefaultStringRepresentation;

										//This is a duplicate - delete
										io.Delete();
										break;
									}
								}
							}
							// An object already deleted by the first pass skips the second pass.
							if (!io.Deleted)
							{
								foreach (IObject othersEnd in ((rolemin2InOtherIobject.AsObject as IObjectListProvider).AsIObjectList).ToArray())
								{
									//check if the optional role is pointing to a duplicate
									IObject otherIObjectInThirdObject = (othersEnd.Properties[optionalindex.Value] as IObjectReference).AsIObject();
									if (otherIObjectInThirdObject == rolemin1InOtherIobject.Owner as IObject)
									{
										if (io != othersEnd)
										{
											io.Delete();
											break;
										}
									}
								}
							}
						}
					}
					else
						io.Delete(); //deleted something which is bogus
				}
			}
		}


		/// <summary>
		/// Turns a cell into a value of the given type. The text NULL gives null for every type.
		/// DateTime and int use TryParse with the current culture, and an int cell with decimals is
		/// rounded: 3.6 gives 4, and 2.5 gives 2 because Math.Round rounds halves to even. Other
		/// types, and DateTime or int cells that fail to parse, go to DatablockConverter.
		/// </summary>
		public static object GetParsedValue(Type type, String s)
		{
			if (s == "NULL")
				return null;
			else if (type == typeof(string))
			{
				// HTML entities are decoded, so "&amp;" becomes "&".
				return WebUtility.HtmlDecode(s);
			}

			else if (type == typeof(DateTime))
			{
				DateTime dd;
				if (DateTime.TryParse(s, out dd))
					return dd;
			}
			else if (type == typeof(int))
			{
				int ii;
				if (int.TryParse(s, out ii))
					return ii;
				double dd;
				if (Double.TryParse(s, out dd))
					return (int)Math.Round(dd);
			}

			return DatablockConverter.ConvertValueFromString(type, s, null);
		}
	}
}
