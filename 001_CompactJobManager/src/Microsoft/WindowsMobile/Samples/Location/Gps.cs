namespace Microsoft.WindowsMobile.Samples.Location
{
	#region Structures
    /// <summary>
    /// Two 32-bit halves of one 64-bit time value.
    /// </summary>
    struct FileTime
    {
        int dwLowDateTime;
        int dwHighDateTime;
    }

    /// <summary>
    /// Eight 16-bit fields; their order fixes the memory layout.
    /// </summary>
    struct SystemTime
    {
        internal short year;
        internal short month;
        internal short dayOfWeek;
        internal short day;
        internal short hour;
        internal short minute;
        internal short second;
        internal short millisecond;
    }
    #endregion
}
