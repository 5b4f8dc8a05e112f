// Stand-in for Unity's UI (UnityEngine.UI Graphic, Image, RawImage, Text, Selectable, Button,
// CanvasScaler; Canvas, CanvasGroup, ICanvasRaycastFilter; UnityEvent / UnityAction): not the real
// engine. Nothing is drawn; the components only keep their state for the game and the host to read.
using System;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		UnityAction calls_ = null;

		public void AddListener( UnityAction call ) { calls_ += call; }

		public void Invoke()
		{
			if ( calls_ != null ) {
				calls_();
			}
		}
	}
}

namespace UnityEngine
{
	public interface ICanvasRaycastFilter
	{
		bool IsRaycastLocationValid( Vector2 sp, Camera eventCamera );
	}

	public sealed class Canvas : Behaviour {}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1.0f;
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		Material material_ = null;

		public Color color { get; set; } = Color.white;

		// Unity は未設定なら既定のマテリアルを返す (null にならない)
		public Material material {
			get {
				if ( material_ == null ) {
					material_ = new Material( Shader.Find( "UI/Default" ) );
				}
				return material_;
			}
			set { material_ = value; }
		}

		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
	}

	public class RawImage : Graphic
	{
		public Texture texture { get; set; }
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : Events.UnityEvent {}

		// 実行時に足したリスナーは複製されない (Unity と同じ)
		[NonSerialized] ButtonClickedEvent on_click_ = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return on_click_; } }
	}

	public class CanvasScaler : MonoBehaviour {}
}
