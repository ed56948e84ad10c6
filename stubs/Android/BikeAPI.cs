// Stand-in for the bike service's Java class dorlatro/bike/unity/BikeAPI (outside code, no device
// here): reports what BikeDevice holds; the developer id given to Start is not checked.
namespace AndroidStubs
{
	public class BikeAPI
	{
		private bool m_bStarted = false;

		public static bool CheckService()
		{
			return BikeDevice.ServiceInstalled;
		}

		public void Start(string szDeveloperID)
		{
			m_bStarted = true;
		}

		public void Stop()
		{
			m_bStarted = false;
		}

		/// <summary>
		/// The bike's status once started with the service present; 0 (not connected) otherwise.
		/// </summary>
		public int GetStatus()
		{
			if(!m_bStarted || !BikeDevice.ServiceInstalled)
			{
				return 0;
			}
			return BikeDevice.Status;
		}

		public int GetTurnValue()
		{
			return BikeDevice.Turn;
		}

		public int GetSpeedValue()
		{
			return BikeDevice.Speed;
		}

		public int GetButtonEvent()
		{
			return BikeDevice.NextButtonEvent();
		}

		public string GetBikeID()
		{
			return BikeDevice.BikeID;
		}

		public void SetMagnetResist(int iValue)
		{
			BikeDevice.MagnetResist = iValue;
			JavaRegistry.Write("Bike: magnet resistance set to " + iValue);
		}

		public void SWControlMagnetResist(bool bEnable)
		{
			BikeDevice.SWControlMagnetResist = bEnable;
			JavaRegistry.Write("Bike: magnet resistance under game control " + (bEnable ? "on" : "off"));
		}

		public int GetHWMagnetResist()
		{
			return BikeDevice.MagnetResist;
		}

		public void ClearAllButtonEvent()
		{
			BikeDevice.ClearButtonEvents();
		}

		/// <summary>
		/// The service keeps no account here, so Java answers null.
		/// </summary>
		public object GetIAccountPersist()
		{
			return null;
		}
	}
}
