/*
 * Shows or hides a UISprite by setting its alpha to 1 or 0 while keeping its red, green and blue
 * values.
 */
using UnityEngine;

public class ShowHideUISprite : MonoBehaviour {
	
	private UISprite sprite;
	
	void Awake () {
		sprite = GetComponent<UISprite>();
	}
	
	public void Show() {
		Color color = sprite.color;
		sprite.color = new Color(color.r, color.g, color.b, 1);
	}
	
	public void Hide() {
		Color color = sprite.color;
		sprite.color = new Color(color.r, color.g, color.b, 0);
	}
}
