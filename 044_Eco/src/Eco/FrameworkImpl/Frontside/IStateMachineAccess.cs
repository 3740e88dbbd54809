/*
 * Lets state machine code reach an object's owner, set its state, and get its undo service.
 */
using Eco.Framework;
using Eco.Services;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.FrameworkImpl.Frontside
{
    public interface IStateMachineAccess: IEcoObject
    {
        IObjectInstance GetOwner();
        void SetState(IState state);
        IUndoService UndoService { get; }
    }
}
