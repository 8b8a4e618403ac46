// Stand-in for the ZetaLongPaths library, written from the program's calls; works through System.IO.

namespace ZetaLongPaths
{
    public interface IZlpFileSystemInfo
    {
        string FullName { get; }
    }
}
