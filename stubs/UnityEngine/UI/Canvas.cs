// Stand-in for Unity's Canvas, CanvasGroup, CanvasScaler, GraphicRaycaster and ScrollRect: they hold their
// settings (sorting, alpha, interactable, reference resolution); headless nothing is laid out or drawn.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        [SerializeField] private bool m_OverrideSorting;
        [SerializeField] private int m_SortingOrder;

        public bool overrideSorting
        {
            get { return m_OverrideSorting; }
            set { m_OverrideSorting = value; }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_Interactable = true;

        // Kept within 0..1, as in Unity.
        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = value < 0f ? 0f : value > 1f ? 1f : value; }
        }

        // When false, the Selectables on this object and below are not interactable (Selectable.IsInteractable).
        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }
    }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        [SerializeField] protected Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
        [SerializeField] protected float m_MatchWidthOrHeight = 0f;

        public Vector2 referenceResolution
        {
            get { return m_ReferenceResolution; }
            set { m_ReferenceResolution = value; }
        }

        public float matchWidthOrHeight
        {
            get { return m_MatchWidthOrHeight; }
            set { m_MatchWidthOrHeight = value; }
        }
    }

    public class GraphicRaycaster : UIBehaviour
    {
    }

    public class ScrollRect : UIBehaviour
    {
    }
}
