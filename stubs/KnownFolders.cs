// Replacement for the NuGet package Syroot.Windows.IO.KnownFolders, which is not served here:
// only the Downloads folder that LorveRo asks for.
using System;

namespace Syroot.Windows.IO
{
    public class KnownFolder
    {
        public string Path { get; private set; }

        internal KnownFolder(string path)
        {
            Path = path;
        }
    }

    public static class KnownFolders
    {
        public static KnownFolder Downloads
        {
            get { return new KnownFolder(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads")); }
        }
    }
}
