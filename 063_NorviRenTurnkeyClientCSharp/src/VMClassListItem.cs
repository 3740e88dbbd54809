/*
 * Extends the view-model object with a pending-change flag; when the server sets vCurrent while
 * the flag is on, the flag clears and any queued action runs once.
 */
using System;

namespace NorviRen.Turnkey.ClientCSharp;

public class VMClassListItem : VMClassObject
{
    public string VMClassParentListAttribute { get; set; }

    private bool _vCurrentChanging;
    private System.Action _actionToExecuteAfterChange;
    public bool vCurrentChanging
    {
        get => _vCurrentChanging;
        set
        {
            if (_vCurrentChanging && !value)
            {
                // The flag is cleared before the call so the action sees the change as finished,
                // and the action is then dropped so it runs only once.
                if (_actionToExecuteAfterChange != null)
                {
                    _vCurrentChanging = value;
                    _actionToExecuteAfterChange();
                    _actionToExecuteAfterChange = null;
                }
            }

            _vCurrentChanging = value;
        }
    }

    public VMClassListItem(ViewData viewData) : base(viewData)
    {
    }

    public override void ServerSetAttribute(string attributeName, string value, string dataType)
    {
        base.ServerSetAttribute(attributeName, value, dataType);
        if (vCurrentChanging && attributeName == "vCurrent") vCurrentChanging = false;
    }
}
