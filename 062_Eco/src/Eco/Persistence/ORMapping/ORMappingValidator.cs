/*
 * Checks an object-relational mapping definition against the UML type system and, when a database
 * config is given, against its persistence mappers, reporting each problem through Mapping.Error.
 * ValidateMapping first confirms that each named class definition matches a class in the model. It
 * then walks the model's classes and hands each mapped one to ValidateClassMapping, which fans out
 * into alias, key, discriminator, attribute and single-link checks. Validation also fills in the
 * mapping: it sets class ids, resolves link targets and keys, and can add link columns to tables.
 * The m_classesWithId set carries id information from superclass to subclass, so a subclass only
 * sees an inherited id if AllClasses lists its superclass earlier.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Schema;
using Eco.Interfaces;
using Eco.Persistence.Configuration;
using Eco.UmlRt;
namespace Eco.Persistence.ORMapping
{
	public class ORMappingValidator
	{
		// the mapping
		private ORMappingDefinition m_Mapping;

		// the type system
		private IEcoTypeSystem m_TypeSystem;

		private SqlDatabaseConfig m_Config;
		/// <summary>
		/// Stays null when no config is passed, which turns off the signature-to-mapper check in
		/// ValidateKeyDef.
		/// </summary>
		private PersistenceMapperDictionary m_MapperDictionary;

		public ORMappingDefinition Mapping
		{
			get{ return m_Mapping;}
		}
		public IEcoTypeSystem TypeSystem
		{
			get{ return m_TypeSystem;}
		}
		public SqlDatabaseConfig Config
		{
			get{ return m_Config;}
		}

		public ORMappingValidator(ORMappingDefinition mapping, IEcoTypeSystem typeSystem, SqlDatabaseConfig config)
		{
			m_Mapping = mapping;
			m_TypeSystem = typeSystem;
			m_Config = config;
			if (config!=null)
			  m_MapperDictionary = config.PersistenceMappers.GetMapperDictionary();
		}
		public void ValidateMapping()
		{
			foreach(ClassDefinition c in Mapping.Classes)
			{
				// A nameless class definition is reported and skipped, so no model lookup is
				// attempted with an empty or null name.
				if (c.Name==null || c.Name.Length==0)
				{
					Mapping.Error("sClassMappingWithNoName");
					continue;
				}
				IClassifier cls = TypeSystem.AllClasses.GetItemByName(c.Name);
				// The test is false both when no classifier has the name and when the classifier
				// found is not a class, so both cases give the same error.
				if (!(cls is IClass))
					Mapping.Error(InterfacesStringRes.sClassNotInModel(c.Name));
			}
			for (int i = 0; i < TypeSystem.AllClasses.Count; i++)
			{
				IClass c = TypeSystem.AllClasses[i];
				ClassDefinition classDef = Mapping.Classes[c.Name];
				// Only persistent, non-abstract classes with a non-empty Features list must be
				// mapped; an abstract persistent class without a definition is accepted.
				if (c.Persistent && !c.IsAbstract && c.Features.Count > 0 && classDef == null)
					Mapping.Error(InterfacesStringRes.sNoMappingForPersistentClass(c.Name));
				else if(classDef!=null && c!=null)
					ValidateClassMapping(classDef, c);
			}
			// Nothing here checks whether errors were reported before the flag is set.
			Mapping.IsValidated = true;
		}


		/// <summary>
		/// Used as a set of classes that own or inherit an id key; each value is the same object as
		/// its key.
		/// </summary>
		private Dictionary<ClassDefinition, ClassDefinition> m_classesWithId = new Dictionary<ClassDefinition, ClassDefinition>();
		private void ValidateClassMapping(ClassDefinition classDef, IClass umlClass)
		{
			// ValidateDiscriminatorValue looks up a superclass value by SuperClass.ClassId, so the
			// superclass must already have had its id set here.
			classDef.ClassId = umlClass.InternalIndex;
			foreach(AliasDefinition aliasDef in classDef.Aliases)
			{
				ValidateAliasMapping(aliasDef, classDef, umlClass);
			}
			foreach(KeyDefinition keyDef in classDef.Keys)
			{
				ValidateKeyDef(keyDef, classDef);
			}

			bool hasId = false;
			foreach(KeyDefinition keyDef in classDef.Keys)
			{
				if (keyDef.IsId)
				{
					// A second IsId key on the same class is reported, but the loop keeps going.
					if (hasId)
						Mapping.Error(InterfacesStringRes.sMultipleIDsForClass(classDef.Name));
					hasId = true;
					m_classesWithId[classDef] = classDef;
				}
			}
			// Works only if the superclass was validated earlier in this pass, because only then
			// is it in m_classesWithId.
			bool superHasId = (classDef.SuperClass != null && m_classesWithId.ContainsKey(classDef.SuperClass));
			if (hasId && superHasId)
				Mapping.Error(InterfacesStringRes.sMultipleIDsForClass(classDef.Name));
			// Example: concrete class B under A, where neither defines an IsId key, gets a
			// missing-id error; the same case for an abstract B passes.
			if (!hasId && !superHasId && !umlClass.IsAbstract)
				Mapping.Error(InterfacesStringRes.sMissingIdForClass(classDef.Name));
			// Recording inherited ids too lets a grandchild see an id defined two levels up.
			if (hasId || superHasId)
				m_classesWithId[classDef] = classDef;

			foreach(DiscriminatorDef disc in classDef.Discriminators)
			{
				ValidateDiscriminatorDef(disc, classDef);
			}
			foreach(DiscriminatorValue cond in classDef.DiscriminatorValues)
			{
				ValidateDiscriminatorValue(cond, classDef, umlClass);
			}
			// Every discriminator defined on this class or any ancestor needs a value that applies
			// to this class.
			ClassDefinition searchClass = classDef;
			while (searchClass != null)
			{
				foreach(DiscriminatorDef disc in searchClass.Discriminators)
				{
					EnsureDiscriminatorValue(classDef, disc, umlClass);
				}
				searchClass = searchClass.SuperClass;
			}

			foreach(StructuralFeatureDefinition fd in classDef.Features)
			{
				if (fd.Name == null || fd.Name.Length == 0)
				{
					Mapping.Error(InterfacesStringRes.sFeatureHasNoName(classDef.Name));
				}
				if (fd is AttributeDefinition)
					ValidateAttributeDefinition(fd as AttributeDefinition, classDef, umlClass);
				else if (fd is SingleLinkDefinition)
					ValidateSingleLinkDefinition(fd as SingleLinkDefinition, classDef, umlClass);
				// Runs after ValidateSingleLinkDefinition, which may add columns to a link, so a
				// link with a resolvable key is not flagged here just for having listed no
				// columns.
				if (fd.Columns.Count == 0)
				{
					Mapping.Error(InterfacesStringRes.sFeatureDoesNotSpecifyColumns(classDef.Name, fd.Name));
				}
			}

			if (!umlClass.IsAbstract)
			{
				// Make sure that all features are in the mapping
				for (int i = 0; i < umlClass.AllStructuralFeatures.Count; i++)
				{
					IStructuralFeature f = umlClass.AllStructuralFeatures[i];
					// AllFeatures is looked up here, so a feature mapped on a superclass
					// definition satisfies the check.
					if (f.Persistent && f.IsStoredInObject && classDef.AllFeatures[f.Name] == null) 
						Mapping.Error(InterfacesStringRes.sMissingMappingForFeature(classDef.Name, f.Name));
				}
			}
			// Make sure autoinc keyimplementations appear in only one alias...

			Dictionary<KeyDefinition, KeyImplementation> autoIncKeyImpl = new Dictionary<KeyDefinition, KeyImplementation>();
			// Example: if two aliases of the class, own or inherited, both mark key K as
			// auto-increment, the second is reported, naming both aliases.
			foreach (AliasDefinition aliasDef in classDef.AllAliases)
			{
				foreach (KeyImplementation keyImpl in aliasDef.Keys)
				{
					if (keyImpl.AutoInc)
					{
						if (autoIncKeyImpl.ContainsKey(keyImpl.Key))
							Mapping.Error(InterfacesStringRes.sInvalidMapping_DuplicateAutoIncKeyImpl(keyImpl.Key.Name, classDef.Name, autoIncKeyImpl[keyImpl.Key].Alias.Name, aliasDef.Name));
						else
							autoIncKeyImpl.Add(keyImpl.Key, keyImpl);
					}
				}
			}
		}

		/// <summary>
		/// A value counts if it belongs to this class itself or is a final value on an ancestor; a
		/// second match reports both classes. Example: A has a final value for D and its subclass B
		/// sets its own, so count reaches 2 and an error is raised.
		/// </summary>
		private void EnsureDiscriminatorValue(ClassDefinition classDef, DiscriminatorDef disc, IClass umlClass)
		{
			ClassDefinition c = classDef;
			int count = 0;
			ClassDefinition firstFoundForClass = null;
			while (c != null)
			{
				foreach(DiscriminatorValue cond in c.DiscriminatorValues)
				{
					if (cond.Discriminator == disc && (classDef == c || cond.IsFinal))
					{
						count++;
						if(firstFoundForClass != null)
							Mapping.Error(InterfacesStringRes.sMultipleDiscriminatorValuesForClass(disc.Name, c.Name, firstFoundForClass.Name));
						firstFoundForClass = c;
					}
				}
				c = c.SuperClass;
			}
			// Ensure that a disc-value exists
			if (count == 0 && !umlClass.IsAbstract)
				Mapping.Error(InterfacesStringRes.sMissingDiscriminatorValuesForClass(disc.Name, classDef.Name));
		}
		/// <summary>
		/// All checks run even after earlier ones fail, so one call can report several problems for
		/// an alias.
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
			foreach (KeyImplementation k in aliasDef.Keys)
			{
				ValidateKeyImpl(k, aliasDef, classDef, umlClass);
			}
			foreach (DiscriminatorImplementation disc in aliasDef.Discriminators)
			{
				ValidateDiscriminatorImpl(disc, aliasDef, classDef, umlClass);
			}
		}



		private void ValidateKeyImpl(KeyImplementation keyImpl, AliasDefinition aliasDef, ClassDefinition classDef, IClass umlClass)
		{
			// Example: a key whose signature has two elements but whose implementation lists one
			// key column is reported.
			if (keyImpl.Key!=null && keyImpl.KeyColumns.Count != keyImpl.Key.Signature.Count)
				Mapping.Error(InterfacesStringRes.sKeyColumnCountDiffers(classDef.Name, aliasDef.Name, keyImpl.Key.Name, keyImpl.Key.Name));
			foreach (ConstantColumnDefinition cc in keyImpl.ConstantColumns)
			{
				if (cc.ColumnRef == null)
				{
					Mapping.Error(InterfacesStringRes.sKeyHasConstantColumnWithNoName(classDef.Name, aliasDef.Name, keyImpl.Key.Name));
				}
				if (cc.Value == null || cc.Value.Length == 0)
				{
					Mapping.Error(InterfacesStringRes.sKeyHasConstantColumnWithNoValue(classDef.Name, aliasDef.Name, keyImpl.Key.Name));
				}
			}
			// Ensure that the discriminator columns of a keyImpl matches 
			// the columns for the corresponding discriminator implementation
			foreach (ColumnDefinition disc in keyImpl.DiscriminatorColumns)
			{
				bool found = false;
				foreach (DiscriminatorImplementation discImpl in aliasDef.Discriminators)
				{
					// Matching compares ColumnDefinition references, so a column with the same
					// name but a different object does not count.
					found = found || (discImpl.ColumnRef != null && discImpl.ColumnRef.Column == disc);
				}
				if (!found)
					Mapping.Error(InterfacesStringRes.sKeyImplementationHasUndefinedDiscriminatorColumn(classDef.Name, aliasDef.Name, keyImpl.Key.Name, disc.Name));
			}
		}
		private void ValidateDiscriminatorDef(DiscriminatorDef typeDisc, ClassDefinition classDef)
		{
			if (typeDisc.Signature == null || typeDisc.Signature.Length == 0)
				Mapping.Error(InterfacesStringRes.sDiscriminatorDefSignatureEmpty(classDef.Name, typeDisc.Name));
			// Ensure that the disc does not exist for any superclass
			if (classDef.SuperClass != null && ORMappingDefinition.FindDiscriminator(classDef.SuperClass, typeDisc.Name) != null)
				Mapping.Error(InterfacesStringRes.sInvalidMapping_DuplicateDiscriminatorDefs(typeDisc.Name, classDef.Name));
		}
		private void ValidateDiscriminatorValue(DiscriminatorValue typeCond, ClassDefinition classDef, IClass umlClass)
		{
			if (typeCond.Discriminator == null)
				Mapping.Error(InterfacesStringRes.sMissingNameForDiscriminatorValue(classDef.Name));
			if (typeCond.Value == null || typeCond.Value.Length == 0)
				Mapping.Error(InterfacesStringRes.sMissingValueForDiscriminatorValue(classDef.Name, typeCond.Discriminator != null ? typeCond.Discriminator.Name : null));
			if (classDef.SuperClass != null && typeCond.Discriminator != null)
			{
				// make sure that type-condition is not overriding a final type-condition
				DiscriminatorValue superCond = typeCond.Discriminator.DiscriminatorValuesByClassId(classDef.SuperClass.ClassId);
				if (superCond != null && superCond.IsFinal)
					Mapping.Error(InterfacesStringRes.sInvalidMapping_TypeCondOverridesFinalValue(typeCond.Discriminator.Name, classDef.Name));
			}
		}
		private void ValidateDiscriminatorImpl(DiscriminatorImplementation typeDisc, AliasDefinition aliasDef, ClassDefinition classDef, IClass umlClass)
		{
			if (typeDisc.Discriminator == null)
				Mapping.Error(InterfacesStringRes.sMissingDiscriminatorForDiscriminatorImpl(classDef.Name, aliasDef.Name));
			if (typeDisc.ColumnRef == null)
				Mapping.Error(InterfacesStringRes.sMissingColumnNameForDiscriminatorImpl(classDef.Name, aliasDef.Name, typeDisc.Discriminator != null ? typeDisc.Discriminator.Name : null));
		}
		private void ValidateAttributeDefinition(AttributeDefinition a, ClassDefinition classDef, IClass umlClass)
		{

			// Pseudo attributes are not checked against the model.
			if (!a.Pseudo)
			{
				// Make sure attribute is in model
				IStructuralFeature f = umlClass.AllStructuralFeatures.GetItemByName(a.Name);
				// No feature of that name gives one message; a feature that exists but is not an
				// attribute gives another.
				if (f == null)
					Mapping.Error(InterfacesStringRes.sAttributeNotInModel(classDef.Name, a.Name));
				else if (!(f is IAttribute))
					Mapping.Error(InterfacesStringRes.sAttributeDefinedButNotInModel(classDef.Name, a.Name));

			}
		}
		private void ValidateSingleLinkDefinition(SingleLinkDefinition s, ClassDefinition classDef, IClass umlClass)
		{
			// Make sure link is in model
			IStructuralFeature f = umlClass.AllStructuralFeatures.GetItemByName(s.Name);
			IAssociationEnd ast = f as IAssociationEnd;
			if (f == null)
				Mapping.Error(InterfacesStringRes.sSingleLinkNotInModel(classDef.Name, s.Name));
			else if (ast == null)
					Mapping.Error(InterfacesStringRes.sSingleLinkDefinedButNotInModel(classDef.Name, s.Name));
				else if (ast.OppositeEnd.Ordering == OrderingKind.ordered && s.OrderColumn == null)
					Mapping.Error(InterfacesStringRes.sOtherEndOfOrderedMultiLinkHasNoOrderColumn(classDef.Name, s.Name, s.OtherEndName));


			// The resolved class is stored on the link, so later calls reuse it instead of looking
			// it up again.
			if (s.OtherEnd == null)
				s.OtherEnd = Mapping.Classes[s.OtherEndName];
			if (s.OtherEnd == null)
				Mapping.Error(InterfacesStringRes.sSingleLinkKeyRefersToUndefinedClass(classDef.Name, s.Name, s.OtherEndName));
			else
			{
				// Self implicit discovery of key:
				if (s.Key==null)
				{
					// The name "<Primary>" selects the other class's primary key rather than a key
					// of that name.
					if (s.KeyName == "<Primary>")
						s.Key = Mapping.FindPrimaryKeyDefinition(s.OtherEnd);
					else if(s.KeyName!=null && s.KeyName.Length>0)
						s.Key = ORMappingDefinition.FindKeyDefinition(s.OtherEnd, s.KeyName);
					if (s.Key!=null)
					{
						// Self implicit discovery and mapping of columns
						if (s.Columns.Count==0 && s.Alias.Table!=null)
						{
							for (int i = 0; i<s.Key.Signature.Count; i++)
							{
								string columnName = s.Name;
								if (s.Key.Signature.Count > 1)
									columnName += "_"+i.ToString(CultureInfo.InvariantCulture);
								ColumnDefinition newColumn = s.Alias.Table.EnsureColumn(columnName);
								// A non-mandatory link gets nullable columns.
								newColumn.AllowNull = !s.Mandatory;
								s.Columns.Add(newColumn);
							}
						}
					}
				}
				// After implicit discovery, the key must exist and its signature count must equal
				// the link's column count.
				if(s.Key == null) 
				{
					Mapping.Error(InterfacesStringRes.sSingleLinkKeyRefersToUndefinedKey(classDef.Name, s.Name, s.KeyName, s.OtherEnd.Name));
				}
				else if(s.Key.Signature.Count!=s.Columns.Count)
				{
					Mapping.Error(InterfacesStringRes.sSingleLinkKeyColumnCountDiffers(classDef.Name, s.Name, s.OtherEnd.Name, s.KeyName));
				}
			}
		}



		private void ValidateKeyDef(KeyDefinition k, ClassDefinition classDef)
		{
			if (k.Name == null || k.Name.Length == 0)
				Mapping.Error(InterfacesStringRes.sKeyHasNoName(classDef.Name));
			if (k.Signature.Count == 0)
				Mapping.Error(InterfacesStringRes.sKeyHasEmptySignature(classDef.Name, k.Name));
			foreach(string sigElement in k.Signature)
			{
                if (sigElement == null || sigElement.Length == 0)
					Mapping.Error(InterfacesStringRes.sKeyHasEmptySignature(classDef.Name, k.Name));
				// With mappers configured, every signature element must name a known single-column
				// mapping.
				if(m_MapperDictionary!=null)
					if(m_MapperDictionary.FindSingleColumnMappingByName(sigElement)==null)
						Mapping.Error(InterfacesStringRes.sKeyHasUnknownSignature(classDef.Name, k.Name, sigElement));
			}
			// Ensure that keys does not exist for superclasses
			if (classDef.SuperClass != null && ORMappingDefinition.FindKeyDefinition(classDef.SuperClass, k.Name) != null)
				Mapping.Error(InterfacesStringRes.sInvalidMapping_DuplicateKeyDefs(k.Name, classDef.Name));
		}
	}
}
