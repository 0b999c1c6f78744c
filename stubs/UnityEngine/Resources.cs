// Stand-in for UnityEngine.Resources (Unity engine): loads assets by path. A text asset is the file
// under the program's Resources folder whose name, less its extension, is the path. Prefabs,
// sprites and sounds are art and scenes that are not here: each path gives a blank placeholder
// named as the asset (the path's last part); an empty path names no asset.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            string assetName = Path.GetFileName(path);
            if (typeof(T) == typeof(GameObject))
            {
                return new GameObject(assetName, true, false) as T;
            }
            if (typeof(T) == typeof(Sprite))
            {
                return new Sprite { name = assetName } as T;
            }
            if (typeof(T) == typeof(AudioClip))
            {
                return new AudioClip { name = assetName } as T;
            }
            if (typeof(T) == typeof(TextAsset))
            {
                string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                string[] files = Directory.Exists(Path.GetDirectoryName(full)) ? Directory.GetFiles(Path.GetDirectoryName(full), assetName + ".*") : new string[0];
                return files.Length == 0 ? null : new TextAsset(File.ReadAllText(files[0])) { name = assetName } as T;
            }
            return null;
        }
    }
}
