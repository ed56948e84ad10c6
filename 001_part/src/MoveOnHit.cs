/*
 * Throws an object off after a hit and lets it fall onto the route layer. setMoving sets an
 * upward-biased launch direction, a speed scaled down by collider volume and a random target
 * rotation. Update then adds gravity, decays the speed and eases the rotation. It removes the
 * component on landing, when motion has nearly stopped, or below y -80.
 */
using UnityEngine;

public class MoveOnHit : MonoBehaviour
{
    public float fMoveSpeedCurrent;
    public float fCurrentGravity;
    public float fGravity = 4f;
    public int iLayer = 10;
    public Transform trans;
    public Quaternion targetRotate = Quaternion.identity;
    public Vector3 m_moveDir = Vector3.zero;

    public void Awake()
    {
        trans = transform;
    }

    public void OnDestroy()
    {
    }

    public float setMoving(Vector3 dir, float speed)
    {
        Collider col = collider;

        trans.position += new Vector3(0, 0.5f, 0);
        m_moveDir = dir * (2.5f) - Vector3.up * (+0.5f);
        m_moveDir.y += Random.Range(1f, 1.5f);

        float fVolume = 0;
        if (null == this.collider)
        {
            fMoveSpeedCurrent = Mathf.Max(2f, speed);
        }
        else
        {
            fVolume = (col.bounds.size.x * col.bounds.size.y * col.bounds.size.z);
            // Heavier colliders fly slower, with 2 as the floor; for example, speed 10 and a 1×2×1
            // box give volume 2 and speed 5.
            fMoveSpeedCurrent = Mathf.Max(2f, speed / fVolume);
        }
        fCurrentGravity = 0f;

        targetRotate = trans.localRotation;
        targetRotate.eulerAngles += new Vector3(Random.Range(-100, 100), Random.Range(-100, 100), Random.Range(-100, 100));
        // Ground raycasts hit only the route layer.
        this.iLayer = 1 << Main.g_iRouteLayer;
        return fVolume;
    }

    void Update()
    {
        if (trans.position.y < -80)
        {
            Destroy(this);
        }

        RaycastHit hitInfo;
        Vector3 pivot = trans.position;
        Vector3 moveStep = Vector3.zero;

        // Casting down from one unit above, over 1.1 units, finds ground up to 0.1 below the
        // pivot; the object snaps onto it and stops.
        if (Physics.Raycast(pivot + Vector3.up, -Vector3.up, out hitInfo, 1.1f, iLayer))
        {
            trans.position += new Vector3(0, hitInfo.point.y - trans.position.y, 0);
            Destroy(this);
            return;
        }
        else
        {
            moveStep -= Vector3.up * fCurrentGravity;
            fCurrentGravity += fGravity * Time.deltaTime;
        }

        if (fMoveSpeedCurrent > 0.1)
        {
            moveStep += m_moveDir * fMoveSpeedCurrent;
            // Speed shrinks by a deltaTime fraction each frame and stops adding motion once it
            // reaches 0.1.
            fMoveSpeedCurrent = Mathf.Lerp(fMoveSpeedCurrent, 0, Time.deltaTime);
        }

        // A step of length 1 or less ends the motion.
        if (moveStep.magnitude > 1f)
        {
            // Lerping by deltaTime moves the object by moveStep scaled by deltaTime this frame.
            trans.position = Vector3.Lerp(pivot, moveStep + pivot, Time.deltaTime);
        }
        else
        {
            Destroy(this);
        }

        trans.rotation = Quaternion.Lerp(trans.rotation, targetRotate, Time.deltaTime);
    }
}
