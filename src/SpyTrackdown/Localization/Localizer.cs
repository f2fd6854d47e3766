using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using UnityEngine;

namespace SpyTrackdown.Localization
{
    /// <summary>
    /// Looks texts up by key in Resources/Localization/English and fills their {path} fields.
    /// </summary>
    public class Localizer : ManagedBehaviour<Localizer>
    {
        private Dictionary<string, string> texts;

        public override void Init()
        {
            texts = JsonConvert.DeserializeObject<Dictionary<string, string>>(Resources.Load<TextAsset>("Localization/English").text);
        }

        public string Localize(string key)
        {
            return Localize(null, null, key);
        }

        public string Localize(object context, string key)
        {
            return Localize(null, context, key);
        }

        /// <summary>
        /// A key the table lacks comes back as it is. A field is filled from args when args holds its
        /// exact path (a dotted path's entry holds the object of its first part, the rest is read from
        /// it), else the whole path is read from context.
        /// </summary>
        public string Localize(Dictionary<string, object> args, object context, string key)
        {
            string text;
            if (!texts.TryGetValue(key, out text))
            {
                return key;
            }
            return Regex.Replace(text, @"\{([^{}]+)\}", match =>
            {
                string path = match.Groups[1].Value;
                object value;
                if (args != null && args.TryGetValue(path, out value))
                {
                    int dot = path.IndexOf('.');
                    return System.Convert.ToString(dot < 0 ? value : Read(value, path.Substring(dot + 1)));
                }
                return System.Convert.ToString(Read(context, path));
            });
        }

        private static object Read(object source, string path)
        {
            foreach (string member in path.Split('.'))
            {
                if (source == null)
                {
                    return null;
                }
                FieldInfo field = source.GetType().GetField(member);
                if (field != null)
                {
                    source = field.GetValue(source);
                    continue;
                }
                PropertyInfo property = source.GetType().GetProperty(member);
                source = property != null ? property.GetValue(source) : null;
            }
            return source;
        }
    }
}
