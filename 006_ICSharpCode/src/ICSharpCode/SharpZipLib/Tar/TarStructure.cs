namespace ICSharpCode.SharpZipLib.Tar
{
	/// <summary>
	/// Used to advise clients of 'progress' through a Tar archive extract.
	/// </summary>
	/// <param name="archive">
	/// The <see cref="TarArchive"/> processing extraction of the Archive
	/// </param>
	/// <param name="entry">
	/// The current <see cref="TarEntry"/> value.
	/// </param>
	/// <param name="message">
	/// A message to display.
	/// </param>
	public delegate void ProgressMessageHandler(TarArchive archive, TarEntry entry, string message);
}
