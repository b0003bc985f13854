using UnityEngine;

// 화면 페이드. BeginFade 는 페이드 시간(초)을 돌려준다.
public class Script__Fading : MonoBehaviour {

	public Texture2D fadeOutTexture;
	public float fadeSpeed = 0.8f;

	public float alpha = 0.0f;
	private int fadeDirection = -1;

	void Update() {
		// direction 1 은 어두워지고 -1 은 밝아진다.
		alpha += fadeDirection * fadeSpeed * Time.deltaTime;
		alpha = Mathf.Clamp01(alpha);
	}

	public float BeginFade(int direction) {
		fadeDirection = direction;
		return 1.0f / fadeSpeed;
	}
}
