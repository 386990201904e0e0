/*
 * Plays the game from a fresh start on typed commands and checks scene objects found by name,
 * component values and stored preferences. xUnit builds a new instance for each test, so the
 * constructor calls Application.Quit and clears every stored preference before each test.
 * Game.Start opens the scene at a screen size, and Play feeds commands to Game.Command while
 * capturing console output. Parallel runs are switched off because the tests share the console
 * writer, the stored preferences and the scene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The jobs of shared/JOBS.md, each played from the start on typed commands, and the rules they rest on.
/// </summary>
public class JobTests
{
	/// <summary>
	/// The attempt number is parsed from the first three characters, so "112th" gives 112. The
	/// cases set 11, 12 and 13 against 1, 2, 3 and 21, and 112 shows the suffix following the last
	/// two digits.
	/// </summary>
	public static readonly IEnumerable<object[]> Ordinals = new[] { "001st", "002nd", "003rd", "011th", "012th", "013th", "021st", "112th" }
		.Select(shown => new object[] { int.Parse(shown.Substring(0, 3)), shown });
	
	public JobTests ()
	{
		Application.Quit();
		PlayerPrefs.DeleteAll();
	}
	
	/// <summary>
	/// Console.SetOut is called on every call, so the returned text holds only what these commands
	/// printed.
	/// </summary>
	static string Play (params string[] commands)
	{
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		foreach (string command in commands)
		{
			Game.Command(command);
		}
		return output.ToString();
	}
	
	static T Get<T> (string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}
	
	static string Shown (params string[] digits)
	{
		// Single throws unless exactly one glyph under each digit is active, so this also checks
		// that one place never shows two numbers at once.
		return string.Concat(digits.Select(digit => Get<Digit>(digit).Digits.Single(glyph => glyph.activeSelf).name));
	}
	
	static float[] Targets (params string[] joints)
	{
		// Reads each hinge spring's target angle, which is the pose a step asks a joint to reach.
		return joints.Select(joint => GameObject.Find(joint).hingeJoint.spring.targetPosition).ToArray();
	}
	
	[Fact]
	public void SceneStartCountsEveryLoadAsAnAttempt ()
	{
		// Stored preferences start empty, so the first load counts as attempt 1 and the R reload
		// makes it attempt 2.
		Game.Start(1920, 1080);
		Assert.Equal("001st", Shown("Hundreds", "Tens", "Ones", "Suffix"));
		Play("key R");
		Assert.Equal("002nd", Shown("Hundreds", "Tens", "Ones", "Suffix"));
	}
	
	[Theory]
	[MemberData(nameof(Ordinals))]
	public void TitleTakesTheOrdinalSuffix (int attempt, string shown)
	{
		// Starting the scene adds one to the stored count, so attempt 12 is stored as 11 and then
		// shows "012th".
		PlayerPrefs.SetInt("Attempts", attempt - 1);
		Game.Start(1920, 1080);
		Assert.Equal(shown, Shown("Hundreds", "Tens", "Ones", "Suffix"));
	}
	
	[Fact]
	public void ExtraPlacesShiftInFromAThousand ()
	{
		// Storing 9999 makes the load attempt 10000, which needs five places, so the thousands
		// places appear and the row and subtitle move left.
		PlayerPrefs.SetInt("Attempts", 9999);
		Game.Start(1920, 1080);
		Assert.Equal("10000th", Shown("TenThousand", "Thousand", "Hundreds", "Tens", "Ones", "Suffix"));
		Assert.Equal(4.1, GameObject.Find("TenThousand").transform.localPosition.x, 3);
		Assert.Equal(4.7, GameObject.Find("Thousand").transform.localPosition.x, 3);
		Assert.Equal(6.5, GameObject.Find("Ones").transform.localPosition.x, 3);
		Assert.Equal(-6.2, GameObject.Find("SubTitle").transform.localPosition.x, 3);
		// Once walking begins, the subtitle keeps the shifted x and only its height changes.
		Play("click Walkway", "wait 0.3");
		Assert.Equal(-6.2, GameObject.Find("SubTitle").transform.localPosition.x, 3);
		Assert.True(GameObject.Find("SubTitle").transform.localPosition.y > -1);
	}
	
	/// <summary>
	/// The cases run from 16:9 through 3:2 to 4:3, and the narrower the screen, the larger both
	/// camera sizes and the lower the panel and interface sit.
	/// </summary>
	[Theory]
	[InlineData(1920, 1080, 7.0f, 3.3f, -1.4f, 0.0f)]
	[InlineData(1500, 1000, 8.2f, 3.9f, -2.0f, -1.2f)]
	[InlineData(1024, 768, 9.4f, 4.4f, -2.5f, -2.5f)]
	public void ScreenFitFollowsTheAspect (int width, int height, float main, float ui, float panel, float userInterface)
	{
		Game.Start(width, height);
		Play("click SettingsButton");
		Assert.Equal(main, Camera.main.orthographicSize);
		Assert.Equal(ui, Get<Camera>("UICamera").orthographicSize);
		Assert.Equal(panel, GameObject.Find("ControlPanel").transform.localPosition.y);
		Assert.Equal(userInterface, GameObject.Find("Interface").transform.localPosition.y);
	}
	
	[Fact]
	public void SoundButtonFlipsTheVolumeAndItHoldsAfterAReload ()
	{
		Game.Start(1920, 1080);
		// Sound is switched off before the R reload, so a volume of 0 afterwards shows that the
		// setting is stored.
		Play("click AudioButton", "key R");
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal("AudioOff", Get<Renderer>("AudioButton").material.name);
		Play("click AudioButton");
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal("AudioOn", Get<Renderer>("AudioButton").material.name);
	}
	
	[Fact]
	public void TapOnTheWalkwayStepsWithAlternatingLegsAndTail ()
	{
		Game.Start(1920, 1080);
		// A click on the boots pickup leaves the hip and tail at rest, so only the walkway starts
		// a step.
		Play("click RocketBoots");
		Assert.Equal(new[] { 0f, 0f }, Targets("RightHip", "Tail"));
		Play("click Walkway");
		// The first step swings the right leg forward and the tail back, and the title and
		// settings button move out of view.
		Assert.Equal(new[] { -80f, 160f, 25f, 5f, -50f }, Targets("RightHip", "RightKnee", "LeftHip", "LeftKnee", "Tail"));
		Assert.True(GameObject.Find("TitleText").transform.localPosition.y > 0);
		Assert.True(GameObject.Find("SettingsButton").transform.localPosition.x > 6);
		// The stepping foot drops to 0.01 friction so it can slide, and 0.6 seconds later it is
		// back at 1.
		Assert.Equal(0.01f, GameObject.Find("RightFoot").collider.material.staticFriction);
		Play("wait 0.6");
		Assert.Equal(1f, GameObject.Find("RightFoot").collider.material.staticFriction);
		Assert.Null(GameObject.Find("Title"));
		Play("click Walkway");
		// The second click swaps the legs, so the left hip now takes the -80 swing.
		Assert.Equal(new[] { 25f, -80f, 20f }, Targets("RightHip", "LeftHip", "Tail"));
		Assert.Equal(0.01f, GameObject.Find("LeftFoot").collider.material.staticFriction);
	}
	
	[Fact]
	public void ControlPanelFreezesTheBodyAndItsHandlesSetTheNextStep ()
	{
		Game.Start(1920, 1080);
		// With the panel open the body is held kinematic and a walkway click moves no joint.
		Play("click SettingsButton", "click Walkway");
		Assert.True(Get<Rigidbody>("Player").isKinematic);
		Assert.Equal(new[] { 0f }, Targets("RightHip"));
		// Dragging the handle 3 units stores 90 for preset 0. After the panel closes and 0.6
		// seconds pass the handles are removed, and the next step uses the stored angle.
		Play("drag FrontHipHandle 3", "click SettingsButton", "wait 0.6");
		Assert.Equal(90, PlayerPrefs.GetFloat("FrontHipAngle0"));
		Assert.Null(GameObject.Find("FrontHipHandle"));
		Play("click Walkway");
		Assert.Equal(new[] { 90f }, Targets("RightHip"));
	}
	
	[Fact]
	public void PresetButtonsKeepEachPresetsValuesAndAlternationHoldsAfterAReload ()
	{
		Game.Start(1920, 1080);
		// Changing preset keeps the 90 saved for preset 0, and the handle shows preset 1's value
		// of -80.
		Play("click SettingsButton", "drag FrontHipHandle 3", "click Preset1");
		Assert.Equal(90, PlayerPrefs.GetFloat("FrontHipAngle0"));
		Assert.Equal(-80, Get<LoveHandle>("FrontHipHandle").Value);
		Assert.Equal("Preset0Off", Get<Renderer>("Preset0").material.name);
		Assert.Equal("Preset1On", Get<Renderer>("Preset1").material.name);
		Play("click AlternateButton", "click SettingsButton", "key R", "click SettingsButton");
		Assert.Equal("Preset1On", Get<Renderer>("Preset1").material.name);
		Assert.Equal("AlternateOff", Get<Renderer>("AlternateButton").material.name);
		Play("click SettingsButton", "click Walkway");
		// With alternation off, both hips get the same -80 target.
		Assert.Equal(new[] { -80f, -80f }, Targets("RightHip", "LeftHip"));
		// Preset 0 still holds its 90 and its own alternation setting, so alternation is stored
		// for each preset.
		Play("key R", "click SettingsButton", "click Preset0");
		Assert.Equal(90, Get<LoveHandle>("FrontHipHandle").Value);
		Assert.Equal("AlternateOn", Get<Renderer>("AlternateButton").material.name);
	}
	
	[Fact]
	public void InterfaceShowsTheDistanceAndTheBest ()
	{
		Game.Start(1920, 1080);
		// Distance follows the whale's latest position, and the best keeps the largest value,
		// marked with an asterisk.
		Play("move Whale 5", "wait 0.2", "move Whale 3", "wait 0.2");
		Assert.Equal("3.00m", Get<TextMesh>("Distance").text);
		Assert.Equal("*5.00m", Get<TextMesh>("Best").text);
	}
	
	[Fact]
	public void FirstCollisionEndsTheRun ()
	{
		Game.Start(1920, 1080);
		// A single hit ends the run. It switches the music, stores the best, removes the joint and
		// enables every box collider. The restart button's animation starts between 3.4 and 3.6
		// seconds later.
		Play("move Whale 7", "hit Whale");
		Assert.NotNull(GameObject.Find("GameOver"));
		Assert.Equal("BackHome", Get<AudioSource>("Music").clip.name);
		Assert.Equal(7, PlayerPrefs.GetFloat("BestDistance"));
		Assert.Null(Get<FixedJoint>("Whale"));
		Assert.True(GameObject.Find("Restart").transform.localPosition.y < -7);
		Assert.All(Get<SpermWhale>("Whale").GetComponents<BoxCollider>(), collider => Assert.True(collider.enabled));
		Play("wait 3.4");
		Assert.False(Get<Animation>("Restart").isPlaying);
		Play("wait 0.2");
		Assert.True(Get<Animation>("Restart").isPlaying);
		Assert.Equal(0, GameObject.Find("Restart").transform.localPosition.y);
	}
	
	[Fact]
	public void FinishLineWinsAtItsDistanceAndOnlyTheNextCollisionDropsTheBody ()
	{
		Game.Start(1920, 1080);
		// The whale reaches 103 but the finish line caps the recorded distance at 100. Hits after
		// the finish remove the joint and push the whale upward, but no game-over screen appears.
		Play("move Whale 103", "enter FinishLine", "hit Whale", "hit Whale", "wait 0.2");
		Assert.Equal("100.00m", Get<TextMesh>("Distance").text);
		Assert.Equal(100, PlayerPrefs.GetFloat("BestDistance"));
		Assert.Null(Get<FixedJoint>("Whale"));
		Assert.All(Get<SpermWhale>("Whale").GetComponents<BoxCollider>(), collider => Assert.True(collider.enabled));
		Assert.Equal(1, Get<Rigidbody>("Whale").addedForce.y);
		Assert.Null(GameObject.Find("GameOver"));
	}
	
	[Fact]
	public void RestartReloadsAndMarksTheLastRunShortOfTheBest ()
	{
		// Attempts goes to 2 on restart, and the marker sits at the last distance, 4, which falls
		// short of the best of 10 by more than a metre.
		PlayerPrefs.SetFloat("BestDistance", 10);
		Game.Start(1920, 1080);
		Play("move Whale 4", "hit Whale", "click Restart");
		Assert.Equal(2, PlayerPrefs.GetInt("Attempts"));
		Assert.Equal("Intro", Get<AudioSource>("Music").clip.name);
		Assert.Equal(4, GameObject.Find("PreviousDistanceMarker").transform.position.x);
		Assert.Equal("4.00m", Get<TextMesh>("PreviousDistanceMarker").text);
	}
	
	[Fact]
	public void PreviousMarkerStaysWithinOneMetreOfTheBest ()
	{
		// A previous distance of 9 lies within a metre of the best of 10, so the marker stays at
		// the origin with no text.
		PlayerPrefs.SetFloat("BestDistance", 10);
		PlayerPrefs.SetFloat("PreviousDistance", 9);
		Game.Start(1920, 1080);
		Assert.Equal(0, GameObject.Find("PreviousDistanceMarker").transform.position.x);
		Assert.Equal("", Get<TextMesh>("PreviousDistanceMarker").text);
	}
	
	[Fact]
	public void ReloadKeyWorksWithThePanelOpen ()
	{
		Game.Start(1920, 1080);
		// A reload with the panel open comes back with the panel closed, the body free and no
		// handles.
		Play("click SettingsButton", "key R");
		Assert.Equal(2, PlayerPrefs.GetInt("Attempts"));
		Assert.Equal("Intro", Get<AudioSource>("Music").clip.name);
		Assert.False(Get<Rigidbody>("Player").isKinematic);
		Assert.Null(GameObject.Find("FrontHipHandle"));
	}
	
	[Fact]
	public void RocketBootsThrustForTheirDurationPausedByThePanel ()
	{
		Game.Start(1920, 1080);
		// Picking up the boots removes the pickup and swaps both feet's mesh and material. While
		// the panel is open the thrust stays constant.
		Play("enter RocketBoots");
		Assert.Null(GameObject.Find("RocketBoots"));
		Assert.Equal("RocketBoot", Get<MeshFilter>("RightFoot").mesh.name);
		Assert.Equal("Rocket", Get<Renderer>("LeftFoot").material.name);
		Assert.NotNull(GameObject.Find("LeftFootFlames"));
		Play("click SettingsButton");
		float thrust = Get<Rigidbody>("RightFoot").addedForce.y;
		Assert.True(thrust > 0);
		Play("wait 5");
		Assert.Equal(thrust, Get<Rigidbody>("RightFoot").addedForce.y);
		// Once the panel closes, the boots run out between 2.8 and 3.0 seconds of unpaused time,
		// and the feet and flames return to normal.
		Play("click SettingsButton", "wait 2.8");
		Assert.Equal("RocketBoot", Get<MeshFilter>("RightFoot").mesh.name);
		Play("wait 0.2");
		Assert.Equal("Foot", Get<MeshFilter>("RightFoot").mesh.name);
		Assert.Equal("Foot", Get<Renderer>("LeftFoot").material.name);
		Assert.Null(GameObject.Find("LeftFootFlames"));
	}
	
	[Theory]
	[MemberData(nameof(Ordinals))]
	public void ShareHandsOnTheAttemptsOrdinalAndTheBest (int attempt, string shown)
	{
		PlayerPrefs.SetInt("Attempts", attempt - 1);
		PlayerPrefs.SetFloat("BestDistance", 12.5f);
		Game.Start(1920, 1080);
		string said = Play("hit Whale", "click Facebook", "click Twitter");
		// Leading zeros are dropped from the ordinal, so "012th" reads "12th". The best distance
		// is shown with two decimals.
		string message = " on the " + shown.TrimStart('0') + " attempt! Best distance travelled is 12.50m.";
		// The first printed line holds the Facebook share and the second line holds the Twitter
		// share.
		Assert.Contains("Facebook: ", said.Split('\n')[0]);
		Assert.Contains(message, said.Split('\n')[0]);
		Assert.Contains("Twitter: ", said.Split('\n')[1]);
		Assert.Contains(message, said.Split('\n')[1]);
	}
}
