/*
 * Checks an OR mapping against the model's classes and, when a config is given, against the known
 * persistence mappers, reporting each problem through Mapping.Error. ValidateMapping first checks
 * that each mapped class has a name and exists in the model. It then walks the model's classes in
 * type-system order, requiring a mapping for concrete persistent classes that have features, and
 * validating each mapped class. Validation also fills in state that later code uses: class ids,
 * the resolved other ends and keys of single links, and generated foreign-key columns.
 * m_classesWithId and ClassId carry results from one class to the next, so a superclass's results
 * are seen only if it was validated earlier.
 */
using System;
using System.Globalization;
using System.Xml.Schema;
using Eco.UmlRt;
using Eco.Persistence.Configuration;
using Eco.Interfaces;
using System.Collections.Generic;

namespace Eco.Persistence.ORMapping
{
	public class ORMappingValidator
	{
		ORMappingDefinition m_Mapping;
		IEcoTypeSystem m_TypeSystem;
		SqlDatabaseConfig m_Config;
		PersistenceMapperDictionary m_MapperDictionary;

		public ORMappingDefinition Mapping { get { return m_Mapping; } }
		public IEcoTypeSystem TypeSystem { get { return m_TypeSystem; } }
		public SqlDatabaseConfig Config { get { return m_Config; } }

		/// <summary>
		/// Classes that own an id key or inherit one from an already validated superclass; it is
		/// used as a set, with key and value the same.
		/// </summary>
		Dictionary<ClassDefinition, ClassDefinition> m_classesWithId = new Dictionary<ClassDefinition, ClassDefinition>();

		public ORMappingValidator(ORMappingDefinition mapping, IEcoTypeSystem typeSystem,
			SqlDatabaseConfig config)
		{
			m_Mapping = mapping;
			m_TypeSystem = typeSystem;
			m_Config = config;
			// Without a config the dictionary stays null, and key signatures are not checked
			// against known mappers.
			if (config != null)
				m_MapperDictionary = config.PersistenceMappers.GetMapperDictionary();
		}

		public void ValidateMapping()
		{
			foreach (ClassDefinition classDef in Mapping.Classes)
			{
				if (classDef.Name == null || classDef.Name.Length == 0)
				{
					Mapping.Error("sClassMappingWithNoName");
					continue;
				}

				IClassifier umlClass = TypeSystem.AllClasses.GetItemByName(classDef.Name);

				if (!(umlClass is IClass))
					Mapping.Error(InterfacesStringRes.sClassNotInModel(classDef.Name));
			}

			// Inherited-id and final-discriminator checks see a superclass's results only when it
			// comes earlier in AllClasses.
			for (int i = 0; i < TypeSystem.AllClasses.Count; i++)
			{
				IClass umlClass = TypeSystem.AllClasses[i];
				// The indexer yields null for an unmapped name, which the test below depends on;
				// abstract, transient and feature-less classes may stay unmapped without error.
				ClassDefinition classDef = Mapping.Classes[umlClass.Name];

				if (umlClass.Persistent && !umlClass.IsAbstract && 
					umlClass.Features.Count > 0 && classDef == null)
					// NOTE: This is not a true assert since generated DAO-classes
					// are not mapped but still need a mapping
					Mapping.Error(InterfacesStringRes.sNoMappingForPersistentClass(umlClass.Name));
				else if (classDef != null && umlClass != null)
					ValidateClassMapping(classDef, umlClass);
			}

			Mapping.IsValidated = true;
		}

