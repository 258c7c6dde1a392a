/*
 * Serializable settings object that switches a character from animated to physics ragdoll and
 * later decides when the ragdoll may be removed. Each of the four TurnOn variants runs the same
 * switch: it disables the off components, destroys the listed components, freezes the off
 * rigidbodies, enables the on scripts and colliders, then frees the on rigidbodies, tags them,
 * adds MobPart and, in survival or water scenes, buoyancy. The variants differ only in the first
 * push given to each freed body. After a switch, CaneDestroy is polled and returns true once the
 * ragdoll has rested long enough or its hard time limit has passed. The static ragdollCounter
 * counts live ragdolls across all instances and shortens the rest time outside survival.
 */
using UnityEngine;

[System.Serializable]
public class RagdollControl
{

    /// <summary>
    /// Seconds a ragdoll must stay at rest before CaneDestroy reports it removable; outside
    /// survival this is shortened by the live ragdoll count.
    /// </summary>
    [SerializeField]
    [Range(0, 10)]
    float destroyWaitTime = 0;
    /// <summary>
    /// Accumulates rest time and goes back to zero on any poll where a part above y 0 is still
    /// moving.
    /// </summary>
    float destroyTimer = 0f;
    /// <summary>
    /// Time since activation, never reset; once it passes destroyWaitTime2 removal happens whether
    /// or not parts still move.
    /// </summary>
    float destroyTimer2 = 0f;
    /// <summary>
    /// Set by every TurnOn variant; until then CaneDestroy returns true at once without touching
    /// the counter.
    /// </summary>
    bool activated = false;

    /// <summary>
    /// Compared against squared speed, so 0.4 means a part faster than about 0.63 units per second
    /// counts as moving.
    /// </summary>
    [SerializeField]
    [Range(0.0f, 0.5f)]
    float destrVelocity = 0.4f;
    /// <summary>
    /// Hard limit in seconds from activation after which the ragdoll is removable even while
    /// moving.
    /// </summary>
    [SerializeField]
    [Range(0.0f, 60.0f)]
    float destroyWaitTime2 = 30f;
    /// <summary>
    /// Speed cap applied to moving parts each time CaneDestroy is polled.
    /// </summary>
    [SerializeField]
    [Range(5f, 20f)]
    float clampVelocity = 10f;

    /// <summary>
    /// Copied to each freed rigidbody, which also bounds the random spin added by the explosive
    /// variant.
    /// </summary>
    [SerializeField]
    [Range(5, 20)]
    float maxAngularVelocity = 15f;

    [SerializeField]
    bool buoyancy = true;
    [SerializeField]
    float buoyancyRadius = 0.1f;
    [SerializeField]
    float buoyancyDensity = 800f;

    /// <summary>
    /// Scripts and colliders enabled on switch; colliders also move to the ObjectPart layer and
    /// stop being triggers, and entries of any other component type are left as they are.
    /// </summary>
    [SerializeField]
    Component[] ragdollOnComponents;
    /// <summary>
    /// Scripts and colliders disabled on switch; entries of other component types are skipped.
    /// </summary>
    [SerializeField]
    Component[] ragdollOffComponents;
    /// <summary>
    /// Destroyed on switch; Unity delays the actual removal until the end of the current frame.
    /// </summary>
    [SerializeField]
    Component[] toDestroyComponents;

    /// <summary>
    /// Bodies turned into free physics parts; the first one without a CharacterJoint is what
    /// GetRagdollRoot returns.
    /// </summary>
    [SerializeField]
    Rigidbody[] ragdollOnRigidbodys;
    /// <summary>
    /// Bodies made kinematic and gravity-free on switch so the physics engine stops moving them.
    /// </summary>
    [SerializeField]
    Rigidbody[] ragdollOffRigidbodys;

    /// <summary>
    /// Shared by all instances: incremented by every TurnOn variant and decremented each time
    /// CaneDestroy reports removal after activation.
    /// </summary>
    public static int ragdollCounter = 0;

