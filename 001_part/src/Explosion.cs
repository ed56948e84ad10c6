/*
 * When enabled, plays the explosion sound, shows its effect and applies an explosion force with an
 * upward modifier of 3 to every rigidbody within radius on any layer. A radius of 0.05 or less
 * skips the push.
 */
using UnityEngine;

public class Explosion : MonoBehaviour
{
    public GameObject explodeEffect;
    public float radius = 5.0f;
    public float power = 10.0f;

    void OnEnable()
    {
        Debug.LogError("Explosion");
        Main.g_soundManager.PlayOneShot(eSoundID.EXPLOSION, true);

        explodeEffect.SetActive(true);

        Vector3 explosionPos = transform.position;

        if (radius > 0.05f)
        {
            Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);

            foreach (Collider hit in colliders)
            {
                if (hit && hit.rigidbody) hit.rigidbody.AddExplosionForce(power, explosionPos, radius, 3.0f);
            }
        }
    }
}
