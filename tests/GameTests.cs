/*
 * Checks the game scripts on a freshly built scene per test: each test sets state or calls a
 * method, runs frames with Player.Run and asserts on animator parameters, renderers, transforms,
 * track clips and active objects. Build clears scene objects, but Player.time and static event
 * subscribers carry over between tests.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// One class, so the tests, which share static state, run in turn.
public class GameTests
{
	Scene s = Scene.Build();
	FarmerAnimator f => s.farmers[0];

	static int Looking(FarmerAnimator f) => f.GetComponent<Animator>().GetInteger("looking-direction");
	static (bool, bool) Light(FarmerAnimator f) => (f.lanternLight.enabled, f.GetComponent<BoxCollider>().enabled);
	/// <summary>
	/// Only active Blood objects count, so the inactive prefab is skipped and a single result is a
	/// spawned splash.
	/// </summary>
	static GameObject[] Splashes() => GameObject.FindGameObjectsWithTag("Blood");

	/// <summary>
	/// Tint per blood level after one frame: .75 gives (1, .5, .5), .5 gives (1, 0, 0), .25 gives
	/// (.5, 0, 0).
	/// </summary>
	[Theory]
	[InlineData(.75f, 1, .5f, .5f)]
	[InlineData(.5f, 1, 0, 0)]
	[InlineData(.25f, .5f, 0, 0)]
	public void BackgroundTintFollowsBlood(float blood, float r, float g, float b)
	{
		s.game.blood = blood;
		Player.Run(.02f);
		Assert.Equal(new Color(r, g, b, 1), s.background.GetComponent<SpriteRenderer>().sharedMaterial.GetColor("_Color"));
	}

	[Fact]
	public void BackgroundScrollsWrapsAndStopsWhenDied()
	{
		Transform t = s.background.transform;
		s.background.GetComponent<BgParallax>().timeScale = 4;
		Player.Run(.02f);
		// From -815.5, 20 frames at timeScale 4 move it .5 a frame to -825.5; two more frames must
		// wrap it round to 505.5.
		t.position = new Vector3(-815.5f, 0, 0);
		Player.Run(.4f);
		Assert.Equal(-825.5f, t.position.x);
		Player.Run(.04f);
		Assert.Equal(505.5f, t.position.x);
		s.game.gameStatus = "died";
		Player.Run(.4f);
		Assert.Equal(505.5f, t.position.x);
	}

	[Fact]
	public void FarmerSweepsOneSideThenNeutralThenTheOther()
	{
		void Looks(int d) => Assert.Equal((d, d == 1 ? 7 : -2, d, d == 1 ? 25.5f : -19.5f, (true, true)), (Looking(f), f.lanternTransform.localPosition.x, f.lanternTransform.localScale.x, f.GetComponent<BoxCollider>().center.x, Light(f)));
		Player.Run(.02f);
		int dir = Looking(f);
		Looks(dir);
		// Reads the private sweep period by reflection; a period plus one frame reaches neutral,
		// and half a period more reaches the other side.
		float period = (float)typeof(FarmerAnimator).GetField("period", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
		Player.Run(period + .02f);
		Assert.Equal((0, (false, false)), (Looking(f), Light(f)));
		Player.Run(period / 2 + .02f);
		Looks(-dir);
	}

	[Fact]
	public void UltiTurnsOnlyLivingEnabledFarmersNeutral()
	{
		FarmerAnimator second = s.farmers[1];
		Player.Run(.02f);
		second.gameObject.SetActive(false);
		EventsManager.UltiEnabled(true);
		Assert.Equal(0, Looking(f));
		Assert.NotEqual(0, Looking(second));
		f.Reset();
		f.Die();
		EventsManager.UltiEnabled(true);
		Assert.NotEqual(0, Looking(f));
		s.game.ultiTime = 1;
		// No frame runs after reactivating, so only OnEnable, which SetActive sends at once, can
		// turn it neutral while ultiTime is 1.
		second.gameObject.SetActive(true);
		Assert.Equal(0, Looking(second));
	}

	[Fact]
	public void FarmerShootsOnlyOutsideUlti()
	{
		FarmerAnimator other = s.farmers[1];
		Animator anim = f.GetComponent<Animator>();
		Player.Run(.02f);
		s.game.ultiTime = 1;
		f.Shoot();
		Assert.False(f.alert.enabled || anim.GetBool("shooting"));
		s.game.ultiTime = 0;
		f.Shoot();
		// A shot shows the alert, sets shooting, darkens lantern and collider, makes the other
		// farmer celebrate, hides the loader and plays track 2.
		Assert.Equal((true, true, (false, false), true, 0f, f.shoot), (f.alert.enabled, anim.GetBool("shooting"), Light(f), other.celebrating, s.game.ultiLoader.GetComponent<UISprite>().color.a, s.tracks.tracks[2].clip));
		Player.Run(.22f);
		Assert.False(anim.GetBool("shooting"));
		Player.Run(3);
		Assert.False(f.lanternLight.enabled || other.lanternLight.enabled);
	}

	[Fact]
	public void FarmerDiesAndResets()
	{
		Player.Run(.02f);
		f.Die();
		Transform splash = Assert.Single(Splashes()).transform;
		// The splash hangs under the farmer at (0, 35, 0); the sheep's uses (0, 15, 0).
		Assert.Equal((f.transform, new Vector3(0, 35, 0), true, (false, false), "scream"), (splash.parent, splash.localPosition, f.GetComponent<Animator>().GetBool("die"), Light(f), s.tracks.tracks[2].clip.name));
		f.Celebrate();
		f.Reset();
		Assert.Empty(Splashes());
		Assert.Equal((true, true), Light(f));
	}

	[Fact]
	public void FarmerWonHidesAlertAndLantern()
	{
		f.alert.enabled = true;
		f.Won();
		Assert.False(f.alert.enabled || f.lanternLight.enabled);
	}

	[Fact]
	public void SpriteFlashesFadesAndResets()
	{
		SpriteRenderer sprite = s.flash.GetComponent<SpriteRenderer>();
		s.flash.Flash();
		Assert.Equal(new Color(.75f, .75f, .75f, 1), sprite.color);
		// Flash sets .75 grey at once; 10 frames fade red to 0; SlowFlash starts at .9875 and
		// Reset gives black.
		Player.Run(.2f);
		Assert.Equal(0, sprite.color.r);
		s.flash.SlowFlash();
		Assert.Equal(.9875f, sprite.color.r);
		s.flash.Reset();
		Assert.Equal(Color.black, sprite.color);
	}

	[Fact]
	public void RepoolDespawnsOnlyLeftOfThreshold()
	{
		Player.Run(.02f);
		Assert.True(s.pooled.activeSelf);
		s.pooled.transform.position = new Vector3(-1, 0, 0);
		Player.Run(.02f);
		Assert.False(s.pooled.activeSelf);
	}

	[Fact]
	public void SheepDiesAndResets()
	{
		int died = 0;
		Action count = () => died++;
		// Unsubscribed right after Die, so the static event keeps no handler for later tests.
		EventsManager.SheepDiedEvent += count;
		s.sheep.Die();
		EventsManager.SheepDiedEvent -= count;
		Animator anim = s.sheep.GetComponent<Animator>();
		Transform splash = Assert.Single(Splashes()).transform;
		Assert.Equal((1, true, s.sheep.transform, new Vector3(0, 15, 0)), (died, anim.GetBool("dying"), splash.parent, splash.localPosition));
		AudioSource[] tracks = s.tracks.tracks;
		Assert.NotSame(tracks[0].clip, tracks[1].clip);
		Assert.All(new[] { tracks[0].pitch, tracks[1].pitch }, p => Assert.InRange(p, .8f, 1.2f));
		Assert.NotEqual(tracks[0].pitch, tracks[1].pitch);
		s.sheep.Reset();
		Assert.Empty(Splashes());
		Assert.False(anim.GetBool("dying"));
	}

	[Fact]
	public void RandomRangeExceptDrawsAllButExcept()
	{
		// Random.Range(0, 3) gives 0 to 2, and values from 1 up step over: 0, 1, 2 become 0, 2, 3,
		// so 1 never appears.
		Assert.Equal(new[] { 0, 2, 3 }, Enumerable.Range(0, 200).Select(i => RandomExt.RandomRangeExcept(0, 4, 1)).Distinct().Order());
	}

	[Fact]
	public void UISpriteHidesAndShowsKeepingTint()
	{
		UISprite sprite = s.game.ultiLoader.GetComponent<UISprite>();
		sprite.color = new Color(.5f, .5f, .5f, 1);
		s.game.ultiLoader.Hide();
		Assert.Equal(new Color(.5f, .5f, .5f, 0), sprite.color);
		s.game.ultiLoader.Show();
		Assert.Equal(new Color(.5f, .5f, .5f, 1), sprite.color);
	}
}
