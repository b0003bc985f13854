/*
 * Handles two league API responses and turns them into UI. getMyLeagueInfo parses the league JSON,
 * shows the league and round names, and restarts a one-second countdown. It then rebuilds the team
 * standings rows and the VS round rows from prefabs. Each finished round's button sends a
 * setConfirmVSReward request with the round number. setConfirmVSReward finds its row by the object
 * name "VS_NO_" plus vs_no, so getMyLeagueInfo must have built that row first; it then recolours
 * the row's button and fills and opens the result panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Text;
using LitJson; // Add More ~ System.Text and LitJson
using UnityEngine.SceneManagement;
using SmartLocalization;
using Mad.UI;
using Mad.Utils;

public partial class Script__GameManager : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// 내 리그 정보
    /// </summary>
    /// <param name="Result"></param>
    public void getMyLeagueInfo(string Result)
    {
        // The whole response is mapped onto VOMyLeagueInfo; a negative rtn_code stops the method
        // before any UI changes, after showing rtn_message in red.
        VOMyLeagueInfo apiResult = JsonMapper.ToObject<VOMyLeagueInfo>(Result);
        
        // api 오류 처리
        if (apiResult.rtn_code < 0)
        {
            StartCoroutine(message(apiResult.rtn_message, Color.red, 0f));
            return;
        }

        GameObject goPanelLeagueList = GameObject.Find("PANEL_LEAGUE").gameObject.transform.FindChild("PANEL_TEAM_LIST").gameObject;

        goPanelLeagueList.transform.FindChild("TEXT_LEAGUE").GetComponent<Text>().text = apiResult.league_name;
        goPanelLeagueList.transform.FindChild("TEXT_VSNO").GetComponent<Text>().text = apiResult.vs_name;
        // vs_remain_time is multiplied by 1000 before it is stored for the remain_time method.
        vs_remain_time = apiResult.vs_remain_time * 1000;
        // CancelInvoke comes first so a repeat call does not leave two repeating remain_time
        // timers running. The new timer fires at once (delay 0) and then every second.
        CancelInvoke("remain_time");
        InvokeRepeating("remain_time", 0, 1f);

        List<VOMyLeagueTeamList> myLeagueTeamList = apiResult.myLeagueTeamList;

        /* 기존 리스트 삭제 */
        GameObject[] goUserList = GameObject.FindGameObjectsWithTag("USER_LIST_ITEM");
        // Every object tagged USER_LIST_ITEM is destroyed so a refresh does not stack new rows on
        // old ones. Unity's Destroy takes effect at the end of the frame, not at once.
        foreach (GameObject goUser in goUserList)
        {
            Destroy(goUser);
        }

        /* 팀 정보 리스트 */
        Vector3 lastPosition = Vector3.zero;
        // Rows are stacked downward 27 units apart. The first row sits at y = 50, so with three
        // teams the rows land at y = 50, 23 and -4.
        for (int i = 0; i < myLeagueTeamList.Count; i++)
        {
            VOMyLeagueTeamList voMyLeagueTeamList = myLeagueTeamList[i];
            // The row is named "MYTEAM_" plus team_no.
            GameObject goTeam = Instantiate(PF_LEAGUE_TEAM_ITEM);
            goTeam.name = "MYTEAM_" + voMyLeagueTeamList.team_no.ToString();
            RectTransform rt = goTeam.GetComponent<RectTransform>();
            goTeam.transform.SetParent((GameObject.Find("PANEL_TEAM_LIST")).transform);
            // The first row is placed at a fixed y of 50. Later rows take their position from the
            // previous row, kept in lastPosition.
            if (i == 0)
            {
                rt.transform.localPosition = PF_LEAGUE_TEAM_ITEM.transform.localPosition;
                rt.transform.localPosition = new Vector3(lastPosition.x, 50f, lastPosition.z);
                lastPosition = rt.transform.localPosition;
            }
            else
            {
                rt.transform.localPosition = new Vector3(lastPosition.x, lastPosition.y - 27f, lastPosition.z);
                lastPosition = rt.transform.localPosition;
            }
            // Scale and rotation are copied from the prefab after reparenting, so the new parent's
            // transform does not change the row's look.
            rt.transform.localScale = PF_LEAGUE_TEAM_ITEM.transform.localScale;
            rt.transform.localRotation = PF_LEAGUE_TEAM_ITEM.transform.localRotation;
            // The rank shown is the list index plus one, so the displayed order is the order of
            // myLeagueTeamList in the response.
            goTeam.transform.FindChild("TEXT_TEAM_RANK").gameObject.GetComponent<Text>().text = (i + 1).ToString();
            goTeam.transform.FindChild("TEXT_TEAM_NAME").gameObject.GetComponent<Text>().text = voMyLeagueTeamList.teamname;
            goTeam.transform.FindChild("TEXT_WIN").gameObject.GetComponent<Text>().text = voMyLeagueTeamList.win.ToString();
            goTeam.transform.FindChild("TEXT_DRAW").gameObject.GetComponent<Text>().text = voMyLeagueTeamList.draw.ToString();
            goTeam.transform.FindChild("TEXT_LOSE").gameObject.GetComponent<Text>().text = voMyLeagueTeamList.lose.ToString();

            /* 나의 팀 처리 */
            if (voUserInfo.user_no.Equals(voMyLeagueTeamList.user_no))
            {
                // Each text field is recoloured only on the row whose user_no equals the signed-in
                // user's voUserInfo.user_no.
                goTeam.transform.FindChild("TEXT_TEAM_RANK").gameObject.GetComponent<Text>().color = new Color(255, 255, 0, 255);
                goTeam.transform.FindChild("TEXT_TEAM_NAME").gameObject.GetComponent<Text>().color = new Color(255, 255, 0, 255);
                goTeam.transform.FindChild("TEXT_WIN").gameObject.GetComponent<Text>().color = new Color(255, 255, 0, 255);
                goTeam.transform.FindChild("TEXT_DRAW").gameObject.GetComponent<Text>().color = new Color(255, 255, 0, 255);
                goTeam.transform.FindChild("TEXT_LOSE").gameObject.GetComponent<Text>().color = new Color(255, 255, 0, 255);
            }

            // The StringBuilder is declared inside the loop. Each button's lambda therefore
            // captures its own team's text, not the last team's.
            StringBuilder sb = new StringBuilder();
            sb.Append("<color='yellow'>" + voMyLeagueTeamList.teamname + "</color> 님의 현재 기록\n");
            sb.Append(" ------------------------------------\n");
            sb.Append("레벨 :" + "<color='yellow'>" + voMyLeagueTeamList.level + "</color>\n");
            sb.Append("전투기 전투력 :" + "<color='yellow'>" + voMyLeagueTeamList.flight_power + "</color>\n");
            sb.Append("점령지 수 :" + "<color='yellow'>" + voMyLeagueTeamList.conquer_count + "</color>\n");
            sb.Append("일간 승수 :" + "<color='yellow'>" + voMyLeagueTeamList.daily_win_count + "</color>\n");

            // Existing listeners are cleared before the popup handler is added, so each click
            // opens only one popup.
            goTeam.transform.FindChild("Button").GetComponent<Button>().onClick.RemoveAllListeners();
            goTeam.transform.FindChild("Button").GetComponent<Button>().onClick.AddListener(
                () => {
                    messagePopUp("", sb.ToString());
                }
            );
        }

        /* VS 리스트 화면 제어 */
        List<VOMyLeagueVSList> myLeagueVSList = apiResult.myLeagueVSList;

        // VS 리스트 사이즈 제어
        RectTransform rectTransform = GameObject.Find("PANEL_VS_LIST").gameObject.transform.FindChild("SCROLL_ITEM_VIEW").transform.FindChild("LIST_ITEM_VS").GetComponent<RectTransform>();
        // The scroll content is 340 wide and 27 high per round, matching the 27-unit row step.
        // Four rounds give a height of 108.
        rectTransform.sizeDelta = new Vector2(340f, (myLeagueVSList.Count * 27));

        /* VS 화면 변경 */
        lastPosition = Vector3.zero;
        // The first VS row is placed at y = Count × 12.7, and each later row 27 lower. With four
        // rounds that gives 50.8, 23.8, -3.2 and -30.2.
        for (int i = 0; i < myLeagueVSList.Count; i++)
        {
            VOMyLeagueVSList voMyLeagueVSList = myLeagueVSList[i];
            GameObject goVSTeam = Instantiate(PF_LEAGUE_VS_ITEM);
            // This name is the key setConfirmVSReward uses with GameObject.Find to reach the row
            // later.
            goVSTeam.name = "VS_NO_" + voMyLeagueVSList.vs_no.ToString();
            RectTransform roRectTransform = goVSTeam.GetComponent<RectTransform>();
            goVSTeam.transform.SetParent((GameObject.Find("PANEL_VS_LIST").gameObject.transform.FindChild("SCROLL_ITEM_VIEW").transform.FindChild("LIST_ITEM_VS")).transform);
            if (i == 0)
            {
                roRectTransform.transform.localPosition = PF_LEAGUE_VS_ITEM.transform.localPosition;
                roRectTransform.transform.localPosition = new Vector3(lastPosition.x, myLeagueVSList.Count * 12.7f, lastPosition.z);
                lastPosition = roRectTransform.transform.localPosition;
            }
            else
            {
                roRectTransform.transform.localPosition = new Vector3(lastPosition.x, lastPosition.y - 27f, lastPosition.z);
                lastPosition = roRectTransform.transform.localPosition;
            }
            roRectTransform.transform.localScale = PF_LEAGUE_VS_ITEM.transform.localScale;
            roRectTransform.transform.localRotation = PF_LEAGUE_VS_ITEM.transform.localRotation;
            goVSTeam.transform.FindChild("TEXT_VS_NO").gameObject.GetComponent<Text>().text = voMyLeagueVSList.vs_no.ToString();
            goVSTeam.transform.FindChild("TEXT_MATCH").gameObject.GetComponent<Text>().text = voMyLeagueVSList.match.ToString();
            goVSTeam.transform.FindChild("TEXT_RESULT").gameObject.GetComponent<Text>().text = voMyLeagueVSList.result.ToString();
            // A round whose result is "미진행" (not yet played) gets its button hidden. Any other
            // result keeps the button and gives it a click handler.
            if (!"미진행".Equals(voMyLeagueVSList.result))
            {
                // When confirm_tag is "Y", the button shows the result text and a colour. Green is
                // for "승리" and grey for "무승부". Any other result string is red.
                if ("Y".Equals(voMyLeagueVSList.confirm_tag))
                {
                    goVSTeam.transform.FindChild("Button").gameObject.transform.FindChild("Text").gameObject.GetComponent<Text>().text = voMyLeagueVSList.result;
                    // 승, 무, 패 버튼 색 변경
                    if ("승리".Equals(voMyLeagueVSList.result))
                    {
                        goVSTeam.transform.FindChild("Button").gameObject.GetComponent<Image>().color = new Color32(0, 255, 0, 255);
                    }
                    else if ("무승부".Equals(voMyLeagueVSList.result))
                    {
                        goVSTeam.transform.FindChild("Button").gameObject.GetComponent<Image>().color = new Color32(100, 100, 100, 255);
                    }
                    else
                    {
                        goVSTeam.transform.FindChild("Button").gameObject.GetComponent<Image>().color = new Color32(255, 0, 0, 255);
                    }

                    /* 버튼에 결과에 따른 팝업 추가 */
                    Dictionary<string, object> paramData = new Dictionary<string, object>();
                    // The request carries the round number and the encryption_user_no string from
                    // PlayerPrefs. These are serialized together as JSON and sent under the single
                    // key jsonData.
                    paramData.Add("vs_no", voMyLeagueVSList.vs_no);
                    paramData.Add("encryption_user_no", PlayerPrefs.GetString("encryption_user_no"));
                    Dictionary<string, string> dic = new Dictionary<string, string>();
                    dic.Add("jsonData", JsonMapper.ToJson(paramData));

                    goVSTeam.transform.FindChild("Button").GetComponent<Button>().onClick.RemoveAllListeners();
                    goVSTeam.transform.FindChild("Button").GetComponent<Button>().onClick.AddListener(
                        () => {
                            // The name "setConfirmVSReward" is passed as both arguments to
                            // callAPI. dic is declared inside the loop, so each button sends its
                            // own round's data.
                            Singleton<Script__API>.GetInstance.callAPI("setConfirmVSReward", "setConfirmVSReward", dic);
                        }
                    );
                }
                else
                {
                    // When confirm_tag is not "Y", the button keeps its prefab text and colour. It
                    // still gets the same setConfirmVSReward request for its round.
                    Dictionary<string, object> paramData = new Dictionary<string, object>();
                    paramData.Add("vs_no", voMyLeagueVSList.vs_no);
                    paramData.Add("encryption_user_no", PlayerPrefs.GetString("encryption_user_no"));
                    Dictionary<string, string> dic = new Dictionary<string, string>();
                    dic.Add("jsonData", JsonMapper.ToJson(paramData));

                    goVSTeam.transform.FindChild("Button").GetComponent<Button>().onClick.RemoveAllListeners();
                    goVSTeam.transform.FindChild("Button").GetComponent<Button>().onClick.AddListener(
                        () =>
                        {
                            Singleton<Script__API>.GetInstance.callAPI("setConfirmVSReward", "setConfirmVSReward", dic);
                        }
                    );
                }
            }
            else
            {
                // Only the Button child is hidden; the round number, match and result texts stay
                // visible.
                goVSTeam.transform.FindChild("Button").gameObject.SetActive(false);
            }
        }
        /* VS 화면 변경 */


        /* VS 리스트 위치 정렬 */
        rectTransform.anchoredPosition = new Vector2(0, (myLeagueVSList.Count * -15));
        /* VS 리스트 위치 정렬 */
    }

    /// <summary>
    /// 리그 결과 확인 확인
    /// </summary>
    /// <param name="Result"></param>
    public void setConfirmVSReward(string Result)
    {
        // The response is read with the same VOMyLeagueInfo type as the league list. Here its
        // vs_no, result, score and opponent fields are used. A negative rtn_code shows the message
        // and stops the method.
        VOMyLeagueInfo apiResult = JsonMapper.ToObject<VOMyLeagueInfo>(Result);

        // api 오류 처리
        if (apiResult.rtn_code < 0)
        {
            StartCoroutine(message(apiResult.rtn_message, Color.red, 0f));
            return;
        }

        // The row is looked up by the name getMyLeagueInfo assigned, so it must already exist and
        // be active for GameObject.Find to return it. The button text is set to the returned
        // result.
        GameObject.Find("VS_NO_" + apiResult.vs_no).gameObject.transform.FindChild("Button").gameObject.transform.FindChild("Text").gameObject.GetComponent<Text>().text = apiResult.result;
        // 승, 무, 패 버튼 색 변경
        if ("승리".Equals(apiResult.result))
        {
            GameObject.Find("VS_NO_" + apiResult.vs_no).gameObject.transform.FindChild("Button").gameObject.GetComponent<Image>().color = new Color32(0, 255, 0, 255);
        }
        else if ("무승부".Equals(apiResult.result))
        {
            GameObject.Find("VS_NO_" + apiResult.vs_no).gameObject.transform.FindChild("Button").gameObject.GetComponent<Image>().color = new Color32(100, 100, 100, 255);
        }
        else
        {
            GameObject.Find("VS_NO_" + apiResult.vs_no).gameObject.transform.FindChild("Button").gameObject.GetComponent<Image>().color = new Color32(255, 0, 0, 255);
        }

        // The result panel is activated, then fetched again through the same Canvas path so it can
        // be filled.
        GameObject.Find("Canvas").gameObject.transform.FindChild("PANEL_WORLDMAP").gameObject.transform.FindChild("PANEL_LEAGUE_RESULT").gameObject.SetActive(true);

        /* 리그 결과 창 데이터 표시 */
        GameObject goLeagueResult = GameObject.Find("Canvas").gameObject.transform.FindChild("PANEL_WORLDMAP").gameObject.transform.FindChild("PANEL_LEAGUE_RESULT").gameObject;

        // VS 라벨
        goLeagueResult.transform.FindChild("TEXT_VS_LABEL").gameObject.GetComponent<Text>().text = "VS " + apiResult.vs_no.ToString() + " 회차 결과";

        // PANEL_AWAY
        goLeagueResult.transform.FindChild("PANEL_AWAY").FindChild("TEXT_ID").gameObject.GetComponent<Text>().text = apiResult.teamname;
        // PANEL_AWAY gets the unprefixed fields of the response: teamname, level, flight_power,
        // conquer_count, daily_win_count and score.
        goLeagueResult.transform.FindChild("PANEL_AWAY").FindChild("LEVEL").FindChild("TEXT_VALUE").gameObject.GetComponent<Text>().text = apiResult.level.ToString();
        goLeagueResult.transform.FindChild("PANEL_AWAY").FindChild("POWER").FindChild("TEXT_VALUE").gameObject.GetComponent<Text>().text = apiResult.flight_power.ToString();
        goLeagueResult.transform.FindChild("PANEL_AWAY").FindChild("CONQUER").FindChild("TEXT_VALUE").gameObject.GetComponent<Text>().text = apiResult.conquer_count.ToString();
        goLeagueResult.transform.FindChild("PANEL_AWAY").FindChild("DAILYWIN").FindChild("TEXT_VALUE").gameObject.GetComponent<Text>().text = apiResult.daily_win_count.ToString();
        goLeagueResult.transform.FindChild("PANEL_AWAY").FindChild("TOTALSCORE").FindChild("TEXT_VALUE").gameObject.GetComponent<Text>().text = apiResult.score.ToString();

        // PANEL_HOME
        goLeagueResult.transform.FindChild("PANEL_HOME").FindChild("TEXT_ID").gameObject.GetComponent<Text>().text = apiResult.vs_teamname;
        // PANEL_HOME gets the vs_ prefixed fields of the same response, in the same order as
        // PANEL_AWAY.
        goLeagueResult.transform.FindChild("PANEL_HOME").FindChild("LEVEL").FindChild("TEXT_VALUE").gameObject.GetComponent<Text>().text = apiResult.vs_level.ToString();
        goLeagueResult.transform.FindChild("PANEL_HOME").FindChild("POWER").FindChild("TEXT_VALUE").gameObject.GetComponent<Text>().text = apiResult.vs_flight_power.ToString();
        goLeagueResult.transform.FindChild("PANEL_HOME").FindChild("CONQUER").FindChild("TEXT_VALUE").gameObject.GetComponent<Text>().text = apiResult.vs_conquer_count.ToString();
        goLeagueResult.transform.FindChild("PANEL_HOME").FindChild("DAILYWIN").FindChild("TEXT_VALUE").gameObject.GetComponent<Text>().text = apiResult.vs_daily_win_count.ToString();
        goLeagueResult.transform.FindChild("PANEL_HOME").FindChild("TOTALSCORE").FindChild("TEXT_VALUE").gameObject.GetComponent<Text>().text = apiResult.vs_score.ToString();

        // 에너지바
        goLeagueResult.transform.FindChild("STATIC_BAR").gameObject.GetComponent<EnergyBar>().SetValueMax(apiResult.score + apiResult.vs_score);
        goLeagueResult.transform.FindChild("STATIC_BAR").gameObject.GetComponent<EnergyBar>().valueCurrent = apiResult.score;
        

        // 결과 창 애니메이션
        StartCoroutine(resultAnimation(apiResult));
    }

}
