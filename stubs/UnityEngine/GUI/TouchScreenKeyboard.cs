// Stand-in for UnityEngine.TouchScreenKeyboard (engine not available here): one on-screen
// keyboard open at a time; the player types into it with TypeIntoOpen.
namespace UnityEngine
{
	public class TouchScreenKeyboard
	{
		static TouchScreenKeyboard s_open;

		bool m_bActive;

		public string text { get; set; }

		public bool done { get; private set; }

		/// <summary>Setting false closes the keyboard.</summary>
		public bool active
		{
			get { return m_bActive; }
			set
			{
				m_bActive = value;
				if (!value && s_open == this)
				{
					s_open = null;
				}
			}
		}

		TouchScreenKeyboard(string szText)
		{
			text = szText;
			m_bActive = true;
		}

		/// <summary>Opens a keyboard holding text, closing any other one. The typing options are
		/// not used.</summary>
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection = true, bool multiline = false, bool secure = false)
		{
			if (s_open != null)
			{
				s_open.active = false;
			}
			s_open = new TouchScreenKeyboard(text);
			return s_open;
		}

		/// <summary>Stand-in only: sets the open keyboard's text and finishes it.</summary>
		public static void TypeIntoOpen(string text)
		{
			if (s_open == null)
			{
				Debug.LogWarning("no on-screen keyboard is open");
				return;
			}
			TouchScreenKeyboard keyboard = s_open;
			keyboard.text = text;
			keyboard.done = true;
			keyboard.active = false;
		}
	}
}
