// Stand-in for uniSWF's pumpkin.events.CEvent: an event sent to display object listeners; cancel stops it reaching further listeners.
namespace pumpkin.events
{
	public class CEvent
	{
		public const string ENTER_FRAME = "enterFrame";

		internal string type;
		internal bool cancelled;

		public CEvent(string type)
		{
			this.type = type;
		}

		public void cancel()
		{
			cancelled = true;
		}
	}
}
