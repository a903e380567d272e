// Stand-in for the Unity engine (not Unity itself): renderers, sprites, the animator and the
// camera hold their state; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField]
        Color m_Color = Color.white;

        /// <summary>
        /// This renderer's own material.
        /// </summary>
        public Material material => new Material(this);

        internal Color color
        {
            get => m_Color;
            set => m_Color = value;
        }
    }

    public class Material : Object
    {
        readonly Renderer m_Renderer;

        internal Material(Renderer renderer)
        {
            m_Renderer = renderer;
        }

        public Color color
        {
            get => m_Renderer.color;
            set => m_Renderer.color = value;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public bool flipX;
    }

    public class Sprite : Object
    {
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => m_Bools[name] = value;

        public bool GetBool(string name) => m_Bools.GetValueOrDefault(name);
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = 16f / 9;

        /// <summary>
        /// Orthographic: 0..1 across the view in x and y, z the distance in front of the camera.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var offset = position - transform.position;
            return new Vector3(offset.x / (2 * orthographicSize * aspect) + 0.5f, offset.y / (2 * orthographicSize) + 0.5f, offset.z);
        }
    }
}
