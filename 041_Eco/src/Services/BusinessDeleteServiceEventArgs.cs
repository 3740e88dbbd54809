/*
 * Event data for a business-delete check: a message, whether to ask the user and the user's
 * answer, plus the association end, member, delete rule and broken constraint involved.
 */
using System;

namespace Eco.Services
{
	public class BusinessDeleteServiceEventArgs:EventArgs
	{
		public string Message;
		public bool AskUserIfGoOn;
		public bool UserSaysGoOn;
		public Eco.UmlRt.IAssociationEnd AssociationEnd;
		public Eco.ObjectRepresentation.IProperty Member;
		public Eco.UmlRt.EcoTaggedValues.BusinessDeleteRuleEnum BusinessDeleteSetting;
		public Eco.ObjectRepresentation.IObject BrokenDeleteConstraintObject;
		public Eco.UmlRt.ErrorLevel BrokenDeleteConstraintErrorLevel;
		public Eco.UmlRt.IConstraint BrokenDeleteConstraint;
	}
}
