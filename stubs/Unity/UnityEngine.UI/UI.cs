// Stand-in for UnityEngine.UI: the widgets hold their values and fire their events; nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour { public Color color = Color.white; }
	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic { public string text = ""; }

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Selectable : Behaviour { public bool interactable = true; }

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool on;
		/// Setting a new value fires onValueChanged, as in Unity.
		public bool isOn
		{
			get { return on; }
			set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
		}
	}

	public class InputField : Selectable
	{
		public class OnChangeEvent : UnityEvent<string> { }
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		public OnChangeEvent onValueChange { get { return onValueChanged; } set { onValueChanged = value; } }
		string value = "";
		/// Setting a new text fires onValueChanged, as in Unity.
		public string text
		{
			get { return value; }
			set { string v = value ?? ""; if (this.value == v) return; this.value = v; onValueChanged.Invoke(v); }
		}
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		float current;
		public float value
		{
			get { return current; }
			// Unlike Unity, the value is not clamped to a min and max (0 to 1 by default), nor
			// rounded for whole numbers.
			set { if (current == value) return; current = value; onValueChanged.Invoke(value); }
		}
	}
}
