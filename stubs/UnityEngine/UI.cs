// Stand-in for the Unity engine's UI (UnityEngine.UI): text, images and input fields as plain scripts; no canvas is drawn.
namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public class Text : Graphic
	{
		public string text { get; set; } = string.Empty;
	}

	public class Image : Graphic
	{
	}

	public class InputField : MonoBehaviour
	{
		public string text { get; set; } = string.Empty;
	}
}
