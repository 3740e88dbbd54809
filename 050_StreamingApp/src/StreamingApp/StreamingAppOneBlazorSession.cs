namespace StreamingApp
{
    /// <summary>
    /// One user's session of the server-side Blazor app, handed to its view components.
    /// </summary>
    public class StreamingAppOneBlazorSession
    {
    }
}
