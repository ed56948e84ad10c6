// Stand-in for the lobby app's Java class dorlatro/login/unity/LoginAPI (outside code, no device
// here): StartLobby is reported in the log, as the lobby app would open on the tablet.
namespace AndroidStubs
{
	public class LoginAPI
	{
		public static void StartLobby()
		{
			JavaRegistry.Write("Lobby: StartLobby, the lobby app opens");
		}
	}
}
