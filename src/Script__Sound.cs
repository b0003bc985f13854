using UnityEngine;

// Chcek if there is an AudioSource on the GameObject and add one if there is not
[RequireComponent(typeof(AudioSource))]
public class Script__Sound : MonoBehaviour {

	private float totalTimeBeforeDestroy = 0f;

	// Use this for initialization
	void Start () {
		AudioSource audioSource = GetComponent<AudioSource>();
		// Init the remaining time to the length of the sound clip
		totalTimeBeforeDestroy = audioSource.clip.length;
	}
	
	// Update is called once per frame
	void Update () {
		// Update the remaining time
		totalTimeBeforeDestroy = totalTimeBeforeDestroy -= Time.deltaTime;

		// If time is below zero - destroy object
		if(totalTimeBeforeDestroy <= 0) {
			Destroy(gameObject);
		}
	}

}
