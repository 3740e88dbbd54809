namespace NorviRen.Turnkey.ClientCSharp;

/// <summary>
/// Holds the one app object of the client. A host registers the same instance as its
/// INorviRenBlazorApp, so the components and the client share it.
/// </summary>
public static class TheClientSingleton
{
    static TurnkeyClientApp _clientSingleton;

    public static TurnkeyClientApp GetClientSingleton()
    {
        if (_clientSingleton == null)
            _clientSingleton = new TurnkeyClientApp();
        return _clientSingleton;
    }
}
