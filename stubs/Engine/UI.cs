// Stands in for UnityEngine.UI: the widgets hold their state only.
namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Text : Graphic
	{
		public string text;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
		public bool preserveAspect;
		/// <summary>Sprites carry no size here, so nothing changes.</summary>
		public void SetNativeSize() { }
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable { }

	public class Slider : Selectable
	{
		public float value;
	}

	public class HorizontalLayoutGroup : MonoBehaviour
	{
		public float spacing;
	}
}
