// Stand-in for UnityEngine.Resources (Unity engine): loads assets by path from the program's
// Resources folder. A text asset is the file whose name, less its extension, is the path.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset))
            {
                string file = FindFile(path);
                return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } as T;
            }
            return null;
        }

        private static string FindFile(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string[] files = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
            return files.Length > 0 ? files[0] : null;
        }
    }
}