		private void ValidateClassMapping(ClassDefinition classDef, IClass umlClass)
		{
			// Set first, because subclasses look up discriminator values by their superclass's
			// ClassId.
			classDef.ClassId = umlClass.InternalIndex;

			foreach (AliasDefinition aliasDef in classDef.Aliases)
			{
				ValidateAliasMapping(aliasDef, classDef, umlClass);
			}

			foreach (KeyDefinition keyDef in classDef.Keys)
			{
				ValidateKeyDef(keyDef, classDef);
			}

			// For example, with superclass A holding an id: a subclass B that declares its own
			// IsId key is reported as having multiple ids, while a B with none is still recorded
			// as having an id, so its own subclasses inherit it. A concrete class with no id
			// anywhere up the chain is an error.
			bool idExists = false;
			foreach (KeyDefinition keyDef in classDef.Keys)
			{
				if (keyDef.IsId)
				{
					if (idExists)
						Mapping.Error(InterfacesStringRes.sMultipleIDsForClass(classDef.Name));
					idExists = true;

					m_classesWithId[classDef] = classDef;
				}
			}
			bool superClassHasId = classDef.SuperClass != null && m_classesWithId.ContainsKey(classDef.SuperClass);

			if (idExists && superClassHasId)
				Mapping.Error(InterfacesStringRes.sMultipleIDsForClass(classDef.Name));
			if (!idExists && !superClassHasId && !umlClass.IsAbstract)
				Mapping.Error(InterfacesStringRes.sMissingIdForClass(classDef.Name));
			if (idExists || superClassHasId)
				m_classesWithId[classDef] = classDef;

			foreach (DiscriminatorDef typeDisc in classDef.Discriminators)
			{
				ValidateDiscriminatorDef(typeDisc, classDef);
			}

			foreach (DiscriminatorValue typeCond in classDef.DiscriminatorValues)
			{
				ValidateDiscriminatorValue(typeCond, classDef, umlClass);
			}

			// check that all super classes have a discriminator value
			for (ClassDefinition superClassDef = classDef; superClassDef != null; superClassDef = superClassDef.SuperClass)
			{
				foreach (DiscriminatorDef discriminator in superClassDef.Discriminators)
				{
					EnsureDiscriminatorValue(classDef, discriminator, umlClass);
				}
			}


			// Single-link validation can generate columns before the column-count check below, so
			// generated columns count toward it.
			foreach (StructuralFeatureDefinition structFeatDef in classDef.Features)
			{
				if (structFeatDef.Name == null || structFeatDef.Name.Length == 0)
				{
					Mapping.Error(InterfacesStringRes.sFeatureHasNoName(classDef.Name));
				}

				if (structFeatDef is AttributeDefinition)
					ValidateAttributeDefinition(structFeatDef as AttributeDefinition, classDef, umlClass);
				else if (structFeatDef is SingleLinkDefinition)
					ValidateSingleLinkDefinition(structFeatDef as SingleLinkDefinition, classDef, umlClass);

				if (structFeatDef.Columns.Count == 0)
				{
					Mapping.Error(InterfacesStringRes.sFeatureDoesNotSpecifyColumns(classDef.Name, structFeatDef.Name));
				}
			}


			// Only concrete classes must map every persistent feature stored in the object,
			// inherited ones included; AllFeatures is searched, so a mapping on a superclass
			// covers the feature.
			if (!umlClass.IsAbstract)
			{
				for (int i = 0; i < umlClass.AllStructuralFeatures.Count; i++)
				{
					IStructuralFeature umlFeature = umlClass.AllStructuralFeatures[i];
					if (umlFeature.Persistent && umlFeature.IsStoredInObject && classDef.AllFeatures[umlFeature.Name] == null)
						Mapping.Error(InterfacesStringRes.sMissingMappingForFeature
							(classDef.Name, umlFeature.Name));
				}
			}


			/************************
			 * Identify all auto inc (aka autoidc) key impl 
			 ************************/
			Dictionary<KeyDefinition, KeyImplementation> foundKeyImpl = new Dictionary<KeyDefinition,KeyImplementation>();

			// A key may have at most one auto-inc implementation across AllAliases; a second one
			// is reported with both alias names.
			foreach (AliasDefinition aliasDef in classDef.AllAliases)
			{
				foreach (KeyImplementation keyImpl in aliasDef.Keys)
				{
					if (keyImpl.AutoInc)
					{
						if (foundKeyImpl.ContainsKey(keyImpl.Key))
							Mapping.Error(InterfacesStringRes.sInvalidMapping_DuplicateAutoIncKeyImpl
								(keyImpl.Key.Name, classDef.Name, foundKeyImpl[keyImpl.Key].Alias.Name, aliasDef.Name));
						// Only the first implementation of a key is kept; later ones are reported
						// as duplicates.
						else
							foundKeyImpl.Add(keyImpl.Key, keyImpl);
					}
				}
			}
		}

