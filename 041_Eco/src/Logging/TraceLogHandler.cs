namespace Eco.Logging
{
	/// <summary>
	/// Handler of <see cref="EcoListener.OnTraceLog"/>: receives each traced message of an Eco
	/// category together with its category.
	/// </summary>
	public delegate void TraceLogHandler(object sender, TraceEventArgs e);
}
