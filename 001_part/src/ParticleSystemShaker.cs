/*
 * Waits until its particle system has its first live particle, then plays a sound, shakes the
 * camera once and disables itself. Enabling it again rearms it, except while the GUI is loading.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleSystemShaker : MonoBehaviour
{
    ParticleSystem part;

    //搖晃範圍設定
    public float fRange = 0.2f;

    //搖晃時間
    public float fLength = 1.5f;

    public eSoundID m_eSoundID = eSoundID.YELL;

    private void OnEnable()
    {
        if (Main.g_guiManager.IsLoading)
        {
            return;
        }

        part = particleSystem;

        if (null != part)
        {
            enabled = true;
        }
    }

    private void Update()
    {
        // part stays null when enabled during loading, until the next OnEnable.
        if (null != part && part.particleCount > 0)
        {
            enabled = false;

            Main.g_soundManager.PlayOneShot(m_eSoundID, true);
            Main.g_gameController.ShakeCamera(fRange, fLength);
        }
    }
}