		/// <summary>
		/// Counts the values for discriminator t that apply to classDef: its own value, or a final
		/// value on an ancestor. Non-final ancestor values do not count. For example, a final value
		/// on A plus a value on its subclass B gives a count of 2 and an error naming both classes.
		/// No applying value is an error only for a concrete class.
		/// </summary>
		private void EnsureDiscriminatorValue(ClassDefinition classDef, DiscriminatorDef t, IClass umlClass)
		{
			ClassDefinition superClassDef = classDef;
			int count = 0;
			ClassDefinition hittadAterfyllning = null;
			while (superClassDef != null)
			{
				foreach (DiscriminatorValue tc in superClassDef.DiscriminatorValues)
				{
					if (tc.Discriminator == t && (classDef == superClassDef || tc.IsFinal))
					{
						count++;
						if (hittadAterfyllning != null)
							Mapping.Error(InterfacesStringRes.sMultipleDiscriminatorValuesForClass
											  (t.Name, superClassDef.Name, hittadAterfyllning.Name));

						hittadAterfyllning = superClassDef;
					}
				}
				superClassDef = superClassDef.SuperClass;
			}
			if (count == 0 && !umlClass.IsAbstract)
				Mapping.Error(InterfacesStringRes.sMissingDiscriminatorValuesForClass
								(t.Name, classDef.Name));
		}

		/// <summary>
		/// A missing name, table or keys is reported, but every key and discriminator
		/// implementation is still validated.
		/// </summary>
		private void ValidateAliasMapping(AliasDefinition aliasDef, ClassDefinition classDef, IClass umlClass)
		{
			if (aliasDef.Name == null || aliasDef.Name.Length == 0)
			{
				Mapping.Error(InterfacesStringRes.sClassContainsAliasWithNoName(classDef.Name));
			}

			if (aliasDef.Table == null)
			{
				Mapping.Error(InterfacesStringRes.sAliasDoesNotSpecifyTable(classDef.Name, aliasDef.Name));
			}

			if (aliasDef.Keys.Count == 0)
			{
				Mapping.Error(InterfacesStringRes.sAliasDoesNotSpecifyKeys(classDef.Name, aliasDef.Name));
			}

			foreach (KeyImplementation keyImpl in aliasDef.Keys)
			{
				ValidateKeyImpl(keyImpl, aliasDef, classDef, umlClass);
			}

			foreach (DiscriminatorImplementation typDesImpl in aliasDef.Discriminators)
			{
				ValidateDiscriminatorImpl(typDesImpl, aliasDef, classDef, umlClass);
			}
		}

		/// <summary>
		/// The key implementation needs one column per signature entry. Constant columns need a
		/// column and a non-empty value. Each listed discriminator column must be, by reference,
		/// the column of some discriminator implementation in the same alias.
		/// </summary>
		private void ValidateKeyImpl(KeyImplementation keyImpl, AliasDefinition aliasDef,
			ClassDefinition classDef, IClass umlClass)
		{
			if (!(keyImpl.KeyColumns.Count == keyImpl.Key.Signature.Count))
				Mapping.Error(InterfacesStringRes.sKeyColumnCountDiffers
					(classDef.Name, aliasDef.Name, keyImpl.Key.Name, keyImpl.Key.Name));

			foreach (ConstantColumnDefinition constCol in keyImpl.ConstantColumns)
			{
				if (constCol.ColumnRef == null)
					Mapping.Error(InterfacesStringRes.sKeyHasConstantColumnWithNoName
						(classDef.Name, aliasDef.Name, keyImpl.Key.Name));
				if (constCol.Value == null || constCol.Value.Length == 0)
					Mapping.Error(InterfacesStringRes.sKeyHasConstantColumnWithNoValue
						(classDef.Name, aliasDef.Name, keyImpl.Key.Name));
			}

			bool discriminatorExists;
			foreach (ColumnDefinition typDiscImplCol in keyImpl.DiscriminatorColumns)
			{
				discriminatorExists = false;
				foreach (DiscriminatorImplementation typeDiscImpl in aliasDef.Discriminators)
				{
					discriminatorExists = discriminatorExists || (typeDiscImpl.ColumnRef != null && typeDiscImpl.ColumnRef.Column == typDiscImplCol);
				}
				if (!discriminatorExists)
					Mapping.Error(InterfacesStringRes.sKeyImplementationHasUndefinedDiscriminatorColumn(
						classDef.Name, aliasDef.Name, keyImpl.Key.Name, typDiscImplCol.Name));
			}
		}

