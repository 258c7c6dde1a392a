/*
 * Turns key input into a stepped throttle and steering for a boat. ControlsInput builds a
 * direction vector from the sail keys, and OnControlMove uses it. The forward and backward
 * components move moveType one step within MoveBackward..MoveForward, and that state picks which
 * acceleration is applied. The sideways component turns the boat at a rate that grows with speed.
 * Entering or leaving the boat, or leaving the map, resets the throttle to Neutral.
 */
using UnityEngine;

public class BaseAutoBoat : BaseBoat, IDamegable {
    protected MoveType moveType;
    protected MoveType lastMoveType;

    [Header("Auto Boat Movement")]
    [SerializeField] protected float rotationAngle = 30;
    [SerializeField] protected float rotationAtSpeed = 25;

    protected override Vector3 ControlsInput () {
        Vector3 direction = Vector3.zero;
        if (Options1.instance.SailForward_KeyDown())
            direction += Vector3.forward;
        if (Options1.instance.SailBackward_KeyDown())
            direction += Vector3.back;
        if (Options1.instance.SailRight_Key())
            direction += Vector3.right;
        if (Options1.instance.SailLeft_Key())
            direction += Vector3.left;
        return direction;
    }

    protected override void OnControlMove (Vector3 direction) {
        // The throttle is kept rather than held. From Neutral (0), one forward press gives 1, a
        // second stays at 1 because of the clamp, and a backward press then drops it to 0.
        if (direction.z > 0)
            moveType = (MoveType)Mathf.Clamp((int)moveType + 1, -1, 1);
        else if (direction.z < 0)
            moveType = (MoveType)Mathf.Clamp((int)moveType - 1, -1, 1);
        switch (moveType) {
            case MoveType.MoveForward: OnBoatControlForward(); break;
            case MoveType.MoveBackward: OnBoatControlBackward(); break;
            default: OnBoatControlNeutral(); break;
        }
        OnBoatRotate(direction.x);
    }

    protected virtual void OnBoatControlForward () {
        rigibody.velocity += transform.forward * Time.deltaTime * forwardAcceleration;
        DamageBoatOnMove();
    }

    protected virtual void OnBoatControlBackward () {
        rigibody.velocity -= transform.forward * Time.deltaTime * backwardAcceleration;
        DamageBoatOnMove();
    }

    protected virtual void OnBoatControlNeutral () { }

    protected virtual void OnBoatRotate (float angle) {
        // lastMoveType remembers the last non-neutral throttle, so a coasting boat still steers.
        // Its sign flips the turn when reversing. It starts as Neutral (0), so there is no turning
        // until a direction has been chosen.
        if (lastMoveType != moveType && moveType != MoveType.Neutral)
            lastMoveType = moveType;
        if (angle != 0) {
            if (rigibody.velocity.sqrMagnitude > 0) {
                // Turn rate is rotationAngle times Mathf.Clamp01(speed squared / rotationAtSpeed).
                // At speed 2 that is 30 × 4/25 = 4.8 degrees per second; the full rate starts at
                // speed 5.
                if (angle > 0)
                    transform.Rotate(Vector3.up, ((int)lastMoveType) * rotationAngle * Time.deltaTime * Mathf.Clamp01((GetComponent<Rigidbody>().velocity).sqrMagnitude / rotationAtSpeed));
                else if (angle < 0)
                    transform.Rotate(Vector3.up, -((int)lastMoveType) * rotationAngle * Time.deltaTime * Mathf.Clamp01((GetComponent<Rigidbody>().velocity).sqrMagnitude / rotationAtSpeed));
            }
        }
    }

    protected override void OnBoatEnter () {
        moveType = MoveType.Neutral;
    }

    protected override void OnBoatExit () {
        moveType = MoveType.Neutral;
    }

    protected override void OnExitMap (Vector3 position) {
        base.OnExitMap(position);
        moveType = MoveType.Neutral;
    }

    public enum MoveType {
        MoveBackward = -1,
        Neutral = 0,
        MoveForward = 1
    }
}
