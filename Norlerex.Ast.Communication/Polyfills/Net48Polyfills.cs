// net48 only: members of newer frameworks that the library calls.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Norlerex.Ast.Communication
{
    internal static class Net48Polyfills
    {
        public static string Replace(this string value, string oldValue, string newValue, StringComparison comparisonType) =>
            comparisonType == StringComparison.Ordinal ? value.Replace(oldValue, newValue) : throw new NotSupportedException();
    }
}

namespace Norlerex.Ast.Communication.Infrastructure.DownloadService
{
    /// <summary>net48's FileStream with the DisposeAsync that "await using" needs.</summary>
    internal sealed class FileStream : System.IO.FileStream, IAsyncDisposable
    {
        public FileStream(string path, FileMode mode, FileAccess access, FileShare share, int bufferSize, bool useAsync)
            : base(path, mode, access, share, bufferSize, useAsync)
        {
        }

        public ValueTask DisposeAsync()
        {
            Dispose();
            return default;
        }
    }
}
