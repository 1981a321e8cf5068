/*
 * Declares a callback that receives both the current and the previous foreground program names as
 * strings.
 */
using Microsoft.WindowsMobile.Samples.Location;
using System.Windows.Forms;
using CompactThreadHandler;
using CompactGPSManager;
using CompactConnectionManager;
using CrossPlatformModule.Core;
using CompactLogManager;

namespace CompactTaskManager
{
    public delegate void OnForegroundProgramChangedEventHandler(string currentForegroundProgram, string previousForegroundProgram);
}
