/*
 * Plays a level through the test host to check weapon choice, the bar's saved slot order, bomb
 * placing, undo and slow motion. Other cases build scenes by hand to check how a blast and a
 * launched shell reach parts. Level loads House0 with a purchase manager and returns the main
 * camera, and Held reads the one weapon under that camera. Placed finds bombs attached to parts,
 * and Bar reads the weapon buttons shown. LookAndTap turns with the right mouse button, then taps
 * the screen centre, which places the held bomb.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Weapons and explosions.
public class WeaponTests : GameTest
{
	// The level as the start builds it, with the purchase manager the boot scene leaves.
	static GameObject Level(bool ui = false)
	{
		// Made inside the scene builder so the manager exists when the level's objects start.
		Host.RegisterScene("House0", () =>
		{
			new GameObject("PurchaseManager").AddComponent<PurchaseManager>();
			LevelScene.Build(0, ui);
		});
		Host.LoadScene("House0");
		// Ten frames let the level finish starting before the camera is looked up.
		Host.Step(10);
		return GameObject.Find("/Main Camera");
	}

	// The tool VRMouseOrbit holds rides on the camera.
	static string Held(GameObject camera) { return camera.GetComponentsInChildren<Weapon>().Single().name; }

	/// <summary>
	/// Only bombs whose parent holds a Disassemble count as placed, so dynamite still held on the
	/// camera does not.
	/// </summary>
	static Bomb[] Placed() { return Object.FindObjectsOfType<Bomb>().Where(b => b.transform.parent.GetComponent<Disassemble>()).ToArray(); }

	static string[] Bar() { return Host.ShownTexts().Where(t => t.StartsWith("[button] weapon_")).ToArray(); }

	// The player turns the view with the right button held, then taps what it looks at.
	static void LookAndTap(float turn)
	{
		// The turn lasts one frame with the button down and is cleared before the tap.
		Host.SetAxis("Mouse X", turn);
		Host.SetMouseButton(1, true);
		Host.Step();
		Host.SetAxis("Mouse X", 0f);
		Host.SetMouseButton(1, false);
		// The tap is always at this point, so the turn alone decides what it hits.
		Host.SetMousePosition(640f, 360f);
		Host.SetMouseButton(0, true);
		Host.Step();
		Host.SetMouseButton(0, false);
		Host.Step(2);
	}

	[Fact]
	public void HudBombButtonBlowsUpThePlacedBombThenSlowMotionEnds()
	{
		GameObject camera = Level();
		Assert.True(Host.Click("weapon_dynamite"));
		Host.Step();
		Assert.Equal("Dynamite", Held(camera));
		Assert.Empty(Placed());
		LookAndTap(0f);
		Assert.Single(Placed());
		// After placing the bomb, the held weapon goes back to the eye.
		Assert.Equal("Eye", Held(camera));
		Host.Click("MoreArrow");
		Host.Step(10);
		Assert.True(Host.Click("Bomb"));
		Host.Step();
		// Every required part comes off, and optional parts are not checked.
		Assert.All(Object.FindObjectsOfType<Disassemble>().Where(p => !p.isOptional), p => Assert.Equal(DisassembleState.Disassembled, p.GetDisassembleState()));
		Assert.Equal(0, GameManager.GetInstance().GetParts());
		Assert.True(GameManager.GetInstance().GetScore() > 0);
		// Holding the left bracket for ten frames starts slow motion and shows its slider.
		Host.PressKey("LeftBracket", 10);
		Assert.Contains(Host.ShownTexts(), t => t.StartsWith("[slider]"));
		Assert.True(Time.timeScale < 0.95f);
		// Two hundred frames let slow motion run out and bring time back to full speed.
		Host.Step(200);
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain(Host.ShownTexts(), t => t.StartsWith("[slider]"));
	}

	[Fact]
	public void SlowMotionStillOnWhenTheLevelIsDoneEndsWithItsMenuButton()
	{
		Level();
		Host.Click("weapon_dynamite");
		LookAndTap(0f);
		Host.Click("MoreArrow");
		Host.Step(10);
		Host.Click("Bomb");
		Host.PressKey("LeftBracket", 10);
		Host.Click("Camera");	// the screenshot dialog keeps the slider from closing
		// Seven hundred frames pass with the slider still up, so the menu button itself must reset
		// the time scale.
		Host.Step(700);
		Assert.True(Host.Click("Menu"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void UndoRemovesTheLastPlacedBombFirst()
	{
		Level();
		Host.Click("weapon_dynamite");
		LookAndTap(0f);
		Host.Click("weapon_dynamite");
		LookAndTap(0.5f);
		Assert.Equal(2, Placed().Length);
		Assert.True(Host.Click("Undo"));
		// Worked: the turned bomb was placed last and goes first, leaving the one at x 0, checked
		// to one decimal place.
		Assert.Equal(0f, Placed().Single().transform.position.x, 1);
		Host.Click("Undo");
		Assert.Empty(Placed());
		Host.Click("MoreArrow");
		Host.Step(10);
		// With no bomb left, the bomb button shows as locked.
		Assert.Contains("[button] BombLocked", Host.ShownTexts());
	}

	[Fact]
	public void WeaponBarSelectionByClickKeyAndWheelReachesVRMouseOrbit()
	{
		GameObject camera = Level();
		Assert.Equal("Eye", Held(camera));
		Host.Click("weapon_cannon");
		Assert.Equal("Cannon", Held(camera));
		Host.PressKey("Alpha2");
		Assert.Equal("Hand", Held(camera));
		// One scroll step moves one slot along the bar.
		Host.SetScroll(1f);
		Host.Step();
		Assert.Equal("Dynamite", Held(camera));
	}

	[Fact]
	public void WeaponBarKeepsItsSlotOrderForTheNextStart()
	{
		Level();
		Host.Click("weapon_cannon");
		// Worked: Less steps the chosen slot's weapon back by one, so cannon, index 3, becomes
		// dynamite, index 2.
		Assert.True(Host.Click("Less"));
		string[] order = { "[button] weapon_eye", "[button] weapon_hand", "[button] weapon_dynamite", "[button] weapon_dynamite" };
		Assert.Equal(order, Bar());
		Restart();
		Level();
		Assert.Equal(order, Bar());
		// An order saved by a build with more slots and weapons: a slot whose weapon is gone keeps its own.
		Restart();
		// Worked: 0, 1 and 3 give eye, hand and cannon. The 9 gives way to the fourth slot's own
		// cannon, and the fifth entry has no slot to fill.
		PlayerPrefsX.SetIntArray("WeaponButtons", new[] { 0, 1, 3, 9, 2 });
		Level();
		Assert.Equal(new[] { "[button] weapon_eye", "[button] weapon_hand", "[button] weapon_cannon", "[button] weapon_cannon" }, Bar());
	}

	[Fact]
	public void WeaponUiSelectionByClickKeyAndWheelReachesVRMouseOrbitAndKeepsItsOrder()
	{
		GameObject camera = Level(true);
		Assert.Equal("Eye", Held(camera));
		Assert.True(Host.Click("weapon_hand"));
		Assert.Equal("Hand", Held(camera));
		Host.PressKey("Alpha3");
		Assert.Equal("Dynamite", Held(camera));
		Host.SetScroll(1f);
		Host.Step();
		Assert.Equal("Cannon", Held(camera));
		// The cannon's power shows once it is selected.
		Assert.Contains("Power: 2", Host.ShownTexts());
		Assert.True(Host.Click("Less"));
		Assert.Equal("Dynamite", Held(camera));
		// The order is saved at once, without a restart.
		Assert.Equal(new[] { 0, 1, 2, 2 }, PlayerPrefsX.GetIntArray("WeaponButtons"));
	}

	static GameObject Body(string name, Transform parent)
	{
		// A kinematic body under a part, which the blast test expects to come loose and turn
		// dynamic.
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.AddComponent<Rigidbody>().isKinematic = true;
		go.AddComponent<Breakable>();
		return go;
	}

	[Fact]
	public void BlastSparesAPartWithHitPointsBreaksTheOthersBodiesAndIsPassedOnToAPartOutOfReach()
	{
		Disassemble door = Part("Door", new Vector3(-1f, 0f, 0f));
		// The hit points keep the door assembled and without a rigidbody after a power-100 blast.
		door.gameObject.AddComponent<HitPoints>().hitPoints = 10f;
		Disassemble shelf = Part("Shelf", new Vector3(1f, 0f, 0f));
		GameObject glass = Body("Glass", shelf.transform);
		GameObject debris = Body("Debris", shelf.transform);
		debris.SetActive(false);
		// Worked: the bomb sits at the origin with radius 3, so the door and shelf at distance 1
		// are in reach. The roof and chimney, about 10 away, are not.
		Disassemble roof = Part("Roof", new Vector3(10f, 0f, 0f)), chimney = Part("Chimney", new Vector3(10f, 1f, 0f));
		chimney.transform.SetParent(roof.transform, true);
		// The shelf passes its blast to the hidden debris and to the distant chimney, but not to
		// the roof.
		shelf.gameObject.AddComponent<LinkedExplode>().listeners = new[] { debris, chimney.gameObject };
		var bomb = new GameObject("Dynamite").AddComponent<Bomb>();
		bomb.power = 100f;
		bomb.radius = 3f;
		Host.Step();
		// Counted as loaded after the parts exist, so the count starts from the four built here.
		GameManager.GetInstance().OnLoadLevel(0);
		bomb.SendMessage("OnBomb");
		Host.Step();
		Assert.Equal(DisassembleState.Assembled, door.GetDisassembleState());
		Assert.Null(door.GetComponent<Rigidbody>());
		Assert.Equal(DisassembleState.Disassembled, shelf.GetDisassembleState());
		Assert.NotEqual(Vector3.zero, shelf.GetComponent<Rigidbody>().velocity);
		Assert.Null(glass.transform.parent);
		Assert.False(glass.GetComponent<Rigidbody>().isKinematic);
		Assert.True(debris.activeSelf);
		Assert.False(debris.GetComponent<Rigidbody>().isKinematic);
		Assert.Equal(DisassembleState.Disassembled, chimney.GetDisassembleState());
		Assert.Equal(DisassembleState.Assembled, roof.GetDisassembleState());
		// Worked: of the four parts, the shelf and chimney come off, leaving two.
		Assert.Equal(2, GameManager.GetInstance().GetParts());
		Assert.DoesNotContain(Host.Log, line => line.Contains("Exception"));
		// The bomb is destroyed once it goes off, and Unity's bool test is false for it.
		Assert.False(bomb);
	}

	/// <summary>
	/// Appends each launch message in the order it arrives.
	/// </summary>
	class LaunchListener : MonoBehaviour
	{
		public string heard = "";
		void OnLaunchBegin() { heard += "begin "; }
		void OnLaunchComplete() { heard += "complete "; }
	}

	[Fact]
	public void LaunchedShellArmsFliesAndBlowsUpWhatItHits()
	{
		Disassemble wall = Part("Wall", new Vector3(0f, 0.5f, 4f));
		var cannon = new GameObject("Cannon");
		cannon.AddComponent<BoxCollider>();
		var shell = new GameObject("Shell");
		shell.transform.SetParent(cannon.transform, false);
		// The shell starts 0.4 ahead of the cannon and half a unit up, level with the wall 4 units
		// away.
		shell.transform.localPosition = new Vector3(0f, 0.5f, 0.4f);
		shell.SetActive(false);
		shell.AddComponent<SphereCollider>().radius = 0.1f;
		// Without gravity the shell flies straight at 10 units a second.
		shell.AddComponent<Rigidbody>().useGravity = false;
		var projectile = shell.AddComponent<Projectile>();
		projectile.velocity = new Vector3(0f, 0f, 10f);
		projectile.armTime = 0.2f;
		Bomb blast = shell.AddComponent<Bomb>();
		blast.power = 100f;
		blast.radius = 1f;
		var launcher = cannon.AddComponent<ProjectileLauncher>();
		launcher.projectilePrefab = shell;
		launcher.repeatCount = 1;
		// One repeat after a 6-second delay makes a second shot follow the first.
		launcher.repeatDelay = 6f;
		var listener = new GameObject("Listener").AddComponent<LaunchListener>();
		launcher.launchListeners = new[] { listener.gameObject };
		Host.Step();
		GameManager.GetInstance().OnLoadLevel(0);
		cannon.SendMessage("OnBomb");
		// Firing turns on slow motion at once.
		Assert.Equal(GameManager.GetInstance().GetSlowMotion(), Time.timeScale);
		Assert.Equal("begin ", listener.heard);
		Host.Step(10);
		// After ten frames the shell has not yet hit. Sixty frames later the wall is off and the
		// shell is gone.
		Assert.Equal(DisassembleState.Assembled, wall.GetDisassembleState());
		Host.Step(60);
		Assert.Equal(DisassembleState.Disassembled, wall.GetDisassembleState());
		Assert.Empty(Object.FindObjectsOfType<Projectile>());
		// The second shot comes after the delay (in slow motion), and only then the launch completes.
		Host.Step(700);
		Assert.Equal("begin complete ", listener.heard);
		Assert.Single(Object.FindObjectsOfType<Projectile>());
		Host.Step(600);
		// Once the second shell has had time to finish, the cannon object is destroyed as well.
		Assert.False(cannon);
	}
}
