namespace ICSharpCode.SharpZipLib.Zip
{
    /// <summary>
    /// The possible values of <see cref="ZipEntry.CompressionMethod">CompressionMethod </see>
    /// </summary>
    public enum CompressionMethod 
	{
		/// <summary>
		/// Stored (no compression)
		/// </summary>
		Stored   = 0,

		/// <summary>
		/// Deflated
		/// </summary>
		Deflated = 8,

		/// <summary>
		/// Deflate64
		/// </summary>
		Deflate64 = 9,

		/// <summary>
		/// BZip2
		/// </summary>
		BZip2 = 11,

		/// <summary>
		/// WinZip special for AES encryption, now obsolete
		/// </summary>
		WinZipAES = 99,
	}
}
