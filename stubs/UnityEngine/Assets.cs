// Stand-in for Unity's engine (UnityEngine): assets and Resources. Text assets are read from the Resources
// folder beside the program; art and sound are blank placeholders named after their path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text;
    }

    /// <summary>
    /// A placeholder clip lasts one second.
    /// </summary>
    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class Sprite : Object
    {
        public Bounds bounds = new Bounds { size = new Vector3(1, 1, 0) };
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

        public void SetVector(string name, Vector4 value)
        {
            vectors[name] = value;
        }

        public Vector4 GetVector(string name)
        {
            Vector4 value;
            vectors.TryGetValue(name, out value);
            return value;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// A TextAsset is Resources/&lt;path&gt;.json or .txt (null when neither exists); any other asset
        /// is a blank placeholder.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset))
            {
                foreach (string extension in new[] { ".json", ".txt" })
                {
                    string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
                    if (File.Exists(file))
                        return (T)(Object)new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
                }
                return null;
            }
            T asset = Activator.CreateInstance<T>();
            asset.name = path.Substring(path.LastIndexOf('/') + 1);
            return asset;
        }
    }
}
