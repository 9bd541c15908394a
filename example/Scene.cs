/*
 * Builds a scene of settings, three audio tracks, a background, a pooled object, two farmers, a
 * sheep and a flashing sprite, wiring their fields by hand, then drives it. Main makes one game
 * call at a time, and Show runs frames after each call so coroutines and updates can react before
 * the state is printed.
 */
using System;
using System.Linq;
using UnityEngine;

// Does the engine's part: builds a scene's objects and runs frames, making the game's own calls.
public class Scene
{
	public GameProperties game;
	public MonophonicTracks tracks;
	public GameObject background, pooled;
	public FarmerAnimator[] farmers = new FarmerAnimator[2];
	public SheepAnimator sheep;
	public FlashWhiteSprite flash;

	/// <summary>
	/// AddComponent runs Awake at once, so static instances such as GameProperties.instance are set
	/// as soon as Build adds them.
	/// </summary>
	static T Add<T>() where T : Component, new() => new GameObject().AddComponent<T>();

	public static Scene Build()
	{
		// Unloads whatever an earlier Build left, so repeated builds do not pile up objects.
		Player.Clear();
		Scene s = new Scene { game = Add<GameProperties>(), tracks = Add<MonophonicTracks>(), background = Add<SpriteRenderer>().gameObject, pooled = Add<RepoolAfterXThreshold>().gameObject };
		s.game.gameManager = new GameObject();
		s.game.ultiLoader = Add<UISprite>().gameObject.AddComponent<ShowHideUISprite>();
		s.game.gameVelocity = 1000;
		s.game.flashVel = .25f;
		// Track 2 gets the farmers' sounds and tracks 0 and 1 the sheep's, as the tests read them;
		// an index past 2 throws.
		s.tracks.tracks = new[] { Add<AudioSource>(), Add<AudioSource>(), Add<AudioSource>() };
		s.background.AddComponent<BgColorFromBlood>();
		s.background.AddComponent<BgParallax>().timeScale = 1;
		// A prefab: inactive, out of play.
		GameObject splash = new GameObject { tag = "Blood" };
		// Inactive, so tag searches find only its active copies and never the prefab itself.
		splash.SetActive(false);
		for (int i = 0; i < 2; i++)
		{
			FarmerAnimator f = s.farmers[i] = Add<Animator>().gameObject.AddComponent<FarmerAnimator>();
			f.gameObject.tag = "Farmer";
			f.shoot = new AudioClip("shot");
			f.lanternTransform = new GameObject().transform;
			f.lanternLight = Add<SpriteRenderer>();
			f.alert = Add<SpriteRenderer>();
			Player.SetField(f, "lightCollider", f.gameObject.AddComponent<BoxCollider>());
			Player.SetField(f, "bloodExplosion", splash);
			Player.SetField(f, "farmerDeadSoundFX", new[] { new AudioClip("scream") });
		}
		s.sheep = Add<Animator>().gameObject.AddComponent<SheepAnimator>();
		s.sheep.gameObject.AddComponent<SpriteRenderer>();
		s.sheep.bloodExplosion = splash;
		s.sheep.deadClips = new[] { new AudioClip("baa"), new AudioClip("bleat") };
		s.flash = Add<SpriteRenderer>().gameObject.AddComponent<FlashWhiteSprite>();
		return s;
	}

	static void Main()
	{
		Scene s = Build();
		s.sheep.Die();
		s.game.blood = .75f;
		s.Show("sheep dies", 1);
		// ultiTime is set before the event, so the value already matches when handlers run.
		s.game.ultiTime = 3;
		EventsManager.UltiEnabled(true);
		s.Show("ulti on", .5f);
		s.game.ultiTime = 0;
		EventsManager.UltiEnabled(false);
		s.Show("ulti off", 1);
		s.farmers[1].Die();
		s.Show("farmer 1 dies", .1f);
		s.farmers[1].Reset();
		s.Show("farmer 1 reset", .02f);
		s.farmers[0].Shoot();
		s.Show("farmer 0 shoots", .1f);
		s.pooled.transform.position = new Vector3(-1, 0, 0);
		s.Show("pooled past threshold", .02f);
		s.flash.Flash();
		s.Show("sprite flashes", .04f);
	}

	// Runs frames, then prints what the scene shows.
	void Show(string step, float seconds)
	{
		Player.Run(seconds);
		// A track that has played keeps showing its clip, since nothing sets isPlaying back to
		// false.
		Console.WriteLine($"{step}: background x {background.transform.position.x}, {background.GetComponent<SpriteRenderer>().sharedMaterial.GetColor("_Color")}; farmers"
			+ string.Concat(farmers.Select(f => $" {f.GetComponent<Animator>().GetInteger("looking-direction")}/{(f.lanternLight.enabled ? "lit" : "dark")}"))
			+ "; tracks" + string.Concat(tracks.tracks.Select(t => " " + (t.isPlaying ? t.clip.name : "-")))
			+ $"; pooled {pooled.activeSelf}; sprite {flash.GetComponent<SpriteRenderer>().color.r}");
	}
}
