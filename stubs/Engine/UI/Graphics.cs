// Stand-in for UnityEngine.UI graphics (Graphic, MaskableGraphic, Text, Image, VertexHelper): values are kept, nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Mesh builder handed to OnPopulateMesh; nothing is rendered, so it only counts vertices.</summary>
    public class VertexHelper : System.IDisposable
    {
        public int currentVertCount { get; private set; }
        public void Clear() { currentVertCount = 0; }
        public void Dispose() { }
    }

    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        protected bool useLegacyMeshGeneration { get; set; }
        protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }
    }

    public abstract class MaskableGraphic : Graphic
    {
        public bool maskable { get; set; } = true;
    }

    public class Text : MaskableGraphic
    {
        string m_Text = "";
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public int fontSize { get; set; } = 14;
    }

    public class Image : MaskableGraphic
    {
        float m_Fill = 1f;
        public Sprite sprite { get; set; }
        /// <summary>Clamped to 0..1 as in Unity.</summary>
        public float fillAmount { get { return m_Fill; } set { m_Fill = value < 0f ? 0f : value > 1f ? 1f : value; } }
        public void SetNativeSize() { }
    }
}
