/*
 * Plays a sheep's death (animation, a blood effect and two death sounds, then a SheepDied event)
 * and undoes it on Reset so the sheep can be reused.
 */
using UnityEngine;
using System;

public class SheepAnimator : MonoBehaviour {
	
	public AudioClip[] deadClips;
	public GameObject bloodExplosion;
	
	private GameObject explosionInstance;
	private Animator anim;
	
	void Awake() {
		anim = GetComponent<Animator>();
	}
	
	public void Die() {
		anim.SetBool("dying", true);
		
		explosionInstance = GameObject.Instantiate(bloodExplosion);
		// Parenting the effect to the sheep makes it move with the sheep, 15 units above its
		// origin.
		explosionInstance.transform.parent = this.gameObject.transform;
		explosionInstance.transform.localPosition = new Vector3(0, 15, 0);
		
		// The integer Range excludes its upper bound, so the index is always valid, and the second
		// index is drawn to differ from the first.
		int firstIndex = UnityEngine.Random.Range(0, deadClips.Length);
		int secondIndex = RandomExt.RandomRangeExcept(0, deadClips.Length, firstIndex);
		
		// The two clips go to separate tracks 0 and 1, each with its own random value between 0.8
		// and 1.2.
		MonophonicTracks.instance.Play(deadClips[firstIndex], 0, RandomExt.RandomFloatBetween(0.8f, 1.2f));
		MonophonicTracks.instance.Play(deadClips[secondIndex], 1, RandomExt.RandomFloatBetween(0.8f, 1.2f));
		
		EventsManager.SheepDied();
	}
	
	/// <summary>
	/// Reverses Die and randomly flips the sprite so reused sheep vary in facing.
	/// </summary>
	public void Reset() {
		if (explosionInstance != null) Destroy(explosionInstance);
		
		GetComponent<SpriteRenderer>().flipX = UnityEngine.Random.value < .5f;
		
		anim.SetBool("dying", false);
		anim.SetTrigger("reset");
	}
}
