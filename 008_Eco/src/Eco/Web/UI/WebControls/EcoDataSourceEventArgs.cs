/*
 * Event argument types for an Eco data source. One carries an exception and a flag that handlers
 * can set to mark it as handled. The other two derive from CancelEventArgs, so a handler can
 * cancel a select or an object operation; they expose the select arguments and the affected object
 * instance.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Security.Permissions;
using System.Web.UI;

namespace Eco.Web.UI.WebControls
{
	/// <summary>
	/// The demand requires callers on the stack to hold at least Medium ASP.NET hosting permission;
	/// the other two classes carry the same demand.
	/// </summary>
	[AspNetHostingPermission( SecurityAction.Demand, Level = AspNetHostingPermissionLevel.Medium )]
	public class EcoDataSourceStatusEventArgs : EventArgs
	{
		private readonly Exception m_Exception;
		/// <summary>
		/// Starts false, and only a handler changes it, through the ExceptionHandled setter.
		/// </summary>
		private bool m_ExceptionHandled = false;

		public EcoDataSourceStatusEventArgs(Exception exception)
		{
			m_Exception = exception;
		}

		public Exception Exception
		{
			get { return m_Exception; }
		}

		public bool ExceptionHandled
		{
			get { return m_ExceptionHandled; }
			set { m_ExceptionHandled = value; }
		}
	}

	[AspNetHostingPermission( SecurityAction.Demand, Level = AspNetHostingPermissionLevel.Medium )]
	public class EcoDataSourceSelectingEventArgs : CancelEventArgs
	{
		private DataSourceSelectArguments m_Arguments;

		public EcoDataSourceSelectingEventArgs(DataSourceSelectArguments arguments)
		{
			m_Arguments = arguments;
		}

		public DataSourceSelectArguments Arguments
		{
			get { return m_Arguments; }
		}
	}

	[AspNetHostingPermission( SecurityAction.Demand, Level = AspNetHostingPermissionLevel.Medium )]
	public class EcoDataSourceObjectEventArgs : CancelEventArgs
	{
		private ObjectRepresentation.IObjectInstance M_AffectedObject;

		public EcoDataSourceObjectEventArgs(ObjectRepresentation.IObjectInstance affectedObject)
		{
			M_AffectedObject = affectedObject;
		}

		public ObjectRepresentation.IObjectInstance AffectedObject
		{
			get { return M_AffectedObject; }
		}
	}
}
