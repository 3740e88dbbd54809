/*
 * Lets callers save, refresh and toggle an admin space without its concrete type.
 */
using NorviRen.Net.Http;
using Eco.Handles;

namespace AppCompleteGeneric
{
    public interface IAppCompleteCommonEcoSpace
    {
        void UpdateDatabase();
        void Refresh();

        bool Active { get; set; }
    }
}
