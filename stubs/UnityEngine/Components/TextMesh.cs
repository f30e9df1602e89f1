// Stand-in for the Unity engine's TextMesh: keeps the text the game sets; nothing is drawn.
namespace UnityEngine
{
	public class TextMesh : Component
	{
		string shown = "";

		public string text
		{
			get { return shown; }
			set { shown = value; }
		}
	}
}
