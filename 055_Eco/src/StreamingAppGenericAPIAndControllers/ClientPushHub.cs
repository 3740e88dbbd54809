using Microsoft.AspNetCore.SignalR;

namespace StreamingAppGenericAPIAndControllers;

/// <summary>
/// The SignalR hub the Turnkey client connects to (at /ClientPushHub): its connection id comes
/// back as the ClientId of the client's ServerStream polls, and the server sends
/// "pullNowWeGotNews" to it when a view of that client got changes the client did not ask for.
/// </summary>
public class ClientPushHub : Hub
{
    public const string PullNowWeGotNews = "pullNowWeGotNews";
}
