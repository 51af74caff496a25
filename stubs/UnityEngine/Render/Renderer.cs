// Stand-in for Unity's Renderer, MeshRenderer and Material: the materials a renderer holds, with
// Unity's per-renderer instance semantics for .material; nothing is drawn.
using System;

namespace UnityEngine
{
    public class Material : Object
    {
        /// For asset loaders (Resources) and the UI's default material.
        internal Material() { }

        /// A copy of source, with the same name and properties.
        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
        }

        public Texture mainTexture { get; set; }
    }

    public class Renderer : Component
    {
        [SerializeField] Material[] m_Materials = new Material[0];
        // Whether slot 0 holds this renderer's own instance, made by the material getter.
        [NonSerialized] bool m_Owned;

        public Material sharedMaterial => m_Materials.Length > 0 ? m_Materials[0] : null;

        /// The first material, copied on first access ("<name> (Instance)") so changes stay on this
        /// renderer, as in Unity; assigning one makes it the shared material again.
        public Material material
        {
            get
            {
                Material shared = sharedMaterial;
                if (shared == null || m_Owned) return shared;
                var copy = new Material(shared) { name = shared.name + " (Instance)" };
                SetFirst(copy);
                m_Owned = true;
                return copy;
            }
            set => SetFirst(value);
        }

        void SetFirst(Material value)
        {
            // A fresh array, since a copied renderer may still share its array with the original.
            var list = m_Materials.Length == 0 ? new Material[1] : (Material[])m_Materials.Clone();
            list[0] = value;
            m_Materials = list;
            m_Owned = false;
        }
    }

    public class MeshRenderer : Renderer
    {
    }
}
