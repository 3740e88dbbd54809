/*
 * When new object ids are formed: from attributes, before the update, or after it.
 */
namespace Eco.Persistence {
    public enum IdAllocationMode {
        FromAttributes,
        PreUpdate,
        PostUpdate,
    }
}
