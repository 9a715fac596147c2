// Stand-in for UnityEngine.Resources: prefabs and media load as blank placeholders, TextAssets from Assets/Resources.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string name = Path.GetFileName(path);
            if (typeof(T) == typeof(TextAsset))
            {
                foreach (var ext in new[] { ".txt", ".json", ".bytes" })
                {
                    var file = Path.Combine(Engine.Checkout, "Assets", "Resources", path + ext);
                    if (File.Exists(file))
                        return (T)(Object)new TextAsset(File.ReadAllBytes(file)) { name = name };
                }
                return null;
            }
            string key = typeof(T).Name + ":" + path;
            // Any path yields a blank object, even where no asset exists, whereas Unity returns
            // null there.
            if (!Engine.assets.TryGetValue(key, out var asset) || !asset)
            {
                asset = typeof(T) == typeof(GameObject) ? new GameObject(name, null) : (Object)Activator.CreateInstance(typeof(T), true);
                asset.name = name;
                Engine.assets[key] = asset;
            }
            return (T)asset;
        }
    }
}
