// Stand-in for the SmartPool pooling asset: Despawn returns an object to the pool, inactive.
using UnityEngine;

public class SmartPool
{
	public static void Despawn(GameObject obj)
	{
		obj.SetActive(false);
	}
}
