/*
 * Tracks the run's distance as the x position and keeps the best distance in memory and
 * PlayerPrefs. The first collision ends the run. A normal run shows the game-over screen, while a
 * run already marked by WinnerWinner only breaks loose. Either path removes the FixedJoint, pushes
 * the body up, enables its box colliders and, 3.5 seconds later, sends SpinRestart to the restart
 * object. OnDestroy stores the best and previous distances that PreviousDistanceMarker reads in
 * its Start.
 */
using UnityEngine;
using System.Collections;

public class SpermWhale : MonoBehaviour
{
	public GameObject GameOver;
	public GameObject Restart;
	
	private float distanceTravelled;
	private float bestDistanceTravelled;
	
	private bool isDead = false;
	private bool isWinner = false;
	
	private bool isCollisionTriggered;
	
	public float DistanceTravelled
	{
		get
		{
			return distanceTravelled;
		}
	}
	
	public float BestDistanceTravelled
	{
		get
		{
			return bestDistanceTravelled;
		}
	}
	
	public bool IsDead
	{
		get
		{
			return isDead;
		}
	}
		
	void Start ()
	{
		AudioListener.volume = 1;
		Time.timeScale = 1;
		isDead = false;
		isCollisionTriggered = false;
		
		bestDistanceTravelled = PlayerPrefs.GetFloat("BestDistance", 0);
	}
	
	void Update ()
	{
		// Distance stops updating once the whale dies or wins, so the distance set by WinnerWinner
		// is not overwritten.
		if (!isDead && !isWinner)
		{
			distanceTravelled = transform.position.x;
		
			if (distanceTravelled > bestDistanceTravelled)
			{
				bestDistanceTravelled = distanceTravelled;
			}
		}
	}
	
	void OnCollisionEnter (Collision other)
	{
		// Only the first collision is handled; every later one is ignored.
		if (!isCollisionTriggered)
		{
			if (isWinner)
			{
				Destroy(GetComponent<FixedJoint>());
	            rigidbody.AddRelativeForce(0, 1, 0, ForceMode.Impulse);
				
				BoxCollider[] boxColliders = transform.GetComponents<BoxCollider>();
				foreach(var boxCollider in boxColliders)
				{
					boxCollider.enabled = true;	
				}

				StartCoroutine(SpinRestart());
			}
			else
			{
				ActivateDeath();
			}
			
			isCollisionTriggered = true;
		}
	}
	
	void ActivateDeath ()
	{
		if (!isDead)
		{	
			isDead = true;
			
			SpinMasterDJ.Instance.PlayBackHome();
			
			GameOver.SetActive(true);
			GameOver.SendMessage("BroadcastTransitionIn");
			
			Destroy(GetComponent<FixedJoint>());
            rigidbody.AddRelativeForce(0, 1, 0, ForceMode.Impulse);
			
			BoxCollider[] boxColliders = transform.GetComponents<BoxCollider>();
				
			foreach(var boxCollider in boxColliders)
			{	
				boxCollider.enabled = true;	
			}			

			// Saved here at death as well as again in OnDestroy.
			PlayerPrefs.SetFloat("BestDistance", bestDistanceTravelled);
			StartCoroutine(SpinRestart());
		}
	}

	void WinnerWinner (float distance)
	{
		// Both current and best are set to the given distance, even when the stored best was
		// larger.
		distanceTravelled = distance;
		bestDistanceTravelled = distance;
		PlayerPrefs.SetFloat("BestDistance", bestDistanceTravelled);
		
		isWinner = true;
	}
	
	IEnumerator SpinRestart ()
	{
		yield return new WaitForSeconds(3.5f);
		
		Restart.SendMessage("SpinRestart");
	}
	/// <summary>
	/// Also runs when the scene is reloaded, so the next load can show this run's last distance.
	/// </summary>
	void OnDestroy()
	{
		PlayerPrefs.SetFloat("BestDistance", bestDistanceTravelled);
        PlayerPrefs.SetFloat("PreviousDistance", distanceTravelled);
	}
}
