/*
 * Contract for view-model members that expose a read-only name.
 */
namespace NorviRen.Turnkey.ClientCSharp;

public interface IVMClassMember {
    string Name { get; }
}
