/*
 * Applies a serialized list of named shader values to every renderer under this object, inactive
 * ones included. Awake applies the list once; later changes take effect only when UpdateProperties
 * is called again. Each renderer's material is instanced, so objects that share a material can end
 * up looking different.
 */
using System;
using UnityEngine;

namespace Pelsara.LaneRacers.Graphics
{
    /// <summary>
    /// Material values set per object: UpdateProperties writes them into the own material copies of
    /// every renderer below, so objects sharing a material can still look different.
    /// </summary>
    public class MaterialProperties : MonoBehaviour
    {
        [Serializable]
        public class MaterialProperty
        {
            public string name;
            public MaterialPropertyType type;
            public Color color = Color.white;
            public float value;
            public Texture texture;
        }

        /// <summary>
        /// Starts empty, so UpdateProperties changes nothing until entries are added.
        /// </summary>
        [SerializeField] private MaterialProperty[] properties = new MaterialProperty[0];

        public MaterialProperty[] Properties
        {
            get { return properties; }
            // Replacing the array does not reapply it; call UpdateProperties afterwards.
            set { properties = value; }
        }

        private void Awake()
        {
            UpdateProperties();
        }

        public void UpdateProperties()
        {
            foreach (Renderer targetRenderer in GetComponentsInChildren<Renderer>(true))
            {
                // Renderer.material gives this renderer its own instance of its first material, so
                // the shared material asset stays unchanged.
                Material material = targetRenderer.material;
                foreach (MaterialProperty property in properties)
                {
                    // Each entry writes only the value that matches its type; the other fields of
                    // the entry are ignored.
                    switch (property.type)
                    {
                        case MaterialPropertyType.Color:
                            material.SetColor(property.name, property.color);
                            break;
                        case MaterialPropertyType.Float:
                            material.SetFloat(property.name, property.value);
                            break;
                        // Both texture kinds are set through SetTexture.
                        case MaterialPropertyType.Texture2D:
                        case MaterialPropertyType.Texture:
                            material.SetTexture(property.name, property.texture);
                            break;
                    }
                }
            }
        }
    }
}
