/*
 * Sets the sprite to white and fades its colour toward black one frame at a time, each frame
 * subtracting GameProperties.flashVel or, for SlowFlash, a twentieth of it.
 */
using UnityEngine;
using System.Collections;

public class FlashWhiteSprite : MonoBehaviour 
{
	SpriteRenderer spriteRenderer;
	void Awake()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	public void Flash()
	{
		spriteRenderer.color = Color.white;
		
		// Stops any running fade first, so two fades never subtract at the same time.
		StopAllCoroutines();
		StartCoroutine(FlashOut(false));
	}

	public void SlowFlash()
	{
		spriteRenderer.color = Color.white;
		StopAllCoroutines();
		StartCoroutine(FlashOut(true));
	}

	void Start () 
	{
	}

	IEnumerator FlashOut(bool slow)
	{
		while(spriteRenderer.color.r > 0)
		{
			// Read every frame, so changes to flashVel apply mid-fade.
			float flashVel = slow ? GameProperties.instance.flashVel * .05f : GameProperties.instance.flashVel;
			spriteRenderer.color = new Color(spriteRenderer.color.r - flashVel,spriteRenderer.color.g - flashVel, spriteRenderer.color.b - flashVel, spriteRenderer.color.a);
			yield return new WaitForEndOfFrame();
		}
	}

	public void Reset()
	{
		StopCoroutine("FlashOut");
		// Black is where a finished fade ends.
		spriteRenderer.color = Color.black;
	}
}
