/*
 * Steers a rigidbody towards the inherited target on every physics step. It aims at the target,
 * shifted sideways by fRightOffset, and pushes the body's velocity towards walkingSpeed with an
 * acceleration force. It also spins the body about the vertical axis towards facingDirection, or
 * towards the movement direction when facingDirection is zero.
 */
using UnityEngine;

[RequireComponent (typeof(Rigidbody))]
public class FollowMovementMotor : MovementMotor
{
    public float distance = 5;
    public float walkingSpeed = 5;
    public float walkingSnappyness = 50;
    public float turningSmoothing = 0.3f;

    void OnEnable()
    {
        rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
    }

    void FixedUpdate()
    {
        movementDirection = target.position - transform.position;
        distance = movementDirection.magnitude;


        // The sideways shift grows with how far the offset vector lies along the target's forward
        // axis. It is scaled by 0.1 and clamped to 0..1, so the full fRightOffset applies from 10
        // units onward.
        movementDirection += Mathf.Clamp01(Vector3.Dot(movementDirection, target.forward) * 0.1f) * fRightOffset * target.right;

        Vector3 velocity = movementDirection.normalized * walkingSpeed;

        Vector3 deltaVelocity = velocity - rigidbody.velocity;
        // With gravity on, vertical speed is left to the physics engine.
        if (rigidbody.useGravity) {
            deltaVelocity.y = 0;
        }

        rigidbody.AddForce(deltaVelocity * walkingSnappyness, ForceMode.Acceleration);



        Vector3 faceDir = this.facingDirection;
        if (faceDir == Vector3.zero) {
            faceDir = movementDirection;
        }


        if (faceDir == Vector3.zero) {
            rigidbody.angularVelocity = Vector3.zero;
        }
        else {
            float rotationAngle = AngleAroundAxis (transform.forward, faceDir, Vector3.up);
            rigidbody.angularVelocity = (Vector3.up * rotationAngle * turningSmoothing) ;
        }
    }
    
    static float AngleAroundAxis (Vector3 dirA, Vector3 dirB, Vector3 axis) {

        // Removing each vector's component along the axis measures the angle in the plane around
        // it. The sign comes from which way the cross product points.
        dirA = dirA - Vector3.Project(dirA, axis);
        dirB = dirB - Vector3.Project(dirB, axis);
        
        float angle = Vector3.Angle (dirA, dirB);
        return angle * (Vector3.Dot(axis, Vector3.Cross(dirA, dirB)) < 0 ? -1 : 1);
    }
}
