using UnityEngine;

public class BuoyancyMob : Ceto.Buoyancy
{
    private float unitScale;

    protected override void FixedUpdate()
    {
        if (PartOfStructure)
            return;

        // A Rigidbody is added if missing, so the forces below always have a body to act on.
        Rigidbody body = GetComponent<Rigidbody>();
        if (body == null)
            body = gameObject.AddComponent<Rigidbody>();

        // Mass is read from the Rigidbody every step before UpdateProperties, because unitScale
        // divides by it.
        Mass = body.mass;
        UpdateProperties();
        UpdateForces(body);
        body.AddForce(TotalForces);
    }

    public override void UpdateProperties()
    {
        if(gameObject.layer == 29)
        {
            Volume = 17559.408f;
        }
        else
        {
            // Sphere volume from radius; radius 2 gives about 33.5.
            Volume = (4.1887903f * Mathf.Pow(radius, 3.0f));
        }
        // Mass relative to volume times density, e.g. Mass 10, Volume 33.5, density 0.5 gives
        // about 0.6; it scales both buoyancy and drag.
        unitScale = Mass / (Volume * density);
        SurfaceArea = 4.0f * Mathf.PI * Mathf.Pow(radius, 2.0f);
    }

    public override void UpdateForces(Rigidbody body)
    {
        if (Ceto.Ocean.Instance == null)
        {
            BuoyantForce = Vector3.zero;
            DragForce = Vector3.zero;
            Stickyness = Vector3.zero;
            return;
        }

        Vector3 pos = transform.position;

        bool outOfRange = true;
        WaterHeight = Ceto.Ocean.Instance.QueryWaves(pos.x, pos.z, out outOfRange);

        // Outside the wave query's range, water is placed one unit below the object.
        if (outOfRange)
            WaterHeight = transform.position.y - 1f;

        CalculateSubmersion(radius, pos.y);

        //
        // Buoyancy Forces from http://en.wikipedia.org/wiki/Buoyancy
        //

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
