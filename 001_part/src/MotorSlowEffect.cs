/*
 * Temporarily scales the motor's walking speed, restores it when the time runs out and then
 * removes itself. The first StartEffect stores the unslowed speed, so repeated calls reset the
 * rate and timer without stacking slows.
 */
using UnityEngine;

[RequireComponent(typeof(FreeMovementMotor))]
public class MotorSlowEffect : MonoBehaviour
{
    private float fOriSpeed = -1;
    private float fEndTime;
    private float fRate;
    private FreeMovementMotor motor;

    public void StartEffect(float fSlowPercent, float fEffectTime)
    {
        motor = this.gameObject.GetComponent<FreeMovementMotor>();
        if (fOriSpeed < 0)
        {
            fOriSpeed = motor.walkingSpeed;
        }
        fRate = fSlowPercent;
        fEndTime = Time.time + fEffectTime;
        motor.walkingSpeed = fOriSpeed * fRate;
    }

    public void Update()
    {
        if (Time.time >= fEndTime)
        {
            motor.walkingSpeed = fOriSpeed;
            Destroy(this);
        }
    }
}
