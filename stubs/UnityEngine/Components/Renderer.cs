// Stand-in for the Unity engine's Renderer: the enabled flag and the material it draws with (nothing is drawn).
namespace UnityEngine
{
	public class Renderer : Component
	{
		bool isEnabled = true;
		Material shared;
		// True once material has given this renderer its own copy of the shared material.
		bool ownsMaterial;

		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		// As in the engine, the first read makes a copy of the shared material that only this renderer uses.
		public Material material
		{
			get
			{
				if (!ownsMaterial)
				{
					Material copy = shared == null ? new Material((Shader)null) : (Material)shared.CloneShallow();
					if (shared != null)
						copy.name = shared.name + " (Instance)";
					shared = copy;
					ownsMaterial = true;
				}
				return shared;
			}
			set
			{
				shared = value;
				ownsMaterial = true;
			}
		}

		// The material shared with other renderers (made on first use when none was given).
		public Material sharedMaterial
		{
			get
			{
				if (shared == null)
					shared = new Material((Shader)null);
				return shared;
			}
			set
			{
				shared = value;
				ownsMaterial = false;
			}
		}

		// An instantiated copy starts out sharing the original's material.
		internal override void ResetForCopy(GameObject newOwner)
		{
			base.ResetForCopy(newOwner);
			ownsMaterial = false;
		}
	}
}
