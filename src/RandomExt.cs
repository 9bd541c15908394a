using UnityEngine;

public static class RandomExt
{
	// Draws from one value fewer and steps over except, so no retry is needed.
	public static int RandomRangeExcept(int min, int max, int except)
	{
		int value = Random.Range(min, max - 1);
		return value >= except ? value + 1 : value;
	}

	public static float RandomFloatBetween(float min, float max)
	{
		return Random.Range(min, max);
	}
}
