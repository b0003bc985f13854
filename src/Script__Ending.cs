/*
 * Plays the ending sequence: a coroutine adds one text object per line every four seconds under
 * PF_CANVAS_END, then fades out and loads the main scene. returnGame can start the fade early, and
 * both paths set ENDING to 1 in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class Script__Ending : MonoBehaviour {
	public GameObject objPrefabEndingText;

	/// <summary>
	/// Only entries 0 to 17 are filled and shown; the rest stay null.
	/// </summary>
	public string[] TIP = new string[20];

	void Start () {

		Application.targetFrameRate = 200;

		StartCoroutine(tip ());

	}



	IEnumerator tip(){
		int index = 0;
		TIP [0] = "치열한 수많은 전투를 승리로 이끌어오신 ";
		TIP [1] = "당신의 열정에 감동을 받았습니다.";
		TIP [2] = "당신으로 인해 자국이기주의의 빠져있던";
		TIP [3] = "강대국들은 죄값을 치뤘습니다.";
		TIP [4] = "비록 90스테이지에서 ";
		TIP [5] = "엔딩크레딧은 올라갔지만";
		TIP [6] = "그이후에도 무한스테이지는 이어집니다.";
		TIP [7] = "허접한 게임의 당신의 소중한";
		TIP [8] = "엄지손가락을 빌려주셔서 감사드립니다.";
		TIP [9] = "업데이트는 최선다해 할것을 약속드립니다.";
		TIP [10] = "오늘은 좀 쉬셔도 좋을것 같습니다.";
		TIP [11] = "다시한번 감사드립니다. ";
		TIP [12] = "당신의 노고에 ";
		TIP [13] = "존경을 표합니다~  ";
		TIP [14] = "외교부 컨텐츠에서 다시 만납시다. ";
		TIP [15] = ".......................FROM ElnoZa";
		TIP [16] = "클라,서버개발 : 혼자..";
		TIP [17] = "디자인,기획,욕먹기 : 혼자";

		while (index < 18) {

			GameObject objEndingText = Instantiate (objPrefabEndingText);
			RectTransform rect = objEndingText.GetComponent<RectTransform> ();
			 objEndingText.transform.SetParent (GameObject.Find ("PF_CANVAS_END").transform);
			 objEndingText.GetComponent<Text> ().text = TIP [index];
			// Copies the prefab's local transform after parenting, because SetParent keeps the
			// world position by default.
			rect.transform.localPosition = objPrefabEndingText.transform.localPosition;
			rect.transform.localScale = objPrefabEndingText.transform.localScale;	
			rect.transform.localRotation = objPrefabEndingText.transform.localRotation;
			// Each line lives five seconds but the next appears after four, so consecutive lines
			// overlap for one second.
			Destroy(objEndingText,5.0f);
		
			 index++;
			yield return new WaitForSeconds (4f);

		}

		StartCoroutine (fadeScene ());


	}

	public void returnGame(){
		StartCoroutine (fadeScene ());
	}



	IEnumerator fadeScene () {



		PlayerPrefs.SetInt("ENDING", 1);


		
		// BeginFade returns the fade duration, so the scene loads once the fade finishes.
		float fadeTime = gameObject.GetComponent<Script__Fading>().BeginFade(1);
		yield return new WaitForSeconds (fadeTime);	
		Application.LoadLevel("main");
	}
}
