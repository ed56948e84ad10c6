// The start: version check, bike-service check, Main's managers and the first screen.
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartWithBikeServiceReachesCalibration()
	{
		using (Harness h = new Harness())
		{
			h.Start(() => h.Screen.Contains("calibrate_bg"));
			Engine.Run(10);
			Assert.True(h.Logged("init complete"));
			Assert.Equal("main", Application.loadedLevelName);
			Assert.NotNull(GUIManager.GetGUI(eGUIName.BikeCalibrate));
		}
	}
}
