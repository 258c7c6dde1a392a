using UnityEngine;

namespace Ceto
{
    //! This buoyancy gradually sinks the object. Useful for fading down forts and stuff like that.
    [AddComponentMenu("Ceto/Buoyancy/Buoyancy")]
    public class SinkBuoyancy : Buoyancy
    {
        public AnimationCurve sinkForce;
        public Vector2 randomSpeedMinMax;

        private float randomSpeed;
        private float sinkTimer;



        /// <summary>
        /// Starts true so the random speed is rolled only once, on the first update that finds an
        /// ocean.
        /// </summary>
        private bool setRandomSpeed = true;

        public override void UpdateForces(Rigidbody body)
        {
            if (Ocean.Instance == null)
            {
                BuoyantForce = Vector3.zero;
                DragForce = Vector3.zero;
                Stickyness = Vector3.zero;
                return;
            }

            if (setRandomSpeed)
            {
                setRandomSpeed = false;
                // Each object gets its own pace between x and y, so structures sink out of step.
                randomSpeed = Random.Range(randomSpeedMinMax.x, randomSpeedMinMax.y);
            }
            Vector3 pos = transform.position;

            WaterHeight = Ocean.Instance.QueryWaves(pos.x, pos.z);

            // The curve, sampled at sinkTimer in 0..1, lowers the water surface by a share of
            // ocean level plus 10; curve value 0.5 at level 0 lowers it by 5.
            WaterHeight -= sinkForce.Evaluate(sinkTimer) * (Ocean.Instance.level + 10); // sink downwards.

            float destroyDepth = pos.y - 3f;
            // The lowered surface is held at most 3 units below the object, and the timer pauses
            // meanwhile, so sinking continues only once the object follows it down.
            if (WaterHeight < destroyDepth)
            {
                WaterHeight = destroyDepth;
            }
            else
            {
                // sinkTimer stops at 1, so the curve's last key sets the final depth; randomSpeed
                // 0.1 gets there after 10 seconds of advancing.
                sinkTimer = Mathf.Clamp01(sinkTimer + (Time.fixedDeltaTime * randomSpeed));
            }

            CalculateSubmersion(radius, pos.y);

            //
            // Buoyancy Forces from http://en.wikipedia.org/wiki/Buoyancy
            //
            float unitScale = GetUnitScale();

            // buoyancy force = exceted fluid weight.
            // F = density * volume * gravity.
            // Force is opposite to gravity.
            float exceted = DENSITY_WATER * unitScale * SubmergedVolume;

            BuoyantForce = Physics.gravity * -exceted;

            // drag force = 0.5 * coeff_drag * density * surface_area * velocity^2

            // direction opposite to velocity
            Vector3 dir = body.velocity;

            // speed is magnitude of velocity;
            float speed = dir.magnitude;

            // normalize to get direction and multiply by speed^2;
            dir = dir.normalized * speed * speed;

            // reverse direction
            dir *= -1;

            DragForce = 0.5f * dragCoefficient * DENSITY_WATER * unitScale * SubmergedVolume * dir;

            // stickyness force.
            Stickyness = Vector3.up * (WaterHeight - pos.y) * Mass * stickyness;
        }
    }

}
