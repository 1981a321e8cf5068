// Stand-in for the Android host (Mono.Android): the Java.* types the project calls, over .NET.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Diag = System.Diagnostics;

namespace Java.Lang
{
    public interface ICharSequence { }

    /// <summary>Base of every Android type; the handle stands for the peer on the Java side.</summary>
    public class Object : IDisposable
    {
        static long _lastHandle;
        readonly IntPtr _handle = new IntPtr(Interlocked.Increment(ref _lastHandle));
        public IntPtr Handle => _handle;
        public Class Class => new Class(GetType());
        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
        protected virtual void Dispose(bool disposing) { }
        public static explicit operator bool(Object value) => (bool)((Boxed)value).Value;
        internal static Object Box(object value) => value == null ? null : value as Object ?? new Boxed { Value = value };
        sealed class Boxed : Object { internal object Value; }
    }

    public sealed class Class : Object
    {
        readonly Type _type;
        internal Class(Type type) { _type = type; }
        /// <summary>The public method of that Java name (getMobileDataEnabled → GetMobileDataEnabled), or null.</summary>
        public Reflect.Method GetMethod(string name, params Class[] parameterTypes)
        {
            // Matches the name ignoring case and checks only the parameter count, not the types,
            // and gives null when nothing matches. Java's getMethod needs the exact name and
            // parameter types and throws NoSuchMethodException.
            var m = _type.GetMethods().FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase) && x.GetParameters().Length == parameterTypes.Length);
            return m == null ? null : new Reflect.Method(m);
        }
    }

    public class Runtime : Object
    {
        static readonly Runtime _runtime = new Runtime();
        public static Runtime GetRuntime() => _runtime;
        /// <summary>Runs the command line (split at blanks, as Java does) through the host's shell programs.</summary>
        public Process Exec(string command)
        {
            var parts = command.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            var info = new Diag.ProcessStartInfo(parts[0], string.Join(" ", parts.Skip(1)))
            { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
            return new Process(Diag.Process.Start(info));
        }
    }

    public class Process : Object
    {
        readonly Diag.Process _process;
        internal Process(Diag.Process process) { _process = process; }
        public Stream OutputStream => _process.StandardInput.BaseStream;
        public Stream InputStream => _process.StandardOutput.BaseStream;
        public int WaitFor() { _process.WaitForExit(); return _process.ExitCode; }
        public void Destroy() { if (!_process.HasExited) _process.Kill(); }
    }
}

namespace Java.Lang.Reflect
{
    public sealed class Method : Java.Lang.Object
    {
        readonly System.Reflection.MethodInfo _method;
        internal Method(System.Reflection.MethodInfo method) { _method = method; }
        public Java.Lang.Object Invoke(Java.Lang.Object receiver, params Java.Lang.Object[] args) => Box(_method.Invoke(receiver, args));
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public static readonly string Separator = "/";
        readonly string _path;
        public File(string path) { _path = path; }
        public File(File parent, string child) { _path = System.IO.Path.Combine(parent.Path, child); }
        public string Path => _path;
        public string AbsolutePath => System.IO.Path.GetFullPath(_path);
        /// <summary>
        /// Same as AbsolutePath here; Java's canonical path also resolves symbolic links.
        /// </summary>
        public string CanonicalPath => System.IO.Path.GetFullPath(_path);
        public bool Exists() => System.IO.File.Exists(_path) || Directory.Exists(_path);
        public bool Mkdirs() { if (Directory.Exists(_path)) return false; Directory.CreateDirectory(_path); return true; }
        public override string ToString() => _path;
    }

    public class DataOutputStream : Java.Lang.Object
    {
        readonly Stream _stream;
        public DataOutputStream(Stream stream) { _stream = stream; }
        /// <summary>Writes the low byte of each char, as Java does.</summary>
        public void WriteBytes(string s) { foreach (char c in s) _stream.WriteByte((byte)c); }
        public void Flush() => _stream.Flush();
    }

    public abstract class Reader : Java.Lang.Object
    {
        internal abstract TextReader Text { get; }
    }

    public class InputStreamReader : Reader
    {
        readonly StreamReader _reader;
        public InputStreamReader(Stream stream) { _reader = new StreamReader(stream); }
        internal override TextReader Text => _reader;
    }

    public class BufferedReader : Reader
    {
        readonly Reader _in;
        public BufferedReader(Reader reader) { _in = reader; }
        internal override TextReader Text => _in.Text;
        public string ReadLine() => Text.ReadLine();
        public void Close() => Text.Dispose();
    }
}

namespace Java.Util
{
    /// <summary>Imported by the renderers; none of its members is called.</summary>
    public sealed class Locale : Java.Lang.Object { Locale() { } }
}
