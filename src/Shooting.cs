/*
 * Fires projectiles at target on a timed cycle while the owning root's IDamegable is not kaput.
 * Awake registers arrow as the base module's projectile. Past 0.5 s, Update resets cas if the
 * target is behind the root on the horizontal plane or LookForPath finds no launch velocity, and
 * otherwise plays attack on the parent. Past 0.6 s it creates the projectile facing velocity,
 * launches it and restarts the cycle.
 */
using UnityEngine;

public class Shooting : ShootingModule
{
    [HideInInspector]
    public GameObject target;

    [HideInInspector]
    public GameObject root;

    [HideInInspector]
    public bool shoot;

    public GameObject arrow;

    protected Vector3 velocity;

    private IDamegable dmg;

    private float cas;

    private void Awake()
    {
        projectile = arrow;
        dmg = base.transform.root.GetComponent<IDamegable>();
    }

    private void Update()
    {
        if (!GameState.IsPause && GameState.IsPlaying && !(target == null) && !dmg.Kaput)
        {
            cas += Time.deltaTime;
            if (cas > 0.5f)
            {
                Vector3 vector = root.transform.forward;
                vector = new Vector3(vector.x, 0f, vector.z);
                Vector3 vector2 = target.transform.position - root.transform.position;
                vector2 = new Vector3(vector2.x, 0f, vector2.z);
                if (Vector3.Dot(vector, vector2.normalized) < 0f)
                {
                    cas = 0f;
                }
                else if (!LookForPath(startProjectileSpeed, base.transform.position, target.transform.position + Vector3.up * ((target.layer == MapLOD.mobLayer || target == Inventory.opica) ? 0.3f : 1f), target.gameObject, out velocity))
                {
                    cas = 0f;
                }
                else
                {
                    base.transform.parent.GetComponent<Animation>().Play("attack");
                }
            }
            if (cas > 0.6f)
            {
                GameObject projectile = CreateProjectile(base.transform.position, Quaternion.LookRotation(velocity));
                Shoot(projectile, velocity);
                cas = 0f;
            }
        }
    }
}
