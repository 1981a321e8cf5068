using System;

namespace CompactMessenger
{
    /// <summary>
    /// Smileys of the messages: the code "{name}" stands for the embedded image smiley.name.png.
    /// </summary>
    public static class Smiley
    {
        /// <summary>
        /// The image file of a smiley code, or an empty string when no such image is embedded.
        /// </summary>
        public static string GetFilename(string code)
        {
            string filename = code.Trim('{', '}') + ".png";
            foreach (string resource in typeof(Smiley).Assembly.GetManifestResourceNames())
            {
                if (resource.EndsWith("smiley." + filename, StringComparison.OrdinalIgnoreCase))
                {
                    return filename;
                }
            }
            return string.Empty;
        }
    }
}
