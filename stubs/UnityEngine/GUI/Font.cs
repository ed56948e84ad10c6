// Stand-in for UnityEngine.Font (engine not available here): a named font asset for the
// placeholder reader; nothing draws with it.
namespace UnityEngine
{
	public class Font : Object
	{
		public Font()
		{
		}

		public Font(string name)
		{
			this.name = name;
		}
	}
}
