/*
 * Evaluates a parsed OCL expression tree by visiting each node, storing the node's runtime value
 * as an element on that node, and subscribing to the elements it reads so that the owner of the
 * subscribers learns when the result may have changed. All visits share three things: the
 * subscriber pair (a resubscribe subscriber and a value-change subscriber), the OclSupport helper
 * that creates variables and constants, and the flag that says whether side effects are allowed.
 * Operations evaluate their arguments first and then hand them to the operation's symbol.
 * Iterations bind the loop variable to each element of the source in turn. Member nodes navigate
 * attributes and links, and literals build their constants once. The two nested classes back the
 * dictionary iterator with a per-list lookup cache that is rebuilt when its subscriptions fire.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Eco.FrameworkImpl.Ocl;
using Eco.ObjectRepresentation;
using Eco.ObjectRepresentation.Impl;
using Eco.Ocl.Impl;
using Eco.Ocl.Support;
using Eco.Subscription;
using Eco.UmlRt;

using Units;

namespace Eco.Ocl.Impl
{
    using System.Linq;

    /// <summary>
    /// Each Visit method evaluates its node's children before the node itself. When it returns, the
    /// node's Element holds the value or is null, and the value is either owned by the node
    /// (created for it) or borrowed (a reference to a model element or another node's value).
    /// </summary>
    public class TBoldOclEvaluatorVisitor : OclVisitor
    {
        /// <summary>
        /// Passed in by the creator and read only by iterations and the dictionary cache. When
        /// true, an iteration walks a cloned copy of its source, because the body may change the
        /// original list.
        /// </summary>
        private bool fsideeffectsAllowed;
        /// <summary>
        /// The subscriber pair used for every subscription made from here on. if, and and or
        /// replace it while they run.
        /// </summary>
        private SubscriberPair fSubscribers = null;
        /// <summary>
        /// Creates the variables and constants that the visitor stores on nodes, and converts
        /// elements to booleans and enum values.
        /// </summary>
        private OclSupport fHelp = null;

        /// <summary>
        /// The subscriber pair may carry null subscribers. SubscribeToIElement then skips the
        /// subscription, so a visitor built with nulls evaluates without watching anything.
        /// </summary>
        public TBoldOclEvaluatorVisitor(SubscriberPair SubscriberBlock, OclSupport Help, bool sideeffectsAllowed)
        {
            fSubscribers = SubscriberBlock;
            fHelp = Help;
	        fsideeffectsAllowed = sideeffectsAllowed;
        }

        /// <summary>
        /// Type nodes have no runtime value, and owned values are temporaries the node built
        /// itself, so only borrowed elements get a subscription.
        /// </summary>
        /// <summary>An iteration binds its loop variable to the next element (a step debugger stops here).</summary>
        protected virtual void LoopPass(TBoldOclIteration N)
        {
        }

        /// <summary>
        /// Chooses the subscriber from the node's own Resubscribe flag and passes it to
        /// SubscribeToIElement, which also handles a null subscriber.
        /// </summary>
        public void SubScribeToElem(OclNode N)
        {
            if (!N.IsTypeNode && (N.Element != null) && !N.OwnsValue) SubscribeToIElement(N.Element, N.Resubscribe);
        }
        
        /// <summary>
        /// The node refers to the child's value viewed as a collection, not to a copy of it. A null
        /// child value gives a null result instead of an empty collection.
        /// </summary>
        public override void VisitTBoldOclListCoercion(OclListCoercion N)
        {
            N.Child.AcceptVisitor(this);
            if (N.Child.Element != null) N.SetReferenceElement(N.Child.Element.GetAsCollection());
            else N.SetReferenceElement(null);
        }

        /// <summary>
        /// Operation arguments are visited in order unless the operation short-circuits. Then the
        /// symbol's Evaluate writes the result into N, and the result is subscribed to.
        /// </summary>
        public override void VisitTBoldOclOperation(OclOperation N)
        {
            // For a let, the variable's value is evaluated and bound before the arguments are
            // visited, so any reference to the variable in the body sees the value through its
            // binding.
            if (N is TBoldOclLetOperation){
                TBoldOclLetOperation letParts = (TBoldOclLetOperation) N;
                letParts.variableValue.AcceptVisitor(this);
                letParts.variableBinding.SetReferenceElement(letParts.variableValue.Element);
            }
            // Lower-casing makes the short-circuit checks below independent of how the operation
            // was written.
            string name = N.OperationName.ToLowerInvariant();
            // The condition of an if decides which branch is evaluated, so every subscription in
            // it goes to the resubscribe subscriber. When the condition changes, the expression is
            // re-subscribed and the other branch gets watched. The saved pair is put back before
            // the branches run.
            // casetruefalse is the if written as an operation on the condition: it chooses alike.
            if (name == "if" || name == "casetruefalse")
            {
                var tmpSubscriber = fSubscribers;
                fSubscribers = new SubscriberPair(fSubscribers.ResubscribeSubscriber, fSubscribers.ResubscribeSubscriber);
                N.Args[0].AcceptVisitor(this);
                fSubscribers = tmpSubscriber;
                // Only the chosen branch is visited, so the other branch keeps whatever value it
                // held from an earlier evaluation. The branch values are later read by the symbol
                // through Args.
                if (fHelp.GetAsBoolean(N.Args[0]))
                {
                    N.Args[1].AcceptVisitor(this);
                }
                else
                {
                    N.Args[2].AcceptVisitor(this);
                }
            }
            else if (name == "or")
            {
                // From here on, every subscription, including the ones from the first operand,
                // goes to the resubscribe subscriber, because the first operand decides whether
                // the second is evaluated at all. The pair stays in this state after the call
                // returns.
                fSubscribers = new SubscriberPair(fSubscribers.ResubscribeSubscriber, fSubscribers.ResubscribeSubscriber);
                N.Args[0].AcceptVisitor(this);
                // A true first operand decides the result of or, so the second operand is visited
                // only when the first is false. For example, "true or x" never evaluates x.
                if (!fHelp.GetAsBoolean(N.Args[0]))
                {
                    N.Args[1].AcceptVisitor(this);
                }
            }
            else if (name == "and")
            {
                fSubscribers = new SubscriberPair(fSubscribers.ResubscribeSubscriber, fSubscribers.ResubscribeSubscriber);
                N.Args[0].AcceptVisitor(this);
                // A false first operand decides the result of and, so the second operand is
                // evaluated only when the first is true.
                if (fHelp.GetAsBoolean(N.Args[0]))
                {
                    N.Args[1].AcceptVisitor(this);
                }
            }
            else
            {
                // Every other operation evaluates all of its arguments left to right before the
                // symbol runs.
                for (int i = 0; i < N.Args.Count(); i++)
                {
                    N.Args[i].AcceptVisitor(this);
                }
            }
            try
            {
                TBoldOclSymbolParameters operationparams = new TBoldOclSymbolParameters();
                operationparams.Pos = N.Position;
                // The parameter block is cleared after Pos is set. Values, Result, SubscriberBlock
                // and ParamCount are filled below before Evaluate.
                BoldOclClasses.BoldClearOclSymbolParameters(ref operationparams);
                try
                {
	                for (int i = 0; i < N.Args.Count() ; i++)
	                {
		                OclNode Arg = N.Args[i];
		                // A simple-typed argument that evaluated to null gets a fresh variable of
		                // its concrete UML type, so the symbol receives an element to read instead
		                // of null. Abstract or untyped arguments are left null.
		                if (Arg.OclType.IsSimpleType() && (Arg.Element == null) && Arg.OclType.HasUmlType() && !Arg.OclType.UMLType.IsAbstract)
		                {
			                Arg.SetOwnedElement(fHelp.CreateNewSimpleVariable((ISimpleType) Arg.OclType.UMLType));
			                Arg.HastemporaryDummyValue = true;
		                }
		                operationparams.Values[i] = Arg;
	                }
	                // The symbol writes its result into N itself, as the result node.
	                operationparams.Result = N;
	                operationparams.SubscriberBlock = fSubscribers;
	                operationparams.ParamCount = N.Args.Count();
	                N.Symbol.Evaluate(operationparams);
                }
                finally
                {
	                for (int i = 0; i < N.Symbol.FormalParameters.Length; i++)
	                {
		                if (N.Args[i].HastemporaryDummyValue)
		                {
			                N.Args[i].SetReferenceElement(null);
			                N.Args[i].HastemporaryDummyValue = false;
		                }
	                }
                }
            }
            catch(EBoldOclRunTimeError Ex)
            {
                // The runtime error gets this operation's position and ErrorFixed set before the
                // same exception object is rethrown.
                Ex.fPosition = N.Position;
                Ex.ErrorFixed = true;
                throw;
            }
            // The result is subscribed to only if it is borrowed, as SubScribeToElem decides.
            SubScribeToElem(N);
        }

        /// <summary>
        /// The source is evaluated and the result variable is created, and that variable gets a
        /// starting value that suits the iterator. Ordering and dictionary iterators are handled
        /// separately. The remaining iterators bind the loop variable to each source element,
        /// evaluate the body arguments, and then let the symbol fold them into the result. groupBy
        /// collects the elements itself instead of calling the symbol.
        /// </summary>
        public override void VisitTBoldOclIteration(TBoldOclIteration N)
        {
            int i, j;
            TBoldOclSymbolParameters parameters;
            IElementCollection col;
            Dictionary<ITuple, IElementCollection> groupHits = null; //values collected.
            parameters = new TBoldOclSymbolParameters();
            parameters.Pos = N.Position;
            
            //Subscribe to the collection to iterate
            parameters.SubscriberBlock = fSubscribers;
            // The source collection is evaluated once, before the loop, with the current
            // subscriber pair.
            N.Args[0].AcceptVisitor(this);
            // A new result variable is created on every evaluation, so values from an earlier run
            // never leak into this one.
            N.SetOwnedElement(fHelp.CreateNewVariable(N.OclType));

            switch (N.IteratorSpecifier)
            {
                case TBoldOCLIteratorSpecifier.OclUnique:
                    {
                        // isUnique starts true, and the symbol is left to change it when it finds
                        // a repeated value.
                        N.Element.AsObject = true;
                        break;
                    }
                case TBoldOCLIteratorSpecifier.OclExists:
                case TBoldOCLIteratorSpecifier.OclForAll:
                    {
                        // forAll starts true and exists starts false. These are also the results
                        // when the source is null, because the loop below is then skipped.
                        N.Element.AsObject = N.IteratorSpecifier == TBoldOCLIteratorSpecifier.OclForAll;
                        break;
                    }
                case TBoldOCLIteratorSpecifier.OclSelect:
                case TBoldOCLIteratorSpecifier.OclReject:
                case TBoldOCLIteratorSpecifier.OclCollect:
                case TBoldOCLIteratorSpecifier.OclOrderBy:
                case TBoldOCLIteratorSpecifier.OclOrderDescending:
                case TBoldOCLIteratorSpecifier.OclOrderGeneric:
                case TBoldOCLIteratorSpecifier.OclForEach:
                    {
                        // The result list is set not to drop deleted objects, so collected objects
                        // stay in place while the loop adds to it.
                        if (N.Element is IObjectList) 
                            ((IObjectList)N.Element).RemoveDeletedObjects = false;
                        break;
                    }
                case TBoldOCLIteratorSpecifier.OclGroupBy:
                    {
                        // This maps each distinct key tuple to the bag of source elements that
                        // produced it. It is filled in the loop and turned into result tuples
                        // afterwards.
                        groupHits = new Dictionary<ITuple, IElementCollection>();
                        break;
                    }
                case TBoldOCLIteratorSpecifier.OclDictionary:
                    {
                        break;
                    }
                default:
                    {
                        // Any specifier not listed above aborts evaluation with its position in
                        // the message.
                        throw new EBoldOCLAbort(string.Format("{0}:Semantics for this iterator has not been implemented", N.Position));
                    }
            }
            // A null source leaves the result at the starting value set above. For a list iterator
            // that is an empty collection.
            if (N.Args[0].Element != null)
            {
                parameters.Values[0] = N.Args[1];
                parameters.Values[1] = N.LoopVar;
                //Set up the vaiable for the loop
                object[] valuelist;
                ITupleType tupletype;
                IElementCollection valueBags;
                ITuple valueElement;

                if (N.IteratorSpecifier == TBoldOCLIteratorSpecifier.OclOrderBy || N.IteratorSpecifier==TBoldOCLIteratorSpecifier.OclOrderDescending || N.IteratorSpecifier == TBoldOCLIteratorSpecifier.OclOrderGeneric)
                {
                    // Ordering needs every sort key before it can sort, so it uses its own loop.
                    HandleOrderBy(N);
                }
                else if(N.IteratorSpecifier == TBoldOCLIteratorSpecifier.OclDictionary)
                {
                    HandleDictionary(N);
                }
                else
                {
                    parameters.Result = N;
                    // The whole source range is loaded before iterating. For an empty source this
                    // asks for range 0 to -1.
                    col = N.Args[0].Element.GetAsCollection();
                    col.EnsureRange(0, col.Count - 1);
                    if (fsideeffectsAllowed)
                    {
                        //If we have side-effects we also need to clone the list when iterating since it may change
                        //within the expression
                        col = col.CloneValue(true) as IElementCollection;
                        // The clone is also set not to drop deleted objects, so its Count and
                        // indices stay fixed while the body runs.
                        if (col is IObjectList) (col as IObjectList).RemoveDeletedObjects = false;
                    }
                    // Each pass binds the loop variable, records its index and the collection
                    // count on the node, and calls the LoopPass hook before the body is evaluated.
                    for (i = 0; i < col.Count; i++)
                    {
                        IElement loopElement = col[i];
                        N.LoopVar.SetReferenceElement(loopElement);
                        parameters.Values[0] = N.LoopVar;
                        N.LoopVarIndex = i;
                        N.LoopVarCount = col.Count;
                        LoopPass(N);

                        // Argument 0 is the source. Arguments from 1 on are the body expressions,
                        // and each one is re-evaluated with the new loop variable.
                        for (j = 1; j < N.Args.Count(); j++)
                        {
                            N.Args[j].AcceptVisitor(this);
                            parameters.Values[j] = N.Args[j];
                        }
                        parameters.ParamCount = N.Args.Count();

                        if (N.IteratorSpecifier == TBoldOCLIteratorSpecifier.OclGroupBy)
                        {
                            // The key tuple holds the body values in fields 0 to count-2. The last
                            // slot is left null here and filled with the bag later.
                            tupletype = ((ICollectionType)N.OclType.UMLType).ElementType as ITupleType;
                            valuelist = new object[N.Args.Count()];
                            for (j = 1; j < N.Args.Count(); j++)
                            {
                                // Each key value is cloned because the body nodes' elements are
                                // reused on the next pass, and a shared reference would change
                                // keys that are already stored.
                                valuelist[j - 1] = N.Args[j].Element.CloneValue(true); //Use Clone in case of IObjects - they will be reused
                            }
                            valueElement = new TupleImpl(fHelp.VariableFactory, tupletype, valuelist, false, false);

                            // Lookup uses the tuple's own equality. For example, elements with key
                            // values 1, 2, 1 give two entries, with bags of two elements and one
                            // element.
                            if (groupHits.ContainsKey(valueElement))
                            {
                                valueBags = groupHits[valueElement];
                            }
                            else
                            {
                                // A missing key gets a new collection of the source's type.
                                valueBags = (IElementCollection)fHelp.CreateNewVariable(N.Args[0].OclType);
                                groupHits[valueElement] = valueBags;
                            }
                            valueBags.Add(loopElement);
                        }
                        else
                        {
                            N.Symbol.Evaluate(parameters);
                        }
                        // The loop variable is unbound after each pass so no node keeps a
                        // reference to the last element.
                        N.LoopVar.SetReferenceElement(null);
                    }
                    if (N.IteratorSpecifier == TBoldOCLIteratorSpecifier.OclGroupBy)
                    {
                        //field 0 and field count-1 are not a part of the group key 
                        tupletype = ((ICollectionType)N.OclType.UMLType).ElementType as ITupleType;
                        // Each stored key becomes one result tuple, with its key fields copied
                        // through the tuple type's features and the bag of matching elements in
                        // the last field. With one key expression, Args has two entries and each
                        // result is (key, bag).
                        foreach (ITuple element in groupHits.Keys)
                        {
                            valuelist = new object[N.Args.Count()];
                            for (i = 1; i < N.Args.Count(); i++)
                            {
                                valuelist[i - 1] = element.Properties[tupletype.AllStructuralFeatures[i - 1]];
                            }
                            valuelist[N.Args.Count() - 1] = groupHits[element];
                            valueElement = new TupleImpl(fHelp.VariableFactory, tupletype, valuelist, false, false);
                            N.Element.GetAsCollection().Add(valueElement);

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Argument 1 is the key expression evaluated per source element, and argument 2 is the
        /// value to look up. The result is the collection of source elements whose key equals that
        /// value.
        /// </summary>
        private void HandleDictionary(TBoldOclIteration N)
        {
	        if (N.Args.Count() != 3) throw new EBoldOclRunTimeError("Dictionary takes 2 params");
            // The looked-up value must conform to the key expression's type, or the lookup is
            // rejected before anything is evaluated.
            if (!N.Args[2].OclType.ConformsTo(N.Args[1].OclType))
            {
                throw new EBoldOclRunTimeError("The value you try to look up - must conform to type of keys in dictionary");
            }

	        //The dictionary variables are placed in the dictionary(first param) and not in the tree below the in the evaluating thread to miss garbage collection
	        if (N.Dictionary == null)
                N.Dictionary = new OclDictionaryImpl();

            // Only the lookup value is evaluated with this visitor. The key expression is
            // evaluated by the cache's own visitor, with the cache's subscriber.
            N.Args[2].AcceptVisitor(this);
            // The outer subscriber pair is passed along so the outer expression is told to
            // resubscribe when the cache is rebuilt.
            IElement result = N.Dictionary.EnsureDictForAndGetValue(N,N.Args[2].Element, fHelp, fsideeffectsAllowed,fSubscribers);
	        
            // The cached collection is set as the node's owned element. The same instance is
            // returned again for repeated lookups with an equal key until the cache is rebuilt.
            N.SetOwnedElement(result);
        }

        /// <summary>
        /// Every sort key is computed for every element, and then DoSortList orders the list. Key
        /// evaluation and the sort both run while holding the list's SyncRoot lock.
        /// </summary>
        private void HandleOrderBy(TBoldOclIteration N)
        {
            int i, j;
            IElement order;
            IElementCollection cloneList;
            OclSortDirection direction;
            IElement asc;
            IElement rightSide;
            List<List<IElement>> sortValueListList = new List<List<IElement>>();
            // This is the evaluated source element itself, cast to a collection, not a copy.
            cloneList = (IElementCollection)N.Args[0].Element;
            cloneList.EnsureRange(0, cloneList.Count - 1);

            // The bughunt variables record how far the loop got, and they are added to the wrapped
            // exception's message if anything throws.
            int bughuntInitialListCount = cloneList.Count; //For the buntHunt error message if something bad happens 

            int bughuntIndex = -1000;
            int bughuntErrorPos = 1000;
            int bughuntCurrentListCount = -1000;
            int bughuntAfterErrorCount = -1000;
            int bughuntSortKeysCount = -1000;
            try
            {
                lock (cloneList.SyncRoot)
                {
                    // The outer loop builds one list of sort keys per element, in the same order
                    // as the elements.
                    for (i = 0; i < cloneList.Count; i++)
                    {
                        bughuntIndex = i;
                        bughuntErrorPos = 2000;
                        bughuntCurrentListCount = cloneList.Count;

                        List<IElement> sortValue = new List<IElement>();
                        bughuntErrorPos = 3000;
                        try
                        {
                            // If binding the loop variable throws, the list count at that moment
                            // is recorded before the exception is rethrown.
                            N.LoopVar.SetReferenceElement(cloneList[i]);
                        }
                        catch
                        {
                            bughuntAfterErrorCount = cloneList.Count;
                            throw;
                        }
                        bughuntErrorPos = 4000;
                        // j steps by the symbol's RepeatParameters, so each key expression starts
                        // a new group of arguments.
                        for (j = 1; j < N.Args.Count(); j += N.Symbol.RepeatParameters)
                        {
                            bughuntErrorPos = 5000;
                            N.Args[j].AcceptVisitor(this);

                            direction = OclSortDirection.ascending;
                            if (N.IteratorSpecifier == TBoldOCLIteratorSpecifier.OclOrderBy) 
                            {
                                direction = OclSortDirection.ascending;
                            }
                            else if (N.IteratorSpecifier == TBoldOCLIteratorSpecifier.OclOrderDescending)
                            {
                                direction = OclSortDirection.descending;
                            }
                            else if (N.IteratorSpecifier == TBoldOCLIteratorSpecifier.OclOrderGeneric)
                            {
                                bughuntErrorPos = 6000;
                                // For generic ordering, the argument after each key expression is
                                // evaluated as that key's direction.
                                N.Args[j + 1].AcceptVisitor(this);
                                rightSide = N.Args[j + 1].Element;
                                if (rightSide != null && rightSide.AsObject != null)
                                {
                                    // A non-null direction is converted to OclSortDirection. A
                                    // null direction falls back to ascending.
                                    direction = (OclSortDirection) fHelp.ConvertElement(fHelp.OclSortDirection, rightSide);
                                }
                                else
                                {
                                    direction = OclSortDirection.ascending;
                                }
                            }
                            bughuntErrorPos = 7000;
                            order = N.Args[j].Element;
                            // A non-null key is stored with its direction. A null key is replaced
                            // by a fresh variable of the key's type, which carries no direction.
                            if (order != null) sortValue.Add(new SortElement(order, direction));
                            else
                            {
                                asc = fHelp.CreateNewVariable(N.Args[j].OclType);
                                sortValue.Add(asc);
                            }
                            bughuntErrorPos = 8000;
                        }
                        bughuntErrorPos = 9000;
                        sortValueListList.Add(sortValue);
                    }
                    bughuntErrorPos = 10000;

                    //Having an error of NULL-ref excpetion somewhere in here - in BoldOclEvaluators DoSortList
                    bughuntSortKeysCount = sortValueListList.Count;
                    // The elements, their sort keys and the specifier go to DoSortList together,
                    // so that keys and elements stay paired by index.
                    BoldOclEvaluator.DoSortList(N, cloneList, sortValueListList, N.IteratorSpecifier);
                }
            }
            catch (Exception Ex)
            {
                // Any exception, whatever its type, is wrapped in a plain Exception that keeps the
                // original as its inner exception. Each ErrorPos value marks the last step
                // reached. A -1000 value means that counter was never set before the failure.
                throw new Exception(
                    "ExtendedBugHunt OrderBy " + Ex.Message + "\r\n bughuntInitialListCount=" + bughuntInitialListCount.ToString()
                                                + "\r\n bughuntIndex=" + bughuntIndex.ToString()
                                                + "\r\n bughuntAfterErrorCount=" + bughuntAfterErrorCount.ToString()
                                                + "\r\n bughuntErrorPos=" + bughuntErrorPos.ToString()
                                                + "\r\n bughuntCurrentListCount=" + bughuntCurrentListCount.ToString()
                                                + "\r\n bughuntSortKeysCount=" + bughuntSortKeysCount.ToString()
                                                ,
                    Ex);

            }
        }

        /// <summary>
        /// The qualifier nodes must already be evaluated by the caller, because only their current
        /// elements are read here.
        /// </summary>
        public IObject VisitTBoldOclMember_RetrieveQualifiedSingle(TBoldOclMember N, IFeatured featured)
        {
            IObject Result;
            IElement[] parameters = new IElement[N.Qualifier.Count()];
            for (int i = 0; i < N.Qualifier.Count(); i++)
            {
                parameters[i] = N.Qualifier[i].Element;
            }
            IElement qualLinkOrAttr = featured.Properties[N.MemberMeta];
            // The qualified property itself is subscribed to with resubscribe, so any change to it
            // rebuilds the subscriptions.
            this.SubscribeToIElement(qualLinkOrAttr, true);

            // The lookup subscribes through the visitor's current pair, so the specific object
            // that was found is watched too.
            Result = ((IQualifiedAccess)qualLinkOrAttr).GetByQualifierAndSubscribe(parameters, fSubscribers);
            return Result;
        }

        /// <summary>
        /// Builds a collection holding each element's attribute property, and subscribes to each
        /// property according to the node's Resubscribe flag. A null input list gives an empty
        /// collection.
        /// </summary>
        public IElementCollection VisitTBoldOclMember_retrieveAttribute(TBoldOclMember N, IElementCollection elementList)
        {
            IElementCollection Result = (IElementCollection)fHelp.CreateNewVariable(N.OclType);
            IProperty attributeLink;
            if (elementList != null)
            foreach (IElement e in elementList)
            {
                IFeatured obj = e as IFeatured;
                if (obj == null)
                    throw new EBoldOclRunTimeError(string.Format("{0}: Element in collection was not an IFeatured", N.Position));

                // When a null instance is met, the attributes collected so far are returned and
                // the rest of the list is skipped.
                if (obj is IObjectInstance && ((IObjectInstance)obj).IsNullInstance)
                {
                    return Result;
                }

                attributeLink = obj.Properties[N.MemberMeta];
                Result.Add(attributeLink);
                SubscribeToIElement(attributeLink, N.Resubscribe);
            }
            return Result;
        }

        /// <summary>
        /// Returns every instance of the iteration's element class, as given by the extent service.
        /// </summary>
        public IObjectList VisitTBoldOclMember_retrieveClass(TBoldOclIteration N)
        {
            return fHelp.ExtentService.AllInstances((IClass) N.OclType.ElementType.UMLType);
        }

        public IElementCollection VisitTBoldOclMember_retrieveMultiLink(TBoldOclMember N, IElementCollection elementList)
        {
            // For a non-empty object list and a non-derived member, the related objects of the
            // whole list are loaded in one call before the per-element reads below.
            if ((elementList is IObjectList) && (elementList.Count > 0) && !(N.MemberMeta.IsDerived))  (elementList as IObjectList).EnsureRelatedObjects(N.MemberName);
            IElementCollection col2; 
            IElementCollection Result = (IElementCollection)fHelp.CreateNewVariable(N.OclType);
            // Qualifiers are evaluated once here, not per element, because they do not depend on
            // the element.
            if (N.Qualifier != null)
            {
                for (int i = 0; i < N.Qualifier.Count(); i++)
                {
                    N.Qualifier[i].AcceptVisitor(this);
                }
            }


            if (elementList != null)
            foreach (IElement e in elementList)
            {
                IFeatured obj = e as IFeatured;
                if (obj == null)
                    throw new EBoldOclRunTimeError(string.Format("{0}: Element in collection was not an IFeatured", N.Position));

                // With qualifiers, each element adds the single object found by qualified lookup.
                // Without them, the elements of each linked collection are flattened into the
                // result.
                if (N.Qualifier != null)
                {
                    Result.Add(VisitTBoldOclMember_RetrieveQualifiedSingle(N, obj));
                }
                else
                {
                    // Elements whose AsObject is null are skipped, so they add nothing to the
                    // result.
                    if (obj.AsObject != null)
                    {
                        col2 = (IElementCollection)obj.Properties[N.MemberMeta];
                        SubscribeToIElement(col2, N.Resubscribe);
                        for (int j = 0; j < col2.Count; j++)
                        {
                            Result.Add(col2[j]);
                        }
                    }
                }
            }
            // For a derived member, the whole result range is loaded before it is returned.
            if (N.MemberMeta.IsDerived)
            {
                Result.EnsureRange(0, Result.Count - 1);
            }

            return Result;
        }

        /// <summary>
        /// Gathers the object at the end of each element's single link, skipping empty links. The
        /// result can therefore be shorter than the input.
        /// </summary>
        public IElementCollection VisitTBoldOclMember_RetrieveSingleLink(TBoldOclMember N, IElementCollection elementList)
        {
            if ((elementList is IObjectList) && (elementList.Count > 0) && !(N.MemberMeta.IsDerived)) (elementList as IObjectList).EnsureRelatedObjects(N.MemberName);
            IElementCollection Result = (IElementCollection)fHelp.CreateNewVariable(N.OclType);
            if (elementList != null)
                foreach (IElement e in elementList)
                {
                    IFeatured obj = e as IFeatured;
                    if (obj == null)
                        throw new EBoldOclRunTimeError(string.Format("{0}: Element in collection was not an IFeatured", N.Position));
                    if (obj.AsObject != null)
                    {
                        // The link object is subscribed to even when it is empty, so a later
                        // assignment to it is noticed.
                        IObject memberObject = (IObject) obj.Properties[N.MemberMeta];
                        SubscribeToIElement(memberObject, N.Resubscribe);
                        // A Count of 0 means the link holds no object.
                        if (memberObject.Count > 0) Result.Add(memberObject);
                    }
                }
            return Result;
        }

        /// <summary>
        /// The owner is evaluated first. A single owner of class, association class or tuple type
        /// is navigated directly. A list owner is mapped element by element according to the
        /// member's kind. Any other owner type throws.
        /// </summary>
        public override void VisitTBoldOclMember(TBoldOclMember N)
        {
            IFeatured memberOf = null;
            IOclType memberType;
            
            N.MemberOf.AcceptVisitor(this);
            memberType = N.MemberOf.OclType;
            if (memberType.HasUmlType() &&
                ((memberType.UMLType.ClassifierType == ClassifierType.Class) ||
                 (memberType.UMLType.ClassifierType == ClassifierType.AssociationClass) ||
                 (memberType.UMLType.ClassifierType == ClassifierType.Tuple)))
            {
                IObject memberObject = null;
                if (N.MemberOf.Element != null)
                {
                    if (N.MemberOf.Element is IFeatured)
                    {
                        memberOf = (IFeatured) N.MemberOf.Element;
                        if (memberOf is IObject)
                        {
                            memberObject = (IObject) memberOf;
                        }
                    }
                    else if (N.MemberOf.Element != null)
                    {
                        throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture,
                                                                          "unknown type of memberof: {0}",
                                                                          N.MemberOf.Element.UmlType.Name));
                    }
                }

                // The member is navigated only when the owner is featured and is either not an
                // IObject or an IObject that holds an object. Otherwise the node gets its default
                // value.
                if ((memberOf != null) && ((memberObject == null) || memberObject.Count>0))
                    {
                        if (N.Qualifier != null)
                        {
                            for (int i = 0; i < N.Qualifier.Count(); i++)
                            {
                                N.Qualifier[i].AcceptVisitor(this);
                            }
                            // The qualifier nodes are evaluated first, because the qualified
                            // lookup reads their elements.
                            N.SetReferenceElement(VisitTBoldOclMember_RetrieveQualifiedSingle(N, memberOf));
                        }
                        else
                        {
                            // The node refers to the live property element, so later reads through
                            // the node see the property's current value.
                            N.SetReferenceElement(memberOf.Properties[N.MemberMeta]);
                        }
                    }
                else
                {
                    N.SetDefaultValue(fHelp);
                }
            }
            else if (memberType.IsListType())
            {
                IElementCollection elementList = (IElementCollection)N.MemberOf.Element;
                //treat it as a list with potential zero values.
	            if (elementList != null)
                elementList.EnsureRange(0,elementList.Count-1);
                // The member kind decides the shape of the result: attribute properties, the
                // single-link objects that are set, or the flattened contents of multi-links.
                if (N.MemberType.IsSimpleType())
                {
                    N.SetOwnedElement(VisitTBoldOclMember_retrieveAttribute(N, elementList));
                }
                else if (N.MemberType.IsObjectType())
                {
                    N.SetOwnedElement(VisitTBoldOclMember_RetrieveSingleLink(N, elementList));
                }
                else if (N.MemberType.IsListType())
                {
                    N.SetOwnedElement(VisitTBoldOclMember_retrieveMultiLink(N, elementList));
                }
                else
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture,
                                                                      "unknown type of member: {0}",
                                                                      N.MemberType.GetType().Name));
                }
            }
            else
            {
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture,
                                                                   "unknown type of member: {0}",
                                                                   N.MemberOf.Element.UmlType.Name));
            }

            // Member results built by the list helpers are owned, so SubScribeToElem only
            // subscribes the referenced single-owner results.
            SubScribeToElem(N);
        }

        /// <summary>
        /// The node shares the element held by the variable's binding, rather than a copy of it.
        /// </summary>
        public override void VisitTBoldOclVariableReference(TBoldOclVariableReference N)
        {
            IElement element = N.VariableBinding.Element;
            N.SetReferenceElement(element);
            if (element != null)
            {
				bool resubs = N.Resubscribe;
                if (N.VariableBinding.OclType.IsObjectType() || N.VariableBinding.OclType.IsObjectListType())
                    resubs = true; //Id N.VariablebindingOclType is a singlelink of objects then the value is only hold in the link
                SubscribeToIElement(element, resubs);
            }
            // The binding itself is subscribed to with the resubscribe subscriber, so rebinding
            // the variable also causes a resubscription.
            if (fSubscribers.ResubscribeSubscriber != null)
            {
                N.VariableBinding.Subscribe(fSubscribers.ResubscribeSubscriber);
            }
        }

        /// <summary>
        /// A named enum literal sets no element here, so its value is whatever the node already
        /// holds.
        /// </summary>
        public override void VisitTBoldOclNamedEnumLiteral(TBoldOclNamedEnumLiteral N)
        {
        }

        public override void VisitTBoldOclTypedEnumLiteral(TBoldOclTypedEnumLiteral N)
        {
            // A new constant is built on every visit from the enum type's OCL type and the
            // literal's value.
            N.SetReferenceElement(fHelp.CreateNewConstant(fHelp.GetOclTypeFor(N.EnumType), N.EnumValue.EnumValue));
        }

        public override void VisitTBoldOclCollectionLiteral(TBoldOClCollectionLiteral N)
        {
            int i;
            IElementCollection collection;
            // The node's owned collection is reused across evaluations and cleared each time, so
            // it never keeps elements from an earlier run.
            if (!N.OwnsValue) N.SetOwnedElement(fHelp.CreateNewVariable(N.OclType));
            collection = (IElementCollection) N.Element;
            collection.Clear();
            // A range is inclusive at both ends: 1..3 gives 1, 2, 3, and a start greater than the
            // stop gives an empty collection.
            if (N.IsRange)
            {
                N.RangeStart.AcceptVisitor(this);
                N.RangeStop.AcceptVisitor(this);
                if (N.RangeStart.Element == null)
                {
                    // A null bound is rejected before the casts below, which would fail on it.
                    throw new EBoldOclRunTimeError(string.Format("{0}:Invalid value of range", N.RangeStart.Position));
                }
                if (N.RangeStop.Element == null)
                {
                    throw new EBoldOclRunTimeError(string.Format("{0}:Invalid value of range", N.RangeStart.Position));
                } 
                for (i = (int) N.RangeStart.Element.AsObject; i <= (int) N.RangeStop.Element.AsObject; i++)
                {
                    collection.Add(fHelp.CreateNewConstant(fHelp.IntegerType, i));
                }
            }
            else
            {
                // Explicit elements are evaluated and added by reference, in the order they were
                // written.
                for (i = 0; i < N.Elements.Count(); i ++)
                {
                    N.Elements[i].AcceptVisitor(this);
                    collection.Add(N.Elements[i].Element);
                }
            }
        }

        /// <summary>
        /// A literal's constant is created on the first visit and kept, so later evaluations reuse
        /// the same element. A numeric literal becomes a Real built from FloatValue.
        /// </summary>
        public override void VisitTBoldOclNumericLiteral(TBoldOclNumericLiteral N)
        {
            if (N.Element == null)
            {
                N.SetOwnedElement(fHelp.CreateNewConstant(fHelp.RealType, N.FloatValue));                
            }
        }

        /// <summary>
        /// Integer literals follow the same create-once rule, with the Integer type.
        /// </summary>
        public override void VisitTBoldOclIntLiteral(TBoldOclIntLiteral N)
        {
            if (N.Element == null)
            {
                N.SetOwnedElement(fHelp.CreateNewConstant(fHelp.IntegerType, N.IntValue));
            }
        }

        /// <summary>
        /// String literals follow the same create-once rule, with the String type.
        /// </summary>
        public override void VisitTBoldOclStrLiteral(TBoldOclStrLiteral N)
        {
            if (N.Element == null)
            {
                N.SetOwnedElement(fHelp.CreateNewConstant(fHelp.StringType, N.StrValue));
            }
        }

        /// <summary>
        /// Date literals follow the same create-once rule, with the DateTime type.
        /// </summary>
        public override void VisitTBoldOclDateLiteral(TBoldOclDateLiteral N)
        {
            if (N.Element == null)
            {
                N.SetOwnedElement(fHelp.CreateNewConstant(fHelp.DateTimeType, N.DateValue));
            }
        }

        /// <summary>
        /// Time literals follow the same create-once rule, with the TimeSpan type.
        /// </summary>
        public override void VisitTBoldOclTimeLiteral(TBoldOclTimeLiteral N)
        {
            if (N.Element == null)
            {
                N.SetOwnedElement(fHelp.CreateNewConstant(fHelp.TimeSpanType, N.TimeValue));
            }
        }

        /// <summary>
        /// Resubscribe picks the resubscribe subscriber, and otherwise the value-change subscriber
        /// is used. A null element or a null chosen subscriber means no subscription is made.
        /// </summary>
        public void SubscribeToIElement(IElement Element, Boolean Resubscribe)
        {
            if (Element == null)
            {
                return;
            }

            ISubscriber subscriber;
            if (Resubscribe)
            {
                subscriber = fSubscribers.ResubscribeSubscriber;
            }
            else
            {
                subscriber = fSubscribers.ValueChangeSubscriber;
            }
            if (subscriber != null)
            {
                Element.SubscribeToValue(subscriber);
            }
        }           
        
        /// <summary>
        /// Dictionary for implementing dictionary lookup in OCL expression
        /// Dictionaries are indexed based on the list sent in for lookup. 
        /// The subscription to changes in the list is done in the first thread and then when the evaluation reaches this new thread for a new look-up process
        /// Then it just reads the dictionary values unless the subscription has received a change notification
        /// When change notification is received the whole thing is rebuilt.
        /// </summary>
        public class OneElementListDictionary 
        {
            #region Private fields
            /// <summary>
            /// The source list this cache indexes. It is fixed at construction, one cache per list
            /// instance.
            /// </summary>
            private IElementCollection _dictionaryforthislist;
            /// <summary>
            /// Receives change notices from the list and from every key value read while building
            /// the cache, and invalidates the cache when any of them fires.
            /// </summary>
            private EventSubscriber _resubsub;
            /// <summary>
            /// False until the first build and after each invalidation. GetResultForKey rebuilds
            /// while it is false.
            /// </summary>
            private bool _upToDate;
            /// <summary>
            /// Dictionary that orders the list based on values in expression execution for the iteration variable
            /// look up in this based on comparing the content of the element - when we know when to expire the whole dictionary
            /// </summary>
            private Dictionary<object, IElementCollection> _arg1ListResults = new Dictionary<object, IElementCollection>();
            /// <summary>
            /// A separate visitor whose subscriber pair points both slots at the cache's own
            /// subscriber, so key evaluation never subscribes the outer expression.
            /// </summary>
            private TBoldOclEvaluatorVisitor _evaluatorVisitor;
            /// <summary>
            /// A shared empty collection returned for every key that matches no element.
            /// </summary>
            private IElementCollection _zerohitsreturn;
            /// <summary>
            /// Collects the elements whose key evaluated to null, because a null key cannot be
            /// stored in the dictionary.
            /// </summary>
            private IElementCollection _nullkeylist;

            #endregion

            public OneElementListDictionary(IElementCollection dictionaryforthislist, OclSupport Help, bool sideeffectsAllowed)
            {
                // The change handler is attached before any subscription is made, so no
                // notification can arrive unhandled.
                _resubsub = new EventSubscriber();
                _resubsub.Receive += _valuesub_Receive;
                // A String variable used only as a change signal that outer expressions can
                // subscribe to.
                SubscribableElement = Help.CreateNewVariable(Help.StringType);

                var dummySubs = new SubscriberPair(_resubsub.AsISubscriber, _resubsub.AsISubscriber);
                _evaluatorVisitor = new TBoldOclEvaluatorVisitor(dummySubs, Help, sideeffectsAllowed);
                _dictionaryforthislist = dictionaryforthislist;
            }

            /// <summary>
            /// A single element that is toggled between two values to notify subscribers that the dictionary has changed
            /// </summary>
            public IElement SubscribableElement { get; internal set; }

            /// <summary>
            /// On any change, every subscription is cancelled and the cached buckets are emptied,
            /// so the next lookup rebuilds from scratch. Writing "Changed" and then the empty
            /// string notifies the element's subscribers and leaves it back at its previous text.
            /// </summary>
            void _valuesub_Receive(object sender, EventArgs e)
            {
                lock (this)
                {
                    // Old subscriptions are dropped so that a rebuild subscribes again only to the
                    // current list and key values.
                    _resubsub.CancelAllSubscriptions();
                    _upToDate = false;
                    _arg1ListResults.Clear();
                    _nullkeylist.Clear();
                    SubscribableElement.AsObject = "Changed";
                    SubscribableElement.AsObject = "";
                }
            }

            /// <summary>
            /// Builds the buckets on the first call or after a change, then answers the lookup. The
            /// lock keeps a rebuild and a lookup from interleaving on one cache.
            /// </summary>
            public IElementCollection GetResultForKey(TBoldOclIteration N, IElement elementForLookupKey)
            {
                lock (this)
                {
                    if (!_upToDate)
                    {
                        _upToDate = true;
                        //First ensure that the list is all available
                        _dictionaryforthislist.EnsureRange(0, _dictionaryforthislist.Count - 1);
                        if (_zerohitsreturn == null)
                            _zerohitsreturn = (IElementCollection)_evaluatorVisitor.fHelp.CreateNewVariable(N.Args[0].OclType);

                        if (_nullkeylist == null)
                            _nullkeylist = (IElementCollection)_evaluatorVisitor.fHelp.CreateNewVariable(N.Args[0].OclType);

                        _dictionaryforthislist.SubscribeToValue(_resubsub.AsISubscriber);
                        for (int i = 0; i < _dictionaryforthislist.Count; i++)
                        {
                            IElement iterationvalue = _dictionaryforthislist[i];
                            N.LoopVar.SetReferenceElement(iterationvalue);
                            // The key expression is evaluated with the loop variable bound to each
                            // element, and the key's value is subscribed to, so changing any
                            // element's key also triggers a rebuild.
                            N.Args[1].AcceptVisitor(_evaluatorVisitor);

                            N.Args[1].Element.SubscribeToValue(_resubsub.AsISubscriber);
                            // Buckets are keyed by the key's raw AsObject value, using its Equals
                            // and hash code. For example, keys 1, 2, 1 for elements a, b, c give 1
                            // → [a, c] and 2 → [b].
                            var asObject = N.Args[1].Element.AsObject;
                            if (asObject == null)
                                _nullkeylist.Add(iterationvalue);
                            else
                            {
                                if (!_arg1ListResults.ContainsKey(asObject))
                                {
                                    _arg1ListResults.Add(asObject, (IElementCollection)_evaluatorVisitor.fHelp.CreateNewVariable(N.Args[0].OclType));
                                }
                                _arg1ListResults[asObject].Add(iterationvalue);
                            }
                        }
                    }
                    // A null lookup value returns the null-key bucket. A value with no bucket
                    // returns the shared empty collection, not null.
                    var valueForLookupKeyObject = elementForLookupKey.AsObject;
                    if (valueForLookupKeyObject == null)
                        return _nullkeylist;
                    if (_arg1ListResults.ContainsKey(valueForLookupKeyObject))
                    {
                        return _arg1ListResults[valueForLookupKeyObject];
                    }
                    return _zerohitsreturn;
                }
            }
        }

        /// <summary>
        /// Keeps one lookup cache per source collection instance for a dictionary node, and links
        /// each cache's rebuild signal to the expression that reads it.
        /// </summary>
        public class OclDictionaryImpl
        {
            public OclDictionaryImpl()
            {
            }

            // Keyed weakly, so an index for a list that was built fresh by one evaluation goes
            // with that list instead of staying for the life of the node.
            System.Runtime.CompilerServices.ConditionalWeakTable<IElementCollection, OneElementListDictionary> _dictargs0ofcontentkeyedonargs1 = new System.Runtime.CompilerServices.ConditionalWeakTable<IElementCollection, OneElementListDictionary>();
            public IElementCollection EnsureDictForAndGetValue(TBoldOclIteration N, IElement elementForLookupKey, OclSupport Help, bool sideeffectsAllowed, SubscriberPair mainExpressionSubscribers)
            {
                // The evaluated source, viewed as a collection, is the key that selects the cache.
                IElementCollection dictionaryforthislist = N.Args[0].Element.GetAsCollection();
                OneElementListDictionary mydict = null;
                lock (_dictargs0ofcontentkeyedonargs1)
                {
                    // Finding or creating the cache is done under a lock, so two threads looking
                    // up the same list get the same cache.
                    mydict = _dictargs0ofcontentkeyedonargs1.GetValue(dictionaryforthislist, list => new OneElementListDictionary(list, Help, sideeffectsAllowed));
                }
                var retval = mydict.GetResultForKey(N, elementForLookupKey);
                // The outer resubscribe subscriber watches the cache's signal element, so a
                // rebuild makes the calling expression resubscribe and evaluate again.
                if (mainExpressionSubscribers != null && mainExpressionSubscribers.ResubscribeSubscriber != null)
                    mydict.SubscribableElement.SubscribeToValue(mainExpressionSubscribers.ResubscribeSubscriber);
                return retval;
            }
        }
    }
}
