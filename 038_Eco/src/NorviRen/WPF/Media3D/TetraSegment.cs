/*
 * Keeps a tree of objects reached by following relations from a starting element. Each
 * RelationAndDirection owns one holder per element that its member currently returns, and each
 * holder owns the relations expanded beneath it. UpdateContentList evaluates the relation against
 * the owning element, subscribing so that changes reach the subscriber, and hands the result to
 * MergeObjectsWithHolderInstancesAndRecurse. That merge uses a generation counter: it stamps the
 * holders it finds, creates holders for new elements, refreshes every holder's expanded relations
 * recursively, and then drops the holders whose stamp is stale. Owner links run upward, and
 * GetExpressionOnHowWeGotHere uses them to rebuild the navigation path as text.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Media3D;
using System.Windows.Controls;
using Eco.ObjectRepresentation;
using Eco.ViewModel.Runtime;
using Eco.UmlRt;
using Eco.Subscription;
using Eco.Services;
using Eco.Handles;

namespace NorviRen.WPF.Media3D
{
    /// <summary>
    /// Contains one obj and relationdata
    /// </summary>
    public class ObjectHolderAndPossibleRelationInstances
    {
      /// <summary>
      /// The wrapped element, which is also this holder's key in its owning relation's ContentList.
      /// </summary>
      public IElement TheIElement;
      /// <summary>
      /// Relations opened beneath this element; each is refreshed against TheIElement whenever the
      /// owning relation merges.
      /// </summary>
      public Dictionary<string, RelationAndDirection> expandedrelations = new Dictionary<string, RelationAndDirection>();
      public HashSet<string> expandedvms = new HashSet<string>();

      public Point3D LastKnownPoint
      { get; internal set; }
      public RelationAndDirection Owner;

      /// <summary>
      /// Stamped with the owning relation's generation on each merge in which the element appears;
      /// a holder with an older stamp is removed at the end of that merge.
      /// </summary>
      public int MergeGeneration;

      /// <summary>
      /// Recurses up through the owners: a holder whose relation has no owning holder yields
      /// "vResultElement", and each lower level appends its member. For example, two levels give
      /// "vResultElement.A.B", or ".(ViewModel=X)B" when a view-model class is set.
      /// </summary>
      internal string GetExpressionOnHowWeGotHere()
      {
        if (Owner.Owner == null)
          return "vResultElement";
        if (Owner.VMClassInOrderToReachVars == null)
          return Owner.Owner.GetExpressionOnHowWeGotHere() + "." + Owner.ExpressionMember;
        else
          return Owner.Owner.GetExpressionOnHowWeGotHere() + ".(ViewModel=" + Owner.VMClassInOrderToReachVars.ViewModelClass.Name + ")" + Owner.ExpressionMember;
      }
    }
    /// <summary>
    /// Interconnections for related objects
    /// </summary>
    public class RelationAndDirection
    {
      /// <summary>
      /// Property relation
      /// </summary>
      public string ExpressionMember
      { get; internal set; }
      /// <summary>
      /// Property relation
      /// </summary>
      public VMMemberDescriptor MemberDescriptor
      { get; internal set; }
      /// <summary>
      /// Property relation
      /// </summary>
      public VMClass VMClassInOrderToReachVars
      { get; internal set; }
      /// <summary>
      /// The master
      /// </summary>
      public ObjectHolderAndPossibleRelationInstances Owner
      { get; internal set; }
      /// <summary>
      /// Present if it was streamed from uml/knows we are dealing with non calculated relations only
      /// </summary>
      public IAssociationEnd AssociationEnd
      { get; internal set; }

      /// <summary>
      /// What we should follow if we loaded the member, irrespective of derived or persistent.
      /// </summary>
      public int FollowLoadedLevels
      { get; internal set; }

      public Point3D Startpoint = new Point3D() { X = 0, Y = 0, Z = 0 };
      public Point3D Angle = new Point3D() { X = 1, Y = 1, Z = 1 };
      /// <summary>
      /// Keyed by element, so each element has at most one holder per relation, and that holder
      /// survives across merges.
      /// </summary>
      public Dictionary<IElement, ObjectHolderAndPossibleRelationInstances> ContentList = new Dictionary<IElement, ObjectHolderAndPossibleRelationInstances>();

      /// <summary>
      /// Incremented on every merge call, so the stamps from earlier calls become stale.
      /// </summary>
      private int _MergeGeneration = 0;
      /// <summary>
      /// Caps how many elements one relation evaluation returns.
      /// </summary>
      public const int kTetraMax = 1000;

      internal void UpdateContentList(IElement root, ISubscriber subs)
      {
        if (MemberDescriptor != null)
        {
          // View-model path: the member's expression is evaluated with the variables of
          // VMClassInOrderToReachVars, made distinct with asset and cut to kTetraMax elements;
          // subs is passed for both subscription arguments.
          var rl = EcoServiceHelper.GetOclService(root.ServiceProvider).EvaluateAndSubscribe(root, VMClassInOrderToReachVars.Variables, this.MemberDescriptor.Expression + "->asset->subsequence(0," + kTetraMax + ")", subs, subs);
          MergeObjectsWithHolderInstancesAndRecurse(rl as System.Collections.ICollection, subs, MemberDescriptor);
        }
        else
        {
          // Plain path: "self." plus the member name is evaluated against root, with the same
          // limit of 1000 written as a literal.
          var rl = EcoServiceHelper.GetOclService(root.ServiceProvider).EvaluateAndSubscribe(root, "self." + this.ExpressionMember + "->asset->subsequence(0,1000)", subs, subs);
          MergeObjectsWithHolderInstancesAndRecurse(rl as System.Collections.ICollection, subs, null);
        }
      }
      public void MergeObjectsWithHolderInstancesAndRecurse(IEnumerable resultlist, ISubscriber subs, VMMemberDescriptor member)
      {
        // A null result still advances the generation, but the removal pass below is skipped, so
        // existing holders are kept.
        _MergeGeneration++;
        if (resultlist != null)
        {
          foreach (var o in resultlist)
          {
            IElement el = null;
            // Items are taken as elements directly or unwrapped from an IElementProvider; other
            // items are ignored and cannot keep any holder alive.
            if (o is IElement)
              el = o as IElement;
            else
            {
              if (o is IElementProvider && (o as IElementProvider).Element != null)
                el = (o as IElementProvider).Element;
            }

            if (el != null)
            {
              // Null objects are skipped, so they never get or keep a holder.
              if (el is IObject && (el as IObject).IsNull())
                continue;

              ObjectHolderAndPossibleRelationInstances oh;
              // An existing holder is only restamped, so its expanded relations and position carry
              // over.
              if (ContentList.TryGetValue(el, out oh))
              {//found
                oh.MergeGeneration = _MergeGeneration;
              }
              else
              {//new        
                oh = new ObjectHolderAndPossibleRelationInstances() { TheIElement = el, Owner = this, MergeGeneration = _MergeGeneration };
                ContentList.Add(el, oh);

                if (member != null)
                {
                  // d counts every association target, so the fraction passed is d/Count: three
                  // targets give 0, 1/3 and 2/3. Only targets whose own
                  // TargetDescriptorForAssociation is non-null actually add a vector.
                  double d = 0;
                  foreach (var i in member.TargetDescriptorForAssociation)
                  {
                    if (i.Value.TargetDescriptorForAssociation != null)
                      TetrahedronsDNAWindow.AddVectorNoInvalidation(this.Owner.LastKnownPoint, oh, d / member.TargetDescriptorForAssociation.Count, null, member.Name, member, VMClassInOrderToReachVars, 0);
                    d++;
                  }
                }
                else if (FollowLoadedLevels > 0)
                {
                  // Without a member descriptor, relations are expanded from already loaded data,
                  // down to FollowLoadedLevels levels.
                  TetrahedronsDNAWindow.AddAlreadyLoadedNoInvalidation(this.Owner.LastKnownPoint, oh, FollowLoadedLevels);
                }
              }

              // Runs for every element in the result, new or found, so the whole subtree is
              // refreshed against the current objects.
              foreach (var r in oh.expandedrelations.Values)
              {
                r.UpdateContentList(el, subs);
              }
            }
          }

          //remove ones that were not in the list this time
          foreach (var ma in ContentList.Values.ToArray())
          {
            // Iterating a ToArray copy lets entries be removed from ContentList during the loop.
            if (ma.MergeGeneration != this._MergeGeneration)
              ContentList.Remove(ma.TheIElement);
          }
        }
      }
    }
}
