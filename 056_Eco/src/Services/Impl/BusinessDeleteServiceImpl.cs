/*
 * Decides whether an object may be deleted, and with which reason text, in two separate checks.
 * CheckOneAssociationEnd judges one end by its tag and by whether the given member holds links.
 * CheckDeleteConstraints walks the class chain and evaluates the OCL body of each delete
 * constraint. Both report to the user through Inform, which presets UserSaysGoOn to true before
 * the handlers run. Both leave goAheadAndDelete true and reasontext empty when nothing objects.
 */
using System;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Services.Impl
{
    /// <summary>
    /// Applies the business delete rules before an object is deleted: the BusinessDeleteRule tag of
    /// the association ends (MustBeEmpty stops the delete of an object that still has links there,
    /// NeedNotBeEmptyButWarn asks the user through OnInformTheUser) and the delete constraints of
    /// the class and its superclasses (a false constraint of level Error stops the delete, one of a
    /// lower level asks the user).
    /// </summary>
    public class BusinessDeleteServiceImpl : IBusinessDeleteService
    {
        /// <summary>
        /// Handlers get the message and may set UserSaysGoOn. For MustBeEmpty and for Error-level
        /// constraints the handler only sees the message, because its answer does not change the
        /// outcome.
        /// </summary>
        public event EventHandler<BusinessDeleteServiceEventArgs> OnInformTheUser;

        /// <summary>
        /// Asks the handlers of OnInformTheUser; with no handler the user is taken to say go on.
        /// </summary>
        private bool Inform(BusinessDeleteServiceEventArgs args)
        {
            EventHandler<BusinessDeleteServiceEventArgs> handler = OnInformTheUser;
            // Preset before the handlers run, so a handler that leaves it untouched counts as a
            // yes.
            args.UserSaysGoOn = true;
            if (handler != null)
                handler(this, args);
            return args.UserSaysGoOn;
        }

        /// <summary>
        /// A null member or a null value counts as no links, so an end without a member never
        /// blocks the delete.
        /// </summary>
        private static bool HasLinks(IProperty member)
        {
            if (member == null)
                return false;
            object value = member.AsObject;
            if (value == null)
                return false;
            // A collection end can hold a non-null but empty list, so its count decides; any other
            // non-null value is one link.
            if (member.UmlType is ICollectionType)
                return member.GetAsCollection().Count > 0;
            return true;
        }

        public void CheckOneAssociationEnd(IAssociationEnd associationEnd, IProperty member, out bool goAheadAndDelete, out string reasontext, bool deleteIsInProgress)
        {
            if (associationEnd == null)
                throw new ArgumentNullException("associationEnd");
            goAheadAndDelete = true;
            reasontext = string.Empty;
            EcoTaggedValues.BusinessDeleteRuleEnum rule = EcoTaggedValues.BusinessDeleteRule.GetValue(associationEnd.TaggedValues);
            // These two rules never stop or question the delete, so the member is not even read.
            if (rule == EcoTaggedValues.BusinessDeleteRuleEnum.NotDecided || rule == EcoTaggedValues.BusinessDeleteRuleEnum.NeedNotBeEmptyNoWarning)
                return;
            if (!HasLinks(member))
                return;
            BusinessDeleteServiceEventArgs args = new BusinessDeleteServiceEventArgs();
            args.AssociationEnd = associationEnd;
            args.Member = member;
            args.BusinessDeleteSetting = rule;
            // For MustBeEmpty the user is only told (AskUserIfGoOn false) and the delete is
            // refused whatever the handler sets. An end named Orders gives "The object cannot be
            // deleted while Orders is not empty".
            if (rule == EcoTaggedValues.BusinessDeleteRuleEnum.MustBeEmpty)
            {
                reasontext = "The object cannot be deleted while " + associationEnd.Name + " is not empty";
                args.Message = reasontext;
                args.AskUserIfGoOn = false;
                Inform(args);
                goAheadAndDelete = false;
            }
            else
            {
                // Every other rule asks the user, and the handler's UserSaysGoOn is the answer;
                // with no handler the delete goes ahead.
                reasontext = associationEnd.Name + " is not empty. Delete anyway?";
                args.Message = reasontext;
                args.AskUserIfGoOn = true;
                goAheadAndDelete = Inform(args);
            }
        }

        public void CheckDeleteConstraints(IObject io, out bool goAheadAndDelete, out string reasontext, out IConstraint brokenconstraint, bool deleteIsInProgress)
        {
            if (io == null)
                throw new ArgumentNullException("io");
            goAheadAndDelete = true;
            reasontext = string.Empty;
            brokenconstraint = null;
            // The OCL service is needed only once a delete constraint with a body is found, so a
            // class without such constraints works with no service provider.
            IOclService ocl = io.ServiceProvider == null ? null : io.ServiceProvider.GetEcoService<IOclService>();
            for (IClass c = io.UmlClass; c != null; c = c.SuperClass)
            {
                foreach (IConstraint constraint in c.Constraints)
                {
                    if (!constraint.IsDeleteConstraint || constraint.Body == null || string.IsNullOrEmpty(constraint.Body.Body))
                        continue;
                    if (ocl == null)
                        throw new InvalidOperationException("No IOclService to check the delete constraints of " + c.Name);
                    IElement result = ocl.Evaluate(io, constraint.Body.Body);
                    // Only a boolean true passes; a null result, a non-boolean or false all count
                    // as broken.
                    if (result != null && result.AsObject is bool && (bool)result.AsObject)
                        continue;
                    brokenconstraint = constraint;
                    // The description is the reason when it is non-empty, else the constraint
                    // name.
                    reasontext = string.IsNullOrEmpty(constraint.Description) ? constraint.Name : constraint.Description;
                    BusinessDeleteServiceEventArgs args = new BusinessDeleteServiceEventArgs();
                    args.Message = reasontext;
                    args.BrokenDeleteConstraint = constraint;
                    args.BrokenDeleteConstraintObject = io;
                    args.BrokenDeleteConstraintErrorLevel = constraint.ErrorLevel;
                    args.AskUserIfGoOn = constraint.ErrorLevel != ErrorLevel.Error;
                    bool goOn = Inform(args);
                    // An Error-level constraint stops the delete even if a handler said go on; a
                    // lower level stops it only when the user says no. When the user lets one
                    // pass, the walk goes on and brokenconstraint and reasontext still name it (or
                    // a later one) although goAheadAndDelete stays true.
                    if (constraint.ErrorLevel == ErrorLevel.Error || !goOn)
                    {
                        goAheadAndDelete = false;
                        return;
                    }
                }
            }
        }
    }
}
