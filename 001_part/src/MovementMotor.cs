/*
 * Holds shared steering state: the target, the movement and facing directions, and a sideways
 * offset. Subclasses such as FollowMovementMotor read this state on each physics step.
 */
using UnityEngine;

public class MovementMotor : MonoBehaviour
{
    [HideInInspector]
    public Vector3 movementDirection;
    [HideInInspector]
    public Vector3 movementTarget;

    public float fRightOffset = 0.0f;
    public Transform target;

    public Vector3 facingDirection;

}
