/*
 * Spins the object 20 degrees per second about y. On any trigger entry it sends
 * ActivateRocketBoots to both feet and destroys itself.
 */
using UnityEngine;

public class RocketBootsProp : MonoBehaviour
{
	private const float rotationSpeed = 20;
	
	public GameObject RightFoot;
	public GameObject LeftFoot;
	
	void Update ()
	{
		transform.Rotate(0, Time.deltaTime * rotationSpeed, 0);
	}
	
	void OnTriggerEnter (Collider other)
	{
		RightFoot.SendMessage("ActivateRocketBoots");
		LeftFoot.SendMessage("ActivateRocketBoots");
		Destroy(gameObject);
	}
}
