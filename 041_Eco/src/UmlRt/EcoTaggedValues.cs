/*
 * Names the tags under which model elements carry Eco settings, each as a static descriptor
 * object, and turns the stored strings of the enumerated settings into typed values. The nested
 * EnumTV subclasses each pair a Tag string with its accepted spellings in AllValues and a GetValue
 * that reads the tag from an ITaggedValueCollection. They differ in how they treat a missing tag
 * or an unknown string. Some return a caller-supplied default for a Default marker, some fall back
 * to a fixed value and never throw, and the rest throw ArgumentOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using Eco.Interfaces;
using Eco.Handles;
using Eco.Collections;

namespace Eco.UmlRt
{
	/// <summary>
	/// Abstract and derived from UmlTaggedValues; here it adds only constants, static tag
	/// descriptors and nested types, all reached through the class name.
	/// </summary>
	public abstract class EcoTaggedValues : UmlTaggedValues
	{
		/// <summary>
		/// Most tag strings below begin with this prefix, written out literally rather than built
		/// from this constant.
		/// </summary>
		public const string EcoPrefix = "Eco.";
		public const string Name = "<Name>";
		/// <summary>
		/// Same text as the Default marker of OptimisticLockingTV, DeleteActionTV and
		/// LinkFetchStrategyTV.
		/// </summary>
		public const string Default_Value = "<Default>";

		//=================================================
		// Tagged value declarations
		//=================================================
		#region Tagged value declarations
		public static readonly StringTV InnerLinkName = new StringTV("Eco.InnerLinkName");
		public static readonly StringTV LinkRoleName = new StringTV("Eco.LinkRoleName");
		public static readonly StringTV ModeledName = new StringTV("Eco.ModeledName");
		public static readonly StringTV TableName = new StringTV("Eco.TableName");
		public static readonly StringTV PMapperName = new StringTV("Eco.PMapper");
		public static readonly StringTV PrimaryKey = new StringTV("Eco.PrimaryKey");
		public static readonly StringTV PrimaryKeyMapper = new StringTV("Eco.PrimaryKeyMapper");
		public static readonly StringTV Discriminator = new StringTV("Eco.Discriminator");
		public static readonly StringTV DiscriminatorImpl = new StringTV("Eco.DiscriminatorImpl");
		public static readonly StringTV DiscriminatorValue = new StringTV("Eco.DiscriminatorValue");
		public static readonly StringTV DefaultStringRepresentation = new StringTV("Eco.DefaultStringRepresentation");
		public static readonly StringTV DerivationExpressions = new StringTV("Eco.DerivationExpressions");
		public static readonly StringTV FormerNames = new StringTV("Eco.FormerNames");
		public static readonly StringTV RegionDefinitions = new StringTV("Eco.RegionDefinitions");

		/// <summary>
		/// Uses LengthTV, whose only addition to StringTV is the DefaultLength constant.
		/// </summary>
		public static readonly LengthTV Length = new LengthTV("Eco.Length");
		public static readonly IntTV Precision = new IntTV("Eco.Precision", -1);
		public static readonly IntTV Scale = new IntTV("Eco.Scale", -1);
		public static readonly StringTV ColumnName = new StringTV("Eco.ColumnName");
		public static readonly StringTV DbSignature = new StringTV("Eco.DbSignature");
		public static readonly StringTV DerivationOCL = new StringTV("Eco.DerivationOCL");
		public static readonly StringTV DerivationOCLSet = new StringTV("Eco.DerivationOCLSet");
		public static readonly StringTV DefaultDBValue = new StringTV("Eco.DefaultDBValue");
		/// <summary>
		/// The field name differs from its tag string, Eco.StateAttribute; IsStateAttribute below
		/// is a separate boolean tag.
		/// </summary>
		public static readonly StringTV StateAttributeDeprecated = new StringTV("Eco.StateAttribute");
		public static readonly StringTV Representation = new StringTV("Eco.Representation");
		/// <summary>
		/// Read through BlobTypeEnumTV.GetValue, which maps the stored string onto BlobTypeEnum.
		/// </summary>
		public static readonly BlobTypeEnumTV BlobType = new BlobTypeEnumTV();
		/// <summary>
		/// Underlying values follow declaration order, None = 0 through SVG = 5, so inserting or
		/// reordering members changes their numbers.
		/// </summary>
		public enum BlobTypeEnum
		{
			None,
			Image,
			Blob,
			XamlSymbol,
			RichText,
			SVG
		}
		/// <summary>
		/// Read through BusinessDeleteRuleEnumTV.GetValue; the enum it yields is also the type of
		/// BusinessDeleteServiceEventArgs.BusinessDeleteSetting.
		/// </summary>
		public static readonly BusinessDeleteRuleEnumTV BusinessDeleteRule = new BusinessDeleteRuleEnumTV();
		/// <summary>
		/// NotDecided is first, so it is 0 and the enum's default, and GetValue also returns it for
		/// a missing or unrecognised tag.
		/// </summary>
		public enum BusinessDeleteRuleEnum
		{
			NotDecided,
			MustBeEmpty,
			NeedNotBeEmptyButWarn,
			NeedNotBeEmptyNoWarning
		}

		public static readonly StringTV Presentation = new StringTV("Eco.Presentation");
		public static readonly StringTV PresentationUnit = new StringTV("Eco.PresentationUnit");
		public static readonly StringTV HiliteGridColumn = new StringTV("Eco.HiliteGridColumn");
		public static readonly StringTV SeekerDefaultOrderColumnName = new StringTV("Eco.SeekerDefaultOrderColumnName");
		public static readonly StringTV SeekerDefaultOrderReverseState = new StringTV("Eco.SeekerDefaultOrderReverseState");
		public static readonly BooleanTV RestAllowed = new BooleanTV("Eco.RestAllowed");
		public static readonly BooleanTV UIAllowed = new BooleanTV("Eco.UIAllowed");

		public static readonly BooleanTV AutoSave = new BooleanTV("Eco.AutoSave");
		public static readonly BooleanTV ExecuteOnInitialShow = new BooleanTV("Eco.ExecuteOnInitialShow");
		public static readonly BooleanTV AlwaysShowActions = new BooleanTV("Eco.AlwaysShowActions");
		public static readonly StringTV ContentOverrideType = new StringTV("Eco.ContentOverrideType");
		public static readonly StringTV ContentOverrideTypeDesignTimePath = new StringTV("Eco.ContentOverrideTypeDesignTimePath");
		public static readonly StringTV PresentationLinkRole = new StringTV("Eco.PresentationLinkRole");
		public static readonly StringTV PresentationInnerLink = new StringTV("Eco.PresentationInnerLink");
		public static readonly BooleanTV Versioned = new BooleanTV("Eco.Versioned");
		public static readonly BooleanTV VersionedStopTimeOnAllTables = new BooleanTV("Eco.VersionedStopTimeOnAllTables");
		public static readonly BooleanTV GenerateDefaultRegions = new BooleanTV("Eco.GenerateDefaultRegions");
		public static readonly BooleanTV GenerateDefaultRegion = new BooleanTV("Eco.GenerateDefaultRegion");
		public static readonly BooleanTV GenerateMultiplicityConstraints = new BooleanTV("Eco.GenerateMultiplicityConstraints");
		public static readonly BooleanTV InitializeNullableStringsToNull = new BooleanTV("Eco.InitializeNullableStringsToNull");
		public static readonly BooleanTV AllowNULL = new BooleanTV("Eco.AllowNULL");
		public static readonly BooleanTV DelayedFetch = new BooleanTV("Eco.DelayedFetch");
		public static readonly BooleanTV DerivedSettable = new BooleanTV("Eco.DerivedSettable");
		public static readonly BooleanTV Embed = new BooleanTV("Eco.Embed");
		public static readonly BooleanTV IsStateAttribute = new BooleanTV("Eco.IsStateAttribute");
		public static readonly BooleanTV IsTrigger = new BooleanTV("Eco.IsTrigger");
		public static readonly BooleanTV Ordered = new BooleanTV("Eco.Ordered");
		public static readonly BooleanTV HasUserCode = new BooleanTV("Eco.HasUserCode");
		public static readonly BooleanTV IsConstrained = new BooleanTV("Eco.IsConstrained");
		/// <summary>
		/// The field name differs from its tag string, Eco.Database.
		/// </summary>
		public static readonly StringTV DatabaseName = new StringTV("Eco.Database");
		public static readonly StringTV Body = new StringTV("Eco.Body");
		public static readonly StringTV Precondition = new StringTV("Eco.Precondition");
		/// <summary>
		/// Shared descriptor instance; callers read the setting through its GetValue.
		/// </summary>
		public static readonly OptimisticLockingTV OptimisticLocking = new OptimisticLockingTV();
		/// <summary>
		/// Maps the Eco.OptimisticLocking tag onto OptimisticLockingMode, and the Default marker
		/// lets a model element defer to a mode chosen by the caller.
		/// </summary>
		public class OptimisticLockingTV : EnumTV
		{
			public const string Default = "<Default>";
			public const string Off = "Off";
			public const string ModifiedMembers = "ModifiedMembers";
			public const string AllMembers = "AllMembers";
			public const string TimeStamp = "TimeStamp";


			public override string Tag { get { return "Eco.OptimisticLocking"; } }
			public override IEnumerable<string> AllValues { get { return new string[] { Default, Off, ModifiedMembers, AllMembers, TimeStamp }; } }
			/// <summary>
			/// Trace: a stored "TimeStamp" gives OptimisticLockingMode.TimeStamp; a string equal to
			/// Default, which is also the fallback handed to ValueForTag, gives defaultValue; any
			/// other string throws.
			/// </summary>
			public OptimisticLockingMode GetValue(ITaggedValueCollection taggedValues, OptimisticLockingMode defaultValue)
			{
				// A null collection throws ArgumentNullException before any lookup.
				if (taggedValues == null)
					throw new ArgumentNullException("taggedValues");

				string value = taggedValues.ValueForTag(Tag, Default);
				// The first StrEqual match decides; a string matching none of the five spellings
				// reaches the throw, whose message is built from Tag, FormatAllValues() and the
				// offending value.
				if (StrEqual(value, Default)) return defaultValue;
				else if (StrEqual(value, Off)) return OptimisticLockingMode.Off;
				else if (StrEqual(value, ModifiedMembers)) return OptimisticLockingMode.ModifiedMembers;
				else if (StrEqual(value, AllMembers)) return OptimisticLockingMode.AllMembers;
				else if (StrEqual(value, TimeStamp)) return OptimisticLockingMode.TimeStamp;
				else throw new ArgumentOutOfRangeException("value", InterfacesStringRes.sEnumValueNotInRange(Tag, FormatAllValues(), value));
			}
		}

		public static readonly DeleteActionTV DeleteAction = new DeleteActionTV();
		/// <summary>
		/// Maps the Eco.DeleteAction tag onto the UmlRt.DeleteAction enum, with the same rules as
		/// OptimisticLockingTV: Default defers to the caller, and unknown strings throw.
		/// </summary>
		public class DeleteActionTV : EnumTV
		{
			public const string Default = "<Default>";
			public const string Allow = "Allow";
			public const string Prohibit = "Prohibit";
			public const string Cascade = "Cascade";

			public override string Tag { get { return "Eco.DeleteAction"; } }
			public override IEnumerable<string> AllValues { get { return new string[] { Default, Allow, Prohibit, Cascade }; } }
			/// <summary>
			/// Reads the string with Default as its fallback and leaves every decision to
			/// StringToDeleteAction.
			/// </summary>
			public DeleteAction GetValue(ITaggedValueCollection taggedValues, DeleteAction defaultValue)
			{
				if (taggedValues == null)
					throw new ArgumentNullException("taggedValues");

				string value = taggedValues.ValueForTag(Tag, Default);
				return StringToDeleteAction(value, defaultValue);
			}
			/// <summary>
			/// Public so a raw string can be converted without a tagged-value collection; a string
			/// equal to Default returns defaultValue, Allow, Prohibit and Cascade map to their
			/// members, and anything else throws.
			/// </summary>
			public DeleteAction StringToDeleteAction(string value, DeleteAction defaultValue)
			{
				// The UmlRt. qualifier is needed: unqualified, DeleteAction here would name the
				// outer static field of type DeleteActionTV, and DeleteAction.Allow would then be
				// this class's string constant, not the enum member.
				if (StrEqual(value, Default)) return defaultValue;
				else if (StrEqual(value, Allow)) return UmlRt.DeleteAction.Allow;
				else if (StrEqual(value, Prohibit)) return UmlRt.DeleteAction.Prohibit;
				else if (StrEqual(value, Cascade)) return UmlRt.DeleteAction.Cascade;
				else throw new ArgumentOutOfRangeException("value", InterfacesStringRes.sEnumValueNotInRange(Tag, FormatAllValues(), value));
			}
		}

		public static readonly SaveActionTV SaveAction = new SaveActionTV();
		/// <summary>
		/// Has no Default marker and takes no default argument, so a stored value must be one of
		/// Freeze, DbAssign or None.
		/// </summary>
		public class SaveActionTV : EnumTV
		{
			public const string Freeze = "Freeze";
			public const string DbAssign = "DbAssign";
			public const string None = "None";
			static SaveAction m_Instance;

			public override string Tag { get { return "Eco.SaveAction"; } }
			public override IEnumerable<string> AllValues { get { return new string[] { Freeze, DbAssign, None }; } }
			public SaveAction GetValue(ITaggedValueCollection taggedValues)
			{
				if (taggedValues == null)
					throw new ArgumentNullException("taggedValues");

				// ValueForTag is called without a fallback string, unlike the readers that pass
				// Default.
				string value = taggedValues.ValueForTag(Tag);
				// Qualified with UmlRt. for the same reason as in DeleteActionTV: unqualified,
				// SaveAction here names the outer static field of type SaveActionTV.
				if (StrEqual(value, Freeze)) return UmlRt.SaveAction.Freeze;
				else if (StrEqual(value, DbAssign)) return UmlRt.SaveAction.DbAssign;
				else if (StrEqual(value, None)) return UmlRt.SaveAction.None;
				else throw new ArgumentOutOfRangeException("value", InterfacesStringRes.sEnumValueNotInRange(Tag, FormatAllValues(), value));
			}
			public static SaveAction Instance
			{
				get { return m_Instance; }
			}
		}

		public static readonly DefaultRegionModeTV DefaultRegionMode = new DefaultRegionModeTV();
		/// <summary>
		/// Its Default marker is the bare word Default, unlike the bracketed &lt;Default&gt; of
		/// OptimisticLockingTV and DeleteActionTV.
		/// </summary>
		public class DefaultRegionModeTV : EnumTV
		{
			public const string Default = "Default";
			public const string None = "None";
			public const string Existence = "Existence";
			public const string IndependentCascade = "IndependentCascade";
			public const string Cascade = "Cascade";

			public override string Tag { get { return "Eco.DefaultRegionMode"; } }
			public override IEnumerable<string> AllValues { get { return new string[] { Default, None, Existence, IndependentCascade, Cascade }; } }
			/// <summary>
			/// Trace: a stored "Existence" gives AssociationEndDefaultRegionMode.Existence;
			/// "Default", also the fallback passed to ValueForTag, gives defaultValue; an unlisted
			/// string throws ArgumentOutOfRangeException.
			/// </summary>
			public AssociationEndDefaultRegionMode GetValue(ITaggedValueCollection taggedValues, AssociationEndDefaultRegionMode defaultValue)
			{
				if (taggedValues == null)
					throw new ArgumentNullException("taggedValues");

				string value = taggedValues.ValueForTag(Tag, Default);
				if (StrEqual(value, Default)) return defaultValue;
				else if (StrEqual(value, None)) return AssociationEndDefaultRegionMode.None;
				else if (StrEqual(value, Existence)) return AssociationEndDefaultRegionMode.Existence;
				else if (StrEqual(value, Cascade)) return AssociationEndDefaultRegionMode.Cascade;
				else if (StrEqual(value, IndependentCascade)) return AssociationEndDefaultRegionMode.IndependentCascade;
				else throw new ArgumentOutOfRangeException("value", InterfacesStringRes.sEnumValueNotInRange(Tag, FormatAllValues(), value));
			}
		}

		public static readonly TableMappingTV TableMapping = new TableMappingTV();
		/// <summary>
		/// Like SaveActionTV, it has no Default marker: Own, Parent and Children are the only
		/// accepted spellings, and anything else throws.
		/// </summary>
		public class TableMappingTV : EnumTV
		{
			public const string Own = "Own";
			public const string Parent = "Parent";
			public const string Children = "Children";

			public override string Tag { get { return "Eco.TableMapping"; } }
			public override IEnumerable<string> AllValues { get { return new string[] { Own, Parent, Children }; } }
			public TableMapping GetValue(ITaggedValueCollection taggedValues)
			{
				if (taggedValues == null)
					throw new ArgumentNullException("taggedValues");

				string value = taggedValues.ValueForTag(Tag);
				// UmlRt. is needed because TableMapping here names the outer static field of type
				// TableMappingTV.
				if (StrEqual(value, Own)) return UmlRt.TableMapping.Own;
				else if (StrEqual(value, Parent)) return UmlRt.TableMapping.Parent;
				else if (StrEqual(value, Children)) return UmlRt.TableMapping.Children;
				else throw new ArgumentOutOfRangeException("value", InterfacesStringRes.sEnumValueNotInRange(Tag, FormatAllValues(), value));
			}
		}

		public static readonly LinkFetchStrategyTV LinkFetchStrategy = new LinkFetchStrategyTV();
		/// <summary>
		/// The &lt;Default&gt; string maps to the enum member LinkFetchStrategy.Default rather than
		/// to a caller-supplied value, and no fallback is passed to ValueForTag.
		/// </summary>
		public class LinkFetchStrategyTV : EnumTV
		{
			public const string Default = "<Default>";
			public const string IdsOnly = "IdsOnly";
			public const string FetchObjects = "FetchObjects";

			public override string Tag { get { return "Eco.LinkFetchStrategy"; } }
			public override IEnumerable<string> AllValues { get { return new string[] { Default, IdsOnly, FetchObjects }; } }
			public LinkFetchStrategy GetValue(ITaggedValueCollection taggedValues)
			{
				if (taggedValues == null)
					throw new ArgumentNullException("taggedValues");

				string value = taggedValues.ValueForTag(Tag);
				// UmlRt. is needed because LinkFetchStrategy here names the outer static field of
				// type LinkFetchStrategyTV.
				if (StrEqual(value, Default)) return UmlRt.LinkFetchStrategy.Default;
				else if (StrEqual(value, IdsOnly)) return UmlRt.LinkFetchStrategy.IdsOnly;
				else if (StrEqual(value, FetchObjects)) return UmlRt.LinkFetchStrategy.FetchObjects;
				else throw new ArgumentOutOfRangeException("value", InterfacesStringRes.sEnumValueNotInRange(Tag, FormatAllValues(), value));
			}
		}

		public static readonly StringTV DefaultColor = new StringTV("Eco.DefaultColor");
		public static readonly StringTV DefaultSuperClass = new StringTV("Eco.DefaultSuperClass");
		public static readonly BooleanTV IsSingleton = new BooleanTV("Eco.IsSingleton");
		public static readonly WECPOFDoubleClickActionTV WECPOFDoubleClickAction = new WECPOFDoubleClickActionTV();
		public enum WECPOFDoubleClickActionEnum
		{
			None,
			DefaultAction,
			ModalOkPrecedence,
		}
		/// <summary>
		/// Never throws: a null collection, a missing tag and an unrecognised string all give
		/// ModalOkPrecedence, so None and DefaultAction result only when written explicitly.
		/// </summary>
		public class WECPOFDoubleClickActionTV : EnumTV
		{
			public const string None = "None";
			public const string DefaultAction = "DefaultAction";
			public const string ModalOkPrecedence = "ModalOkPrecedence";

			public override string Tag { get { return "Eco.WECPOFDoubleClickAction"; } }
			public override IEnumerable<string> AllValues { get { return new string[] { None, DefaultAction, ModalOkPrecedence }; } }
			public WECPOFDoubleClickActionEnum GetValue(ITaggedValueCollection taggedValues)
			{
				// A null collection is treated like a missing tag here, unlike the other readers,
				// which throw ArgumentNullException.
				if (taggedValues == null) return WECPOFDoubleClickActionEnum.ModalOkPrecedence;
				ITaggedValue tv = taggedValues.GetItemByTag(Tag);
				// GetItemByTag returns null for a missing tag, which is checked before tv.Value is
				// read.
				if (tv == null) return WECPOFDoubleClickActionEnum.ModalOkPrecedence;
				string value = tv.Value;
				if (StrEqual(value, None)) return WECPOFDoubleClickActionEnum.None;
				else if (StrEqual(value, DefaultAction)) return WECPOFDoubleClickActionEnum.DefaultAction;
				else if (StrEqual(value, ModalOkPrecedence)) return WECPOFDoubleClickActionEnum.ModalOkPrecedence;
				else return WECPOFDoubleClickActionEnum.ModalOkPrecedence;
			}

		}
		public static readonly StringTV InitialZoom = new StringTV("InitialZoom");

		/// <summary>
		/// Maps Eco.BlobType onto BlobTypeEnum without ever throwing for content: a missing tag and
		/// an unrecognised string both give Blob.
		/// </summary>
		public class BlobTypeEnumTV : EnumTV
		{
			public const string None = "None";
			public const string Image = "Image";
			public const string Blob = "Blob";
			public const string XamlSymbol = "XamlSymbol";
			public const string RichText = "RichText";
			public const string SVG = "SVG";

			public override string Tag { get { return "Eco.BlobType"; } }
			public override IEnumerable<string> AllValues { get { return new string[] { None, Image, Blob, XamlSymbol, RichText }; } }
			public BlobTypeEnum GetValue(ITaggedValueCollection taggedValues)
			{
				if (taggedValues == null)
					throw new ArgumentNullException("taggedValues");
				// GetItemByTag tells a missing tag apart from a stored value: a missing tag gives
				// Blob, while a stored "None" gives BlobTypeEnum.None.
				ITaggedValue tv = taggedValues.GetItemByTag(Tag);
				if (tv == null) return BlobTypeEnum.Blob;
				string value = tv.Value;
				// Every spelling maps to the member of the same name, and a string matching none
				// of them falls through to Blob.
				if (StrEqual(value, None)) return BlobTypeEnum.None;
				else if (StrEqual(value, Image)) return BlobTypeEnum.Image;
				else if (StrEqual(value, Blob)) return BlobTypeEnum.Blob;
				else if (StrEqual(value, XamlSymbol)) return BlobTypeEnum.XamlSymbol;
				else if (StrEqual(value, RichText)) return BlobTypeEnum.RichText;
				else if (StrEqual(value, SVG)) return BlobTypeEnum.SVG;
				else return BlobTypeEnum.Blob;
			}

		}

		/// <summary>
		/// Spellings mirror BusinessDeleteRuleEnum one to one; only a null collection throws, and
		/// every other unmatched case settles on NotDecided.
		/// </summary>
		public class BusinessDeleteRuleEnumTV : EnumTV
		{
			public const string NotDecided = "NotDecided";
			public const string MustBeEmpty = "MustBeEmpty";
			public const string NeedNotBeEmptyButWarn = "NeedNotBeEmptyButWarn";
			public const string NeedNotBeEmptyNoWarning = "NeedNotBeEmptyNoWarning";

			public override string Tag { get { return "Eco.BusinessDeleteRule"; } }
			public override IEnumerable<string> AllValues { get { return new string[] { NotDecided, MustBeEmpty, NeedNotBeEmptyButWarn, NeedNotBeEmptyNoWarning }; } }

			public BusinessDeleteRuleEnum GetValue(ITaggedValueCollection taggedValues)
			{
				if (taggedValues == null)
					throw new ArgumentNullException("taggedValues");
				ITaggedValue tv = taggedValues.GetItemByTag(Tag);
				// A missing tag gives NotDecided, the same result as an unrecognised string.
				if (tv == null) return BusinessDeleteRuleEnum.NotDecided;
				string value = tv.Value;
				if (StrEqual(value, NotDecided)) return BusinessDeleteRuleEnum.NotDecided;
				else if (StrEqual(value, MustBeEmpty)) return BusinessDeleteRuleEnum.MustBeEmpty;
				else if (StrEqual(value, NeedNotBeEmptyButWarn)) return BusinessDeleteRuleEnum.NeedNotBeEmptyButWarn;
				else if (StrEqual(value, NeedNotBeEmptyNoWarning)) return BusinessDeleteRuleEnum.NeedNotBeEmptyNoWarning;
				else return BusinessDeleteRuleEnum.NotDecided;
			}
		}

		/// <summary>
		/// Adds only the DefaultLength constant to StringTV; the tag value stays a string in this
		/// class.
		/// </summary>
		public class LengthTV : StringTV
		{
			/// <summary>
			/// Exposed as LengthTV.DefaultLength; nothing in this class applies it.
			/// </summary>
			public const int DefaultLength = 255;

			public LengthTV(string tag)
				: base(tag)
			{ }
		}
		#endregion
	}
}
