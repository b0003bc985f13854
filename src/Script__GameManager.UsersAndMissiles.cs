/*
 * Handles server results and paging for the other-user lists, the user-detail comparison and
 * missile upgrades. getUserList parses a VOUserInfo JSON result, rebuilds list items under the
 * panel picked by its type, and for the challenge list asks the API for details on the first
 * entry. getUserDetailInfo sums values from the other user's result and from the held voUserInfo,
 * fills the two detail panels and binds the battle button. getMissileList and setMissileUpgrade
 * update voUserInfo and then call getMissileDetailInfo. Shared state includes page_no,
 * total_list_count, userDetailList, voUserInfo and fCoin, and each result handler first shows
 * rtn_message in red and returns when rtn_code is negative.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SmartLocalization;
using System;
using LitJson;
using System.Collections.Generic;

using UnityEngine.SceneManagement;


public partial class Script__GameManager : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    /// <summary>
    /// Steps one page back, with 10 entries per page. It then sets both paging buttons on the named
    /// panel and requests that page. Example: page_no 3 with total_list_count 25 goes to 2,
    /// previous stays shown (2 is not 1), and next stays shown because 20 is less than 25.
    /// </summary>
    public void previousPage(string objName)
    {
        // The click sound object is parented under the object named SOUND. GameObject.Find returns
        // null when no active object has that name, so this line then throws.
        GameObject soundEffect = Instantiate(objPrefabSoundMenuClick, this.transform.position, this.transform.rotation) as GameObject;
        soundEffect.transform.parent = GameObject.Find("SOUND").transform;

        // Keeps page_no from going below 1. On page 1 it stays 1, and the list for page 1 is still
        // requested again.
        if (page_no != 1)
        {
            // 이전으로 가는 버튼 true 
            page_no = page_no - 1;
        }
        // Tests the page number after the decrement, so moving back to page 1 hides the previous
        // button.
        if (page_no != 1)
        {
            GameObject.Find(objName).gameObject.transform.FindChild("PANEL_USER_LIST").gameObject.transform.FindChild("BUTTON_PREVIOUS_PAGE").gameObject.SetActive(true);
        }
        else
        {
            // 이전으로 가는 버튼 false, 총 리스트 카운터가 시작숫자보다 크다면 다음 버튼 true
            GameObject.Find(objName).gameObject.transform.FindChild("PANEL_USER_LIST").gameObject.transform.FindChild("BUTTON_PREVIOUS_PAGE").gameObject.SetActive(false);
        }
        // Next is shown only while entries remain past this page. On page 2 with 20 entries, 20 is
        // not less than 20, so it is hidden.
        if (page_no * 10 < total_list_count)
        {
            GameObject.Find(objName).gameObject.transform.FindChild("PANEL_USER_LIST").gameObject.transform.FindChild("BUTTON_NEXT_PAGE").gameObject.SetActive(true);
        }

        else
        {
            GameObject.Find(objName).gameObject.transform.FindChild("PANEL_USER_LIST").gameObject.transform.FindChild("BUTTON_NEXT_PAGE").gameObject.SetActive(false);
        }
        // Runs after the buttons are set; the list itself is rebuilt when the server result
        // reaches getUserList.
        this.callGetOtherPlyerList(page_no);
    }


    /// <summary>
    /// Closes the victory panel by passing its name to eventClick, the same route the panel's close
    /// button takes.
    /// </summary>
    public void autoCLose()
    {
        this.eventClick("PANEL_VICTORY_CLOSE");
    }

    /// <summary>
    /// type decides where the items go. CHALLENGE uses the challenge user list, NEWUSER uses the
    /// other-player user list, and TOPRANK uses the top-rank list. With any other value the clones
    /// get no parent set here.
    /// </summary>
    public void getUserList(string Result, string type)
    {
        VOUserInfo voGameInfo = JsonMapper.ToObject<VOUserInfo>(Result);

        // On an error code nothing is changed: old items, total_list_count and userDetailList stay
        // as they were.
        if (voGameInfo.rtn_code < 0)
        {
            StartCoroutine(message(voGameInfo.rtn_message, Color.red, 0f));
            return;
        }

        // Saved for previousPage, which compares it with page_no * 10 to decide on the next
        // button.
        total_list_count = voGameInfo.total_list_count;
        List<VOUserList> data = voGameInfo.userPlayerList;
        
        // TOPRANK keeps existing items. Every other type destroys every object tagged
        // USER_LIST_ITEM in the scene, in any panel. Unity's Destroy takes effect at the end of
        // the frame, so old and new items coexist until then.
        if (type != "TOPRANK")
        {
            GameObject[] gos = GameObject.FindGameObjectsWithTag("USER_LIST_ITEM");

            foreach (GameObject go in gos)
            {
                Destroy(go);
            }
        }
        /* 나랑 공유할만한 모든 정보 Dictionary에 담기 */
        userDetailList = new Dictionary<int, object>();

        // Holds the position of the item placed last, so each new item is placed relative to it.
        Vector3 lastPosition = Vector3.zero;
        
        /* 개수만큼 리스트 생성*/
        for (int i = 0; i < data.Count; i++)
        {
            VOUserList item = data[i];

            // Keys are indexes within this result (0 to Count-1), and the dictionary is replaced
            // on each call. The same index therefore points to a different user after the page
            // changes.
            userDetailList.Add(i, item);
            GameObject clone = Instantiate(objPrefabUserItem);

            // Naming the clone after user_no lets a later lookup by name find the row for that
            // user.
            clone.name = item.user_no;
            //ITEM_USER_LIST
            RectTransform RT = clone.GetComponent<RectTransform>();
            // The parent is set before the position, scale and rotation below, so those local
            // values are taken relative to the new parent.
            if (type == "CHALLENGE")
            {
                //Panel_Challenge를 참조하여 user_list의 부모를 강제한다.
                clone.transform.SetParent(GameObject.Find("PANEL_WORLDMAP").gameObject.transform.FindChild("PANEL_CHALLENGE").transform.FindChild("PANEL_USER_LIST").transform);
            }
            else if (type == "NEWUSER")
            {
                //Panel_OTHER_PLAYER를 참조하여 user_list의 부모를 강제한다.
                clone.transform.SetParent(GameObject.Find("PANEL_WORLDMAP").gameObject.transform.FindChild("PANEL_OTHER_PLAYER").transform.FindChild("PANEL_USER_LIST").transform);
            }
            else if (type == "TOPRANK")
            {
                //Panel_OTHER_PLAYER를 참조하여 user_list의 부모를 강제한다.
                clone.transform.SetParent(GameObject.Find("PANEL_WORLDMAP").gameObject.transform.FindChild("PANEL_OTHER_PLAYER").transform.FindChild("PANEL_TOPRANK_LIST").transform);
            }

            // The first item sits at the prefab's own localPosition, and each later one sits 30
            // units below the one before it. With the prefab at y = 100, items land at 100, 70, 40
            // and so on.
            if (i == 0)
            {

                // Only the challenge list fetches details, and only for the first entry, so the
                // detail panel opens filled with that user.
                if (type == "CHALLENGE")
                {
                    // 강제로 한명은 디테일 정보 호출
                    Dictionary<string, object> parameter = new Dictionary<string, object>();
                    Dictionary<string, string> dictionary = new Dictionary<string, string>();

                    // The request carries this player's stored number, the listed user's number
                    // and the held version, serialised into one jsonData field.
                    parameter.Add("encryption_user_no", PlayerPrefs.GetString("encryption_user_no"));
                    parameter.Add("other_user_no", item.user_no);
                    parameter.Add("ver", this.voUserInfo.ver);
                    dictionary.Add("jsonData", JsonMapper.ToJson(parameter));

                    Singleton<Script__API>.GetInstance.callAPI("getUserDetailInfo", "getUserDetailInfo", dictionary);
                    
				
                }
                // Assigned after SetParent so the value counts from the new parent rather than
                // from world space.
                RT.transform.localPosition = this.objPrefabUserItem.transform.localPosition;
                lastPosition = RT.transform.localPosition;

            }
            else
            {
                RT.transform.localPosition = new Vector3(lastPosition.x, lastPosition.y - 30f, lastPosition.z);
                lastPosition = RT.transform.localPosition;
            }
            // SetParent keeps the world transform by default, which can change the clone's local
            // scale and rotation. These two lines reset them to the prefab's values.
            RT.transform.localScale = this.objPrefabUserItem.transform.localScale;
            RT.transform.localRotation = this.objPrefabUserItem.transform.localRotation;

            // Each Text child is looked up by name. A prefab missing any of these children makes
            // FindChild return null and the line throw.
            clone.transform.FindChild("TEXT_SHIP_LEVEL").gameObject.GetComponent<Text>().text = item.level;
            clone.transform.FindChild("TEXT_TEAM_NAME").gameObject.GetComponent<Text>().text = item.teamname;
            // coin is parsed as a float and converted to UInt64, which rounds to the nearest whole
            // number: "1234.6" shows as 1235. A non-numeric string throws FormatException.
            clone.transform.FindChild("TEXT_REWARD").gameObject.GetComponent<Text>().text = Convert.ToUInt64(Convert.ToSingle(item.coin)).ToString();
            clone.transform.FindChild("IMG_LEAGUE").FindChild("Text").gameObject.GetComponent<Text>().text = item.league_name;

            #region // ITEM_LIST 생성시 LEAGUE 
            // Every item starts with sprite 0. league_no 1 to 5 only change the tint: yellow,
            // green, cyan, red, black. 6 sets a white tint with sprite 1. Any other value keeps
            // sprite 0 and the prefab's colour.
            clone.transform.FindChild("IMG_LEAGUE").gameObject.GetComponent<Image>().sprite = sprLeagueVIP[0];
            if (item.league_no == 1)
            {
                clone.transform.FindChild("IMG_LEAGUE").gameObject.GetComponent<Image>().color = new Color32(255, 255, 0, 255);
                
            }
            else if (item.league_no == 2)
            {
                clone.transform.FindChild("IMG_LEAGUE").gameObject.GetComponent<Image>().color = new Color32(0, 255, 0, 255);
              
            }
            else if (item.league_no == 3)
            {
                clone.transform.FindChild("IMG_LEAGUE").gameObject.GetComponent<Image>().color = new Color32(0, 255, 255, 255);
               
            }
            else if (item.league_no == 4)
            {
                clone.transform.FindChild("IMG_LEAGUE").gameObject.GetComponent<Image>().color = new Color32(255, 0, 0, 255);
              
            }
			else if (item.league_no == 5)
			{
				clone.transform.FindChild("IMG_LEAGUE").gameObject.GetComponent<Image>().color = new Color32(0, 0, 0, 255);
               
			}
            else if (item.league_no == 6)
            {
                clone.transform.FindChild("IMG_LEAGUE").gameObject.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                clone.transform.FindChild("IMG_LEAGUE").gameObject.GetComponent<Image>().sprite = sprLeagueVIP[1];
            }
            #endregion
        }

    }

    /// <summary>
    /// Compares the user in Result (home side) with this player's held voUserInfo (away side). Both
    /// totals are computed the same way, both panels are filled, the energy bar is set, and the
    /// home button is bound to start a challenge battle with that user.
    /// </summary>
    public void getUserDetailInfo(string Result, string nation)
    {
        this.sound("menuClick");
        /* 정보 불러오기 */
        VOUserInfo voUserListDetail = JsonMapper.ToObject<VOUserInfo>(Result);

        // A null parse shows a fixed message and leaves both panels untouched.
        if (voUserListDetail == null)
        {
            StartCoroutine(message("정보를 불러오지 못했습니다. 다시 시도해 주세요", Color.red, 0f));
            return;
        }
        else
        {
            if (voUserListDetail.rtn_code < 0)
            {
                StartCoroutine(message(voUserListDetail.rtn_message, Color.red, 0f));
                return;
            }
        }


        GameObject soundEffect = Instantiate(objPrefabSoundMenuClick, this.transform.position, this.transform.rotation) as GameObject;
        soundEffect.transform.parent = GameObject.Find("SOUND").transform;

        // Both panels are activated first because GameObject.Find only finds active objects, and
        // the next two lines look up PANEL_USER_DETAIL by name.
        GameObject.Find("PANEL_WORLDMAP").gameObject.transform.FindChild("PANEL_CHALLENGE").gameObject.SetActive(true);
        GameObject.Find("PANEL_WORLDMAP").gameObject.transform.FindChild("PANEL_CHALLENGE").gameObject.transform.FindChild("PANEL_USER_DETAIL").gameObject.SetActive(true);

        GameObject homeUserDetail = GameObject.Find("PANEL_USER_DETAIL").gameObject.transform.FindChild("DETAIL_HOME").gameObject;
        GameObject awayUserDetail = GameObject.Find("PANEL_USER_DETAIL").gameObject.transform.FindChild("DETAIL_AWAY").gameObject;

        // 상대방 데미지 
        ulong userAttackPower = 0;
        // A field counts only when it is not null, not empty and not "0". It then adds its numeric
        // value plus a fixed amount for its slot. Example: F14da_val "5" and F16da_val "0" give 5
        // + 10 = 15. A non-numeric or negative string makes Convert.ToUInt64 throw.
        if (!(voUserListDetail.F14da_val == null || voUserListDetail.F14da_val == string.Empty || voUserListDetail.F14da_val == "0"))
        {
            userAttackPower = userAttackPower + Convert.ToUInt64(voUserListDetail.F14da_val) + 10;
        }
        if (!(voUserListDetail.F16da_val == null || voUserListDetail.F16da_val == string.Empty || voUserListDetail.F16da_val == "0"))
        {
            userAttackPower = userAttackPower + Convert.ToUInt64(voUserListDetail.F16da_val) + 25;
        }
        if (!(voUserListDetail.F18da_val == null || voUserListDetail.F18da_val == string.Empty || voUserListDetail.F18da_val == "0"))
        {
            userAttackPower = userAttackPower + Convert.ToUInt64(voUserListDetail.F18da_val) + 50;
        }
        if (!(voUserListDetail.F15da_val == null || voUserListDetail.F15da_val == string.Empty || voUserListDetail.F15da_val == "0"))
        {
            userAttackPower = userAttackPower + Convert.ToUInt64(voUserListDetail.F15da_val) + 100;
        }
        if (!(voUserListDetail.F35da_val == null || voUserListDetail.F35da_val == string.Empty || voUserListDetail.F35da_val == "0"))
        {
            userAttackPower = userAttackPower + Convert.ToUInt64(voUserListDetail.F35da_val) + 200;
        }
        if (!(voUserListDetail.F22da_val == null || voUserListDetail.F22da_val == string.Empty || voUserListDetail.F22da_val == "0"))
        {
            userAttackPower = userAttackPower + Convert.ToUInt64(voUserListDetail.F22da_val) + 300;
        }

        // 상대방 파워
        ulong userStaticPower = userAttackPower;
        // The total starts from the sum above and adds each counted df value plus its fixed
        // amount. Continuing the example, F14df_val "3" gives 15 + 3 + 800 = 818.
        if (!(voUserListDetail.F14df_val == null || voUserListDetail.F14df_val == string.Empty || voUserListDetail.F14df_val == "0"))
        {
            userStaticPower = userStaticPower + Convert.ToUInt64(voUserListDetail.F14df_val) + 800;
        }
        if (!(voUserListDetail.F16df_val == null || voUserListDetail.F16df_val == string.Empty || voUserListDetail.F16df_val == "0"))
        {
            userStaticPower = userStaticPower + Convert.ToUInt64(voUserListDetail.F16df_val) + 2500;
        }
        if (!(voUserListDetail.F18df_val == null || voUserListDetail.F18df_val == string.Empty || voUserListDetail.F18df_val == "0"))
        {
            userStaticPower = userStaticPower + Convert.ToUInt64(voUserListDetail.F18df_val) + 5000;
        }
        if (!(voUserListDetail.F15df_val == null || voUserListDetail.F15df_val == string.Empty || voUserListDetail.F15df_val == "0"))
        {
            userStaticPower = userStaticPower + Convert.ToUInt64(voUserListDetail.F15df_val) + 20000;
        }
        if (!(voUserListDetail.F35df_val == null || voUserListDetail.F35df_val == string.Empty || voUserListDetail.F35df_val == "0"))
        {
            userStaticPower = userStaticPower + Convert.ToUInt64(voUserListDetail.F35df_val) + 30000;
        }
        if (!(voUserListDetail.F22df_val == null || voUserListDetail.F22df_val == string.Empty || voUserListDetail.F22df_val == "0"))
        {
            userStaticPower = userStaticPower + Convert.ToUInt64(voUserListDetail.F22df_val) + 90000;
        }


        /* 상대방 정보 */
        homeUserDetail.transform.FindChild("IMG_NATION").GetComponent<Image>().sprite = sprNation[Convert.ToInt32(voUserListDetail.nation) - 1];
        // The nation sprite above is picked with a 1-based nation: "1" selects sprNation[0]. A
        // value of 0 or past the array's length throws.
        homeUserDetail.transform.FindChild("TEXT_TEAM_NAME").GetComponent<Text>().text = voUserListDetail.teamname;
        // The fields below show the _lvl strings, while the total shown next is built from the
        // _val strings.
        homeUserDetail.transform.FindChild("TEXT_NP").GetComponent<Text>().text = voUserListDetail.level.ToString();
        homeUserDetail.transform.FindChild("TEXT_STATIC_POWER").GetComponent<Text>().text = userStaticPower.ToString();

        /* 상대방 방어력 */
        homeUserDetail.transform.FindChild("TEXT_DEFNESE_F14_VALUE").GetComponent<Text>().text = voUserListDetail.F14df_lvl;
        homeUserDetail.transform.FindChild("TEXT_DEFNESE_F16_VALUE").GetComponent<Text>().text = voUserListDetail.F16df_lvl;
        homeUserDetail.transform.FindChild("TEXT_DEFNESE_F18_VALUE").GetComponent<Text>().text = voUserListDetail.F18df_lvl;
        homeUserDetail.transform.FindChild("TEXT_DEFNESE_F15_VALUE").GetComponent<Text>().text = voUserListDetail.F15df_lvl;
        homeUserDetail.transform.FindChild("TEXT_DEFNESE_F35_VALUE").GetComponent<Text>().text = voUserListDetail.F35df_lvl;
        homeUserDetail.transform.FindChild("TEXT_DEFNESE_F22_VALUE").GetComponent<Text>().text = voUserListDetail.F22df_lvl;

        /* 상대방 공격력 */
        homeUserDetail.transform.FindChild("TEXT_DAMAGE_F14_VALUE").GetComponent<Text>().text = voUserListDetail.F14da_lvl;
        homeUserDetail.transform.FindChild("TEXT_DAMAGE_F16_VALUE").GetComponent<Text>().text = voUserListDetail.F16da_lvl;
        homeUserDetail.transform.FindChild("TEXT_DAMAGE_F18_VALUE").GetComponent<Text>().text = voUserListDetail.F18da_lvl;
        homeUserDetail.transform.FindChild("TEXT_DAMAGE_F15_VALUE").GetComponent<Text>().text = voUserListDetail.F15da_lvl;
        homeUserDetail.transform.FindChild("TEXT_DAMAGE_F35_VALUE").GetComponent<Text>().text = voUserListDetail.F35da_lvl;
        homeUserDetail.transform.FindChild("TEXT_DAMAGE_F22_VALUE").GetComponent<Text>().text = voUserListDetail.F22da_lvl;

        // 내 방어력 및 공격력 
        ulong meUserAttackPower = 0;
        // The same rules as for the other user, applied to the held voUserInfo rather than to
        // anything in Result. The away side therefore shows whatever the last load or upgrade left
        // there.
        if (!(voUserInfo.F14da_val == null || voUserInfo.F14da_val == string.Empty || voUserInfo.F14da_val == "0"))
        {
            meUserAttackPower = meUserAttackPower + Convert.ToUInt64(voUserInfo.F14da_val) + 10;
        }
        if (!(voUserInfo.F16da_val == null || voUserInfo.F16da_val == string.Empty || voUserInfo.F16da_val == "0"))
        {
            meUserAttackPower = meUserAttackPower + Convert.ToUInt64(voUserInfo.F16da_val) + 25;
        }
        if (!(voUserInfo.F18da_val == null || voUserInfo.F18da_val == string.Empty || voUserInfo.F18da_val == "0"))
        {
            meUserAttackPower = meUserAttackPower + Convert.ToUInt64(voUserInfo.F18da_val) + 50;
        }
        if (!(voUserInfo.F15da_val == null || voUserInfo.F15da_val == string.Empty || voUserInfo.F15da_val == "0"))
        {
            meUserAttackPower = meUserAttackPower + Convert.ToUInt64(voUserInfo.F15da_val) + 100;
        }
        if (!(voUserInfo.F35da_val == null || voUserInfo.F35da_val == string.Empty || voUserInfo.F35da_val == "0"))
        {
            meUserAttackPower = meUserAttackPower + Convert.ToUInt64(voUserInfo.F35da_val) + 200;
        }
        if (!(voUserInfo.F22da_val == null || voUserInfo.F22da_val == string.Empty || voUserInfo.F22da_val == "0"))
        {
            meUserAttackPower = meUserAttackPower + Convert.ToUInt64(voUserInfo.F22da_val) + 300;
        }

        // 내 파워
        ulong meUserStaticPower = meUserAttackPower;
        if (!(voUserInfo.F14df_val == null || voUserInfo.F14df_val == string.Empty || voUserInfo.F14df_val == "0"))
        {
            meUserStaticPower = meUserStaticPower + Convert.ToUInt64(voUserInfo.F14df_val) + 800;
        }
        if (!(voUserInfo.F16df_val == null || voUserInfo.F16df_val == string.Empty || voUserInfo.F16df_val == "0"))
        {
            meUserStaticPower = meUserStaticPower + Convert.ToUInt64(voUserInfo.F16df_val) + 2500;
        }
        if (!(voUserInfo.F18df_val == null || voUserInfo.F18df_val == string.Empty || voUserInfo.F18df_val == "0"))
        {
            meUserStaticPower = meUserStaticPower + Convert.ToUInt64(voUserInfo.F18df_val) + 5000;
        }
        if (!(voUserInfo.F15df_val == null || voUserInfo.F15df_val == string.Empty || voUserInfo.F15df_val == "0"))
        {
            meUserStaticPower = meUserStaticPower + Convert.ToUInt64(voUserInfo.F15df_val) + 20000;
        }
        if (!(voUserInfo.F35df_val == null || voUserInfo.F35df_val == string.Empty || voUserInfo.F35df_val == "0"))
        {
            meUserStaticPower = meUserStaticPower + Convert.ToUInt64(voUserInfo.F35df_val) + 30000;
        }
        if (!(voUserInfo.F22df_val == null || voUserInfo.F22df_val == string.Empty || voUserInfo.F22df_val == "0"))
        {
            meUserStaticPower = meUserStaticPower + Convert.ToUInt64(voUserInfo.F22df_val) + 90000;
        }

        /* 내정보 */
        awayUserDetail.transform.FindChild("IMG_NATION").GetComponent<Image>().sprite = sprNation[Convert.ToInt32(voUserInfo.nation) - 1];
        // Mirrors the home panel with this player's values.
        awayUserDetail.transform.FindChild("TEXT_TEAM_NAME").GetComponent<Text>().text = voUserInfo.teamname;
        awayUserDetail.transform.FindChild("TEXT_NP").GetComponent<Text>().text = voUserInfo.level.ToString();
        awayUserDetail.transform.FindChild("TEXT_STATIC_POWER").GetComponent<Text>().text = meUserStaticPower.ToString();

        /* 내 방어력 */
        awayUserDetail.transform.FindChild("TEXT_DEFNESE_F14_VALUE").GetComponent<Text>().text = voUserInfo.F14df_lvl;
        awayUserDetail.transform.FindChild("TEXT_DEFNESE_F16_VALUE").GetComponent<Text>().text = voUserInfo.F16df_lvl;
        awayUserDetail.transform.FindChild("TEXT_DEFNESE_F18_VALUE").GetComponent<Text>().text = voUserInfo.F18df_lvl;
        awayUserDetail.transform.FindChild("TEXT_DEFNESE_F15_VALUE").GetComponent<Text>().text = voUserInfo.F15df_lvl;
        awayUserDetail.transform.FindChild("TEXT_DEFNESE_F35_VALUE").GetComponent<Text>().text = voUserInfo.F35df_lvl;
        awayUserDetail.transform.FindChild("TEXT_DEFNESE_F22_VALUE").GetComponent<Text>().text = voUserInfo.F22df_lvl;

        /* 내 공격력 */
        awayUserDetail.transform.FindChild("TEXT_DAMAGE_F14_VALUE").GetComponent<Text>().text = voUserInfo.F14da_lvl;
        awayUserDetail.transform.FindChild("TEXT_DAMAGE_F16_VALUE").GetComponent<Text>().text = voUserInfo.F16da_lvl;
        awayUserDetail.transform.FindChild("TEXT_DAMAGE_F18_VALUE").GetComponent<Text>().text = voUserInfo.F18da_lvl;
        awayUserDetail.transform.FindChild("TEXT_DAMAGE_F15_VALUE").GetComponent<Text>().text = voUserInfo.F15da_lvl;
        awayUserDetail.transform.FindChild("TEXT_DAMAGE_F35_VALUE").GetComponent<Text>().text = voUserInfo.F35da_lvl;
        awayUserDetail.transform.FindChild("TEXT_DAMAGE_F22_VALUE").GetComponent<Text>().text = voUserInfo.F22da_lvl;

        // The bar's current value is this player's total and its maximum is both totals added, so
        // the fill shows this player's share. Example: 818 against 2000 fills 818 of 2818.
        // Convert.ToInt32 throws once a total exceeds int.MaxValue.
        GameObject.Find("PANEL_USER_DETAIL").gameObject.transform.FindChild("STATIC_BAR").gameObject.GetComponent<EnergyBar>().valueCurrent = Convert.ToInt32(meUserStaticPower);
        GameObject.Find("PANEL_USER_DETAIL").gameObject.transform.FindChild("STATIC_BAR").gameObject.GetComponent<EnergyBar>().SetValueMax(Convert.ToInt32(userStaticPower + meUserStaticPower));
        // Re-enables the challenge button for each detail shown.
        GameObject.Find("PANEL_USER_DETAIL").gameObject.transform.FindChild("DETAIL_HOME").gameObject.transform.FindChild("Button").GetComponent<Button>().interactable = true;

        #region
        // Round-trips the parsed result through JsonData and rewrites level as a string before
        // mapping it into the VOCommonCode that battle receives.
        string detailJson = JsonMapper.ToJson(voUserListDetail);
        LitJson.JsonData detailJsonData = JsonMapper.ToObject(detailJson);
        detailJsonData["level"] = detailJsonData["level"].ToString();
        VOCommonCode voUserListHome = JsonMapper.ToObject<VOCommonCode>(detailJsonData.ToJson());

        // Old listeners are removed first. Without this, each detail view would add another
        // handler, and one click would start a battle for every user viewed before.
        homeUserDetail.transform.FindChild("Button").GetComponent<Button>().onClick.RemoveAllListeners();
        homeUserDetail.transform.FindChild("Button").GetComponent<Button>().onClick.AddListener(() =>
        {
            // The lambda captures this call's voUserListHome, so the button battles the user shown
            // now.
            this.battle(voUserListHome, true, "challenge");
        });
        #endregion

    }


    /// <summary>
    /// Server callback for the missile list. On an error code the message is shown and the held
    /// list and the tab are left as they were.
    /// </summary>
    public void getMissileList(string Result)
    {
        /* 정보 불러오기 */
        VOUserInfo voMissileResult = JsonMapper.ToObject<VOUserInfo>(Result);

        if (voMissileResult.rtn_code < 0)
        {
            StartCoroutine(message(voMissileResult.rtn_message, Color.red, 0f));
            return;
        }

        // Replaces the held list as a whole. getMissileDetailInfo then reads the held voUserInfo.
        this.voUserInfo.listMissileCommonCode = voMissileResult.listMissileCommonCode;

        GameObject.Find("PANEL_MYPAGE").gameObject.transform.FindChild("PANEL_TAP_MISSILE").gameObject.SetActive(true);

        // Opens the tab on missile code "1".
        getMissileDetailInfo("1");
    }

    /// <summary>
    /// code "1" to "6" selects which missile's _lvl and _val are raised by one. Any other code
    /// raises neither, but iron, coin and the tab still update.
    /// </summary>
    public void setMissileUpgrade(string Result, string code)
    {
        VOUserInfo user = JsonMapper.ToObject<VOUserInfo>(Result);

        if (user.rtn_code < 0)
        {
            StartCoroutine(message(user.rtn_message, Color.red, 0f));
            return;
        }

        // Iron comes from the server result rather than being worked out here. N0 adds group
        // separators by the current culture, so 1234567 shows as "1,234,567".
        voUserInfo.iron = user.iron;
        this.textIronByWorldMap.text = Convert.ToUInt64(voUserInfo.iron).ToString("N0");

        if ("1".Equals(code))
        {
            // The strings are parsed, raised and written back: "4" becomes "5". A non-numeric held
            // value throws.
            voUserInfo.F14mi_lvl = (Convert.ToUInt64(voUserInfo.F14mi_lvl) + 1).ToString();
            voUserInfo.F14mi_val = (Convert.ToUInt64(voUserInfo.F14mi_val) + 1).ToString();
        }
        else if ("2".Equals(code))
        {
            voUserInfo.F16mi_lvl = (Convert.ToUInt64(voUserInfo.F16mi_lvl) + 1).ToString();
            voUserInfo.F16mi_val = (Convert.ToUInt64(voUserInfo.F16mi_val) + 1).ToString();
        }
        else if ("3".Equals(code))
        {
            voUserInfo.F18mi_lvl = (Convert.ToUInt64(voUserInfo.F18mi_lvl) + 1).ToString();
            voUserInfo.F18mi_val = (Convert.ToUInt64(voUserInfo.F18mi_val) + 1).ToString();
        }
        else if ("4".Equals(code))
        {
            voUserInfo.F15mi_lvl = (Convert.ToUInt64(voUserInfo.F15mi_lvl) + 1).ToString();
            voUserInfo.F15mi_val = (Convert.ToUInt64(voUserInfo.F15mi_val) + 1).ToString();
        }
        else if ("5".Equals(code))
        {
            voUserInfo.F35mi_lvl = (Convert.ToUInt64(voUserInfo.F35mi_lvl) + 1).ToString();
            voUserInfo.F35mi_val = (Convert.ToUInt64(voUserInfo.F35mi_val) + 1).ToString();
        }
        else if ("6".Equals(code))
        {
            voUserInfo.F22mi_lvl = (Convert.ToUInt64(voUserInfo.F22mi_lvl) + 1).ToString();
            voUserInfo.F22mi_val = (Convert.ToUInt64(voUserInfo.F22mi_val) + 1).ToString();
        }

        // Lowers the local coin count by the spend_coin the server reports.
        fCoin = fCoin - Convert.ToUInt64(user.spend_coin);
        GameObject.Find("PANEL_MYPAGE").gameObject.transform.FindChild("PANEL_TAP_MISSILE").gameObject.SetActive(true);

        // Refreshes the detail for the missile just upgraded, so it shows the raised values.
        getMissileDetailInfo(code);
    }
}
