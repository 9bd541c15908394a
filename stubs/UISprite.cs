// Stand-in for the UI toolkit's sprite widget: only its tint.
using UnityEngine;

public class UISprite : MonoBehaviour
{
	public Color color = Color.white;
}
