namespace Eco.Persistence.Validator
{
	using System;
	using System.Diagnostics;
	using System.Globalization;

	using Eco.Persistence.Connection;
	using Eco.Persistence.Impl;
	using Eco.Support;
    using System.Collections.Generic;
    using Eco.Logging;

    /// <summary>
    /// Validates metadata in the DB representation to the BoldSystem model. It should not 
    /// ever modify any data, just tell what's wrong. Most detected problems has a proposed fix, which
    /// is generated as text. 
    /// </summary>
    public abstract class TBoldDbValidator
	{
		/// <summary>
		/// When true, Execute rethrows a validation failure instead of only logging it.
		/// </summary>
		private bool _errorsasexceptions;

		/// <summary>
		/// A list of things to fix, in DDL format.
		/// </summary>
		IList<String> fRemedy = new List<String>();

		/// <summary>
		/// The list of things to fix, in DDL format.
		/// </summary>
		public IList<String> Remedy
		{
			get { return fRemedy; }
		}

		/// <summary>
		/// To be overriden in numerous inheritors.
		/// This is where the actual validation occurs.
		/// </summary>
		protected abstract void Validate();

		/// <summary>
		/// The BoldSystem model serializer
		/// </summary>
		protected SystemPersistenceMapper SystemSQLMapper { get; private set; }

		/// <summary>
		/// The database connection
		/// </summary>
		protected IDatabase DataBase { get; private set; }

		/// <summary>
		/// Construct a new validator
		/// </summary>
		/// <param name="database">The database connection to the database to validate</param>
		/// <param name="mapper">System model serializer</param>
		/// <param name="errorsasexceptions">Should errors be handled as exceptions (strict) or not?</param>
		public TBoldDbValidator(IDatabase database, SystemPersistenceMapper mapper, bool errorsasexceptions)
		{
			_errorsasexceptions = errorsasexceptions;
			if (database == null)
			{
				// The reported parameter names are capitalised and differ from the actual
				// parameter names.
				throw new ArgumentNullException("Database");
			}

			if (mapper == null)
			{
				throw new ArgumentNullException("Mapper");
			}

			DataBase = database;
			SystemSQLMapper = mapper;
		}

		/// <summary>
		/// Write log message, and put in in Eco.Validation as category
		/// </summary>
		/// <param name="message">The message to put into the log</param>
		public static void ValidationLog(string message)
		{
			EcoSupport.TraceLogConditional(EcoLogSwitches.LogValidation, message, "Eco.Validation");
		}

		/// <summary>
		/// Do the actual validation, return true if no inconsistencies were found
		/// </summary>
		/// <returns>true if validation was succesful</returns>
		public bool Execute()
		{
			ValidationLog("Database validation");
			bool valid = false;
			try
			{
				this.Validate();
				if (Remedy.Count != 0)
				{
					ValidationLog("Inconsistencies found");
					Trace.Indent();
					for (int i = 0; i < Remedy.Count; i++)
					{
						ValidationLog(Remedy[i]);
					}
					Trace.Unindent();
				}
				// Set only after Validate completes; an exception leaves valid false.
				valid = Remedy.Count == 0;
			}
			catch (Exception e)
			{
				string message = String.Format(CultureInfo.InvariantCulture, "Database validation failed: {0}", e.ToString());
				ValidationLog(message);
				if (_errorsasexceptions)
					throw new System.Exception(message);
			}
			ValidationLog(EcoTraceCategories.Separator);
			return valid;
		}
	}
}
