// Stand-in for Unity's renderers, materials, particles and animator: plain state, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public int renderQueue = 2000;
        public Vector2 mainTextureOffset;

        public Material()
        {
        }

        /// <summary>A copy of the source's settings.</summary>
        public Material(Material source)
        {
            if (source != null)
            {
                name = source.name;
                renderQueue = source.renderQueue;
                mainTextureOffset = source.mainTextureOffset;
            }
        }
    }

    public class Renderer : Component
    {
        static Material defaultMaterial;

        public int sortingOrder;
        public Material sharedMaterial;
        bool ownMaterial;

        /// <summary>The renderer's own copy of its shared material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    sharedMaterial = new Material(sharedMaterial ?? (defaultMaterial ??= new Material { name = "Sprites-Default" }));
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownMaterial = true;
            }
        }

        /// <summary>World box of what is drawn.</summary>
        public Bounds bounds
        {
            get { return GetBounds(); }
        }

        internal virtual Bounds GetBounds()
        {
            return new Bounds(transform.position, Vector3.zero);
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        /// <summary>The sprite's pixel size at 100 pixels a unit, times the object's scale.</summary>
        internal override Bounds GetBounds()
        {
            if (sprite == null)
            {
                return base.GetBounds();
            }
            Vector3 s = transform.lossyScale;
            Vector3 size = sprite.bounds.size;
            return new Bounds(transform.position, new Vector3(size.x * System.Math.Abs(s.x), size.y * System.Math.Abs(s.y), 0f));
        }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;

        public void Play()
        {
        }

        public void Emit(int count)
        {
        }
    }

    /// <summary>Remembers the parameters the scripts set; no states are played.</summary>
    public class Animator : Behaviour
    {
        // Made on first set, so a copy of an untouched prefab does not share them.
        Dictionary<string, bool> bools;
        Dictionary<string, float> floats;

        public void SetTrigger(string name)
        {
            SetBool(name, true);
        }

        public void ResetTrigger(string name)
        {
            SetBool(name, false);
        }

        public void SetBool(string name, bool value)
        {
            (bools ??= new Dictionary<string, bool>())[name] = value;
        }

        public void SetFloat(string name, float value)
        {
            (floats ??= new Dictionary<string, float>())[name] = value;
        }
    }
}
