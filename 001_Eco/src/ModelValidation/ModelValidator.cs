using System;
using Eco.Persistence.ORMapping;
using Eco.UmlRt;
using Eco.Handles.Design;

namespace Eco.ModelValidation
{
	#region Class ModelValidator

	/// <summary>
	/// Validates semantics of the mapping specified in a model.
	/// </summary>
	public sealed class ModelValidator : IModelValidator
	{
		#region Private methods

		// The list of names that the OCL parser consider as reserved words. The search is case insensitive.
		static string[] OclReserved = new string[] { "and", "div", "implies", "mod", "not", "or", "xor" };

		/// <summary>
		/// The comparison ignores case, so "AND" or "Or" are also rejected.
		/// </summary>
		private static bool IsOclReservedWord(string name)
		{
			foreach (string reserved in OclReserved)
				if (Support.EcoSupport.CaseIndependentEqual(name, reserved))
					return true;

			return false;
		}

		/// <summary>
		/// A name wrapped in the configured quote characters is accepted without further checks. A
		/// pre/post pair is used only when both characters are set.
		/// </summary>
		private static bool IsValidSQLIdentifier(string name, Persistence.Configuration.SqlDatabaseConfig config)
		{
			// Check if the name is quoted
			if (!string.IsNullOrEmpty(config.SqlPreQuoteChar) && !string.IsNullOrEmpty(config.SqlPostQuoteChar) && name.StartsWith(config.SqlPreQuoteChar) && name.EndsWith(config.SqlPostQuoteChar))
				return true;
			else if (!string.IsNullOrEmpty(config.SqlQuoteChar) && name.StartsWith(config.SqlQuoteChar) && name.EndsWith(config.SqlQuoteChar))
				return true;
			else
			{
				// ANSI-92 SQL is letters, digits, underscore
				if (!char.IsLetter(name[0])) return false;

				// Check each character, SQL does not allow dollar sign and underscore as first character
				foreach (char c in name)
				{
					// After a letter in the first position, '$' and '_' are accepted anywhere.
					// Examples: "a$b" and "a_b" pass, while "_a" and "1a" fail.
					if (c.Equals('$'))
					{
						continue;
					}
					if (c.Equals('_'))
					{
						continue;
					}
					// Any other character, such as a space or '-', makes the name invalid unless
					// it is quoted.
					if (!char.IsLetterOrDigit(c)) return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Returns the DB name for a class or attribute, even if it was not explicitly given
		/// </summary>
		private static string ExpandedDBName(IModelElement element, Persistence.Configuration.SqlDatabaseConfig databaseConfig)
		{
			// An empty or missing tag is allowed. ExpandName then derives the name from
			// element.Name, limited to MaxDbIdentifierLength.
			string dbName;
			if (element is IClassifier)
				dbName = EcoTaggedValues.TableName.GetValue(element.TaggedValues);
			else
				dbName = EcoTaggedValues.ColumnName.GetValue(element.TaggedValues);

			return Eco.Persistence.Configuration.Common.ExpandName(
				dbName, 
				element.Name, 
				databaseConfig.MaxDbIdentifierLength, 
				databaseConfig, 
				"", 
				element is IClassifier);
		}

		private static void ValidateNames(IModelElement element, string elementName, ValidationArgs validationArgs)
		{
			string name = element.Name;

			if (string.IsNullOrEmpty(name))
				validationArgs.Report.AddError(DesignStringRes.UMVExpressionNameEmpty(elementName), element);
			else if (IsOclReservedWord(name))
				validationArgs.Report.AddError(DesignStringRes.UMVExpressionNameOCLReserved(name, elementName), element);

			// If database properties are set and the element has a database
			// representation, we check that its database name is not empty.
			bool isPersistent = false;
			// Without a database config, no element counts as persistent, so database names are
			// never checked.
			if (validationArgs.DatabaseConfig != null)
			{
				IClass class_ = element as IClass;
				if (class_ != null)
					isPersistent = class_.Persistent;
				else if (element is IAttribute)
					isPersistent = (((IAttribute) element).Persistent && !((IAttribute) element).IsDerived);
				else if (element is IAssociationEnd)
				{
					// Only a single-valued, embedded, stored end has its own column. Other ends
					// need no column name.
					IAssociationEnd end = element as IAssociationEnd;
					isPersistent =
						end.Persistent
						&& !end.IsDerived
						&& end.Multiplicity.IsSingle
						&& EcoTaggedValues.Embed.GetValue(end.TaggedValues); // end with database representation
				}
			}

			if (isPersistent)
			{
				name = ExpandedDBName(element,validationArgs.DatabaseConfig);
				string message;
				if (element is IClass) message = DesignStringRes.UMVSQLTableNameEmpty(elementName);
				else message = DesignStringRes.UMVSQLColumnNameEmpty(elementName);

				// The error is raised for the expanded name, so an empty tag fails only if
				// expansion also yields nothing.
				if (string.IsNullOrEmpty(name))
					validationArgs.Report.AddError(message, element);
			}
		}

		/// <summary>
		/// Returns true as soon as one versioned class is found. Classifiers that are not classes
		/// are ignored.
		/// </summary>
		private static bool HasVersionedClass(IEcoTypeSystem model)
		{
			foreach (IClassifier classifier in model.AllClasses)
			{
				IClass class_ = classifier as IClass;
				if (class_ != null)
				{
					if (class_.Versioned)
						return true;
				}
			}
			return false;
		}

		private static bool HasNotNullMembers(IClass class_)
		{
			foreach (IFeature feature in class_.Features)
			{
				IAttribute attribute = feature as IAttribute;
				if (attribute != null)
				{
					// With no AllowNULL tag, the default is false, so an untagged persistent
					// attribute counts as NOT NULL.
					if (attribute.Persistent && !EcoTaggedValues.AllowNULL.GetValue(attribute.TaggedValues, false))
						return true;
				}
			}
			return false;
		}

		#endregion Private methods

		#region Public methods

		/// <summary>
		/// Validates the given model.
		/// </summary>
		/// <param name="model">The model to validate.</param>
		/// <param name="validationArgs">Arguments used by the validation.</param>
		public void ValidateModel(IEcoTypeSystem model, ValidationArgs validationArgs)
		{
			if (model == null)
				throw new ArgumentNullException("model");

			if (validationArgs == null)
				throw new ArgumentNullException("validationArgs");

			// Validate names of persistent model elements that are needed
			ValidateNames(model, model.Name, validationArgs);

			// Give a warning if there are no classes, there may still be associations
			// ECOModelRoot is always there, so doesn't count
			if (model.AllClasses.Count == 0 ||
				(model.AllClasses.Count == 1 && model.AllClasses[0].Name == "ECOModelRoot"))
				validationArgs.Report.AddWarning(DesignStringRes.UMVNoClassesInModel, model);

			// Warn if the model has versioned objects and the database config has timestamp table unchecked
			if (validationArgs.DatabaseConfig != null
				&& HasVersionedClass(model)
				&& !validationArgs.DatabaseConfig.UseTimestampTable)
				validationArgs.Report.AddWarning(Interfaces.InterfacesStringRes.sUMVUseTimeStampRequired, model);
		}

		/// <summary>
		/// Validates the given class.
		/// </summary>
		/// <param name="class_">The class to validate.</param>
		/// <param name="validationArgs">Arguments used by the validation.</param>
		public void ValidateClass(IClass class_, ValidationArgs validationArgs)
		{
			if (class_ == null)
				throw new ArgumentNullException("class_");

			if (validationArgs == null)
				throw new ArgumentNullException("validationArgs");

			// Validate names of persistent model elements that are needed
			ValidateNames(class_, class_.Name, validationArgs);

			IClass superClass = class_.SuperClass;

			/* If database properties are set we validate the class against
			 * these too.
			 */
			if (validationArgs.DatabaseConfig != null && class_.Persistent)
			{
				// A class whose table mapping is children must be abstract.
				if (EcoTaggedValues.TableMapping.GetValue(class_.TaggedValues) == TableMapping.MapChildren
					&& !class_.IsAbstract)
					validationArgs.Report.AddError(	DesignStringRes.UMVChildrenMappedClass(class_.Name), class_);

				if (EcoTaggedValues.TableMapping.GetValue(class_.TaggedValues) == TableMapping.MapParent
					&& HasNotNullMembers(class_))
					validationArgs.Report.AddWarning(DesignStringRes.UMVParentMappedWithNotNullAttribute(class_.Name), class_);

				if (class_.SuperClass != null && !class_.SuperClass.Persistent)
					validationArgs.Report.AddError(DesignStringRes.UMVPersistenceSubClass(class_.Name), class_);

				// Recursive mapping
				if( superClass != null && superClass.Persistent &&
					EcoTaggedValues.TableMapping.GetValue(class_.TaggedValues) == TableMapping.MapParent &&
					EcoTaggedValues.TableMapping.GetValue(superClass.TaggedValues) == TableMapping.MapChildren )
					validationArgs.Report.AddError(DesignStringRes.UMVRecursiveMapping(class_.Name, superClass.Name), class_);

				if (class_.OptimisticLockingMode == OptimisticLockingMode.TimeStamp && !validationArgs.DatabaseConfig.UseTimestampColumn)
					validationArgs.Report.AddError(DesignStringRes.UMVInvalidMappingModeTimeStampColumn(class_.Name), class_);
			}

			// Only single inheritance is accepted, whether or not the class is persistent.
			if (class_.SuperTypes.Count > 1)
				validationArgs.Report.AddError(DesignStringRes.UMVMultipleSuperClasses(class_.Name), class_);

			if (superClass != null && class_.Versioned && !superClass.Versioned)
				validationArgs.Report.AddError(DesignStringRes.UMVVersionedClassWithNonVersionedSuperClass(class_.Name), class_);

			if (class_.IsAssociationClass)
			{
				// Walks the class and each of its superclasses. An error is reported for every one
				// of them that owns an end of its own association.
				for (int i = 0; i < 2; i++) // Check both ends of the association
					for (IClassifier superClassifier = class_; superClassifier != null; superClassifier = (superClassifier as IClass).SuperClass)
						if (superClassifier == class_.Association[i].Owner)
							validationArgs.Report.AddError(DesignStringRes.UMVLinkClassWithSuperClassAsEnd(class_.Name, superClassifier.Name), class_);
			}

		}
		
		/// <summary>
		/// Validates the given association.
		/// </summary>
		/// <param name="association">The association to validate.</param>
		/// <param name="validationArgs">Arguments used by the validation.</param>
		public void ValidateAssociation(IAssociation association, ValidationArgs validationArgs)
		{
			if (association == null)
				throw new ArgumentNullException("association");

			if (validationArgs == null)
				throw new ArgumentNullException("validationArgs");

			IClass associationClass = association.AssociationClass;
			// Assumes exactly two ends, indexed 0 and 1.
			IAssociationEnd end0 = association[0];
			IAssociationEnd end1 = association[1];
			bool isDerived = end0.IsDerived || end1.IsDerived;

			// A stored many-to-many association needs an association class to hold its links.
			if (!isDerived
				&& !end0.Multiplicity.IsSingle
				&& !end1.Multiplicity.IsSingle
				&& associationClass == null)
				validationArgs.Report.AddError(DesignStringRes.UMVAssociationM2MNeedsClass(association.Name), association);

			if (associationClass != null && associationClass.IsAbstract)
				validationArgs.Report.AddError(DesignStringRes.UMVLinkClassMustBeConcrete(association.Name), association);

			if (isDerived && associationClass != null)
				validationArgs.Report.AddError(DesignStringRes.UMVDerivedAssociationCanNotHaveClass(association.Name), association);

			// If neither end is embedded, the links have no column, so an association class must
			// hold them.
			if (!isDerived
				&& !EcoTaggedValues.Embed.GetValue(end0.TaggedValues)
				&& !EcoTaggedValues.Embed.GetValue(end1.TaggedValues)
				&& associationClass == null)
				validationArgs.Report.AddError(DesignStringRes.UMVAssociationRolesNeedClass(end0.Name, end1.Name), association);

			if (end0.Aggregation != AggregationKind.None && end1.Aggregation != AggregationKind.None)
				validationArgs.Report.AddError(DesignStringRes.UMVAssociationWithTwoAggregatedEnds(association.Name), association);

			if (end0.Name.Equals(end1.Name))
				validationArgs.Report.AddError(DesignStringRes.UMVDuplicateAssociationEndName(association.Name, end0.Name), association);

			// Check for single-single association where both ends is embedded
			if (validationArgs.DatabaseConfig != null
				&& end0.Multiplicity.IsSingle
				&& end1.Multiplicity.IsSingle
				&& EcoTaggedValues.Embed.GetValue(end0.TaggedValues)
				&& EcoTaggedValues.Embed.GetValue(end1.TaggedValues)
				&& end0.Persistent
				&& !end0.IsDerived
				&& end1.Persistent
				&& !end1.IsDerived)
				validationArgs.Report.AddError(DesignStringRes.UMVSingleAssociationEndsEmbeddedInBothEnds(association.Name), association);
		}

		/// <summary>
		/// Validates the given association end.
		/// </summary>
		/// <param name="associationEnd">The end to validate.</param>
		/// <param name="validationArgs">Arguments used by the validation.</param>
		public void ValidateAssociationEnd(IAssociationEnd associationEnd, ValidationArgs validationArgs)
		{
			if (associationEnd == null)
				throw new ArgumentNullException("associationEnd");

			if (validationArgs == null)
				throw new ArgumentNullException("validationArgs");

			// Validate names of persistent model elements that are needed
			ValidateNames(associationEnd, associationEnd.Owner.Name + "." + associationEnd.Name, validationArgs);

			if (associationEnd.Class_ == null)
			{
				validationArgs.Report.AddError(DesignStringRes.UMVAssociationEndNeedsType(associationEnd.Name), associationEnd);
			}
			else
			{
				if (associationEnd.OppositeEnd == null)
				{
					// A derived end may lack an opposite end. A stored end may not.
					if (!associationEnd.IsDerived)
						validationArgs.Report.AddError(DesignStringRes.UMVOtherEndNotSet(associationEnd.Name), associationEnd);
				}
				else
				{
					// Only a hint. A navigable multi-valued end whose opposite end is composite is
					// allowed.
					if (associationEnd.IsNavigable
						&& !associationEnd.Multiplicity.IsSingle
						&& associationEnd.OppositeEnd.Aggregation == AggregationKind.Composite)
						validationArgs.Report.AddHint(DesignStringRes.UMVAssociationEndIsMultiWithOtherEndComposite(associationEnd.Name), associationEnd);
				}
			}
		}

		/// <summary>
		/// Validates the given attribute.
		/// </summary>
		/// <param name="attribute">The attribute to validate.</param>
		/// <param name="validationArgs">Arguments used by the validation.</param>
		public void ValidateAttribute(IAttribute attribute, ValidationArgs validationArgs)
		{
			if (attribute == null)
				throw new ArgumentNullException("attribute");

			if (validationArgs == null)
				throw new ArgumentNullException("validationArgs");

			// Validate names of persistent model elements that are needed
			ValidateNames(attribute, attribute.Owner.Name + "." + attribute.Name, validationArgs);

			if (validationArgs.DatabaseConfig != null && attribute.Persistent)
			{
				string requestedMapper = EcoTaggedValues.PMapperName.GetValue(attribute.TaggedValues, "<Default>");

				// "<Default>" is compared without regard to case and needs no lookup. Any other
				// mapper name must exist in the config's PersistenceMappers.
				if (!Support.EcoSupport.CaseIndependentEqual(requestedMapper, "<Default>"))
					if (validationArgs.DatabaseConfig.PersistenceMappers.FindByName(requestedMapper) == null)
						validationArgs.Report.AddError(DesignStringRes.UMVAttributeUnknownMapper(attribute.Name, requestedMapper), attribute);
			}
		}

		#endregion Public methods

		#endregion Class ModelValidator
		#region IModelValidator Members

		/// <summary>
		/// This validator keeps no state between calls, so there is nothing to finish after a run
		/// or to reset.
		/// </summary>
		public void PostValidation(IEcoTypeSystem model, ValidationArgs validationArgs)
		{
		}

		public void Reset()
		{
		}

		#endregion

	}
}
