/*
 * Flies a projectile to a target Transform. It moves at a constant speed along the direction fixed
 * at launch, while its vertical speed falls under gravity. When it comes within a frame's step of
 * the target, it damages the target through SoldierBase or BuildingBase, chosen by tag, and
 * destroys itself. SetTarget must be called before its first Update.
 */
using UnityEngine;

public class NormalArrow : MonoBehaviour
{
    private Transform TargetUnit;
    private GameObject source;
    int damage;
    float speed = 5f;

    const float gravity = 9.8f;
    float verticalSpeed;
    float TotalTime;
    float angle;
    float angleSpeed;

    Vector3 moveDirection;

    public void SetTarget(GameObject source, Transform target, int damage)
    {
        TargetUnit = target;
        this.damage = damage;
        this.source = source;
        // Half the flight time. A distance of 10 at speed 5 gives 1 second, so the vertical speed
        // is 9.8. The arrow rises for 1 second and is back at launch height after 2 seconds.
        float t_totalTime = Vector3.Distance(transform.position, TargetUnit.position) / speed / 2;
        verticalSpeed = gravity * t_totalTime;
        transform.LookAt(TargetUnit);
        // Launch pitch from the two speeds. For 9.8 and 5, atan(1.96) gives about 63 degrees.
        angle = Mathf.Rad2Deg * Mathf.Atan(verticalSpeed / speed);
        transform.localEulerAngles = new Vector3(-angle, transform.localEulerAngles.y, transform.localEulerAngles.z);
        angleSpeed = (angle / speed);
        // Fixed at launch, so the flight path does not follow a moving target. The hit test does
        // use the target's current position.
        moveDirection = TargetUnit.position - transform.position;
    }

    private void Update()
    {
        // A destroyed target removes the arrow without dealing damage.
        if (TargetUnit == null)
        {
            Destroy(gameObject);
            return;
        }

        // Hits when the target is nearer than this frame's move (at least 0.05 units), so a long step
        // does not skip past it. The target component is chosen by its tag.
        Vector3 step = (moveDirection.normalized * speed + Vector3.up * (verticalSpeed - gravity * (TotalTime + Time.deltaTime))) * Time.deltaTime;
        if ((Vector3.Distance(transform.position, TargetUnit.position) < Mathf.Max(0.05f, step.magnitude)))
        {
            if (TargetUnit.CompareTag("Soldier") || TargetUnit.CompareTag("Enemy"))
            {
                TargetUnit.GetComponent<SoldierBase>().OnTakeDamage(source, damage);
            }
            else if (TargetUnit.CompareTag("Building") || TargetUnit.CompareTag("Fortress"))
            {
                TargetUnit.GetComponent<BuildingBase>().OnTakeDamage(source, damage);
            }
            Destroy(gameObject);
            TargetUnit = null;
        }
        else
        {
            // Vertical speed is recomputed from the total elapsed time rather than updated step by
            // step.
            TotalTime += Time.deltaTime;
            float expectVerticalSpeed = verticalSpeed - gravity * TotalTime;
            transform.Translate(moveDirection.normalized * Time.deltaTime * speed, Space.World);

            transform.Translate(Vector3.up * expectVerticalSpeed * Time.deltaTime, Space.World);
            // Pitch stays at the launch angle for the whole flight.
            transform.localEulerAngles = new Vector3(-angle, transform.localEulerAngles.y, transform.localEulerAngles.z);
        }
    }
}
