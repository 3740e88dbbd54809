/*
 * Holds as constants the element and attribute names of the XML form of an OR mapping, and a
 * StringWriter whose Encoding reports UTF-8.
 */
using System;
using System.Text;
using System.IO;


namespace Eco.Persistence.ORMapping
{
	/// <summary>
	/// Abstract with a protected constructor, so it is never created directly; its members are
	/// constants read through the type name.
	/// </summary>
	internal abstract class XmlCommon
	{
		internal const string NodeName_Globals = "Globals";
		internal const string NodeName_ImplicitAliasInFeatures = "ImplicitAliasInFeatures";
		internal const string NodeName_ImplicitColumnInFeatures = "ImplicitColumnInFeatures";
		internal const string NodeName_Classes = "Classes";
		internal const string NodeName_ORMapping = "ORMapping";
		/// <summary>
		/// Several constant names differ from their XML text: Class is ClassDef,
		/// TypeDiscriminatorDef is DiscriminatorDef, TypeCondition is DiscriminatorValue and
		/// TypeDiscriminatorImpl is DiscriminatorImpl.
		/// </summary>
		internal const string NodeName_Class = "ClassDef";
		internal const string AttributeName_SuperClass = "SuperClass";
		internal const string AttributeName_Name = "Name";
	
		internal const string NodeName_Alias = "AliasDef";
	
		internal const string NodeName_Database = "Database";
		internal const string NodeName_Table = "Table";
		internal const string NodeName_Column = "Column";
		internal const string NodeName_Index = "Index";
		internal const string NodeName_ForeignKey = "ForeignKey";
		internal const string AttributeName_ForeignColumns = "ForeignColumns";
		internal const string AttributeName_AllowImplicitDefinitions = "AllowImplicitDefinitions";
		/// <summary>
		/// "Table" and "Column" serve both as element and as attribute names, so context decides
		/// which is meant.
		/// </summary>
		internal const string AttributeName_Table = "Table";
		internal const string AttributeName_Database = "Database";
		internal const string AttributeName_IsMainAlias = "IsMainAlias";
		internal const string AttributeName_Type = "Type";

		internal const string AttributeName_IsCaseSensitive = "IsCaseSensitive";
		internal const string AttributeName_IsUnique = "IsUnique";
		internal const string AttributeName_IsPrimary = "IsPrimary";
		internal const string AttributeName_IsDescending = "IsDescending";


		internal const string AttributeName_DefaultValue = "DefaultValue";


		internal const string AttributeName_ExtentRequiresDiscriminator = "ExtentRequiresDiscriminator";

		internal const string AttributeName_ContainsStartTime = "ContainsStartTime";
		internal const string AttributeName_ContainsStopTime = "ContainsStopTime";

		internal const string NodeName_KeyDef = "KeyDef";
		internal const string AttributeName_Signature = "Signature";
		internal const string AttributeName_IsId = "IsId";
		internal const string AttributeName_KeyMapper = "KeyMapper";

		internal const string NodeName_KeyImpl = "KeyImpl";
		/// <summary>
		/// The XML spelling differs from the constant name here, as it does for Pseudo (IsPseudo)
		/// and AllowNull (AllowNULL); XML names are case-sensitive, so these must match exactly.
		/// </summary>
		internal const string AttributeName_AutoInc = "IsAutoInc";

		internal const string NodeName_KeyColumn = "KeyColumn";
		internal const string NodeName_DiscriminatorColumn = "DiscriminatorColumn";
		internal const string NodeName_ConstantColumn = "ConstantColumn";
		internal const string AttributeName_Column = "Column";
		internal const string AttributeName_Value = "Value";
	
		internal const string NodeName_TypeDiscriminatorDef = "DiscriminatorDef";
		internal const string AttributeName_Alias = "Alias";
		internal const string NodeName_TypeCondition = "DiscriminatorValue";
		internal const string AttributeName_IsFinal = "IsFinal";
		internal const string NodeName_TypeDiscriminatorImpl = "DiscriminatorImpl";

		internal const string AttributeName_Parent = "Parent";
		internal const string AttributeName_Local = "Local";

		internal const string NodeName_Attribute = "AttributeDef";
		internal const string AttributeName_AttributeMapper = "AttributeMapper";
		internal const string AttributeName_Columns = "Columns";
		internal const string AttributeName_AllowNull = "AllowNULL";
		internal const string AttributeName_Length = "Length";
		internal const string AttributeName_Pseudo = "IsPseudo";


		internal const string NodeName_SingleLink = "SingleLinkDef";
		internal const string AttributeName_Key = "Key";
		internal const string AttributeName_OrderColumn = "OrderColumn";
		internal const string AttributeName_Mandatory = "Mandatory";
		internal const string AttributeName_IsConstrained = "IsConstrained";





		protected XmlCommon()
		{
		}
	}

	/// <summary>
	/// A StringWriter reports UTF-16 by default, and an XmlWriter over it writes that encoding into
	/// the declaration. Overriding Encoding makes the declaration say utf-8, while the text itself
	/// stays a .NET string.
	/// </summary>
	internal class Utf8StringWriter : System.IO.StringWriter
	{
		public override Encoding Encoding
		{
			get
			{
				return Encoding.UTF8;
			}
		}
	}
}
