// Stand-in for the Unity engine's drawing and UI components (UnityEngine, UnityEngine.UI,
// UnityEngine.Rendering, UnityEngine.EventSystems): they keep the values the scripts set and read;
// nothing is drawn. Written from the scripts' calls; not the engine's code.
namespace UnityEngine
{
    public sealed class Sprite : Object { }

    public sealed class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    /// <summary>There are no clips: it keeps the name of the state it was told to play.</summary>
    public sealed class Animator : Behaviour
    {
        public string state { get; private set; }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0) { state = stateName; }
        public void CrossFade(string stateName, float transitionDuration) { state = stateName; }
        public void Update(float deltaTime) { }
    }

    public sealed class CanvasGroup : Behaviour
    {
        float m_Alpha = 1;
        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public sealed class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public sealed class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public sealed class Button : Behaviour
    {
        public bool interactable = true;
    }

    public sealed class Slider : Behaviour
    {
        float m_Value;
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
    }
}

namespace UnityEngine.Rendering
{
    public sealed class SortingGroup : Behaviour
    {
        public int sortingOrder;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
}
