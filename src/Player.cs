/*
 * Drives a two-legged walker through hinge-joint springs. Each click on a collider tagged Walk
 * reads eight values from LoveHandle objects, sets target angles and spring strengths for the
 * right and left hip, knee and foot, and tilts the tail. isRightHip switches between two poses on
 * every step. Awake loads the saved preset's values from PlayerPrefs and pushes them to the
 * handles. Start caches the joint springs that Walk edits and writes back. In alternating mode the
 * foot of the leg swinging forward briefly gets near-zero friction.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour
{
	public GameObject Title;
	public GameObject Settings;
	
	public GameObject RightHip;
	public GameObject RightKnee;
	public GameObject RightFoot;
	public GameObject LeftHip;
	public GameObject LeftKnee;
	public GameObject LeftFoot;
	public GameObject Tail;
	
	public LoveHandle FrontHipHandle;
	public LoveHandle FrontKneeHandle;
	public LoveHandle FrontFootHandle;
	public LoveHandle FrontForceHandle;
	public LoveHandle RearHipHandle;
	public LoveHandle RearKneeHandle;
	public LoveHandle RearFootHandle;
	public LoveHandle RearForceHandle;
	
	public float FrontHipAngle;
	public float FrontKneeAngle;
	public float FrontFootAngle;
	public float FrontHipForce;
	public float RearHipAngle;
	public float RearKneeAngle;
	public float RearFootAngle;
	public float RearHipForce;
	
	/// <summary>
	/// When true, the next step uses the first pose: right leg to the front values and tail down.
	/// </summary>
	private bool isRightHip;
	
	/// <summary>
	/// JointSpring is a struct, so these are copies; edits reach the joints only when
	/// ApplySpringJoints or the tail methods assign them back.
	/// </summary>
	private JointSpring rightHipSpring;
	private JointSpring rightKneeSpring;
	private JointSpring rightFootSpring;
	private JointSpring leftHipSpring;
	private JointSpring leftKneeSpring;
	private JointSpring leftFootSpring;
	private JointSpring tailSpring;
	
	private PhysicMaterial leftFootMaterial;
	private PhysicMaterial rightFootMaterial;
	
	/// <summary>
	/// Only the first Walk call sends the messages to the title and settings objects.
	/// </summary>
	private bool isFirstStep;
	
	/// <summary>
	/// When true the two legs take opposite poses on each step; when false both legs take the same
	/// pose.
	/// </summary>
	private bool isAlternate;
	
	/// <summary>
	/// Appended to every PlayerPrefs key, so each preset number keeps its own eight values and
	/// alternating flag.
	/// </summary>
	private int parameterPreset;
	public bool IsAlternating
	{
		get
		{
			return isAlternate;
		}
	}
	
	public int ParameterPreset
	{
		get
		{
			return parameterPreset;
		}
	}
	
	void Awake ()
	{
		// The preset has to be read before LoadData, because it is part of every key read there.
		parameterPreset = PlayerPrefs.GetInt("Preset", 0);

		LoadData();
		PushParameters();
		
		isFirstStep = true;
	}
	
	void Start ()
	{
		isRightHip = true;
		
		// The spring copies are cached here, before any Update can call Walk, which edits them.
		rightHipSpring = RightHip.hingeJoint.spring;
		rightKneeSpring = RightKnee.hingeJoint.spring;
		rightFootSpring = RightFoot.hingeJoint.spring;
		leftHipSpring = LeftHip.hingeJoint.spring;
		leftKneeSpring = LeftKnee.hingeJoint.spring;
		leftFootSpring = LeftFoot.hingeJoint.spring;
		tailSpring = Tail.hingeJoint.spring;
		
		rightFootMaterial = RightFoot.collider.material;
		leftFootMaterial = LeftFoot.collider.material;
	}
	
	void Update()
	{
		// R reloads the current scene after calling PlayIntro, and it is checked before the
		// kinematic test, so it works at any time.
		if (Input.GetKeyDown(KeyCode.R))
		{
			SpinMasterDJ.Instance.PlayIntro();
			Application.LoadLevel(Application.loadedLevel);
		}
		
		// Clicks are ignored while this rigidbody is kinematic.
		if (this.rigidbody.isKinematic)
		{
			return;
		}
		
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			// Only a ray hit within 100 units on a collider tagged Walk triggers a step.
			if (Physics.Raycast(ray, out hit, 100))
			{					
				if (hit.collider.CompareTag("Walk"))
				{
					Walk();
				}
			}
		}
	}
	
	void Walk ()
	{
		// Handle values are read on every step, so a change to a handle takes effect at the next
		// click.
		UpdateParameters();
		if (isFirstStep)
		{
			isFirstStep = false;
			
			Title.SendMessage("BroadcastTransitionOutAndDestroy");
            Settings.SendMessage("TransitionOutButton");
		}
		
		if (isRightHip)
		{
			// First pose: right leg to the front values and tail down. With alternation the left
			// leg goes to the rear values and the right foot loses grip for 0.5 s; without it both
			// legs go front.
			AssignRightFront();
			
			if (isAlternate)
			{
				AssignLeftRear();
				StartCoroutine(RightFootUp());
			}
			else
			{
				AssignLeftFront();
			}
			
			ApplySpringJoints();
			TailDown();
			isRightHip = false;
		}
		else
		{
			// Second pose mirrors the first: right leg rear and tail up. With alternation the left
			// leg goes front and the left foot is made slippery.
			AssignRightRear();
			
			if (isAlternate)
			{
				AssignLeftFront();
				StartCoroutine(LeftFootUp());
			}
			else
			{
				AssignLeftRear();
			}
			
			ApplySpringJoints();
			TailUp();
			isRightHip = true;
		}
	}
	
	void AssignRightFront ()
	{
		rightHipSpring.targetPosition = FrontHipAngle;
		rightKneeSpring.targetPosition = FrontKneeAngle;
		rightFootSpring.targetPosition = FrontFootAngle;
		// All three joints of a leg share the hip force as their spring strength.
		rightHipSpring.spring = FrontHipForce;
		rightKneeSpring.spring = FrontHipForce;
		rightFootSpring.spring = FrontHipForce;
	}
	
	void AssignRightRear ()
	{
		rightHipSpring.targetPosition = RearHipAngle;
		rightKneeSpring.targetPosition = RearKneeAngle;
		rightFootSpring.targetPosition = RearFootAngle;
		rightHipSpring.spring = RearHipForce;
		rightKneeSpring.spring = RearHipForce;
		rightFootSpring.spring = RearHipForce;
	}

	void AssignLeftFront ()
	{
		leftHipSpring.targetPosition = FrontHipAngle;
		leftKneeSpring.targetPosition = FrontKneeAngle;
		leftFootSpring.targetPosition = FrontFootAngle;
		leftHipSpring.spring = FrontHipForce;
		leftKneeSpring.spring = FrontHipForce;
		leftFootSpring.spring = FrontHipForce;
	}
	
	void AssignLeftRear ()
	{
		leftHipSpring.targetPosition = RearHipAngle;
		leftKneeSpring.targetPosition = RearKneeAngle;
		leftFootSpring.targetPosition = RearFootAngle;
		leftHipSpring.spring = RearHipForce;
		leftKneeSpring.spring = RearHipForce;
		leftFootSpring.spring = RearHipForce;		
	}
	
	void ApplySpringJoints ()
	{
		RightHip.hingeJoint.spring = rightHipSpring;
		RightKnee.hingeJoint.spring = rightKneeSpring;
		RightFoot.hingeJoint.spring = rightFootSpring;
		LeftHip.hingeJoint.spring = leftHipSpring;
		LeftKnee.hingeJoint.spring = leftKneeSpring;
		LeftFoot.hingeJoint.spring = leftFootSpring;
	}
	
	void TailUp ()
	{
		// The tail targets are fixed at 20 and -50, not taken from any handle.
		tailSpring.targetPosition = 20;
		Tail.hingeJoint.spring = tailSpring;
	}
	
	void TailDown ()
	{
		tailSpring.targetPosition = -50;
		Tail.hingeJoint.spring = tailSpring;
	}
	
	IEnumerator RightFootUp ()
	{
		// Right foot: friction 0.01 combined by Minimum, so its contacts use at most 0.01. Left
		// foot: 1.0 combined by Maximum. After 0.5 s both feet return to 1.0 combined by Average.
		// A second step within that time starts another coroutine, and each coroutine's reset
		// fires on its own schedule.
		AssignFeetMaterial(0.01f, PhysicMaterialCombine.Minimum, 1.0f, PhysicMaterialCombine.Maximum);
		yield return new WaitForSeconds(0.5f);
		AssignFeetMaterial(1.0f, PhysicMaterialCombine.Average, 1.0f, PhysicMaterialCombine.Average);
    }
	
	IEnumerator LeftFootUp ()
	{
		AssignFeetMaterial(1.0f, PhysicMaterialCombine.Maximum, 0.01f, PhysicMaterialCombine.Minimum);
		yield return new WaitForSeconds(0.5f);
		AssignFeetMaterial(1.0f, PhysicMaterialCombine.Average, 1.0f, PhysicMaterialCombine.Average);
    }
	
	/// <summary>
	/// Each foot gets the same static and dynamic friction, and the edited material is assigned
	/// back to its collider.
	/// </summary>
	void AssignFeetMaterial (float right, PhysicMaterialCombine rightCombine, float left, PhysicMaterialCombine leftCombine)
	{
		rightFootMaterial.staticFriction = right;
		rightFootMaterial.dynamicFriction = right;
		rightFootMaterial.frictionCombine = rightCombine;
		
		leftFootMaterial.staticFriction = left;
		leftFootMaterial.dynamicFriction = left;
		leftFootMaterial.frictionCombine = leftCombine;

		RightFoot.collider.material = rightFootMaterial;
		LeftFoot.collider.material = leftFootMaterial;
	}
	
	void UpdateParameters ()
	{
		// These overwrite the public fields, which otherwise hold the values from LoadData.
		FrontHipAngle = FrontHipHandle.Value;
		FrontKneeAngle = FrontKneeHandle.Value;
		FrontFootAngle = FrontFootHandle.Value;
		FrontHipForce = FrontForceHandle.Value;
		RearHipAngle = RearHipHandle.Value;
		RearKneeAngle = RearKneeHandle.Value;
		RearFootAngle = RearFootHandle.Value;
		RearHipForce = RearForceHandle.Value;
	}
	
	void PushParameters ()
	{
        FrontHipHandle.PushNewValue(FrontHipAngle);
        FrontKneeHandle.PushNewValue(FrontKneeAngle);
        FrontFootHandle.PushNewValue(FrontFootAngle);
        FrontForceHandle.PushNewValue(FrontHipForce);
        RearHipHandle.PushNewValue(RearHipAngle);
        RearKneeHandle.PushNewValue(RearKneeAngle);
        RearFootHandle.PushNewValue(RearFootAngle);
        RearForceHandle.PushNewValue(RearHipForce);
	}
	
	public void SaveData ()
	{
		// Saves the handles' current values, not the fields, so handle changes since the last step
		// are kept as well.
		PlayerPrefs.SetFloat("FrontHipAngle" + parameterPreset, FrontHipHandle.Value);
		PlayerPrefs.SetFloat("FrontKneeAngle" + parameterPreset, FrontKneeHandle.Value);
		PlayerPrefs.SetFloat("FrontFootAngle" + parameterPreset, FrontFootHandle.Value);
		PlayerPrefs.SetFloat("FrontHipForce" + parameterPreset, FrontForceHandle.Value);
		PlayerPrefs.SetFloat("RearHipAngle" + parameterPreset, RearHipHandle.Value);
		PlayerPrefs.SetFloat("RearKneeAngle" + parameterPreset, RearKneeHandle.Value);
		PlayerPrefs.SetFloat("RearFootAngle" + parameterPreset, RearFootHandle.Value);
		PlayerPrefs.SetFloat("RearHipForce" + parameterPreset, RearForceHandle.Value);
		// Stored as the string "true" or "false"; LoadData treats any value other than "true" as
		// false, and a missing key as true.
		PlayerPrefs.SetString("IsAlternating" + parameterPreset, isAlternate ? "true" : "false");
	}
	
	void LoadData ()
	{
		// These defaults apply to any preset that has no saved values yet.
		FrontHipAngle = PlayerPrefs.GetFloat("FrontHipAngle" + parameterPreset, -80);
        FrontKneeAngle = PlayerPrefs.GetFloat("FrontKneeAngle" + parameterPreset, 160);
        FrontFootAngle = PlayerPrefs.GetFloat("FrontFootAngle" + parameterPreset, 5);
        FrontHipForce = PlayerPrefs.GetFloat("FrontHipForce" + parameterPreset, 45);
        RearHipAngle = PlayerPrefs.GetFloat("RearHipAngle" + parameterPreset, 25);
        RearKneeAngle = PlayerPrefs.GetFloat("RearKneeAngle" + parameterPreset, 5);
        RearFootAngle = PlayerPrefs.GetFloat("RearFootAngle" + parameterPreset, -20);
        RearHipForce = PlayerPrefs.GetFloat("RearHipForce" + parameterPreset, 45);
		if (PlayerPrefs.GetString("IsAlternating" + parameterPreset, "true") == "true")
		{
			isAlternate = true;
		}
		else
		{
			isAlternate = false;	
		}
	}
	
	public void LoadPreset (int preset)
	{
		// The order matters. Values are saved under the old preset number before it changes, then
		// the new preset's values are loaded and pushed. For example, LoadPreset(2) from preset 0
		// writes keys ending in 0, then reads keys ending in 2.
		SaveData();
		parameterPreset = preset;
		PlayerPrefs.SetInt("Preset", parameterPreset);
        LoadData();
        PushParameters();
	}
	
	public void SwitchAlternate ()
	{
		// Flips the flag in memory only; SaveData is what writes it to PlayerPrefs.
		isAlternate = !isAlternate;
	}
}
