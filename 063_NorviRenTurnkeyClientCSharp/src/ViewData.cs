/*
 * Holds the client-side state of one view: its tree of view-model objects, indexed by class-id
 * string, plus the actions, pending updates to the server and callback subscriptions that the UI
 * and server messages work on. Server update commands create or look up objects through the shared
 * map and change their attributes, collections, ids and actions. ProcessingServerMessagesComplete
 * then fires the attribute signals queued meanwhile and handles a deleted root object. User edits
 * are coalesced in QueueUpdateToServer and drained by AddUpdatedForServer, which also records each
 * sent value so HasThisAttributeBouncedBack can recognise its echo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorviRen.SharedInterfaces.WebAssembly;
namespace NorviRen.Turnkey.ClientCSharp
{
  /// <summary>
  /// The constructor must run first: it indexes the root object and builds VM_Status, DataErrors
  /// and AppInfo, which the other members read.
  /// </summary>
  public class ViewData
  {
    public StreamingAppClient StreamingAppClient { get; private set; }
    public string VMId;
    public bool CurrentlyUsedByUI { get; set; }
    public DateTime LastUsedByScope;
    public VMClassObject RootVMClassObject { get; private set; }
    /// <summary>
    /// Set back to 0 by Clear; nothing else in this class reads or changes it.
    /// </summary>
    public int ServerMessageCursor = 0; //HERE IS THE LOCUS FOR UPDATES FROM SERVER 
    #region using vmclassids
    /// <summary>
    /// Maps a VMClassId string form to the single VMClassObject held for it; every server update
    /// command resolves or creates objects through this map.
    /// </summary>
    Dictionary<String, VMClassObject> VMClassIdMap = new Dictionary<String, VMClassObject>();
    #endregion
    #region DelayedSignals
    /// <summary>
    /// Attributes whose change signal is held back until ProcessingServerMessagesComplete; being a
    /// set, an attribute queued twice is signalled once.
    /// </summary>
    public HashSet<VMAttribute> DelayedSignalsHashSet { get; private set; } = new HashSet<VMAttribute>();
    #endregion
    #region subscriptions on cursored
    /// <summary>
    /// Keyed "nesting.column", one callback per key; always accessed inside a lock on the
    /// dictionary itself.
    /// </summary>
    Dictionary<string, System.Action> _dictionaryofsubscribedcursored_lockwhenusing = new Dictionary<string, System.Action>();
    #endregion
    #region AppInfo
    public DataErrorsClass DataErrors { get; private set; }
    public ViewMeta ViewMeta { get; set; }
    AppInfo _appInfo;
    public AppInfo AppInfo
    {
      get { return _appInfo; }
    }
    #endregion
    #region Actions
    //LOCK BEFORE USE
    ActionGroups _actionsRoot = new ActionGroups();
    bool _actionsExists;
    Dictionary<String, System.Action> _subscribeToLeftSideActions_withlock = new Dictionary<string, System.Action>();
    #endregion
    #region UpdateToServer
    //synced on _MessagesForServer
    List<ClientCommand_Update> _MessagesForServer = new List<ClientCommand_Update>();
    //synced on _MessagesForServer
    Dictionary<String, ClientCommand_Update> _MessageForServerDict = new Dictionary<string, ClientCommand_Update>();
    /// <summary>
    /// Keeps the root id exactly as passed in, before the constructor may rewrite the root id's
    /// string form; IdChange can replace it later.
    /// </summary>
    VMClassId _VMClassIdMultiView;
    #endregion
    /// <summary>
    /// Minimum gap in minutes between geolocation updates, used by ConsiderUpdateGeoLocation.
    /// </summary>
    const int cMinutesBetweenLocationUpdate = 1;

    public ViewData(StreamingAppClient appClient, VMClassId rootVMClassID)
    {
      #region KeepVMClassIdAsCreated
      // The copy is made before the rewrite below, so RootId still returns the original object id.
      _VMClassIdMultiView = new VMClassId(rootVMClassID.VMObjectId, rootVMClassID.VMClassName);
      // An object id that starts with "$null$" but has more after it is collapsed: for example
      // "$null$42" with class Person gets the string form "$null$;Person". Both comparisons are
      // always evaluated because & is used.
      if (rootVMClassID.VMObjectId.StartsWith("$null$") & rootVMClassID.VMObjectId != "$null$")
      {
        rootVMClassID.asString = "$null$;" + rootVMClassID.VMClassName;
      }
#endregion
      this.StreamingAppClient = appClient;
      RootVMClassObject = new VMClassObject(this);
      RootVMClassObject.AssignVMClassId(rootVMClassID);
#region using vmclassids
      // The root is indexed under its possibly rewritten string form, which is the key
      // GetCurrentForVMClass and server commands will use.
      VMClassIdMap[RootVMClassObject.VMClassId.asString] = RootVMClassObject;
#endregion
      // Needs RootVMClassObject already assigned, because the VM_Status object copies the root's
      // object id.
      EnsureVMStatusOnRoot();
      scrollPosition = new Dictionary<string, int>() { { "windowScrollY", 0 }, { "vmSectionScrollY", 0 } };//start scroll position on each new view is 0,0 
      DataErrors = new DataErrorsClass(this);
      _appInfo = new AppInfo(this);
    }

    public Dictionary<string, int> scrollPosition;

    /// <summary>
    /// A later subscription for the same nesting and column replaces the earlier callback instead
    /// of adding a second one.
    /// </summary>
    public void SubscribeToCursored(string nesting, string column, System.Action callbackOnNotify)
    {
      lock (_dictionaryofsubscribedcursored_lockwhenusing)
      {
        string key = nesting + "." + column;
        if (_dictionaryofsubscribedcursored_lockwhenusing.ContainsKey(key))
        {
          _dictionaryofsubscribedcursored_lockwhenusing[key] = callbackOnNotify;
        }
        else
        {
          _dictionaryofsubscribedcursored_lockwhenusing.Add(key, callbackOnNotify);
        }
      }
    }
    /// <summary>
    /// Ids and column names are inserted into the query string as they are, without URL encoding.
    /// </summary>
    public string GetBlobDownloadLink(string vmClassId, string vcolName)
    {
      return StreamingAppClient.ServerApiPath + $"GetVMFile?vmid={VMId}&vmclassid={vmClassId}&col={vcolName}";
    }
    /// <summary>
    /// The callback runs while the lock is held, so it must not block on another thread that wants
    /// to subscribe.
    /// </summary>
    internal void NotifyUpdateOnCursored(string nesting, string column)
    {
      string key = nesting + "." + column;
      lock (_dictionaryofsubscribedcursored_lockwhenusing)
      {
        System.Action cb;
        if (_dictionaryofsubscribedcursored_lockwhenusing.TryGetValue(key, out cb))
        {
          cb?.Invoke();
        }
      }
    }
    /// <summary>
    /// Fires only when the changed object is the one currently selected for its class, as found
    /// through VM_Variables; changes to any other instance of the class are ignored.
    /// </summary>
    internal void SignalChangeCursored(VMClassObject vMClassObject, string prop)
    {
      var vobj = GetCurrentForVMClass(vMClassObject.VMClassId.VMClassName);
      if (vobj != null && vobj.Equals(vMClassObject))
      {
        NotifyUpdateOnCursored(vMClassObject.VMClassId.VMClassName, prop);
      }
    }

    /// <summary>
    /// Fires every callback whose key starts with nesting plus a dot; for nesting "Person" that
    /// includes "Person.Name" but not "PersonAddress.Street". The keys are copied to an array
    /// first, and callbacks run while the lock is held.
    /// </summary>
    internal void SignalChangeCursoredRepoint(string nesting)
    {
      lock (_dictionaryofsubscribedcursored_lockwhenusing)
      {
        var tempKeys = _dictionaryofsubscribedcursored_lockwhenusing;
        foreach (var item in tempKeys.ToArray())
        {
          if (item.Key.StartsWith(nesting + "."))
          {
            item.Value?.Invoke();
          }
        }
      }
    }


    #region Connect with VM
    public void PublishOnScope()
    {
      CurrentlyUsedByUI = true;
    }
    public void ReleaseFromScope()
    {
      // The UTC time is recorded only on release, so it tells how long a view has sat unused.
      LastUsedByScope = DateTime.UtcNow;
      CurrentlyUsedByUI = false;
    }
    #endregion Connect with VM
    public void ExecuteAfterFullRoundtrip(string key, object data, Func<object, object> callback)
    {
      StreamingAppClient.ExecuteAfterFullRoundtrip(VMId, key, data, callback);
    }

    public VMClassObject GetRootObject()
    {
      return RootVMClassObject;
    }

    /// <summary>
    /// Reads root.VM_Variables.vCurrent_&lt;class&gt; as a string id; returns "$null$" when the
    /// root or VM_Variables is missing, and null when the variable's value is not a string.
    /// </summary>
    public string GetCurrentForVMClass_ExternalId(string nameOfVMClass)
    {
      VMAttribute VM_Variables;
      if (RootVMClassObject != null && RootVMClassObject.TryGetValue("VM_Variables", out VM_Variables))
      {
        VMAttribute current;
        if ((VM_Variables.Value as VMClassObject).TryGetValue("vCurrent_" + nameOfVMClass, out current))
        {
          return current.Value as string;
        }
      }
      return "$null$";
    }

    /// <summary>
    /// The root class resolves to the root object directly; any other class is resolved by building
    /// a VMClassId from the current external id and the class name and looking its string form up
    /// in the map. Returns null when nothing is indexed under that key.
    /// </summary>
    public VMClassObject GetCurrentForVMClass(string nameOfVMClass)
    {
      #region root has access to anything
      if (RootVMClassObject != null && nameOfVMClass == RootVMClassObject.VMClassId.VMClassName)
      {
        return RootVMClassObject;//root is always accesible from anywhere
      }
      #endregion
      var id = GetCurrentForVMClass_ExternalId(nameOfVMClass);
#region using vmclassids
      VMClassObject result;
      if (VMClassIdMap.TryGetValue(new VMClassId(id, nameOfVMClass).asString, out result))
        return result;
      else
        return null;
#endregion
    }

#region using vmclassids
    public VMClassObject GetObjectForVMClassId(string VMClassId)
    {
      if (!VMClassIdMap.ContainsKey(VMClassId))
      {
        return null;
      }
      else
      {
        return VMClassIdMap[VMClassId];
      }
    }

    /// <summary>
    /// Returns the indexed object for the string, or creates one, assigns the id from the string
    /// and indexes it under its own asString form.
    /// </summary>
    public VMClassObject EnsureExistanceAndIndexing(string VMClassId)
    {
      VMClassObject result = null;
      if (!VMClassIdMap.ContainsKey(VMClassId))
      {
        result = new VMClassObject(this);
        result.AssignVMClassIdFromString(VMClassId);
        VMClassIdMap[result.VMClassId.asString] = result;
      }
      else result = VMClassIdMap[VMClassId];

      return result;
    }

#endregion

    #region Server messages
    /// <summary>
    /// For a SingleAssociation the Value is the target object's id; the target and the owning
    /// object are both created and indexed if missing before the link is set. For other data types
    /// the value is set, then the first pending SignalOnLoad entry matching the object's class and
    /// attribute is consumed: its callback is subscribed and the attribute is queued for a delayed
    /// signal.
    /// </summary>
    public void ServerUpdateCommand_UpdateAttribute(ServerUpdateCommand_UpdateAttribute updateAttribute)
    {
      if (updateAttribute.DataType == "SingleAssociation")
      {
        VMClassObject association;
        if (!VMClassIdMap.TryGetValue(updateAttribute.Value, out association))
        {
          association = new VMClassObject(this);
          association.AssignVMClassIdFromString(updateAttribute.Value);
          VMClassIdMap[association.VMClassId.asString] = association;
        }

        VMClassObject vmobject = EnsureExistanceAndIndexing(updateAttribute.VMClassId);
        vmobject.ServerSetSingleAssociation(updateAttribute.AttributeName, association);
      }
      else
      {
        VMClassObject vmobject = EnsureExistanceAndIndexing(updateAttribute.VMClassId);
        vmobject.ServerSetAttribute(updateAttribute.AttributeName, updateAttribute.Value, updateAttribute.DataType);
        if (_signalOnLoadList.Count > 0)
        {
          foreach (var item in _signalOnLoadList)
          {
            if (item.Item1 == vmobject.NameForVMClass && item.Item2 == updateAttribute.AttributeName)
            {
              var fattr = vmobject[updateAttribute.AttributeName];
              fattr.SubscribeTo(item.Item3);
              DelayedSignalsHashSet.Add(fattr);
              // The break straight after Remove leaves the foreach before its enumerator sees the
              // changed list, and ensures one entry is consumed per update.
              _signalOnLoadList.Remove(item);
              break;
            }
          }
        }
      }
    }
    /// <summary>
    /// Steps run in a fixed order: remove the old values, then clear the whole list on "Reset",
    /// then insert the new values. A removal happens only when both the owner and the old member
    /// are indexed.
    /// </summary>
    public void ServerUpdateCommand_UpdateCollection(ServerUpdateCommand_UpdateCollection updateCollection)
    {
      if (updateCollection.OldValues != null)
      {
        foreach (string oldValue in updateCollection.OldValues)
        {
          if (VMClassIdMap.ContainsKey(oldValue) && VMClassIdMap.ContainsKey(updateCollection.VMClassId))
          {
            VMClassIdMap[updateCollection.VMClassId].ServerRemoveFromCollection(updateCollection.Attribute, VMClassIdMap[oldValue]);
          }
        }
      }

      if (updateCollection.UpdateType == "Reset")
      {
        #region CLEARING RESET LIST
        if (VMClassIdMap.ContainsKey(updateCollection.VMClassId) && VMClassIdMap[updateCollection.VMClassId].ContainsKey(updateCollection.Attribute))
        {
          // The list is cleared under a lock on the list, and the attribute's cached query is
          // invalidated and the change signalled even when the value is not a list.
          var attr = VMClassIdMap[updateCollection.VMClassId][updateCollection.Attribute];
          var vmlist = attr.Value as List<VMClassObject>;
          if (vmlist != null)
          {
            lock (vmlist)
            {
              foreach (var item in vmlist)
              {
                item["VMClassParent"] = null; // This will correctly remove the object from its collection
              }
              vmlist.Clear();
            }
          }
          attr.NestingListQueryableInvalidate();
          attr.SignalChange();
        }
        #endregion
      }

      // Members are inserted at consecutive positions starting at NewValuesStartIndex: with start
      // 3 and three new ids, they go to 3, 4 and 5. Each member is created and indexed even when
      // the owner is missing and nothing is inserted.
      if (updateCollection.NewValues != null)
      {
        int i = 0;
        foreach (string newValue in updateCollection.NewValues) //= string[]
        {
          VMClassObject collectionMemberVMClass = EnsureExistanceAndIndexing(newValue);
          if (VMClassIdMap.ContainsKey(updateCollection.VMClassId))
            VMClassIdMap[updateCollection.VMClassId].ServerInsertIntoCollection(updateCollection.Attribute, collectionMemberVMClass, updateCollection.NewValuesStartIndex + i);
          i++;
        }
      }

    }


    /// <summary>
    /// Re-keys an existing object to a new id string. If the new id is already indexed, that other
    /// object's children are cleared and it is dropped from the map first. The old key is not
    /// removed, so lookups by either id return the same object afterwards.
    /// </summary>
    public void ServerUpdateCommand_IdChange(ServerUpdateCommand_IdChange serverUpdateCommand)
    {

      // Keeps RootId and VMClassIdMultiView following the root when the server renames it.
      if (VMClassIdMultiView.asString == serverUpdateCommand.OldVMClassId)
      {
        _VMClassIdMultiView = new VMClassId(serverUpdateCommand.NewVMClassId, _VMClassIdMultiView.VMClassName);
      }



      if (VMClassIdMap.ContainsKey(serverUpdateCommand.OldVMClassId))
      {
        VMClassObject vmClass = VMClassIdMap[serverUpdateCommand.OldVMClassId];

        Console.WriteLine("Viewmodel " + ViewModelName + ", changing ID for object " + vmClass.VMClassId.asPrettyString() + " to " + serverUpdateCommand.NewVMClassId);
        //should not have to remove but the server space may be a little bleeding...
        if (VMClassIdMap.ContainsKey(serverUpdateCommand.NewVMClassId))
        {
          VMClassIdMap[serverUpdateCommand.NewVMClassId].ClearChildObjects();
          VMClassIdMap.Remove(serverUpdateCommand.NewVMClassId);
          Console.WriteLine("Viewmodel " + ViewModelName + ", duplicate object when changing ID, deleted old object " + serverUpdateCommand.NewVMClassId);
        }
        vmClass.VMClassId.asString = serverUpdateCommand.NewVMClassId;

        VMClassIdMap[serverUpdateCommand.NewVMClassId] = vmClass;
      }
    }
    /// <summary>
    /// The setter notifies left-side subscribers only when the value actually changes.
    /// </summary>
    public bool ActionsExist
    {
      get { return _actionsExists; }
      set
      {
        if (value != _actionsExists)
        {
          _actionsExists = value;
          NotifyAllLeftSideActionSubscribers();
        }
      }
    }

    /// <summary>
    /// ButtonOnly actions go to the single BUTTONONLYGROUP with an empty sub-menu. LeftSide actions
    /// are stored twice: in a group named after the class at LeftSide and in the shared ToolBarLeft
    /// collection. ToolBarLeft actions go only to the shared collection; any other position uses a
    /// group named after the class at that position.
    /// </summary>
    public void CreateOrUpdateAction(ServerUpdateCommand_Action actionUpdate)
    {//needs lock? subscriberlist and actionlist
      string _toolbarCollectionName = actionUpdate.VMClassName;
      string _toolbarPosition = actionUpdate.ActionRenderPosition;
      if (_toolbarPosition == "ButtonOnly")
      {
        _actionsRoot
          .EnsureGroupByName("BUTTONONLYGROUP", "", "", _toolbarPosition)
          .EnsureSubMenuGroupByName("", "")
          .ActionList.CreateOrUpdateAction(actionUpdate, this.StreamingAppClient, this);
      }
      else
      {
        if (actionUpdate.ActionRenderPosition == "LeftSide")
          _actionsRoot
            .EnsureGroupByName(_toolbarCollectionName, actionUpdate.GroupHeader, actionUpdate.SortKey, actionUpdate.ActionRenderPosition)
            .EnsureSubMenuGroupByName(actionUpdate.SubMenuGroup, actionUpdate.SubMenuGroupSortKey)
            .ActionList.CreateOrUpdateAction(actionUpdate, this.StreamingAppClient, this);

        if (actionUpdate.ActionRenderPosition == "ToolBarLeft" || actionUpdate.ActionRenderPosition == "LeftSide")
        {
          _toolbarCollectionName = "TheCollectionForToolBarLeft";
          _toolbarPosition = "ToolBarLeft";
        }
        _actionsRoot
          .EnsureGroupByName(_toolbarCollectionName, actionUpdate.GroupHeader, actionUpdate.SortKey, _toolbarPosition)
          .EnsureSubMenuGroupByName(actionUpdate.SubMenuGroup, actionUpdate.SubMenuGroupSortKey)
          .ActionList.CreateOrUpdateAction(actionUpdate, this.StreamingAppClient, this);
      }
      ActionsExist = _actionsRoot.NotEmpty();
    }

    /// <summary>
    /// Mirrors CreateOrUpdateAction: a LeftSide action is removed from its class group and from the
    /// shared ToolBarLeft collection, and a ButtonOnly action from BUTTONONLYGROUP. Sub-menu groups
    /// are copied to arrays before deleting.
    /// </summary>
    public void DeleteAction(ServerUpdateCommand_ActionRemove actionRemove)
    {
      string _toolbarCollectionName = actionRemove.VMClassName;
      string _toolbarPosition = actionRemove.ActionRenderPosition;
      if (actionRemove.ActionRenderPosition == "LeftSide")
      { //LeftSide à la Toolbar
        var leftsidegroup = _actionsRoot.FindGroupByName(actionRemove.VMClassName, actionRemove.ActionRenderPosition);
        if (leftsidegroup != null)
        {
          foreach (ActionSubMenuGroup ag in leftsidegroup.SubMenuGroups.ToArray())
          {
            ag.ActionList.DeleteAction(actionRemove, this);
          }
        }
      }
      if (actionRemove.ActionRenderPosition == "ToolBarLeft" || actionRemove.ActionRenderPosition == "LeftSide")
      {
        _toolbarCollectionName = "TheCollectionForToolBarLeft";
        _toolbarPosition = "ToolBarLeft";
      }
      else if (actionRemove.ActionRenderPosition == "ButtonOnly")
      {
        _toolbarCollectionName = "BUTTONONLYGROUP";
        _toolbarPosition = actionRemove.ActionRenderPosition;
      }
      var group = _actionsRoot.FindGroupByName(_toolbarCollectionName, _toolbarPosition);
      if (group != null)
      {
        foreach (ActionSubMenuGroup ag in group.SubMenuGroups.ToArray())
        {
          ag.ActionList.DeleteAction(actionRemove, this);
        }
      }
      ActionsExist = _actionsRoot.NotEmpty();
    }

    /// <summary>
    /// Returns an empty list rather than null when no group matches, so callers can count or filter
    /// directly.
    /// </summary>
    public List<Action> ActionsByGroup(string group, string actionRenderPosition)
    {
      var g = _actionsRoot.FindGroupByName(group, actionRenderPosition);
      if (g != null)
      {
        return g.AllActions();
      }
      else
      {
        return new List<Action>();
      }
    }
    public List<Action> ActionsByGroupAnyRenderPosition(string group)
    {
      var g = _actionsRoot.FindGroupByNameAnyRenderPosition(group);
      if (g != null)
      {
        return g.AllActions();
      }
      else
      {
        return new List<Action>();
      }
    }


    /// <summary>
    /// Only groups at the LeftSide position are returned; FindAll returns a new list, so callers
    /// may sort it.
    /// </summary>
    public List<ActionGroup> ActionGroups()
    {
      //LOCK BEFORE USE
      return _actionsRoot.Groups.FindAll(ag => ag.ActionRenderPosition == "LeftSide");
    }
    #region UsesTheToolbar
    bool _thisViewUsesTheToolbar;
    public void GetUsesTheToolbarInit(string actionRenderPosition)
    {
      // Because && binds tighter than ||, ToolBarLeft enters this branch on every call and
      // notifies subscribers again each time, while ToolBarRight enters it only while the flag is
      // still false.
      if (actionRenderPosition == "ToolBarLeft" || actionRenderPosition == "ToolBarRight" && _thisViewUsesTheToolbar == false)
      {
        _thisViewUsesTheToolbar = true;
        NotifyAllLeftSideActionSubscribers();
      }
    }
    #endregion
    //LOCK BEFORE USE
    public List<IVMLeftSideActionGroup> ActionGroupsSorted()
    {
      var allActionGroups = ActionGroups();
      // Sorts the filtered copy in place by group sort key with string.Compare; the shared group
      // list keeps its order.
      allActionGroups.Sort((a, b) => string.Compare(a.ActionGroupSortKey, b.ActionGroupSortKey));
      var result = new List<IVMLeftSideActionGroup>();
      result.AddRange(allActionGroups.ToArray());
      return result;
    }


    public ActionGroup ActionGroupForVMClassname(String aVMClassName)
    {
      ActionGroup result = _actionsRoot.Groups.Find(ag => ag.GroupName == aVMClassName);
      return result;
    }

    //LOCK BEFORE USE
    public bool ActionsNotEmpty()
    {
      return _actionsRoot.NotEmpty();
    }

    //The Purpose of this function is to handle the navigation action that came from a button and set the details and try to execute to know which view it should navigate to.
    public void TryToHandleModalNavigationFromButtonAction(ServerUpdateCommand_Navigate navigate)
    {
      //First: loop through all views root data to see if there's a match with an existing action that was already handled
      foreach (var actionGroup in _actionsRoot.Groups)
      {
        foreach (var action in actionGroup.AllActions())
        {
          if (action.ActionName == navigate.ActionName)
          {
            action.Execute(false);//It was there so we just try to execute it again after we know it's metadata.
            return;
          }
        }
      }
      //didn't find an existing action so we handle it here
      //We try to set where we should navigate to based on the servers response and then execute the action with all the details we received from the server.
      var newAction = new Action(this.StreamingAppClient, this);
      var act = new ServerUpdateCommand_Action();
      act.Action = navigate.ActionName;
      act.View = navigate.View;
      act.VMClassName = this.ViewModelName;
      act.IsModal = navigate.IsModal;
      act.IsPopUp = navigate.IsPopUp;
      act.SortKey = "whatever";
      newAction.UpdateFromActionCommand(act);
      newAction.ContextIdIfKnown = navigate.Id;
      newAction.Execute(false);//called first time so we try to execute it again after we know it's metadata.
    }

    public bool IsCleanForFree { get; private set;}
    //this we guarantee leaves the system in a connected state, and is fast
    public void CleanForFree()
    {
      Clear();
      IsCleanForFree = true;
    }
    /// <summary>
    /// Clears the root's children, restores VM_Status, empties all action groups and resets the
    /// message cursor; subscriptions, pending server updates and the id map are left as they are.
    /// </summary>
    public void Clear()
    {
      // THIS IS NOT THEREADSAFE!!
      RootVMClassObject.ClearChildObjects();
      EnsureVMStatusOnRoot();
      _actionsRoot.Clear();
      ServerMessageCursor = 0;

    }
    /// <summary>
    /// VM_Status is a child object that shares the root's object id under the class name VM_Status,
    /// and it is indexed so that server updates addressed to it find the same instance.
    /// </summary>
    void EnsureVMStatusOnRoot()
    {
      var vms = RootVMClassObject.Column("VM_Status") as VMAttribute;
      if (vms.Value == null)
      {
        var vMClassObject = new VMClassObject(this);
        vMClassObject.AssignVMClassId(new VMClassId(RootVMClassObject.VMClassId.VMObjectId, "VM_Status"));
        vms.Value = vMClassObject;
        VMClassIdMap[vMClassObject.VMClassId.asString] = vMClassObject;
      }
    }

    public ActionList StateActionsList
    {
      get { return _stateActionsList; }//ThreadSafe?
    }
    ActionList _stateActionsList = new ActionList();
    public bool IsSkipWhenBacking { get; internal set; }
    public bool ThisHasGeoLocationVariables { get; internal set; }
    public DateTime? LastTimeGeoLocationWasUpdated { get; internal set; }

    public List<Action> StateActions()
    {
      return _stateActionsList.Actions;
    }
    #endregion
    public string ViewModelName { get { return RootVMClassObject.VMClassId.VMClassName; } }
    public string RootId { get { return _VMClassIdMultiView.VMObjectId; } }
    public VMClassId VMClassIdMultiView { get { return _VMClassIdMultiView; } }
    public void SubscribeToLeftSideActions(string typeofcontrol, System.Action callbackOnNotify)
    {
      lock (_subscribeToLeftSideActions_withlock)
      {
        System.Action act;
        if (_subscribeToLeftSideActions_withlock.TryGetValue(typeofcontrol, out act))
        {
          _subscribeToLeftSideActions_withlock[typeofcontrol] = callbackOnNotify;
        }
        else
        {
          _subscribeToLeftSideActions_withlock.Add(typeofcontrol, callbackOnNotify);
        }
      }
    }

    public void NotifyAllLeftSideActionSubscribers()
    {
      lock (_subscribeToLeftSideActions_withlock)
      {
        foreach (var item in _subscribeToLeftSideActions_withlock.Values.ToArray())
        {
          item();
        }
      }
    }

    /// <summary>
    /// The action is searched for by name in the group for the class, then in the shared
    /// ToolBarLeft collection, then in BUTTONONLYGROUP. More than one match in the first group that
    /// has any throws; no match sends the call straight to the server instead.
    /// </summary>
    public void Execute(VMClassId vmClassId, string actionName, bool wasctrlheld)
    {
      StreamingAppClient.LastClickWasCtrlClick = wasctrlheld;
      var actions = ActionsByGroupAnyRenderPosition(vmClassId.VMClassName).FindAll(a => a.ActionName == actionName);
      if (actions.Count == 0)
        actions = ActionsByGroupAnyRenderPosition("TheCollectionForToolBarLeft").FindAll(a => a.ActionName == actionName);
      if (actions.Count == 0)
        actions = ActionsByGroupAnyRenderPosition("BUTTONONLYGROUP").FindAll(a => a.ActionName == actionName);
      Action action = null;
      if (actions != null)
      {
        if (actions.Count > 1)
        {
          throw new Exception("Multiple actions with name " + actionName + " in class " + vmClassId.VMClassName);
        }
        else if (actions.Count == 1)
        {
          action = actions[0];
        }
      }
      if (action != null)
        action.Execute(wasctrlheld); //any Close actions will look in Execute requests for things to reopen
      else
        StreamingAppClient.CallServerAction(VMId, vmClassId.VMClassName, actionName, wasctrlheld); //will flow up to _VM.[Do]LeftVMClass.[actionName]
    }

    public void CallServerActionRowClick(VMClassId vmClassId, string actionName)
    {
      StreamingAppClient.CallServerActionRowClick(VMId, vmClassId, actionName); //will flow up to _VM.[Do]LeftVMClass.[actionName]
    }
    /// <summary>
    /// This should only be called from the actionsfromview control. I think..
    /// </summary>
    /// <returns></returns>
    public bool AnyActionsVisibleInLeftSide()
    {
      if (GetUsesTheToolbar())
      {
        List<Action> listOfActions = ActionsByGroup(ViewModelName, "LeftSide");
        return listOfActions.Count() > 0;
      }
      else
      {
        return ActionsExist;
      }
    }

    public void DoAfterServerMessages()
    {
      // Also counts state actions, so ActionsExist can become true when the grouped actions are
      // empty.
      ActionsExist = ActionsNotEmpty() || _stateActionsList.NotEmpty();
    }

    //for the first 5 seconds after update, we cannot accept what is said to be incoming value from server
    //to be bounce back - though the server itself may transform values, 
    //so we have to have the old value in that window and then let the server decide
    List<string> _bouncebackfilter = new List<string>();
    /// <summary>
    /// Each sent value is matched at most once: the first incoming value equal to it is reported as
    /// an echo and its entry removed, so a second identical value is treated as new.
    /// </summary>
    public bool HasThisAttributeBouncedBack(string VmClassId, string attribute, string value)
    {
      string filter = VmClassId + "." + attribute + " " + value;
      int index = _bouncebackfilter.IndexOf(filter);
      if (index > -1)
      {
        _bouncebackfilter.RemoveAt(index);
        return true;
      }
      else
        return false;
    }
    void AddToBounceBackFilter(string VmClassId, string member, string value)
    {
      string filter = VmClassId + "." + member + " " + value;
      _bouncebackfilter.Add(filter);
    }

    /// <summary>
    /// Updates are coalesced per object and attribute: queuing Name = "A" and then Name = "B"
    /// before sending sends one command with "B", at the position in the queue of the first
    /// queuing. A send is scheduled after each call, with the given lag.
    /// </summary>
    public void QueueUpdateToServer(string VMClassId, string attributeName, string value, int lag)
    {
      string lookupKey = VMClassId + ":" + attributeName;
      if (!_MessageForServerDict.ContainsKey(lookupKey))
      {
        ClientCommand_Update clientQueable = new ClientCommand_Update();
        clientQueable.VMClassId = VMClassId;
        clientQueable.Attribute = attributeName;
        clientQueable.Value = value;
        _MessageForServerDict[lookupKey] = clientQueable;
        _MessagesForServer.Add(clientQueable);
      }
      else
      {
        _MessageForServerDict[lookupKey].Value = value;
      }
      StreamingAppClient.ScheduleTimerForSending(lag);
    }
    /// <summary>
    /// Drains the queue in order, stamps each command with the view and instance ids, and records
    /// its value for bounce-back matching. The dictionary is replaced first, so a later edit to the
    /// same attribute starts a new command.
    /// </summary>
    public void AddUpdatedForServer(List<ClientCommand_Update> listToAddTo)
    {
      _MessageForServerDict = new Dictionary<string, ClientCommand_Update>();
      while (   _MessagesForServer.Count > 0)
      {
        var item = _MessagesForServer[0];
        _MessagesForServer.RemoveAt(0);
        item.VMId = VMId;
        item.InstanceId = _appInfo.InstanceId;
        listToAddTo.Add(item);
        AddToBounceBackFilter(item.VMClassId, item.Attribute, item.Value);
      }

    }

    internal bool GetUsesTheToolbar()
    {
      return _thisViewUsesTheToolbar;
    }

    internal VMClassObject GetVMStatus()
    {
      // Called first so the cast below finds a VM_Status object instead of an empty value.
      EnsureVMStatusOnRoot();
      return RootVMClassObject.Column("VM_Status").Value as VMClassObject;
    }

    internal void SignalChangeErrors(string vmclassname, string property)
    {
      NotifyUpdateOnCursored(vmclassname, property);
    }
    internal void SignalChangeConstraintsAndWarnings()
    {
      NotifyAllLeftSideActionSubscribers();
    }

    /// <summary>
    /// Collects the sub-menu groups from every group at the ToolBarLeft position.
    /// </summary>
    internal IEnumerable<IVMLeftSideActionGroup> ActionSubMenuGroupsToolbar()
    {
      var result = new List<IVMLeftSideActionGroup>();
      foreach (var item in _actionsRoot.Groups)
      {
        if(item.ActionRenderPosition=="ToolBarLeft")
        result.AddRange(item.SubMenuGroups);
      }
      return result;
    }
    /// <summary>
    /// Only actions in sub-menu groups with an empty name are returned, which are the ones shown
    /// directly on the toolbar rather than in a sub-menu.
    /// </summary>
    internal IEnumerable<IVMLeftSideAction> ActionListTopLevelToolbar()
    {
      var result = new List<IVMLeftSideAction>();
      foreach (var item in _actionsRoot.Groups.ToArray())
      {
        if (item.ActionRenderPosition == "ToolBarLeft")
        {
          foreach (var ag in item.SubMenuGroups.ToArray())
          {
            if (ag.SubMenuGroupName == "")
            {
              Action[] myAct = ag.ActionList.Actions.ToArray();
              if (myAct.Length > 0)
                result.AddRange(myAct);
            }
          }
        }
      }
      return result;
    }
    public string GetRootObjectStatus()
    {
      return _appInfo.RootObjectStatus;
    }
    bool _autobackOnDeleted;
    bool _havewealreadyAlertedForThisDelete;
    /// <summary>
    /// The delayed signals are copied and the set cleared before any signal fires, so the set is
    /// empty while callbacks run and anything added meanwhile waits for the next call. After that,
    /// a root that is new and dirty is marked as created here. When a clean root reports isdeleted,
    /// the view is dropped and the client goes back, once per view: silently if this view created
    /// the object, otherwise after an alert.
    /// </summary>
    internal void ProcessingServerMessagesComplete()
    {
      #region QueingSignalsForFields
      //Dictionary dictionary has unfortunate tendency to reorder itself...
      var toProcess = DelayedSignalsHashSet.ToArray();
      DelayedSignalsHashSet.Clear();
      foreach (var item in toProcess)
      {
        item.SignalChange();
      }
      #endregion
      if (GetRootObjectStatus() == "isnew" && GetIsDirty())
        _autobackOnDeleted = true;//autoback only if we are the original "creators" of this object

      if (GetRootObjectStatus() == "isdeleted" && (GetIsDirty() == false))
      {
        if (_havewealreadyAlertedForThisDelete)
          return;//do not spam user, only alert once
        _havewealreadyAlertedForThisDelete = true;
        if (this._autobackOnDeleted)
        {
          //We created the object and than it got deleted. dont bother User with a message about it. Just move back automagically
          TheClientSingleton.GetClientSingleton().ForgetCurrent();
          TheClientSingleton.GetClientSingleton().HistoryBack();
        }
        else
        {
          TheClientSingleton.GetClientSingleton().ForgetCurrent();
          TheClientSingleton.GetClientSingleton().SignalOpenAlert(new AlertParams
          {
            ActionAfterOk = () =>
            {
              TheClientSingleton.GetClientSingleton().HistoryBack();
            },
            AreYouSureQuestion = "Page object is deleted, going back to previous page.",
            ThereIsNoCancel = true,
            AreYouSureExecuteVerb = "Ok"
          });
        }
      }
    }
    internal bool GetIsDirty()
    {
      return this._appInfo.isDirty;
    }

    internal bool CurrentlyShowing()
    {
      // True only while the UI holds the view and it has been given a VM id.
      return CurrentlyUsedByUI && VMId != null;
    }

    /// <summary>
    /// Updates the position at most once per cMinutesBetweenLocationUpdate: with a last update at
    /// 10:00:00, a call at 10:00:30 does nothing and one at 10:01:01 updates. The first call always
    /// updates.
    /// </summary>
    public async void ConsiderUpdateGeoLocation()
    {
      var curdate = DateTime.UtcNow;
      var runUpdate = false;
      if (!LastTimeGeoLocationWasUpdated.HasValue)
      {
        runUpdate = true;
      }
      else
      {
        var timeWhenUpdateSeemsFair = LastTimeGeoLocationWasUpdated.Value.AddMinutes(cMinutesBetweenLocationUpdate);
        if (curdate > timeWhenUpdateSeemsFair)
        {
          runUpdate = true;
        }
      }
      if (runUpdate)
      {
        TheClientSingleton.GetClientSingleton().UpdateGeoPosition();
        LastTimeGeoLocationWasUpdated = DateTime.UtcNow;
      }
    }

    internal void AddToClipbook()
    {
      TheClientSingleton.GetClientSingleton().AddToClipbook();
    }

    /// <summary>
    /// Pending callbacks keyed by class name and attribute name; each one is consumed by
    /// ServerUpdateCommand_UpdateAttribute when that attribute first arrives.
    /// </summary>
    List<Tuple<String, String, System.Action>> _signalOnLoadList = new List<Tuple<String, String, System.Action>>();
    /// <summary>
    /// A null callback is ignored, and for a class and attribute already pending the first callback
    /// stays and later ones are dropped.
    /// </summary>
    internal void SignalOnLoad(string classname, string nameOfVar, System.Action callback)
    {
      if (callback != null)
      {
        foreach (var item in _signalOnLoadList)
        {
          if (item.Item1 == classname && item.Item2 == nameOfVar)
          { //avoiding multiple entries we do not need
            return;
          }
        }
        _signalOnLoadList.Add(new Tuple<String, String, System.Action>(classname, nameOfVar, callback));
      }
    }
  }
}
