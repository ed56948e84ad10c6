// Music (MusicPlayer) and sound effects (SoundManager, SoundClip) as Main's start sets them up.
using System.Linq;
using AndroidStubs;
using UnityEngine;
using Xunit;

public class SoundTests
{
	private static void StartUntilMusicPlays(Harness h)
	{
		h.Start(() => h.Logged("init complete") && Main.g_pkMusicPlayer.m_ePlayState == MusicPlayer.EPlayState.ePlaying);
	}

	/// <summary>The music's source: MusicPlayer adds the first AudioSource on Main, in its Awake.</summary>
	private static AudioSource MusicSource
	{
		get { return Main.getInstance.GetComponent<AudioSource>(); }
	}

	/// <summary>
	/// Counts log lines that hold szPart anywhere in them, so a short part such as "one-shot
	/// sound25" matches the full audio line.
	/// </summary>
	private static int Count(Harness h, string szPart)
	{
		return h.Log.Count(l => l.Contains(szPart));
	}

	[Fact]
	public void StartLoadsMainTrackAndLoopsItAtTheCap()
	{
		using (Harness h = new Harness())
		{
			StartUntilMusicPlays(h);
			Assert.True(h.Logged("Loading local music file : 04"));
			Assert.True(h.Logged("[audio] Main: play 04 looping at volume 0.5"));
			Assert.True(MusicSource.isPlaying);
			// The source's volume must equal the cap, the same 0.5 that the play line logs.
			Assert.Equal(MusicPlayer.MAX_VOLUME, MusicSource.volume);
		}
	}

	[Fact]
	public void BikePressOnCalibrationPlaysClickOnce()
	{
		using (Harness h = new Harness())
		{
			// Waits for the calibration screen instead of the music, because the click on a bike
			// press is the sound under test.
			h.Start(() => h.Logged("init complete") && h.Screen.Contains("calibrate_left"));
			BikeDevice.Press("R_RIGHT");
			Engine.Run(10);
			Assert.Contains("calibrate_right", h.Screen);
			// Exactly one click line: a single press must not sound twice.
			Assert.Equal(1, Count(h, "[audio] Main: one-shot sound01"));
		}
	}

	[Fact]
	public void TrackChangeFadesOldTrackBeforeNewOnePlays()
	{
		using (Harness h = new Harness())
		{
			StartUntilMusicPlays(h);
			// As ZombieGameController does on entering a level: the default fade of 1 s.
			Main.g_pkMusicPlayer.Play(eMusicName.MUSIC_GAME);
			// Half of the 1 s fade has passed, so the old track should be near half of 0.5, which
			// is inside 0.2 to 0.3, and it is still 04.
			Engine.RunSeconds(0.5f);
			Assert.InRange(MusicSource.volume, 0.2f, 0.3f);
			Assert.Equal("04", MusicSource.clip.name);
			// The new track's bundle is not loaded while the old track is still fading.
			Assert.False(h.Logged("03.assetbundle"));
			// With 0.6 s more, the total passes 1 s and the fade is over.
			Engine.RunSeconds(0.6f);
			int iStop = h.Log.FindIndex(l => l.Contains("[audio] Main: stop 04 at volume 0"));
			int iPlay = h.Log.FindIndex(l => l.Contains("[audio] Main: play 03 looping at volume 0.5"));
			// The stop of 04 at volume 0 must be logged before the play of 03. If it is not, the
			// failure message lists every audio log line in order.
			Assert.True(iStop >= 0 && iPlay > iStop, string.Join(" | ", h.Log.Where(l => l.Contains("[audio]"))));
		}
	}

	[Fact]
	public void SetVolumeClampsTheCapToZeroAndHalf()
	{
		using (Harness h = new Harness())
		{
			StartUntilMusicPlays(h);
			// 0.8 is above the cap and is clamped to 0.5, and -1 is clamped to 0. One frame lets
			// the player apply each new volume.
			Main.g_pkMusicPlayer.SetVolume(0.8f);
			Engine.Run(1);
			Assert.Equal(0.5f, MusicSource.volume);
			Main.g_pkMusicPlayer.SetVolume(-1f);
			Engine.Run(1);
			Assert.Equal(0f, MusicSource.volume);
		}
	}

	[Fact]
	public void OneAtATimeSkipsTheSameSoundWhileItPlays()
	{
		using (Harness h = new Harness())
		{
			StartUntilMusicPlays(h);
			// PLAYER_DAMAGE (sound25) lasts 0.5 s.
			Main.g_soundManager.PlayOneShot(eSoundID.PLAYER_DAMAGE, true);
			// At 0.3 s the first sound25 is still playing, so the second call, with one-at-a-time
			// set, is skipped.
			Engine.RunSeconds(0.3f);
			Main.g_soundManager.PlayOneShot(eSoundID.PLAYER_DAMAGE, true);
			Assert.Equal(1, Count(h, "one-shot sound25"));
			// At 0.6 s in total, the 0.5 s sound has ended, so the third call plays and the count
			// reaches 2.
			Engine.RunSeconds(0.3f);
			Main.g_soundManager.PlayOneShot(eSoundID.PLAYER_DAMAGE, true);
			Assert.Equal(2, Count(h, "one-shot sound25"));
		}
	}

	[Fact]
	public void SynchronizedLoopRemovesItsClipWhenItsTimeIsUp()
	{
		using (Harness h = new Harness())
		{
			StartUntilMusicPlays(h);
			// Keeps the source count from before the loop, so the end can check that the loop's
			// AudioSource was removed along with its SoundClip.
			int iSources = Main.getInstance.GetComponents<AudioSource>().Length;
			// WARNING (sound22) lasts 1 s; it loops for 2 s, as ZombieGameController asks.
			Main.g_soundManager.SynchronizedLoopPlay(eSoundID.WARNING, 2f);
			Assert.True(h.Logged("[audio] Main: play sound22 looping"));
			// At 1.5 s the 2 s loop is still running, so its SoundClip stays on Main.
			Engine.RunSeconds(1.5f);
			Assert.NotNull(Main.getInstance.GetComponent<SoundClip>());
			// At 2.1 s the 2 s have passed: the SoundClip is gone and the AudioSource count is
			// back to where it started.
			Engine.RunSeconds(0.6f);
			Assert.Null(Main.getInstance.GetComponent<SoundClip>());
			Assert.Equal(iSources, Main.getInstance.GetComponents<AudioSource>().Length);
		}
	}
}