		/// <summary>
		/// A subclass may not redefine a discriminator that FindDiscriminator finds from its
		/// superclass.
		/// </summary>
		private void ValidateDiscriminatorDef(DiscriminatorDef typeDisc, ClassDefinition classDef)
		{
			if (typeDisc.Signature == null || typeDisc.Signature.Length == 0)
				Mapping.Error(InterfacesStringRes.sDiscriminatorDefSignatureEmpty(classDef.Name, typeDisc.Name));

			if (classDef.SuperClass != null && ORMappingDefinition.FindDiscriminator(classDef.SuperClass, typeDisc.Name) != null)
				Mapping.Error(InterfacesStringRes.sInvalidMapping_DuplicateDiscriminatorDefs(typeDisc.Name, classDef.Name));
		}

		private void ValidateDiscriminatorValue(DiscriminatorValue typeCond, ClassDefinition classDef, IClass umlClass)
		{
			if (typeCond.Discriminator == null)
				Mapping.Error(InterfacesStringRes.sMissingNameForDiscriminatorValue(classDef.Name));
			// A null Discriminator has already been reported above, so this message then gives
			// no name.
			if (typeCond.Value == null || typeCond.Value.Length == 0)
				Mapping.Error(InterfacesStringRes.sMissingValueForDiscriminatorValue(classDef.Name, typeCond.Discriminator != null ? typeCond.Discriminator.Name : null));

			// Verify that discriminator value doesn't override a final value from a super class
			if (classDef.SuperClass != null && typeCond.Discriminator != null)
			{
				// This relies on the superclass's ClassId, which is set when that class was
				// validated.
				DiscriminatorValue superClassTypeCondition = typeCond.Discriminator.DiscriminatorValuesByClassId(classDef.SuperClass.ClassId);
				if (superClassTypeCondition != null && superClassTypeCondition.IsFinal)
					Mapping.Error(InterfacesStringRes.sInvalidMapping_TypeCondOverridesFinalValue(typeCond.Discriminator.Name, classDef.Name));

			}

		}

		/// <summary>
		/// A missing discriminator is reported first, so the column message that follows carries a
		/// null name.
		/// </summary>
		private void ValidateDiscriminatorImpl(DiscriminatorImplementation t, AliasDefinition aliasDef,
			ClassDefinition classDef, IClass umlClass)
		{
			if (t.Discriminator == null)
				Mapping.Error(InterfacesStringRes.sMissingDiscriminatorForDiscriminatorImpl
					(classDef.Name, aliasDef.Name));

			if (t.ColumnRef == null)
				Mapping.Error(InterfacesStringRes.sMissingColumnNameForDiscriminatorImpl
					(classDef.Name, aliasDef.Name, t.Discriminator != null ? t.Discriminator.Name : null));
		}

		/// <summary>
		/// Pseudo attributes are not looked up in the model; others must resolve to an attribute,
		/// not to an association end.
		/// </summary>
		private void ValidateAttributeDefinition(AttributeDefinition a, ClassDefinition classDef, IClass umlClass)
		{
			if (!a.Pseudo)
			{
				IStructuralFeature eaAttr = umlClass.AllStructuralFeatures.GetItemByName(a.Name);
				if (eaAttr == null)
					Mapping.Error(InterfacesStringRes.sAttributeNotInModel(classDef.Name, a.Name));
				else if (!(eaAttr is IAttribute))
					Mapping.Error(InterfacesStringRes.sAttributeDefinedButNotInModel(classDef.Name, a.Name));
			}
		}

