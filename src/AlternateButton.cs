/*
 * Each frame shows ActiveMaterial while Player.IsAlternating holds, else InActiveMaterial; a click
 * fires the ButtonPress trigger and calls Player.SwitchAlternate.
 */
using UnityEngine;

public class AlternateButton : MonoBehaviour
{
	public Player Player;
	
	public Material ActiveMaterial;
	public Material InActiveMaterial;
	
	private Animator animator;
	
	void Awake ()
	{
		animator = GetComponent<Animator>();
	}
	
	void Update ()
	{
		renderer.material = Player.IsAlternating ? ActiveMaterial : InActiveMaterial;
	}
	
	void OnMouseUpAsButton ()
	{
		animator.SetTrigger("ButtonPress");
		Player.SwitchAlternate();
	}
}
