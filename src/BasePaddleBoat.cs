/*
 * A paddle boat steered by right, left and back keys. Right and left strokes push the hull forward
 * while bending paddleRotation, and back pushes it backward. A stroke accelerates only for
 * paddleEndTime seconds. Each frame, velocity is rebuilt from its component along the hull
 * direction, and the hull turns by paddleRotation scaled by speed over maxSpeed.
 */
using UnityEngine;

public class BasePaddleBoat : BaseBoat
{
    protected float paddleTimer;
    protected float paddleRotation;
	protected Vector3 paddleDirection = Vector3.zero;
	
	[Header("Paddle Boat Movement")]
	[SerializeField] protected float paddleEndTime = 1f;			// how long until boat stops accelerating
	[SerializeField] protected float rotationAngle = 30;			// how big angle it rotates

	protected override void OnBoatEnter()
	{
		paddleTimer = 0;
		paddleDirection = Vector3.zero;
	}
	
	protected override void OnBoatExit()
	{
		paddleTimer = 0;
		paddleDirection = Vector3.zero;
	}

	protected override Vector3 ControlsInput()
	{
		Vector3 direction = Vector3.zero;
 
		if (Options1.instance.SailRight_Key   ()){ direction += Vector3.right   ;}
		if (Options1.instance.SailLeft_Key    ()){ direction += Vector3.left    ;}
		if (Options1.instance.SailBackward_Key()){ direction += Vector3.back    ;}

		return direction;
	}

	protected override void OnControlMove(Vector3 direction)
	{
		// Any change of input, including a release, resets the timer and rotation. Holding a key
		// past paddleEndTime adds nothing until the input changes. Right plus left sums to zero
		// and counts as no input.
		if(paddleDirection != direction)
		{
			paddleTimer = 0;
			paddleRotation = 0;
		}
		
		var currentSpeed = rigibody.velocity.magnitude;
		
		if(direction == Vector3.zero)
		{
			BreakRotation();
		}
		else
		{
			DamageBoatOnMove();

			var directionOrientation = BoatControlDirection();

			// x is tested first, so right plus back paddles right.
			if(direction.x > 0 && paddleTimer < paddleEndTime)
			{
				paddleDirection = direction;
				paddleTimer += Time.deltaTime;

				// Only the speed along the hull direction survives, and sideways drift is dropped
				// before the push is added.
				rigibody.velocity = currentSpeed * Vector3.Dot(directionOrientation, rigibody.velocity.normalized) * directionOrientation + directionOrientation * forwardAcceleration * Time.deltaTime;
				paddleRotation = paddleRotation > -rotationAngle ? paddleRotation - Time.deltaTime * rotationAngle : paddleRotation;
			}
			else if(direction.x < 0 && paddleTimer < paddleEndTime)
			{
				paddleDirection = direction;
				paddleTimer += Time.deltaTime;

				rigibody.velocity = currentSpeed * Vector3.Dot(directionOrientation, rigibody.velocity.normalized) * directionOrientation + directionOrientation * forwardAcceleration * Time.deltaTime;
				paddleRotation = paddleRotation < rotationAngle ? paddleRotation + Time.deltaTime * rotationAngle : paddleRotation;
			}
			else if (direction.z < 0 && paddleTimer < paddleEndTime)
			{
				paddleDirection = direction;
				paddleTimer += Time.deltaTime;

				rigibody.velocity = currentSpeed * Vector3.Dot(directionOrientation, rigibody.velocity.normalized) * directionOrientation - directionOrientation * backwardAcceleration * Time.deltaTime;
				BreakRotation();
			}
			else if (direction.z > 0)
			{
				rigibody.velocity = currentSpeed * Vector3.Dot(directionOrientation, rigibody.velocity.normalized) * directionOrientation + directionOrientation * forwardAcceleration * Time.deltaTime;
				BreakRotation();
			}
		}

		transform.Rotate(Vector3.up, paddleRotation * Time.deltaTime * (currentSpeed/maxSpeed));
	}
	
	protected virtual Vector3 BoatControlDirection()
	{
		return Vector3.Dot(player.myTransform.forward, transform.forward) < 0 ? -transform.forward : transform.forward;
	}

	protected virtual void BreakRotation()
	{
		// Each frame keeps (1 - deltaTime) of the rotation, so at 60 fps about 1.7% decays per
		// frame.
		paddleRotation *= 1 - Time.deltaTime;
	}
}
