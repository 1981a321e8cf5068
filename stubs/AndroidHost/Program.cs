// Stand-in for the Android host: the launcher. Usage: AndroidHost.exe <app assembly, e.g. MobileApp.dll>
// Loads the app (as Android installs an APK) and starts it: the launcher activity of its manifest, on
// this thread as main thread, until the app ends. Settings: see AndroidHost.Host.
using System;
using System.Reflection;

namespace AndroidHost
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("Usage: AndroidHost.exe <app assembly>");
                return 2;
            }
            int code = Host.Run(Assembly.LoadFrom(args[0]));
            Environment.Exit(code); // the app's process ends with the app, its other threads with it
            return code;
        }
    }
}
