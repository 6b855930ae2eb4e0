/* A stand-in for the Unity engine's rendering, resources and UI text: the console is its screen. */
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Material
    {
        public Color color;
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        private Material ownMaterial = new Material();

        /// <summary>
        /// Read-only here; Unity's Renderer.material can also be set.
        /// </summary>
        public Material material
        {
            get { return this.ownMaterial; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public static class Resources
    {
        /* a Texture for the file Resources/<path>.png beside the program, null where there is none */
        public static Object Load(string path)
        {
            return File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? new Texture() : null;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        internal static List<Text> changed = new List<Text>();
        private string shown;

        /* what is set in a frame is written to the console at its end */
        public string text
        {
            get { return this.shown; }
            set
            {
                this.shown = value;
                if (!changed.Contains(this))
                {
                    changed.Add(this);
                }
            }
        }
    }
}
