/*
 * Declares an empty class so that this namespace contains a type.
 */
namespace StreamingAppGenericAPIAndControllers;

public class EarlyIntroductionOfTurnkeyNamespace
{
}
