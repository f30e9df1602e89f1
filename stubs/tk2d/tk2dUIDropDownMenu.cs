// Stand-in for 2D Toolkit's tk2dUIDropDownMenu: the item chosen in the menu (settable by a host; no menu opens).
using UnityEngine;

public class tk2dUIDropDownMenu : MonoBehaviour
{
	string selected = "";

	public string SelectedItem
	{
		get { return selected; }
		set { selected = value; }
	}
}
