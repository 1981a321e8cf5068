namespace Microsoft.WindowsMobile.Samples.Location {
    /// <summary>
    /// GPS Id Quality
    /// </summary>
    enum FixQuality : int {
        Unknown = (int)0,
        Gps = (int)1,
        DGps = (int)2,
	} // FixQuality


    /// <summary>
    /// GPS Id Selection
    /// </summary>
	enum FixSelection : int {
		Unknown = (int)0,
		Auto = (int)1,
		Manual = (int)2,
	} // FixSelection


    /// <summary>
    /// FixType
    /// </summary>
	enum FixType : int {
		Unknown = (int)0,
		XyD = (int)1,
		XyzD = (int)2,
	} // FixType

} // namespace