		/// <summary>
		/// Besides checking, this resolves and stores OtherEnd and Key on the link and may add
		/// columns to the alias table; ColumnTypeFixer later reads Key and Columns. An ordered
		/// opposite end requires an order column.
		/// </summary>
		private void ValidateSingleLinkDefinition(SingleLinkDefinition s, ClassDefinition classDef, IClass umlClass)
		{
			IStructuralFeature umlFeature = umlClass.AllStructuralFeatures.GetItemByName(s.Name);
			IAssociationEnd umlEnd = umlFeature as IAssociationEnd;

			if (umlFeature == null)
				Mapping.Error(InterfacesStringRes.sSingleLinkNotInModel(classDef.Name, s.Name));
			else if (umlEnd == null)
				Mapping.Error(InterfacesStringRes.sSingleLinkDefinedButNotInModel(classDef.Name, s.Name));
			else if (umlEnd.OppositeEnd.Ordering == CollectionKind.Ordered && s.OrderColumn == null)
				Mapping.Error(InterfacesStringRes.sOtherEndOfOrderedMultiLinkHasNoOrderColumn(classDef.Name, s.Name, s.OtherEndName));

			if (s.OtherEnd == null)
				s.OtherEnd = Mapping.Classes[s.OtherEndName];

			if (s.OtherEnd == null)
				Mapping.Error(InterfacesStringRes.sSingleLinkKeyRefersToUndefinedClass
					(classDef.Name, s.Name, s.OtherEndName));
			else
			{
				if (s.Key == null)
				{
					// "<Primary>" selects the other class's primary key, and any other non-empty
					// name is looked up; an empty name leaves Key null, which is reported below.
					if (s.KeyName == "<Primary>")
						s.Key = Mapping.FindPrimaryKeyDefinition(s.OtherEnd);
					else if (s.KeyName != null && s.KeyName.Length > 0)
						s.Key = ORMappingDefinition.FindKeyDefinition(s.OtherEnd, s.KeyName);

					if (s.Key != null)
					{
						if (s.Columns.Count == 0 && s.Alias.Table != null)
						{	// Create columns
							// Example: link Owner to a two-entry key gets columns Owner_0 and
							// Owner_1, while a one-entry key gives just Owner. The columns allow
							// null unless the link is mandatory.
							for (int idx = 0; idx < s.Key.Signature.Count; idx++)
							{
								string colName = s.Name;
								if (s.Key.Signature.Count > 1)
									colName = colName + "_" + idx.ToString(CultureInfo.InvariantCulture);
								ColumnDefinition colDef = s.Alias.Table.EnsureColumn(colName);
								colDef.AllowNull = !s.Mandatory;

								s.Columns.Add(colDef);
							}
						}
					}
				}

				// The count check applies to both given and generated columns.
				if (s.Key == null)
				{
					Mapping.Error(InterfacesStringRes.sSingleLinkKeyRefersToUndefinedKey
						(classDef.Name, s.Name, s.KeyName, s.OtherEnd.Name));
				}
				else if (s.Key.Signature.Count != s.Columns.Count)
				{
					// Could not link to foreign key;
					Mapping.Error(InterfacesStringRes.sSingleLinkKeyColumnCountDiffers
						(classDef.Name, s.Name, s.OtherEnd.Name, s.KeyName));
				}
			}
		}

		/// <summary>
		/// An empty signature list and an empty entry share one message. With a config, each entry
		/// must name a single-column mapper. A key name already found from the superclass is
		/// rejected.
		/// </summary>
		private void ValidateKeyDef(KeyDefinition k, ClassDefinition classDef)
		{
			if (k.Name == null || k.Name.Length == 0)
				Mapping.Error(InterfacesStringRes.sKeyHasNoName(classDef.Name));

			if (k.Signature.Count == 0)
				Mapping.Error(InterfacesStringRes.sKeyHasEmptySignature(classDef.Name, k.Name));

			foreach (string signature in k.Signature)
			{
				if (signature == null || signature.Length == 0)
					Mapping.Error(InterfacesStringRes.sKeyHasEmptySignature(classDef.Name, k.Name));

                if (m_MapperDictionary != null)
                    if (m_MapperDictionary.FindSingleColumnMappingByName(signature) == null)
                        Mapping.Error(InterfacesStringRes.sKeyHasUnknownSignature(classDef.Name, k.Name, signature));
			}

			if (classDef.SuperClass != null && ORMappingDefinition.FindKeyDefinition(classDef.SuperClass, k.Name) != null)
				Mapping.Error(InterfacesStringRes.sInvalidMapping_DuplicateKeyDefs(k.Name, classDef.Name));
		}
	}
}
