/*
 * Scrolls a background layer left, one step every .01 × timeScale seconds, with each step sized by
 * game velocity, and holds still while the status is "died".
 */
using UnityEngine;
using System.Collections;

public class BgParallax : MonoBehaviour 
{
	public float timeScale;
	Transform myTransform;

	void Awake()
	{
		myTransform = transform;
	}

	void Start()
	{
		StartCoroutine(MoveLayer(.01f * timeScale));
	}
	IEnumerator MoveLayer(float delayPerPixel)
	{
		while(true)
		{
			yield return new WaitForSeconds(delayPerPixel);

			if(GameProperties.instance.gameStatus != "died")
			{
				myTransform.position += new Vector3(-1 * (GameProperties.instance.gameVelocity * .001f), 0 , 0);
				// Once past x = -826, the layer jumps forward 1332 units so it loops.
				if(myTransform.position.x < -826) myTransform.position += new Vector3(1332, 0 , 0);
			}
		}
	}
}
