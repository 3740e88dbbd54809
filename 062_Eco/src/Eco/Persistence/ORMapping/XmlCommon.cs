/*
 * Holds the element and attribute names of the OR mapping XML as constants, grouped by the part of
 * the mapping they name: globals, classes and aliases, database tables, keys, discriminators,
 * attributes and single links.
 */
using System;
namespace Eco.Persistence.ORMapping
{
	/// <summary>
	/// This class exists so that xml-strings does not have to be written more than once,
	/// when writing translators.
	/// </summary>
	internal abstract class XmlCommon
	{
		/// <summary>
		/// Each value is a const, so the compiler copies the literal into every place that uses it,
		/// and a change only takes effect where that code is rebuilt.
		/// </summary>
		internal const string NodeName_Globals = "Globals";
		internal const string NodeName_ImplicitAliasInFeatures = "ImplicitAliasInFeatures";
		internal const string NodeName_ImplicitColumnInFeatures = "ImplicitColumnInFeatures";

		internal const string NodeName_Classes = "Classes";
		internal const string NodeName_ORMapping = "ORMapping";

		/// <summary>
		/// The XML element is ClassDef, not Class; aliases, keys, attributes and single links
		/// likewise carry a Def suffix in their element names.
		/// </summary>
		internal const string NodeName_Class = "ClassDef";
		internal const string AttributeName_Name = "Name";
		internal const string AttributeName_SuperClass = "SuperClass";

		internal const string NodeName_Alias = "AliasDef";

		// Database, Table and Column
		internal const string NodeName_Database = "Database";
		internal const string NodeName_Table = "Table";
		internal const string NodeName_Column = "Column";
		internal const string NodeName_Index = "Index";
		internal const string NodeName_ForeignKey = "ForeignKey";

		internal const string AttributeName_ForeignColumns = "ForeignColumns";
		internal const string AttributeName_AllowImplicitDefinitions = "AllowImplicitDefinitions";
		/// <summary>
		/// Same text as NodeName_Table; an element and an attribute with this name are told apart
		/// only by where they sit in the XML.
		/// </summary>
		internal const string AttributeName_Table = "Table";
		internal const string AttributeName_Database = "Database";
		internal const string AttributeName_IsMainAlias = "IsMainAlias";
		internal const string AttributeName_Type = "Type";

		internal const string AttributeName_IsCaseSensitive = "IsCaseSensitive";
		internal const string AttributeName_IsUnique = "IsUnique";
		internal const string AttributeName_IsPrimary = "IsPrimary";
		internal const string AttributeName_IsDescending = "IsDescending";
        internal const string AttributeName_IsFilteredOnNotNull = "IsFilteredOnNotNull";
		internal const string AttributeName_DefaultValue = "DefaultValue";
		internal const string AttributeName_ExtentRequiresDiscriminator = "ExtentRequiresDiscriminator";
		internal const string AttributeName_ContainsStartTime = "ContainsStartTime";
		internal const string AttributeName_ContainsStopTime = "ContainsStopTime";

		// Keys
		internal const string NodeName_KeyDef = "KeyDef";
		internal const string AttributeName_Signature = "Signature";
		internal const string AttributeName_IsId = "IsId";
		internal const string AttributeName_KeyMapper = "KeyMapper";

		internal const string NodeName_KeyImpl = "KeyImpl";
		/// <summary>
		/// The constant is named AutoInc, but the XML attribute it names is IsAutoInc.
		/// </summary>
		internal const string AttributeName_AutoInc = "IsAutoInc";

		internal const string NodeName_KeyColumn = "KeyColumn";
		internal const string NodeName_DiscriminatorColumn = "DiscriminatorColumn";
		internal const string NodeName_ConstantColumn = "ConstantColumn";
		/// <summary>
		/// Same text as NodeName_Column, used as an attribute name rather than an element name.
		/// </summary>
		internal const string AttributeName_Column = "Column";
		internal const string AttributeName_Value = "Value";

		// TypeDiscriminator
		internal const string NodeName_TypeDiscriminatorDef = "DiscriminatorDef";
		internal const string AttributeName_Alias = "Alias";
		// TypeCondition
		internal const string NodeName_TypeCondition = "DiscriminatorValue";
		/// <summary>
		/// The TypeDiscriminator, TypeCondition and TypeDiscriminatorImpl constants name XML called
		/// DiscriminatorDef, DiscriminatorValue and DiscriminatorImpl.
		/// </summary>
		internal const string AttributeName_IsFinal = "IsFinal";
		// TypeDiscriminatorImpl
		internal const string NodeName_TypeDiscriminatorImpl = "DiscriminatorImpl";
		internal const string AttributeName_Parent = "Parent";
		internal const string AttributeName_Local = "Local";

		// Attributes
		internal const string NodeName_Attribute = "AttributeDef";
		internal const string AttributeName_AttributeMapper = "AttributeMapper";
		internal const string AttributeName_Columns = "Columns";
		/// <summary>
		/// Spelled with upper-case NULL; XML names are case-sensitive, so AllowNull would not
		/// match.
		/// </summary>
		internal const string AttributeName_AllowNull = "AllowNULL";
		internal const string AttributeName_Length = "Length";
		internal const string AttributeName_Precision = "Precision";
		internal const string AttributeName_Scale = "Scale";
		/// <summary>
		/// The XML attribute is IsPseudo although the constant is named Pseudo.
		/// </summary>
		internal const string AttributeName_Pseudo = "IsPseudo";
	
		// SingleLinks
		internal const string NodeName_SingleLink = "SingleLinkDef";
		internal const string AttributeName_Key = "Key";
		internal const string AttributeName_OrderColumn = "OrderColumn";
		internal const string AttributeName_Mandatory = "Mandatory";
		internal const string AttributeName_IsConstrained = "IsConstrained";
	}
}
