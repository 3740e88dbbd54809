/*
 * Display modes: three UI variants, Technical, six Rest verbs, and a lowercase api.
 */
namespace Eco.UmlRt
{
    public enum DisplayModeEnum
    {
        UINormal,
        UIModal,
        UIPopup,
        Technical,
        RestPost,
        RestGet,
        RestPatch,
        RestPut,
        RestDelete,
        RestHead,
        api
    }
}
