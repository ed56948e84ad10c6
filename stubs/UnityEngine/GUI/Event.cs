// Stand-in for UnityEngine.Event (engine not available here): the one event of the OnGUI pass,
// always a Repaint; null outside the pass.
namespace UnityEngine
{
	public class Event
	{
		public EventType type { get; set; }

		public static Event current { get; internal set; }
	}
}
