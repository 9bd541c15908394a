/*
 * Tints the shared material each frame from the game's blood value.
 */
using UnityEngine;

public class BgColorFromBlood : MonoBehaviour 
{
	SpriteRenderer spriteRenderer;

	void Awake()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	void Update()
	{
		spriteRenderer.sharedMaterial.SetColor("_Color", GetColorFromBlood(GameProperties.instance.blood));
	}

	Color GetColorFromBlood(float blood)
	{
		// Blood 0 gives black, .5 pure red and 1 white; for example .75 gives (1, .5, .5).
		if (blood > .5f) return new Color(1, Mathf.Lerp(-1, 1, blood), Mathf.Lerp(-1, 1, blood), 1);
		else return new Color(Mathf.Lerp(-1, 1, .5f + blood), 0, 0, 1);
	}
}
