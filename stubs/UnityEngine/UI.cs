// Stands in for Unity's UnityEngine.UI: graphics, Image, Text, InputField, Button, CanvasGroup and the mesh effects' VertexHelper.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        public RectTransform rectTransform => transform as RectTransform;

        public virtual void SetNativeSize() { }

        protected virtual void OnPopulateMesh(VertexHelper vh) => vh.Clear();

        // What the canvas does before it draws the graphic: builds its mesh, lets each mesh effect
        // on the object change it, and gives back the triangle stream (three vertices a triangle).
        public List<UIVertex> BuildMesh()
        {
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            foreach (BaseMeshEffect effect in GetComponents<BaseMeshEffect>()) effect.ModifyMesh(vh);
            var stream = new List<UIVertex>();
            vh.GetUIVertexStream(stream);
            return stream;
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float alphaHitTestMinimumThreshold;

        [SerializeField] float m_FillAmount = 1;
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }

        public override void SetNativeSize()
        {
            if (sprite != null && rectTransform != null)
                rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;

        // One quad of fontSize a character, line breaks included, lines going down.
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            int line = 0, col = 0;
            foreach (char ch in text)
            {
                float x = col * fontSize, y = -line * fontSize;
                int first = vh.currentVertCount;
                vh.AddVert(new Vector3(x, y + fontSize), color, new Vector2(0, 1));
                vh.AddVert(new Vector3(x + fontSize, y + fontSize), color, new Vector2(1, 1));
                vh.AddVert(new Vector3(x + fontSize, y), color, new Vector2(1, 0));
                vh.AddVert(new Vector3(x, y), color, new Vector2(0, 0));
                vh.AddTriangle(first, first + 1, first + 2);
                vh.AddTriangle(first + 2, first + 3, first);
                if (ch == '\n') { line++; col = 0; } else col++;
            }
        }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;

        // Off when this or any CanvasGroup above it is not interactable.
        public virtual bool IsInteractable()
        {
            if (!interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.interactable) return false;
            }
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable()) return;
            onClick.Invoke();
        }
    }

    public class InputField : Selectable
    {
        /// <summary>
        /// A plain field here: setting it fires no onValueChanged and leaves textComponent
        /// unchanged, unlike Unity's text property.
        /// </summary>
        public string text = "";
        public Text textComponent;
        public Graphic placeholder;
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public Graphic graphic => GetComponent<Graphic>();

        public abstract void ModifyMesh(VertexHelper vh);
    }

    /// <summary>
    /// Holds only position, color and uv0; Unity's UIVertex also carries a normal, a tangent and
    /// further UV channels.
    /// </summary>
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
        public Vector2 uv0;
    }

    // A mesh being built: vertices and the indices of its triangles.
    public class VertexHelper
    {
        readonly List<UIVertex> verts = new List<UIVertex>();
        readonly List<int> indices = new List<int>();

        public int currentVertCount => verts.Count;
        public int currentIndexCount => indices.Count;

        public void Clear() { verts.Clear(); indices.Clear(); }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0) => verts.Add(new UIVertex { position = position, color = color, uv0 = uv0 });
        public void AddTriangle(int a, int b, int c) { indices.Add(a); indices.Add(b); indices.Add(c); }

        public void SetUIVertex(UIVertex vertex, int i) => verts[i] = vertex;

        // One vertex per index, so each three make a triangle.
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in indices) stream.Add(verts[i]);
        }

        public void AddUIVertexTriangleStream(List<UIVertex> stream)
        {
            foreach (UIVertex v in stream)
            {
                indices.Add(verts.Count);
                verts.Add(v);
            }
        }
    }
}
