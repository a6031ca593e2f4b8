// Stand-in for Unity's UI and event system (UnityEngine.Events, .EventSystems, .UI): state only, no drawing.
// A click is an ExecuteEvents.Execute of IPointerClickHandler, which is how the host presses a Button.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

	public abstract class UnityEventBase
	{
		internal readonly List<Delegate> calls = new List<Delegate>();
		/// <summary>As Unity does, a listener whose target object was destroyed is not called.</summary>
		internal static bool Live(Delegate d) => !(d.Target is UnityEngine.Object o) || o != null;
		public void RemoveAllListeners() { calls.Clear(); }
		/// <summary>Instantiate: the copy gets its own event with the listeners (they stand for the asset's persistent calls),
		/// each listener's target (a component or the fields of a closure) inside the copy remapped by remap.</summary>
		internal UnityEventBase CopyFor(Func<object, object> remap)
		{
			var e = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			foreach (var d in calls)
			{
				object t = d.Target, n = remap(t);
				var captured = n == t && t != null && t.GetType().IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false) ? t.GetType().GetFields() : new System.Reflection.FieldInfo[0];
				if (captured.Any(f => remap(f.GetValue(t)) != f.GetValue(t)))
				{
					n = t.GetType().GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(t, null);
					foreach (var f in captured) f.SetValue(n, remap(f.GetValue(t)));
				}
				e.calls.Add(n == t ? d : Delegate.CreateDelegate(d.GetType(), n, d.Method));
			}
			return e;
		}
	}
	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveListener(UnityAction call) { calls.Remove(call); }
		public void Invoke() { foreach (UnityAction c in calls.ToArray()) if (Live(c)) c(); }
	}
	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
		public void Invoke(T0 arg) { foreach (UnityAction<T0> c in calls.ToArray()) if (Live(c)) c(arg); }
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public class UIBehaviour : MonoBehaviour
	{
	}

	public class BaseEventData
	{
		/// <summary>
		/// The event system argument is dropped here; Unity keeps it on the event data, where
		/// currentInputModule and selectedObject read from it.
		/// </summary>
		public BaseEventData(EventSystem eventSystem) { }
		public bool used { get; private set; }
		public void Use() { used = true; }
	}


	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 position { get; set; }
		public Vector2 pressPosition { get; set; }
		public Vector2 delta { get; set; }
		public int pointerId { get; set; }
		public GameObject pointerPress { get; set; }
		public InputButton button { get; set; }
		public bool dragging { get; set; }
		public enum InputButton { Left, Right, Middle }
	}

	public class EventSystem : UIBehaviour
	{
		static EventSystem cur;
		public static EventSystem current
		{
			// When none exists, this creates an EventSystem object on the first read, where
			// Unity's current simply returns null.
			get { if (cur == null) cur = new GameObject("EventSystem").AddComponent<EventSystem>(); return cur; }
			set => cur = value;
		}
		/// <summary>
		/// Both overloads always answer false, so the pointer never counts as over UI; Unity
		/// raycasts against the UI under the pointer.
		/// </summary>
		public bool IsPointerOverGameObject() => false;
		public bool IsPointerOverGameObject(int pointerId) => false;
	}

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
		public static EventFunction<IPointerClickHandler> pointerClickHandler => (h, d) => h.OnPointerClick((PointerEventData)d);
		public static EventFunction<IPointerDownHandler> pointerDownHandler => (h, d) => h.OnPointerDown((PointerEventData)d);
		public static EventFunction<IPointerUpHandler> pointerUpHandler => (h, d) => h.OnPointerUp((PointerEventData)d);
		public static EventFunction<IPointerEnterHandler> pointerEnterHandler => (h, d) => h.OnPointerEnter((PointerEventData)d);
		public static EventFunction<IPointerExitHandler> pointerExitHandler => (h, d) => h.OnPointerExit((PointerEventData)d);
		public static EventFunction<IDragHandler> dragHandler => (h, d) => h.OnDrag((PointerEventData)d);
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			if (target == null || !target.activeInHierarchy) return false;
			var handlers = target.components.OfType<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToList();
			// as Unity does, a handler's exception is logged and the other handlers still run
			foreach (var h in handlers) try { functor(h, eventData); } catch (Exception e) { Debug.LogException(e); }
			return handlers.Count > 0;
		}
	}

	public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected, Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel }

	public class EventTrigger : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		[Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
		[Serializable] public class Entry { public EventTriggerType eventID = EventTriggerType.PointerClick; public TriggerEvent callback = new TriggerEvent(); }
		public List<Entry> triggers = new List<Entry>();
		void Fire(EventTriggerType id, BaseEventData d) { foreach (var e in triggers.ToArray()) if (e.eventID == id) e.callback.Invoke(d); }
		public virtual void OnPointerClick(PointerEventData d) { Fire(EventTriggerType.PointerClick, d); }
		public virtual void OnPointerDown(PointerEventData d) { Fire(EventTriggerType.PointerDown, d); }
		public virtual void OnPointerUp(PointerEventData d) { Fire(EventTriggerType.PointerUp, d); }
		public virtual void OnPointerEnter(PointerEventData d) { Fire(EventTriggerType.PointerEnter, d); }
		public virtual void OnPointerExit(PointerEventData d) { Fire(EventTriggerType.PointerExit, d); }
		public virtual void OnBeginDrag(PointerEventData d) { Fire(EventTriggerType.BeginDrag, d); }
		public virtual void OnDrag(PointerEventData d) { Fire(EventTriggerType.Drag, d); }
		public virtual void OnEndDrag(PointerEventData d) { Fire(EventTriggerType.EndDrag, d); }
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public Material material;
		public RectTransform rectTransform => transform as RectTransform ?? gameObject.AddComponent<RectTransform>();
	}
	public abstract class MaskableGraphic : Graphic { public bool maskable = true; }

	public class Text : MaskableGraphic
	{
		public string text = "";
		public Font font;
		public int fontSize = 14;
		public float lineSpacing = 1;
		public TextAnchor alignment;
		/// <summary>
		/// Size is the character count times the font size, and the line count times the font size,
		/// rather than measured from the font's glyphs as Unity does; for example, "abc" at size 14
		/// gives 42 wide and 14 high.
		/// </summary>
		public float preferredWidth => text.Length * fontSize;
		public float preferredHeight => (text.Count(c => c == '\n') + 1) * fontSize;
	}
	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public Sprite sprite, overrideSprite;
		public Type type;
		public float fillAmount = 1;
	}
	public class RawImage : MaskableGraphic { public Texture texture; public Rect uvRect = new Rect(0, 0, 1, 1); }

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;
		public Image image { get => targetGraphic as Image ?? GetComponent<Image>(); set => targetGraphic = value; }
		/// <summary>
		/// Only the flag and the enabled state count here; Unity also honours any parent
		/// CanvasGroup that blocks interaction.
		/// </summary>
		public bool IsInteractable() => interactable && isActiveAndEnabled;
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		/// <summary>
		/// Any pointer button clicks here; Unity's Button reacts only to the left button.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData) { if (IsInteractable()) onClick.Invoke(); }
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool on;
		public bool isOn { get => on; set { if (on == value) return; on = value; onValueChanged.Invoke(on); } }
		/// <summary>
		/// As with Button here, the pressed button isn't checked, while Unity's Toggle flips only
		/// on a left click.
		/// </summary>
		public void OnPointerClick(PointerEventData eventData) { if (IsInteractable()) isOn = !isOn; }
	}

	public class InputField : Selectable
	{
		public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		string value = "";
		public int characterLimit;
		public ContentType contentType;
		public Text textComponent;
		public Graphic placeholder;
		public SubmitEvent onEndEdit = new SubmitEvent();
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		public bool isFocused { get; private set; }
		public string text
		{
			get => value;
			set
			{
				var v = value ?? "";
				if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
				if (this.value == v) return;
				this.value = v;
				if (textComponent != null) textComponent.text = v;
				onValueChanged.Invoke(v);
			}
		}
		public void Select() { isFocused = true; }
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue = 0, maxValue = 1;
		public bool wholeNumbers;
		float v;
		public float value
		{
			get => v;
			set { var n = Mathf.Clamp(wholeNumbers ? Mathf.Round(value) : value, minValue, maxValue); if (n == v) return; v = n; onValueChanged.Invoke(v); }
		}
	}

	public class Scrollbar : Selectable { public float value, size = 1; }

	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		[Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
		public RectTransform content, viewport;
		public bool horizontal = true, vertical = true, inertia = true;
		public Vector2 velocity;
		public ScrollRectEvent onValueChanged = new ScrollRectEvent();
		Vector2 pos = new Vector2(0, 1);
		/// <summary>
		/// Setting a normalized position only stores it and fires the event; Unity moves the
		/// content to match.
		/// </summary>
		public float horizontalNormalizedPosition { get => pos.x; set { pos.x = value; onValueChanged.Invoke(pos); } }
		public float verticalNormalizedPosition { get => pos.y; set { pos.y = value; onValueChanged.Invoke(pos); } }
		public virtual void OnBeginDrag(PointerEventData d) { }
		/// <summary>
		/// Content moves by the raw delta with no clamping or elasticity, unlike Unity's
		/// ScrollRect, which also applies its movement type.
		/// </summary>
		public virtual void OnDrag(PointerEventData d) { if (content != null) content.anchoredPosition += new Vector2(horizontal ? d.delta.x : 0, vertical ? d.delta.y : 0); }
		public virtual void OnEndDrag(PointerEventData d) { }
	}

	public class CanvasScaler : UIBehaviour
	{
		public Vector2 referenceResolution = new Vector2(750, 1334);
		public float matchWidthOrHeight, scaleFactor = 1;
	}
	public class GraphicRaycaster : UIBehaviour { }

	public class LayoutElement : UIBehaviour
	{
		public float minWidth = -1, minHeight = -1, preferredWidth = -1, preferredHeight = -1, flexibleWidth = -1, flexibleHeight = -1;
	}
	public class LayoutGroup : UIBehaviour { public RectOffset padding = new RectOffset(); public TextAnchor childAlignment; }
	public class HorizontalOrVerticalLayoutGroup : LayoutGroup { public float spacing; public bool childForceExpandWidth = true, childForceExpandHeight = true; }
	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class GridLayoutGroup : LayoutGroup { public Vector2 cellSize = new Vector2(100, 100), spacing; }
	public class ContentSizeFitter : UIBehaviour { public enum FitMode { Unconstrained, MinSize, PreferredSize } public FitMode horizontalFit, verticalFit; }
	public class Mask : UIBehaviour { public bool showMaskGraphic = true; }
	public class Shadow : UIBehaviour { public Color effectColor = Color.black; public Vector2 effectDistance = new Vector2(1, -1); }
	public class Outline : Shadow { }
	/// <summary>
	/// Both methods do nothing here, so no layout is ever computed; Unity's rebuilds set child
	/// sizes and positions.
	/// </summary>
	public static class LayoutRebuilder { public static void ForceRebuildLayoutImmediate(RectTransform r) { } public static void MarkLayoutForRebuild(RectTransform r) { } }
}

namespace UnityEngine
{
	[Serializable] public class RectOffset { public int left, right, top, bottom; public RectOffset() { } public RectOffset(int l, int r, int t, int b) { left = l; right = r; top = t; bottom = b; } }
}
