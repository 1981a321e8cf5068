// Stand-in for the Android host: the launcher. Usage: AndroidHost.exe <app assembly, e.g. MobileApp.dll>
// Loads the app (as Android installs an APK) and starts it: the launcher activity of its manifest, on
// this thread as main thread, until the app ends. When the app's process is killed while its sticky service
// was started, Android starts a new process for that service: this process is replaced at once (exec, same
// id) by one that recreates the service, with no activity. Settings: see AndroidHost.Host.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace AndroidHost
{
    static class Program
    {
        [DllImport("libc")]
        static extern int fcntl(int fd, int cmd, int arg);

        [DllImport("libc", SetLastError = true)]
        static extern int execv(string path, string[] argv);

        static int Main(string[] args)
        {
            if (args.Length != 1 && args.Length != 2)
            {
                Console.Error.WriteLine("Usage: AndroidHost.exe <app assembly>");
                return 2;
            }
            Host.Restart = service =>
            {
                // The killed process's files and sockets close with it (F_SETFD, FD_CLOEXEC), its threads end with the exec.
                foreach (string fd in Directory.GetFileSystemEntries("/proc/self/fd"))
                    if (int.Parse(Path.GetFileName(fd)) > 2) fcntl(int.Parse(Path.GetFileName(fd)), 2, 1);
                Console.Out.Flush();
                execv("/proc/self/exe", new[] { "mono", typeof(Program).Assembly.Location, args[0], service, null });
                Console.Error.WriteLine("AndroidHost: no restart, exec failed: " + Marshal.GetLastWin32Error());
            };
            int code = Host.Run(Assembly.LoadFrom(args[0]), args.Length == 2 ? args[1] : null);
            Environment.Exit(code); // the app's process ends with the app, its other threads with it
            return code;
        }
    }
}
