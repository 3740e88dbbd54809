/*
 * Defines the category strings that EcoListener accepts and a set of static BooleanSwitch
 * instances that turn each kind of tracing on or off. EcoLogSwitches exposes one boolean property
 * per switch. Most setters act only when the value changes and then call a private DoSet method,
 * and several of those also set the shared origin switch. The static constructor sets six of the
 * properties to DefaultLogState, which is false. The switch classes have internal constructors, so
 * instances can only be created inside this assembly.
 */
using System;
using System.Diagnostics;

namespace Eco.Logging
{

	public sealed class EcoTraceCategories
	{
		public const string Ocl = "Eco.Ocl";
		public const string OclActionExecute = "Eco.Ocl.ActionExecute";
		public const string OclActionEnable = "Eco.Ocl.ActionEnable";
		public const string OclMethod = "Eco.Ocl.Method";
		public const string Sql = "Eco.Sql";
		public const string SqlParams = "Eco.SqlParams";
		public const string SqlMeta = "Eco.SqlMeta";
		public const string PMapper = "Eco.PMapper";
		public const string Regions = "Eco.Regions";
		public const string Validation = "Eco.Validation";
		
		/// <summary>
		/// Accepted by IsEcoCategory, but EcoLogSwitches has no switch for it.
		/// </summary>
		public const string NorviRenServerDebug = "NorviRenServerDebug";
		
		public const string Wecpof = "Wecpof";
		
		public const string EAL = "EAL";
		
		private EcoTraceCategories() { }

		/// <summary>
		/// Matches by exact, case-sensitive equality against each constant declared above, so null
		/// or "eco.sql" returns false.
		/// </summary>
		public static bool IsEcoCategory(string category)
		{
			return
				category == Ocl ||
				category == OclActionExecute ||
				category == OclActionEnable ||
                category == EAL ||
				category == OclMethod ||
				category == Sql ||
				category == SqlParams ||
				category == PMapper ||
				category == Regions ||
				category == SqlMeta ||
				category == Wecpof || 
				category == NorviRenServerDebug ||
				category == Validation;
		}

		public static string Separator
		{
			get { return c_Separator; }
			set { c_Separator = value; }
		}
		private static string c_Separator = "===";
	}

	public sealed class EcoLogSwitches
	{
		// Logging switches
		static OclTraceSwitch c_OclTraceSwitch = new OclTraceSwitch(EcoTraceCategories.Ocl, "OCL invocations");
		/// <summary>
		/// The EAL, action and method switches reuse OclTraceSwitch with their own display names; a
		/// BooleanSwitch is looked up in configuration by its display name.
		/// </summary>
		static OclTraceSwitch c_EALTraceSwitch = new OclTraceSwitch(EcoTraceCategories.EAL, "EAL invocations");
		static OclTraceSwitch c_ActionExecuteTraceSwitch = new OclTraceSwitch(EcoTraceCategories.OclActionExecute, "Action execute invocations");
		static OclTraceSwitch c_ActionEnableTraceSwitch = new OclTraceSwitch(EcoTraceCategories.OclActionEnable, "Action enable invocations");
		static OclTraceSwitch c_MethodsSwitch = new OclTraceSwitch(EcoTraceCategories.OclMethod, "Methods invocations");

		static SqlTraceSwitch c_SqlTraceSwitch = new SqlTraceSwitch(EcoTraceCategories.Sql, "SQL invocations");
		static SqlMetaTraceSwitch c_SqlMetaTraceSwitch = new SqlMetaTraceSwitch(EcoTraceCategories.SqlMeta, "SQL meta manipulations");
		static PMapperTraceSwitch c_PMapperTraceSwitch = new PMapperTraceSwitch(EcoTraceCategories.PMapper, "PMapper activities");


		static RegionTraceSwitch c_RegionTraceSwitch = new RegionTraceSwitch(EcoTraceCategories.Regions, "Region expansion");
		static ValidationTraceSwitch c_ValidationTraceSwitch = new ValidationTraceSwitch(EcoTraceCategories.Validation, "Validation");

