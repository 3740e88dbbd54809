using Eco.ObjectRepresentation;
using Eco.UmlRt;
using System;
using System.Runtime.InteropServices;
using Eco.Persistence.Connection;

namespace Eco.Services
{
	[ComVisible(true)]
	[Guid("57155F05-7FD9-427E-8DC5-175A667076DB")]
	public interface IChange
	{
		ChangeKind Kind{get; }
        /// <summary>
        /// Settable so the handling of a change can be chosen before Apply runs.
        /// </summary>
        ChangeActionKind Action { get; set; }
        bool Applied { get;}
        /// <summary>
        /// Applied tells whether Apply has already run for this change.
        /// </summary>
        void Apply();
        IElement ChangedElement { get; }
		IClass ChangedElementType { get; }

		/// <summary>
		/// True when it is a conflict changing the link in this way
		/// </summary>
		bool IsDirectConflict { get; }
	}
}
