// Stand-in for uniSWF's pumpkin.events.MouseEvent: a press, release, click, enter or leave at a stage position.
namespace pumpkin.events
{
	public class MouseEvent : CEvent
	{
		public const string CLICK = "click";
		public const string MOUSE_DOWN = "mouseDown";
		public const string MOUSE_UP = "mouseUp";
		public const string MOUSE_ENTER = "mouseEnter";
		public const string MOUSE_LEAVE = "mouseLeave";

		public float stageX;
		public float stageY;

		public MouseEvent(string type, float stageX, float stageY) : base(type)
		{
			this.stageX = stageX;
			this.stageY = stageY;
		}
	}
}
