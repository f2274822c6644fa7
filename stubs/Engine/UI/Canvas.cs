// Stand-in for Unity's Canvas and CanvasGroup (namespace UnityEngine): sorting order, group alpha and interaction flags.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        float m_Alpha = 1f;
        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
}
