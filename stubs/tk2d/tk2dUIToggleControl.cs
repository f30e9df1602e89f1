// Stand-in for 2D Toolkit's tk2dUIToggleControl: a toggle button (state in tk2dUIToggleButton).
public class tk2dUIToggleControl : tk2dUIToggleButton
{
}
