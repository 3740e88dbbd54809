namespace StreamingAppGenericAPIAndControllers
    {
    /// <summary>
    /// A dummy class to ensure that namespace StreamingAppGenericAPIAndControllers
    /// exists early.
    /// </summary>
    public class EarlyIntroductionOfTurnkeyNamespace
        {
        }
    }
