// Stand-in for the ZetaLongPaths library, written from the program's calls; works through System.IO.
// The values are those of System.IO.FileAttributes, so the two convert into each other by a cast.

namespace ZetaLongPaths.Native
{
    [System.Flags]
    public enum FileAttributes
    {
        Normal = 0x80
    }
}
