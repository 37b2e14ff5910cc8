// Stand-in for the Unity engine's built-in components and assets (the host program). Nothing is
// drawn: renderers and animators only keep what they were told.
namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public class Animator : Behaviour
    {
        /// <summary>The state last played.</summary>
        public string state;
        public void Play(string stateName) => state = stateName;
    }

    /// <summary>Every collider is a circle of radius around its object's world position.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public float radius = 0.5f;
    }

    public class CircleCollider2D : Collider2D { }
    public class PolygonCollider2D : Collider2D { }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;
        public string text { get; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
    }

    public class AnimationCurve { }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            private System.Action listeners;
            public void AddListener(System.Action call) => listeners += call;
            public void Invoke() => listeners?.Invoke();
        }
    }
}
