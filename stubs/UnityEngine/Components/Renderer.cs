// Stand-in for the Unity engine's Renderer: the enabled flag and the material it draws with (nothing is drawn).
namespace UnityEngine
{
	public class Renderer : Component
	{
		bool isEnabled = true;
		Material shared;

		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		// One material per renderer, made on first use; material and sharedMaterial are the same object here.
		public Material material
		{
			get
			{
				if (shared == null)
					shared = new Material((Shader)null);
				return shared;
			}
			set { shared = value; }
		}

		public Material sharedMaterial
		{
			get { return material; }
			set { shared = value; }
		}
	}
}
