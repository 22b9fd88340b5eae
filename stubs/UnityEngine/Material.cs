// Stand-in for Unity's UnityEngine.Material (engine: not rebuilt; an asset reference without shader data): it keeps the
// values set on its properties, and a copy takes them over; a property counts as present once it has been set.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        static readonly List<string> PropertyNames = new List<string>();

        /// As Unity's Shader.PropertyToID: one lasting id per property name.
        internal static int PropertyToID(string name)
        {
            if (!PropertyNames.Contains(name)) PropertyNames.Add(name);
            return PropertyNames.IndexOf(name);
        }

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            foreach (var pair in source.properties) properties[pair.Key] = pair.Value;
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        public bool HasProperty(string name) => properties.ContainsKey(name);
        public void SetFloat(string name, float value) => properties[name] = value;
        public float GetFloat(string name) => properties.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public void SetColor(string name, Color value) => properties[name] = value;
        public void SetColor(int nameID, Color value) => SetColor(PropertyNames[nameID], value);
        public Color GetColor(string name) => properties.TryGetValue(name, out var v) && v is Color c ? c : Color.white;
        public void SetTexture(string name, Texture value) => properties[name] = value;
        public Texture GetTexture(string name) => properties.TryGetValue(name, out var v) ? v as Texture : null;
    }
}