		/// <summary>
		/// Its display name "Trace" is not one of the categories above. This single switch is set
		/// by the OCL, EAL, SQL and PMapper setters as well as by OriginTrace.
		/// </summary>
		static OriginTraceSwitch c_OriginTraceSwitch = new OriginTraceSwitch("Trace", "Origin");


		static OclTraceSwitch _wecpofTraceSwitch = new OclTraceSwitch(EcoTraceCategories.Wecpof, "Wecpof");
		EcoLogSwitches()
		{
		}

		/// <summary>
		/// Static field initializers run before this body, so every switch already exists when
		/// RestoreDefaultLogStates runs.
		/// </summary>
		static EcoLogSwitches()
		{
			RestoreDefaultLogStates();
		}

		/// <summary>
		/// Only these six properties are reset; the EAL, action, method and Wecpof switches keep
		/// their state. The origin switch changes only as a side effect when the OCL, SQL or
		/// PMapper value actually changes.
		/// </summary>
		public static void RestoreDefaultLogStates()
		{
			LogOcl = DefaultLogState;
			LogSql = DefaultLogState;
			LogSqlMeta = DefaultLogState;
			LogRegions = DefaultLogState;
			LogPMapper = DefaultLogState;
			LogValidation = DefaultLogState;
		}

		/// <summary>
		/// Also sets the origin switch, so the origin switch follows whichever of the OCL, EAL, SQL
		/// or PMapper setters changed last. For example, LogOcl = true followed by LogSql = true
		/// then false leaves origin off while OCL stays on.
		/// </summary>
		private static void DoSetLogOcl(bool value)
		{
			c_OclTraceSwitch.Enabled = value;
			c_OriginTraceSwitch.Enabled = value;
		}
		private static void DoSetLogEAL(bool value)
		{
			c_EALTraceSwitch.Enabled = value;
			c_OriginTraceSwitch.Enabled = value;
		}
		private static void DoSetLogActionExecute(bool value)
		{
			c_ActionExecuteTraceSwitch.Enabled = value;
		}

		private static void DoSetLogActionEnable(bool value)
		{
			c_ActionEnableTraceSwitch.Enabled = value;
		}

		private static void DoSetLogMethods(bool value)
		{
			c_MethodsSwitch.Enabled = value;
		}

		private static void DoSetLogSql(bool value)
		{
			c_SqlTraceSwitch.Enabled = value;
			c_OriginTraceSwitch.Enabled = value;
		}

		private static void DoSetLogSqlMeta(bool value)
		{
			c_SqlMetaTraceSwitch.Enabled = value;
		}

		private static void DoSetLogPMapper(bool value)
		{
			c_PMapperTraceSwitch.Enabled = value;
			c_OriginTraceSwitch.Enabled = value;
		}

		private static void DoSetLogRegions(bool value)
		{
			c_RegionTraceSwitch.Enabled = value;
		}

		private static void DoSetLogValidations(bool value)
		{
			c_ValidationTraceSwitch.Enabled = value;
		}

		private static void DoSetOriginTrace(bool value)
		{
			c_OriginTraceSwitch.Enabled = value;
		}

		public static bool LogOcl
		{
			get { return c_OclTraceSwitch.Enabled; }
			set
			{
				// Because of the change check, assigning the current value does not touch the
				// origin switch; the other guarded setters below work the same way.
				if (c_OclTraceSwitch.Enabled != value)
					DoSetLogOcl(value);
			}
		}
		public static bool LogEAL
		{
			get { return c_EALTraceSwitch.Enabled; }
			set
			{
				if (c_EALTraceSwitch.Enabled != value)
					DoSetLogEAL(value);
			}
		}

		public static bool LogActionExecute
		{
			get { return c_ActionExecuteTraceSwitch.Enabled; }
			set
			{
				if (c_ActionExecuteTraceSwitch.Enabled != value)
					DoSetLogActionExecute(value);
			}
		}

		public static bool LogActionEnable
		{
			get { return c_ActionEnableTraceSwitch.Enabled; }
			set
			{
				if (c_ActionEnableTraceSwitch.Enabled != value)
					DoSetLogActionEnable(value);
			}
		}

		public static bool LogMethods
		{
			get { return c_MethodsSwitch.Enabled; }
			set
			{
				if (c_MethodsSwitch.Enabled != value)
					DoSetLogMethods(value);
			}
		}