    /// <summary>
    /// Switches without an initial push and keeps existing rigidbody constraints; unlike the other
    /// variants it also tags the frozen bodies mobpart.
    /// </summary>
    public void TurnOn()
    {
        // Disabling runs first, so a collider listed in both arrays ends up enabled by the later
        // loop.
        foreach (Component comp in ragdollOffComponents)
        {
            // Unity's bool conversion skips null and already destroyed entries.
            if (comp)
            {
                if (comp as MonoBehaviour)
                    ((MonoBehaviour)comp).enabled = false;
                else if (comp as Collider)
                    ((Collider)comp).enabled = false;
            }
        }

        foreach (Component comp in toDestroyComponents)
        {
            if (comp)
            {
                Object.Destroy(comp);
            }
        }

        foreach (Rigidbody rigid in ragdollOffRigidbodys)
        {
            if (rigid)
            {
                rigid.isKinematic = true;
                rigid.useGravity = false;
                rigid.gameObject.tag = "mobpart";
            }
        }

        foreach (Component comp in ragdollOnComponents)
        {
            if (comp)
            {
                if (comp as MonoBehaviour)
                    ((MonoBehaviour)comp).enabled = true;
                else if (comp as Collider)
                {
                    ((Collider)comp).enabled = true;
                    ((Collider)comp).gameObject.layer = LayerMask.NameToLayer("ObjectPart");
                    ((Collider)comp).isTrigger = false;
                }
            }
        }

        // Each call adds another MobPart and buoyancy component and counts the ragdoll again, so
        // repeated calls stack.
        foreach (Rigidbody rigid in ragdollOnRigidbodys)
        {
            if (rigid)
            {
                rigid.isKinematic = false;
                rigid.useGravity = true;
                rigid.maxAngularVelocity = maxAngularVelocity;
                rigid.gameObject.AddComponent(typeof(MobPart));
                rigid.gameObject.tag = "mobpart";

                // Buoyancy is added only when survival mode or water generation is on, with
                // density and radius taken from the serialized settings.
                if (GameManager.survival || IslandGenerator.wantWater)
                {
                    Ceto.Buoyancy bouy = rigid.gameObject.AddComponent<BuoyancyMob>();
                    bouy.density = buoyancyDensity;
                    bouy.radius = buoyancyRadius;
                }
            }
        }
        ragdollCounter++;
        activated = true;
    }

    /// <summary>
    /// Same switch as TurnOn, but it clears constraints and gives every freed body the same
    /// velocity, so the ragdoll starts moving as one piece.
    /// </summary>
    public void TurnOnWithVelocity(Vector3 velocity)
    {
        foreach (Component comp in ragdollOffComponents)
        {
            if (comp)
            {
                if (comp as MonoBehaviour)
                    ((MonoBehaviour)comp).enabled = false;
                else if (comp as Collider)
                    ((Collider)comp).enabled = false;
            }
        }

        foreach (Component comp in toDestroyComponents)
        {
            if (comp)
            {
                Object.Destroy(comp);
            }
        }

        foreach (Rigidbody rigid in ragdollOffRigidbodys)
        {
            if (rigid)
            {
                rigid.isKinematic = true;
                rigid.useGravity = false;
            }
        }

        foreach (Component comp in ragdollOnComponents)
        {
            if (comp)
            {
                if (comp as MonoBehaviour)
                    ((MonoBehaviour)comp).enabled = true;
                else if (comp as Collider)
                {
                    ((Collider)comp).enabled = true;
                    ((Collider)comp).gameObject.layer = LayerMask.NameToLayer("ObjectPart");
                    ((Collider)comp).isTrigger = false;
                }
            }
        }

        foreach (Rigidbody rigid in ragdollOnRigidbodys)
        {
            if (rigid)
            {
                rigid.isKinematic = false;
                rigid.useGravity = true;
                rigid.constraints = RigidbodyConstraints.None;
                rigid.velocity = velocity;

                rigid.maxAngularVelocity = maxAngularVelocity;
                rigid.gameObject.AddComponent(typeof(MobPart));
                rigid.gameObject.tag = "mobpart";
                if (GameManager.survival || IslandGenerator.wantWater)
                {
                    Ceto.Buoyancy bouy = rigid.gameObject.AddComponent<BuoyancyMob>();
                    bouy.density = buoyancyDensity;
                    bouy.radius = buoyancyRadius;
                }
            }
        }

        ragdollCounter++;
        activated = true;
    }

    /// <summary>
    /// Same switch with the given force added to each body in the default Force mode, so heavier
    /// parts accelerate less.
    /// </summary>
    public void TurnOnWithForce(Vector3 force)
    {
        foreach (Component comp in ragdollOffComponents)
        {
            if (comp)
            {
                if (comp as MonoBehaviour)
                    ((MonoBehaviour)comp).enabled = false;
                else if (comp as Collider)
                    ((Collider)comp).enabled = false;
            }
        }

        foreach (Component comp in toDestroyComponents)
        {
            if (comp)
            {
                Object.Destroy(comp);
            }
        }

        foreach (Rigidbody rigid in ragdollOffRigidbodys)
        {
            if (rigid)
            {
                rigid.isKinematic = true;
                rigid.useGravity = false;
            }
        }

        foreach (Component comp in ragdollOnComponents)
        {
            if (comp)
            {
                if (comp as MonoBehaviour)
                    ((MonoBehaviour)comp).enabled = true;
                else if (comp as Collider)
                {
                    ((Collider)comp).enabled = true;
                    ((Collider)comp).gameObject.layer = LayerMask.NameToLayer("ObjectPart");
                    ((Collider)comp).isTrigger = false;
                }
            }
        }

        foreach (Rigidbody rigid in ragdollOnRigidbodys)
        {
            if (rigid)
            {
                rigid.isKinematic = false;
                rigid.useGravity = true;
                rigid.constraints = RigidbodyConstraints.None;
                rigid.AddForce(force);

                rigid.maxAngularVelocity = maxAngularVelocity;
                rigid.gameObject.AddComponent(typeof(MobPart));
                rigid.gameObject.tag = "mobpart";
                if (GameManager.survival || IslandGenerator.wantWater)
                {
                    Ceto.Buoyancy bouy = rigid.gameObject.AddComponent<BuoyancyMob>();
                    bouy.density = buoyancyDensity;
                    bouy.radius = buoyancyRadius;
                }
            }
        }

        ragdollCounter++;
        activated = true;
    }

