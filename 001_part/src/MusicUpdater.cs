using UnityEngine;

/// <summary>
/// Patch state of the music files for MusicPlayer. Nothing starts a patch, so it reports the state
/// it holds.
/// </summary>
public class MusicUpdater : MonoBehaviour
{
	EPatchState m_ePatchState = EPatchState.eNone;

	public EPatchState GetPatchState()
	{
		return m_ePatchState;
	}

	public enum EPatchState
	{
		eNone,
		eSucceed,
		eFailed
	}
}
