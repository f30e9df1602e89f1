// Stand-in for the Unity engine's Behaviour: a Component that can be enabled and disabled.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				OnEnabledChanged();
			}
		}

		internal virtual void OnEnabledChanged() { }
	}
}
