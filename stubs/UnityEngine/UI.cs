// Stand-in for UnityEngine.UI (Graphic, Image, RawImage, Text, Button, Toggle, Slider, Scrollbar, InputField, CanvasScaler): state and events, nothing is drawn.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// Only values and events are kept here: no mesh is built and no pointer input arrives, unlike
	/// Unity.
	/// </summary>
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform => transform as RectTransform;
	}

	public class MaskableGraphic : Graphic {}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
		/// <summary>
		/// Empty here; Unity resizes the rect to the sprite's native size.
		/// </summary>
		public void SetNativeSize() {}
	}

	public class RawImage : MaskableGraphic
	{
		public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] string m_Text = "";
		public virtual string text { get { return m_Text; } set { m_Text = value; } }
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;

		public virtual void Select()
		{
			if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent {}
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> {}
		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField] bool m_IsOn;
		public bool isOn { get { return m_IsOn; } set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); } }
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> {}
		public SliderEvent onValueChanged = new SliderEvent();
		[SerializeField] float m_Value;
		public float maxValue = 1f;
		/// <summary>
		/// The lower clamp is fixed at 0, because this stub has no minValue, unlike Unity's Slider.
		/// </summary>
		public float value { get { return m_Value; } set { float v = Mathf.Clamp(value, 0f, maxValue); if (m_Value == v) return; m_Value = v; onValueChanged.Invoke(v); } }
	}

	public class Scrollbar : Selectable
	{
		[SerializeField] float m_Value;
		public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
	}

	public class InputField : Selectable
	{
		public string text = "";
		public void ActivateInputField() { Select(); }
		/// <summary>What the player types (the host: call InputField.SetTextWithoutNotify TEXT).</summary>
		public void SetTextWithoutNotify(string input) { text = input; }
	}

	public class CanvasScaler : Behaviour
	{
		public Vector2 referenceResolution = new Vector2(800f, 600f);
	}
}
