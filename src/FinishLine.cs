using UnityEngine;

public class FinishLine : MonoBehaviour
{
	public GameObject SpermWhale;
	
	/// <summary>
	/// The body crossing the line wins the run at the line's distance.
	/// </summary>
	void OnTriggerEnter (Collider other)
	{
		SpermWhale.SendMessage("WinnerWinner", transform.position.x);
	}
}
