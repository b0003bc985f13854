/*
 * Scrolls the main texture of the shared material horizontally over time, keeping the vertical
 * offset it had at start, and restores the saved offset when disabled.
 */
using UnityEngine;

public class Script__Scroll : MonoBehaviour {

	public float scrollSpeed;
	public float targetScrollSpeed;
	Vector2 savedOffset;

	void Start()  {
		savedOffset = renderer.sharedMaterial.GetTextureOffset ("_MainTex");
	}
	
	void Update() {
		// Mathf.Repeat wraps the horizontal offset into 0 to 1.
		float offsetX = Mathf.Repeat (Time.time * scrollSpeed, 1f);
		Vector2 offset = new Vector2 (offsetX, savedOffset.y);
		// sharedMaterial is the material asset itself, so every renderer that uses it scrolls as
		// well.
		renderer.sharedMaterial.SetTextureOffset ("_MainTex", offset);
	}

	void OnDisable()  {
		renderer.sharedMaterial.SetTextureOffset ("_MainTex", savedOffset);
	}
}
