namespace ObveDex.Mobile.BgiManager
{
	/// <summary>
	/// Bgi import delegate.
	/// </summary>
	/// <param name="percent">0-100%</param>
	public delegate void ImportProgressDelegate(int percent);
}
