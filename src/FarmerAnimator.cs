/*
 * Runs one farmer's watch cycle. Clock swings the lantern left and right, enabling its light and
 * collider while looking, and turns neutral between looks. Shoot fires only when no ulti is
 * running. It stops this farmer's coroutines, shows the alert and makes the other active farmers
 * celebrate, which ends their Clock loops. Die spawns a blood splash and puts out the light. Reset
 * clears that state and restarts Clock. An active ulti, either already running on enable or
 * announced through EventsManager, keeps the farmer neutral.
 */
using UnityEngine;
using System.Collections;

public class FarmerAnimator : MonoBehaviour 
{
	/// <summary>
	/// Once set, the Clock loop exits; Reset clears it.
	/// </summary>
	public bool celebrating;
	public AudioClip shoot;
	public Transform lanternTransform;
	public SpriteRenderer lanternLight;
	public SpriteRenderer alert;

	Animator anim;
	bool dead;
	[SerializeField]
	private BoxCollider lightCollider;
	private bool won;

	[SerializeField]
	private BoxCollider farmerCollider;

	[SerializeField]
	private GameObject bloodExplosion;

	private GameObject explosionInstance;

	[SerializeField]
	private AudioClip[] farmerDeadSoundFX;


	void Awake()
	{
		anim = GetComponent<Animator>();
	}

	void StartLooking()
	{
		lightCollider.enabled = true;
		lanternLight.enabled = true;

		int dir = anim.GetInteger("looking-direction");

		// Clock only passes 1 or -1, so the lantern sits at x 7 or -2 and the scale mirrors it.
		lanternTransform.localPosition = new Vector3(2.5f + 4.5f * dir, 0, -5);
		lanternTransform.localScale = new Vector3(dir, 1, 1);

		// Places the light's hit box on the side the farmer faces.
		lightCollider.center = dir == 1 ? new Vector3(25.5f, 23f, 5f) : new Vector3(-19.5f, 23f, 5f);
	}

	public void Die () 
	{
		Debug.Log("Farmer Died");

		// Spawn Blood Splash
		explosionInstance = Instantiate (bloodExplosion);
		explosionInstance.transform.parent = this.gameObject.transform;
		explosionInstance.transform.localPosition = new Vector3(0f, 35f, 0f);
	
		anim.SetTrigger("die");

		lightCollider.enabled = false;
		lanternLight.enabled = false;
		dead = true;

		MonophonicTracks.instance.Play (farmerDeadSoundFX [Random.Range (0, farmerDeadSoundFX.Length)], 2);
	}

	public void Shoot () 
	{
		if(GameProperties.instance.ultiTime == 0)
		{
			// This also stops Clock, so the farmer keeps still until Reset.
			StopAllCoroutines();

		    GameProperties.instance.HideUltiLoader();

			alert.enabled = true;
			lightCollider.enabled = false;
			lanternLight.enabled = true;
			lanternLight.enabled = false;
			GameProperties.instance.gameManager.SendMessage("SlowmotionFlash", SendMessageOptions.DontRequireReceiver);
			MonophonicTracks.instance.Play(shoot, 2);
			anim.SetBool("shooting",true); 
			CelebrateOtherFarmers();
			StartCoroutine("ShootingOffDelayed");
		}       
	}
	IEnumerator ShootingOffDelayed()
	{
		yield return new WaitForSeconds(.2f);
		anim.SetBool("shooting",false);
	}

	public void Celebrate()
	{
		lanternLight.enabled=false;
		celebrating = true;
	}

	public void Won()
	{
		// Guard so the win handling runs only once.
		if(!won)
		{
			won = true;
			
			// Hide alert and lantern light
			alert.enabled = false;
			lanternLight.enabled = false;
		}
	}

	void CelebrateOtherFarmers()
	{
		GameObject[] farmers = GameObject.FindGameObjectsWithTag("Farmer");

		for(int i = 0 ; i < farmers.Length ; i ++)
		{
			// Skips this farmer, inactive ones and objects with no FarmerAnimator.
			if(farmers[i].activeInHierarchy && farmers[i] != gameObject && farmers[i].GetComponent<FarmerAnimator>() != null)
			{
				farmers[i].GetComponent<FarmerAnimator>().Celebrate();
			}
		}
	}

	void OnEnable () 
	{
		// The null check covers enabling before GameProperties exists.
		if(GameProperties.instance != null && GameProperties.instance.ultiTime > 0)
		{
			SetNeutral();
		}
		EventsManager.UltiEnabledEvent += UltiEnabledEvent;
	}

	void OnDisable()
	{
		// Pairs with the subscription in OnEnable so a disabled farmer gets no ulti events.
		EventsManager.UltiEnabledEvent -= UltiEnabledEvent;
	}
	
	void UltiEnabledEvent (bool  on) 
	{
		if(on)
		{
			SetNeutral();
		}
	}

	void SetNeutral()
	{
		if(!dead)
		{
			// Turn off the lantern while looking neutral
			anim.SetInteger("looking-direction",0);
			lightCollider.enabled = false;
			lanternLight.enabled = false;
		}
	}

	/// <summary>
	/// Reset replaces this with a random value from .6 to 1.0 seconds.
	/// </summary>
	float period = .5f;
	IEnumerator Clock()
	{
		// Only the first direction is random; each pass then flips it.
		int lastDir = Random.value > .5f ? -1 : 1;
		
		while(!celebrating)
		{
			if(!dead)
			{
				if(GameProperties.instance.ultiTime == 0)
				{
					anim.SetInteger("looking-direction",lastDir == -1 ? 1 : -1);
					lastDir = anim.GetInteger("looking-direction");
					StartLooking();
				}
				
				// One cycle looks for period seconds, goes neutral, then waits period/2. A dead
				// farmer only waits period/2.
				yield return new WaitForSeconds(period);
				
				SetNeutral();
			}
			
			yield return new WaitForSeconds(period/2);
		}
	}

	void Start () 
	{
		Reset();
	}

	public void Reset()
	{
		if(explosionInstance != null)
			DestroyImmediate (explosionInstance);

		dead = false;
		celebrating = false;
		anim.SetTrigger("reset");
		alert.enabled = false;
		// For example, Random.value .5 gives a period of .8 seconds.
		period = .6f + .4f * Random.value;
		// Clock is started by name, so it can be stopped by name before restarting.
		StopCoroutine("Clock");
		StartCoroutine("Clock");
	}
}
