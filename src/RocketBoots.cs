using UnityEngine;

public class RocketBoots : MonoBehaviour
{
	public Mesh RocketBootMesh;
	public Material RocketMaterial;
	public GameObject RocketFlames;
	
	public ActivateControlPanel ActivateControlPanel;
	
	private MeshFilter meshFilter;
	private Mesh previousMesh;
	private Material previousMaterial;
	
	private bool isRocketing;
	
	private float timer;
	public float Duration;
	
	void Start ()
	{
		meshFilter = GetComponent<MeshFilter>();
		timer = 0;
	}
	
	void ActivateRocketBoots ()
	{
		// The current mesh and material are kept so DeactivateRocketBoots can restore them;
		// while the boots are already on, the ones kept are left as they are.
		if (!isRocketing)
		{
			previousMesh = meshFilter.mesh;
			previousMaterial = renderer.material;
		}
		meshFilter.mesh = RocketBootMesh;
		renderer.material = RocketMaterial;
		RocketFlames.SetActive(true);
		isRocketing = true;
	}
	
	void DeactivateRocketBoots ()
	{
		timer = 0;
		meshFilter.mesh = previousMesh;
		renderer.material = previousMaterial;
		RocketFlames.SetActive(false);
		isRocketing = false;
	}
	
	void Update ()
	{
		// While the control panel is active, thrust stops and the timer pauses, so Duration counts
		// only active time.
		if (isRocketing && !ActivateControlPanel.IsActive)
		{
			timer += Time.deltaTime;
			// Force is scaled by the frame's share of a physics step, so the total push does not
			// depend on frame rate.
			rigidbody.AddRelativeForce(0, 30 * Time.deltaTime / Time.fixedDeltaTime, 0);
			
			if (timer > Duration)
			{
				DeactivateRocketBoots();
			}
		}
	}
}
