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
		// The current mesh and material are kept so DeactivateRocketBoots can restore them.
		previousMesh = meshFilter.mesh;
		previousMaterial = renderer.material;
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
			// Force is added once per frame, so the total push depends on frame rate.
			rigidbody.AddRelativeForce(0, 30, 0);
			
			if (timer > Duration)
			{
				DeactivateRocketBoots();
			}
		}
	}
}
