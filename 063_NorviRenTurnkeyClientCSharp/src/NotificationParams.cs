/*
 * Plain parameter objects that carry notification, context-menu, alert and modal-opening data to
 * code that works through the shared WebAssembly interfaces. Only ModalStartParams has logic: its
 * constructor sets the starting action, target object, pop-up flag and position, and derives the
 * starting-action object id.
 */
using NorviRen.SharedInterfaces.WebAssembly;
using System;
using System.Collections.Generic;

namespace NorviRen.Turnkey.ClientCSharp
{
    public class NotificationParams : INotificationParams
    {
        public string Message { get; set; }
        public string Icon { get; set; }
    }
    public class ContextMenuStartParams : IContextMenuStartParams
    {
        public IVMClassObject Context { get; set; }
        public double XPos { get; set; }
        public double YPos { get; set; }
        public List<IVMLeftSideActionGroup> SortedSubMenuGroups { get; set; }
        public MenuType MenuType { get; set; }
    }
    public class AlertParams : IAlertParams
    {
        public string AreYouSureQuestion { get; set; }
        public string AreYouSureExecuteVerb { get; set; }
        public string AreYouSureCancelVerb { get; set; }
        public System.Action ActionAfterOk { get; set; }
        public bool ThereIsNoCancel { get; set; }
    }
    public class ModalStartParams : IModalStartParams
    {
        public Action StartingAction { get; set; }
        public VMClassObject ForVMClassObject { get; set; }

        /// <summary>
        /// These explicit interface members return the concrete StartingAction and ForVMClassObject
        /// properties, so a caller holding IModalStartParams reads the same objects that the public
        /// setters wrote.
        /// </summary>
        SharedInterfaces.WebAssembly.IVMLeftSideAction
            SharedInterfaces.WebAssembly.IModalStartParams.StartingAction
        {
            get
            {
                return StartingAction;
            }
        }
        IVMClassObject SharedInterfaces.WebAssembly.IModalStartParams.ForVMClassObject
        {
            get
            {
                return ForVMClassObject;
            }
        }
        /// <summary>
        /// The constructor leaves the ModalVM ids unset, so they stay null until something assigns
        /// them.
        /// </summary>
        public string StartingActionObjectId { get; set; }
        public string ModalVMObjectId { get; set; }
        public string ModalVMNameForVMClass { get; set; }
        public string ModalVMId { get; set; }
        public bool IsPopUp { get; set; }

        /// <summary>
        /// The position is get-only and fixed at construction from the client singleton's last
        /// known X and Y values, so later changes to those values don't move it.
        /// </summary>
        public double XPos { get; }
        public double YPos { get; }

        public ModalStartParams(Action startingAction, VMClassObject forVMClassObject, bool isPopUp = false,
                                string startingActionObjectId = "")
        {
            StartingAction = startingAction;
            ForVMClassObject = forVMClassObject;
            IsPopUp = isPopUp;

            XPos = TheClientSingleton.GetClientSingleton().LastKnownXpos;
            YPos = TheClientSingleton.GetClientSingleton().LastKnownYpos;

            // The fallback runs only when null is passed explicitly: the default "" is kept as it
            // is, while null with a non-null target becomes that target's IdForObject.
            if (startingActionObjectId == null && forVMClassObject != null)
                startingActionObjectId = forVMClassObject.IdForObject;

            StartingActionObjectId = startingActionObjectId;
        }
    }
}
