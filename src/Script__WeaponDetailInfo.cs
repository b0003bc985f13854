/*
 * Runs a once-per-second reload countdown for one weapon entry. startTimer restarts the repeating
 * Timer call. Each tick shows the remaining time, reload_time minus second_diff, as text and on a
 * progress bar, and then counts one more second. When the remaining time goes below zero, the
 * progress parts are hidden, the ready text and the button are shown, and the timer stops itself.
 */
using UnityEngine;
using LitJson;
using System;
using UnityEngine.UI;

public class Script__WeaponDetailInfo : MonoBehaviour {

	public string	code_list_no;				// => 해외/국내
	public int		reload_time;				// => 재장전 시간
	public int		second_diff;				// => 차이

	public void stopTimer() {
		CancelInvoke("Timer");
	}

	public void startTimer() {
		// Cancelling first keeps repeated startTimer calls from stacking timers, and the first
		// tick runs immediately.
		CancelInvoke ("Timer");
		InvokeRepeating("Timer", 0, 1);
	}
	
	public void Timer() {

		//=> 타이머
		TimeSpan time = TimeSpan.FromSeconds(Convert.ToSingle(this.reload_time - this.second_diff));
		// Zero hour and minute parts are dropped from the text. For example, 600 seconds left
		// formats as 00시간10분00초 and is shown as 10분00초.
		string countText = string.Format("{0:D2}시간{1:D2}분{2:D2}초", time.Hours, time.Minutes, time.Seconds);
		countText = countText.Replace("00시간", string.Empty);
		countText = countText.Replace("00분", string.Empty);

		//=> 초당 차이 계산
		this.second_diff = this.second_diff + 1;

		//=> 활성화
		if(this.reload_time - this.second_diff < 0) {
			
			//=> prograss bar
			if(this.gameObject.transform.FindChild("IMG_PROGRESS_BORDER").gameObject.activeSelf){
				// This branch is reached on the tick whose remaining time was 0 before the
				// increment. With reload_time 5 and second_diff 5, the tick moves second_diff to 6
				// and ends up here, so a zero countdown is never displayed.
				this.gameObject.transform.FindChild("IMG_PROGRESS_BORDER").gameObject.SetActive(false);
			}

			//=> progress
			if(this.gameObject.transform.FindChild("FILL_PROGRESS").gameObject.activeSelf){
				this.gameObject.transform.FindChild("FILL_PROGRESS").gameObject.SetActive(false);
			}

			//=> text
			if(!this.gameObject.transform.FindChild("TEXT_PROGRESS").gameObject.activeSelf){
				this.gameObject.transform.FindChild("TEXT_PROGRESS").gameObject.SetActive(true);
			}
			this.gameObject.transform.FindChild("TEXT_PROGRESS").GetComponent<Text>().text = "사용가능";




			//=> 구매/실팽 교체
			this.gameObject.transform.FindChild("Button").gameObject.SetActive(true);
			this.gameObject.transform.FindChild("Button").GetComponent<Image>().color = new Color(0f, 255f, 0f, 255f);
			
			//=> 구매/실팽 교체
			this.gameObject.transform.FindChild("Button").FindChild("Text").GetComponent<Text>().text = "사용";
			this.gameObject.transform.FindChild("Button").FindChild("Text").GetComponent<Text>().color = new Color(255f, 255f, 255f, 255f);
			
			//=> 타이머 종료
			CancelInvoke("Timer");
		}
		else {
			//=> display on prograss bar
			if(!this.gameObject.transform.FindChild("IMG_PROGRESS_BORDER").gameObject.activeSelf){
				this.gameObject.transform.FindChild("IMG_PROGRESS_BORDER").gameObject.SetActive(true);
			}
			if(!this.gameObject.transform.FindChild("FILL_PROGRESS").gameObject.activeSelf){
				this.gameObject.transform.FindChild("FILL_PROGRESS").gameObject.SetActive(true);
			}
			if(!this.gameObject.transform.FindChild("TEXT_PROGRESS").gameObject.activeSelf){
				this.gameObject.transform.FindChild("TEXT_PROGRESS").gameObject.SetActive(true);
			}


			//=> display on progress
			this.gameObject.transform.FindChild("TEXT_PROGRESS").GetComponent<Text>().text = countText;
			
			//=> fill progress
			this.gameObject.transform.FindChild("FILL_PROGRESS").GetComponent<EnergyBar>().valueCurrent = this.second_diff;
			// The bar fills with elapsed seconds out of reload_time, for example 3000 of 3600. The
			// button stays hidden while the countdown runs.
			this.gameObject.transform.FindChild("FILL_PROGRESS").GetComponent<EnergyBar>().SetValueMax(this.reload_time);
			
			//=> 구매 언이블
			this.gameObject.transform.FindChild("Button").gameObject.SetActive(false);
		}
	}
}
