/*
 * Each frame shows ActiveMaterial while the player's ParameterPreset equals this button's Preset,
 * else InActiveMaterial; a click fires ButtonPress and loads that preset.
 */
using UnityEngine;

public class PresetButton : MonoBehaviour
{
	public int Preset;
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
		renderer.material = Player.ParameterPreset == Preset ? ActiveMaterial : InActiveMaterial;
	}
	
	void OnMouseUpAsButton ()
	{
		animator.SetTrigger("ButtonPress");
		Player.LoadPreset(Preset);
	}
}
