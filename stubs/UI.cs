// Plain stand-ins for Unity's UI text (UnityEngine.UI) and TextMesh Pro's text (TMPro): a
// component that keeps the text it is given.
namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}
}

namespace TMPro
{
	public class TextMeshProUGUI : UnityEngine.Component
	{
		public string text;
	}
}