    /// <summary>
    /// Same switch, pushing each body away from epicenter with Unity's explosion falloff over
    /// explosionRadius, plus a random spin.
    /// </summary>
    public void TurnOnWithExplosiveForce(float explosionForce, Vector3 epicenter, float explosionRadius)
    {
        foreach (Component comp in ragdollOffComponents)
        {
            if (comp)
            {
                if (comp as MonoBehaviour)
                    ((MonoBehaviour)comp).enabled = false;
                else if (comp as Collider)
                    ((Collider)comp).enabled = false;
            }
        }

        foreach (Component comp in toDestroyComponents)
        {
            if (comp)
            {
                Object.Destroy(comp);
            }
        }

        foreach (Rigidbody rigid in ragdollOffRigidbodys)
        {
            if (rigid)
            {
                rigid.isKinematic = true;
                rigid.useGravity = false;
            }
        }

        foreach (Component comp in ragdollOnComponents)
        {
            if (comp)
            {
                if (comp as MonoBehaviour)
                    ((MonoBehaviour)comp).enabled = true;
                else if (comp as Collider)
                {
                    ((Collider)comp).enabled = true;
                    ((Collider)comp).gameObject.layer = LayerMask.NameToLayer("ObjectPart");
                    ((Collider)comp).isTrigger = false;
                }
            }
        }

        foreach (Rigidbody rigid in ragdollOnRigidbodys)
        {
            if (rigid)
            {
                rigid.isKinematic = false;
                rigid.useGravity = true;
                rigid.constraints = RigidbodyConstraints.None;
                rigid.AddExplosionForce(explosionForce, epicenter, explosionRadius);
                // The integer overload of Random.Range gives 0 to 179 per axis, and the result is
                // then limited by the maxAngularVelocity set just below.
                rigid.angularVelocity += new Vector3(Random.Range(0, 180), Random.Range(0, 180), Random.Range(0, 180));

                rigid.maxAngularVelocity = maxAngularVelocity;
                rigid.gameObject.AddComponent(typeof(MobPart));
                rigid.gameObject.tag = "mobpart";
                if (GameManager.survival || IslandGenerator.wantWater)
                {
                    Ceto.Buoyancy bouy = rigid.gameObject.AddComponent<BuoyancyMob>();
                    bouy.density = buoyancyDensity;
                    bouy.radius = buoyancyRadius;
                }
            }
        }

        ragdollCounter++;
        activated = true;
    }

    /// <summary>
    /// Polled after activation; returns true when the ragdoll may be removed and decrements the
    /// counter on those returns.
    /// </summary>
    public bool CaneDestroy()
    {
        if (!activated)
            return true;

        // The hard limit is checked before motion, so a ragdoll still tumbling is removed after
        // destroyWaitTime2 seconds.
        destroyTimer2 += Time.deltaTime;
        if (destroyTimer2 > destroyWaitTime2)
        {
            ragdollCounter--;
            return true;
        }

        // velZero becomes true when at least one part above y 0 moves faster than the threshold,
        // and those parts get their speed clamped.
        bool velZero = false;
        foreach (Rigidbody rigid in ragdollOnRigidbodys)
        {
            if (rigid)
            {
                if (rigid.velocity.sqrMagnitude > destrVelocity)
                {
                    // Parts at or below y 0 never count as moving, so they cannot keep the rest
                    // timer from running.
                    if (rigid.transform.position.y > 0)
                    {
                        velZero = true;
                        rigid.velocity = Vector3.ClampMagnitude(rigid.velocity, clampVelocity);
                    }
                }
            }
        }

        if (velZero)
            destroyTimer = 0f;
        else
        {
            destroyTimer += Time.deltaTime;
            if (GameManager.survival)
            {
                if (destroyTimer > destroyWaitTime)
                {
                    ragdollCounter--;
                    return true;
                }
            }
            else
            {
                // Outside survival the wait shrinks by one second for every 2.5 live ragdolls:
                // with destroyWaitTime 5 and ragdollCounter 5, 5 / 2.5 = 2, so removal comes after
                // 3 seconds at rest, and a large count makes the limit negative so removal is
                // immediate.
                if (destroyTimer > (destroyWaitTime - (int)(ragdollCounter / 2.5f)))
                {
                    ragdollCounter--;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first present rigidbody without a CharacterJoint, the unjointed body of the
    /// chain, or null if there is none.
    /// </summary>
    public GameObject GetRagdollRoot
    {
        get
        {
            foreach (Rigidbody rigid in ragdollOnRigidbodys)
            {
                if (rigid && !rigid.GetComponent<CharacterJoint>())
                {
                    return rigid.gameObject;
                }
            }
            return null;
        }
    }
}
