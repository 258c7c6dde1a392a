// Stand-in for the Ceto ocean asset: a flat sea at `level` (no waves, no rendering) and the Buoyancy base class.
using System.Collections.Generic;
using UnityEngine;

namespace Ceto
{
	public class Ocean : MonoBehaviour
	{
		public static Ocean Instance { get; private set; }

		public float level;
		public float windDir;

		UnderWater m_UnderWater;
		OverlayManager m_OverlayManager;
		public UnderWater UnderWater => m_UnderWater ??= new UnderWater();
		public OverlayManager OverlayManager => m_OverlayManager ??= new OverlayManager();

		void Awake() { Instance = this; }

		/// <summary>The height of the sea at x, z: always `level`.</summary>
		public float QueryWaves(float x, float z) => level;

		/// <summary>The flat sea reaches everywhere, so a query is never clipped.</summary>
		public float QueryWaves(float x, float z, out bool isClipped)
		{
			isClipped = false;
			return level;
		}
	}

	/// <summary>The underwater look; plain.</summary>
	public class UnderWater
	{
		public AbsorptionModifier belowAbsorptionModifier = new AbsorptionModifier();
	}

	public class AbsorptionModifier
	{
		public float scale = 1f;
		public float intensity = 1f;
	}

	public class WaveOverlay
	{
		public bool Kill;
	}

	/// <summary>Keeps the overlays added to the ocean; Update drops the killed ones.</summary>
	public class OverlayManager
	{
		readonly List<WaveOverlay> overlays = new List<WaveOverlay>();

		public void Add(WaveOverlay overlay) { overlays.Add(overlay); }
		public void Update() { overlays.RemoveAll(o => o.Kill); }
	}

	public enum FOURIER_SIZE { LOW_32_CPU, MEDIUM_64_CPU, HIGH_128_CPU }

	/// <summary>The grid resolution; the game casts its stored level to it.</summary>
	public enum MESH_RESOLUTION { }

	public class WaveSpectrum : MonoBehaviour
	{
		public FOURIER_SIZE fourierSize = FOURIER_SIZE.MEDIUM_64_CPU;
	}

	public class ProjectedGrid : MonoBehaviour
	{
		public MESH_RESOLUTION resolution;
	}

	/// <summary>
	/// A sphere of `radius` floating in the sea: buoyancy from the part below the surface, drag and a pull
	/// towards the surface. The engine has no physics, so FixedUpdate moves the body itself.
	/// </summary>
	public class Buoyancy : MonoBehaviour
	{
		public const float DENSITY_WATER = 1000f; // kg/m³

		public float radius = 0.5f;
		public float density = 400f;
		public float dragCoefficient = 0.3f;
		public float stickyness = 0.1f;

		public bool PartOfStructure { get; set; }
		public float Mass { get; protected set; }
		public float Volume { get; protected set; }
		public float SurfaceArea { get; protected set; }
		public float WaterHeight { get; protected set; }
		public float SubmergedVolume { get; protected set; }
		public Vector3 BuoyantForce { get; protected set; }
		public Vector3 DragForce { get; protected set; }
		public Vector3 Stickyness { get; protected set; }
		public Vector3 TotalForces => BuoyantForce + DragForce + Stickyness;

		protected virtual void FixedUpdate()
		{
			if (PartOfStructure) return;
			Rigidbody body = GetComponent<Rigidbody>();
			if (body == null) return;
			Mass = body.mass;
			UpdateProperties();
			UpdateForces(body);
			if (body.isKinematic || Mass <= 0f) return;
			// Gravity and these forces change the velocity, which moves the body.
			float dt = Time.fixedDeltaTime;
			Vector3 v = body.velocity + (TotalForces / Mass + (body.useGravity ? Physics.gravity : Vector3.zero)) * dt;
			body.velocity = v;
			transform.position += v * dt;
		}

		public virtual void UpdateProperties()
		{
			Volume = 4f / 3f * Mathf.PI * radius * radius * radius;
			SurfaceArea = 4f * Mathf.PI * radius * radius;
		}

		public virtual void UpdateForces(Rigidbody body)
		{
			if (Ocean.Instance == null)
			{
				BuoyantForce = DragForce = Stickyness = Vector3.zero;
				return;
			}
			Vector3 pos = transform.position;
			WaterHeight = Ocean.Instance.QueryWaves(pos.x, pos.z);
			CalculateSubmersion(radius, pos.y);
			float unitScale = GetUnitScale();
			BuoyantForce = Physics.gravity * -(DENSITY_WATER * unitScale * SubmergedVolume);
			Vector3 v = body.velocity;
			DragForce = -0.5f * dragCoefficient * DENSITY_WATER * unitScale * SubmergedVolume * v.magnitude * v;
			Stickyness = Vector3.up * (WaterHeight - pos.y) * Mass * stickyness;
		}

		/// <summary>SubmergedVolume: the share of Volume that the sphere of radius r at height y has below WaterHeight.</summary>
		protected void CalculateSubmersion(float r, float y)
		{
			float h = Mathf.Clamp(WaterHeight - (y - r), 0f, 2f * r); // depth of the submerged cap
			SubmergedVolume = r > 0f ? Volume * h * h * (3f * r - h) / (4f * r * r * r) : 0f;
		}

		/// <summary>Mass per unit of volume and density; scales buoyancy and drag.</summary>
		protected float GetUnitScale() => Volume * density > 0f ? Mass / (Volume * density) : 0f;
	}
}