		public static bool LogSql
		{
			get { return c_SqlTraceSwitch.Enabled; }
			set
			{
				if (c_SqlTraceSwitch.Enabled != value)
					DoSetLogSql(value);
			}
		}

		public static bool LogSqlMeta
		{
			get { return c_SqlMetaTraceSwitch.Enabled; }
			set
			{
				if (c_SqlMetaTraceSwitch.Enabled != value)
					DoSetLogSqlMeta(value);
			}
		}

		public static bool LogPMapper
		{
			get { return c_PMapperTraceSwitch.Enabled; }
			set
			{
				if (c_PMapperTraceSwitch.Enabled != value)
					DoSetLogPMapper(value);
			}
		}

		public static bool LogRegions
		{
			get { return c_RegionTraceSwitch.Enabled; }
			set
			{
				if (c_RegionTraceSwitch.Enabled != value)
					DoSetLogRegions(value);
			}
		}

		public static bool LogValidation
		{
			get { return c_ValidationTraceSwitch.Enabled; }
			set
			{
				if (c_ValidationTraceSwitch.Enabled != value)
					DoSetLogValidations(value);
			}
		}

		public static bool OriginTrace
		{
			get { return c_OriginTraceSwitch.Enabled; }
			set
			{
				if (c_OriginTraceSwitch.Enabled != value)
					DoSetOriginTrace(value);
			}
		}

		/// <summary>
		/// Always false; this is the value RestoreDefaultLogStates writes.
		/// </summary>
		public static bool DefaultLogState
		{
			get { return false; }
		}

		/// <summary>
		/// Plain static flags with no trace switch behind them; both start false.
		/// </summary>
		private static bool _CollectAssociationUsageStats = false;
		public static bool CollectAssociationUsageStats
		{
			get { return _CollectAssociationUsageStats; }
			set { _CollectAssociationUsageStats = value; }
		}
		
		public static bool WebDebugPrint { get; set; }
		
		/// <summary>
		/// Unlike the other switch properties, this setter assigns Enabled without a change check
		/// and touches no other switch.
		/// </summary>
		public static bool LogWecpof
		{
			get { return _wecpofTraceSwitch.Enabled; }
			set { _wecpofTraceSwitch.Enabled = value; }
		}
	}

	/// <summary>
	/// Adds no members to BooleanSwitch, so Enabled keeps the base meaning of reading and writing
	/// the switch setting.
	/// </summary>
	public class OriginTraceSwitch : BooleanSwitch
	{
		internal OriginTraceSwitch(string displayName, string description)
			: base(displayName, description)
		{
		}
	}

	/// <summary>
	/// OCL trace switch that shows parameterless invocations and return values.
	/// </summary>
	public class OclTraceSwitch : BooleanSwitch
	{
		internal OclTraceSwitch(string displayName, string description)
			: base(displayName, description)
		{
		}
	}

	/// <summary>
	/// SQL trace switch.
	/// </summary>
	public class SqlTraceSwitch : BooleanSwitch
	{
		internal SqlTraceSwitch(string displayName, string description)
			: base(displayName, description)
		{
		}
	}

	/// <summary>
	/// SQL meta trace switch.
	/// </summary>
	public class SqlMetaTraceSwitch : BooleanSwitch
	{
		internal SqlMetaTraceSwitch(string displayName, string description)
			: base(displayName, description)
		{
		}
	}

	/// <summary>
	/// PMapper trace switch.
	/// </summary>
	public class PMapperTraceSwitch : BooleanSwitch
	{
		internal PMapperTraceSwitch(string displayName, string description)
			: base(displayName, description)
		{
		}
	}

	/// <summary>
	/// Region trace switch.
	/// </summary>
	public class RegionTraceSwitch : BooleanSwitch
	{
		internal RegionTraceSwitch(string displayName, string description)
			: base(displayName, description)
		{
		}
	}
	/// <summary>
	/// Validation trace switch.
	/// </summary>
	public class ValidationTraceSwitch : BooleanSwitch
	{
		internal ValidationTraceSwitch(string displayName, string description)
			: base(displayName, description)
		{
		}
	}
}
