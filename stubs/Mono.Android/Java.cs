// Stand-in for the Java bindings of Mono.Android: Java.Lang.Object and the exceptions, files and
// UUIDs the app uses.
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        /// <summary>
        /// Dispose does nothing in this stub, unlike Mono.Android, where it releases the object's
        /// reference to its Java peer.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class IllegalArgumentException : System.Exception
    {
        public IllegalArgumentException(string message) : base(message) { }
    }
}

namespace Java.IO
{
    public class IOException : System.IO.IOException
    {
        public IOException(string message) : base(message) { }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message) : base(message) { }
    }

    public class File : Java.Lang.Object
    {
        public File(string path) => AbsolutePath = System.IO.Path.GetFullPath(path);

        public string AbsolutePath { get; }

        public bool Exists() => System.IO.File.Exists(AbsolutePath) || System.IO.Directory.Exists(AbsolutePath);
    }
}

namespace Java.Util
{
    public class UUID : Java.Lang.Object
    {
        private readonly string _value;

        private UUID(string value) => _value = value;

        public static UUID FromString(string value) => new UUID(Guid.Parse(value).ToString());

        public override string ToString() => _value;
    }
}
