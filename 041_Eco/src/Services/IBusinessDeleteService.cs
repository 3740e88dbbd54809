/*
 * Checks whether a delete may go ahead, for one association end or for a whole object. It returns
 * a go-ahead flag and a reason text, plus the broken constraint in the object case, and informs
 * the user through an event.
 */
using System;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Services
{    
	public interface IBusinessDeleteService
	{
		void CheckOneAssociationEnd(
		    IAssociationEnd associationEnd, 
		    IProperty member,
		    out bool goAheadAndDelete,
		    out string reasontext, bool deleteIsInProgress);

		void CheckDeleteConstraints(IObject io,
			out bool goAheadAndDelete, 
			out string reasontext,
			out IConstraint brokenconstraint,bool deleteIsInProgress);

		event EventHandler<BusinessDeleteServiceEventArgs> OnInformTheUser;
	}
}
