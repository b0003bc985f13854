/*
 * Counts down one mission's time once per second. startMissionTimer schedules missionTimer, which
 * shows the remaining time, fills a progress bar with the elapsed seconds and counts seconde_diff
 * up. When time runs out it switches the list entry and the detail button to a reward state and
 * stops repeating.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class Script__MissionDetailInfo : MonoBehaviour {

    /*=====( Public Var )========================================================================*/
    GameObject objDetailInfo;

    public string mission_group_code;
    public string mission_code;
    public int object_value;
    public int seconde_diff;

    /// <summary>
    /// PANEL_MISSION must be active when Awake runs.
    /// </summary>
    void Awake(){
        objDetailInfo = GameObject.Find("PANEL_MISSION").gameObject.transform.FindChild("PANEL_MISSION_DETAIL").gameObject;
    }

    public void stopMissionTimer(){
        CancelInvoke("missionTimer");
    }

    public void startMissionTimer(){
        // Cancelling first stops the calls from stacking if the timer is started twice. The first
        // tick runs at once.
        CancelInvoke("missionTimer");
        InvokeRepeating("missionTimer", 0.0f, 1.0f);
        /*=====( 대소문자까지 정확히 )==========*/
    }

    /// <summary>
    /// Remaining time is object_value - seconde_diff seconds. For example, 3725 shows as
    /// 01시간02분05초, and a zero-hour part is dropped. Whole days are counted in the hours.
    /// </summary>
    public void missionTimer(){
        System.TimeSpan t = System.TimeSpan.FromSeconds(Convert.ToSingle(object_value - seconde_diff));
        string answer = string.Format("{0:D2}시간{1:D2}분{2:D2}초",(int)t.TotalHours,t.Minutes,t.Seconds);
        answer = answer.Replace("00시간",string.Empty);
        // A zero minute part is also removed: 3600 shows as 01시간00초.
        answer = answer.Replace("00분",string.Empty);
        objDetailInfo.transform.FindChild("TEXT_PROGRESS").GetComponent<Text>().text = answer;
        objDetailInfo.transform.FindChild("FILL_PROGRESS").GetComponent<EnergyBar>().valueCurrent = seconde_diff;   
        objDetailInfo.transform.FindChild("FILL_PROGRESS").GetComponent<EnergyBar>().SetValueMax(object_value);

        seconde_diff++;

        // The tick that shows zero still runs. For example, with object_value 3, the tick at
        // seconde_diff 3 shows 00초 and then counts up to 4; since 3 minus 4 is negative, the
        // completion text replaces that display.
        if(object_value - seconde_diff < 0){
            // The list entry is named by group code, an underscore, then mission code.
            GameObject objItem = GameObject.Find("LIST_ITEM_MISSION").gameObject.transform.FindChild(mission_group_code+"_"+mission_code).gameObject;
                objItem.transform.FindChild("Button").GetComponent<Image>().color = new Color(0, 255, 0, 255);   
                objItem.transform.FindChild("Button").FindChild("Text").GetComponent<Text>().text = "보상받기";   
                objItem.transform.FindChild("Button").FindChild("Text").GetComponent<Text>().color = new Color(255, 255, 255, 255);   
            objDetailInfo.transform.FindChild("TEXT_PROGRESS").GetComponent<Text>().text = "연구완료";
            objDetailInfo.transform.FindChild("Button").GetComponent<Image>().color = new Color(0, 255, 0, 255);   
            objDetailInfo.transform.FindChild("Button").FindChild("Text").GetComponent<Text>().text = "보상받기";  
            objDetailInfo.transform.FindChild("Button").FindChild("Text").GetComponent<Text>().color = new Color(255, 255, 255, 255);   
            CancelInvoke("missionTimer");
        }
    }
}
