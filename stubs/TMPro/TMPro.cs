// Stand-in for TextMesh Pro (TMPro): text components that hold their text, nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_Text : MaskableGraphic
	{
		[SerializeField] string m_text = "";
		public virtual string text { get { return m_text; } set { m_text = value; } }
		public VertexGradient colorGradient;
	}
	public class TextMeshProUGUI : TMP_Text {}
	public struct VertexGradient
	{
		public Color topLeft, topRight, bottomLeft, bottomRight;
	}
}
