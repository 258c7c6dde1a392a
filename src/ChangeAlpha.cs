/*
 * Scatters a broken block's child pieces: each is tinted with the block light at the parent's
 * position, given a random lifetime and pushed by an explosion centred just below the parent.
 */
using UnityEngine;

public class ChangeAlpha : MonoBehaviour {

	public Renderer[] renderers;                
    public Color actualColor;
	public float minEpicentrumOfForce = -0.55f;
    public float maxEpicentrumOfForce = -0.35f;

    public float minDestroyTime = 1.5f;
    public float maxDestroyTime = 2.5f;

    public float minRadius = 4f;
    public float maxRadius = 6f;
    public float minPower = 9f;
    public float maxPower = 11f;

    public string voxelColorInShaderName = "_VoxelColor";
	void Start()
	{
	    Destroy(gameObject,2.0f);		
        MeshRenderer smallPartRenderer;

		Color lightColor = (Color) LightComputerUtils.GetBlockLight(
			Vector3i.V3ToV3i(transform.position));	
		// With default bounds the epicentre sits 0.35 to 0.55 units below the object, pushing
		// pieces upward.
		Vector3 force = transform.position + new Vector3(0, Random.Range(minEpicentrumOfForce, maxEpicentrumOfForce), 0);			

		foreach(Transform child in transform)
		{									
			Destroy(child.gameObject, Random.Range(minDestroyTime, maxDestroyTime));			

			smallPartRenderer = child.gameObject.GetComponent<MeshRenderer>();

			if (!smallPartRenderer)
			{
				continue;
			}

			// Alpha is fixed at 0.85, whatever alpha the light carries.
			actualColor = new Color(lightColor.r, lightColor.g, lightColor.b, 0.85f);

			// Reading materials gives this renderer its own material copies, so the tint stays per
			// piece.
			for (int i = 0; i < smallPartRenderer.materials.Length; i++)
			{
				smallPartRenderer.sharedMaterials[i].SetColor(voxelColorInShaderName, actualColor);
			}

		 	child.gameObject.AddComponent<OnDestroySmallCube>();

			Rigidbody rigid = child.GetComponent<Rigidbody>();						
			if (rigid)
			{
				rigid.AddExplosionForce(Random.Range(minPower, maxPower), force, Random.Range(minRadius, maxRadius), 0f);
			}
		}
	}
}
