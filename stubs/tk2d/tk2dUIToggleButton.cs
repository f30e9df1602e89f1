// Stand-in for 2D Toolkit's tk2dUIToggleButton: keeps the on/off state and shows the on or off state object accordingly.
using UnityEngine;

public class tk2dUIToggleButton : MonoBehaviour
{
	public GameObject onStateGO;
	public GameObject offStateGO;

	bool isOn = true;

	public bool IsOn
	{
		get { return isOn; }
		set
		{
			isOn = value;
			if (onStateGO != null)
				onStateGO.SetActive(isOn);
			if (offStateGO != null)
				offStateGO.SetActive(!isOn);
		}
	}
}
