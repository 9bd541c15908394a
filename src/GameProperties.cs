/*
 * Shared game settings on one component; Awake points the static instance at the latest one added.
 */
using UnityEngine;

public class GameProperties : MonoBehaviour
{
	public static GameProperties instance;

	public float blood = 1;
	public string gameStatus;
	public float gameVelocity;
	// Above 0, farmers neither shoot nor sweep.
	public float ultiTime;
	public float flashVel;
	public GameObject gameManager;
	public ShowHideUISprite ultiLoader;

	void Awake()
	{
		instance = this;
	}

	public void HideUltiLoader()
	{
		ultiLoader.Hide();
	}
}
