/*
 * Part of Script__GameManager that handles the language popup and relabels the UI through
 * SmartLocalization. It also opens the multiplayer panel, finds the nearest tagged object and logs
 * pointer events. The chosen language code is saved in PlayerPrefs under "lang". Each
 * LANGUAGE-tagged option whose name matches the code shows its "Image" child as the selection
 * mark. language saves a choice and relabels the UI; languagePopUp only reads the saved value to
 * mark an option.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using SmartLocalization;
using LitJson;

using BestHTTP;
using BestHTTP.WebSocket;
using UnityEngine.EventSystems;

public partial class Script__GameManager : MonoBehaviour,IPointerDownHandler,IPointerUpHandler {
	
	public void languagePopUp(){
		isPopUp = true;
		// The panel is activated before the tag search below, because FindGameObjectsWithTag
		// returns only active objects.
		GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_LANGUAGE").gameObject.SetActive(true);

		// GetString returns an empty string when the key is unset, so on first run no option is
		// marked.
		if(PlayerPrefs.GetString("lang") != string.Empty){
			GameObject[] objLangs = GameObject.FindGameObjectsWithTag("LANGUAGE");
			foreach(GameObject objLang in objLangs){
				if(objLang.name == PlayerPrefs.GetString("lang")){                  
                    objLang.transform.FindChild("Image").gameObject.SetActive(true);
				}else{
                    objLang.transform.FindChild("Image").gameObject.SetActive(false);
				}
			}	
		}
	}

	/// <summary>
	/// lang must equal the name of a child under PANEL_LANGUAGE. All marks are cleared first and
	/// then only that child's mark is shown.
	/// </summary>
	public void language(string lang){
        sound("menuClick");
		GameObject[] objLangs = GameObject.FindGameObjectsWithTag("LANGUAGE");
		foreach(GameObject objLang in objLangs){
            objLang.transform.FindChild("Image").gameObject.SetActive(false);
		}

        GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_LANGUAGE").gameObject.transform.FindChild(lang).gameObject.transform.FindChild("Image").gameObject.SetActive(true);
		setLanguage(lang);
	}

	public void setLanguage(string lang){
		PlayerPrefs.SetString("lang", lang);

        // The language must change before any GetTextValue call below, or the labels keep the old
        // text.
        LanguageManager.Instance.ChangeLanguage(lang);

        GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_LANGUAGE").gameObject.transform.FindChild("TEXT_LABEL").GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("hello");
        GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_LANGUAGE").gameObject.transform.FindChild("BUTTON").gameObject.transform.FindChild("Text").GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("goTutorial");

        // Labels reached with GameObject.Find must be active when this runs, since that call skips
        // inactive objects. Labels under PANEL_POPUP or Canvas are reached with FindChild from an
        // active parent, which also finds inactive children.
        GameObject.Find("TEXT_NAVY_UNIT").GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("navyText");
        GameObject.Find("TEXT_COIN_PER").GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("coinGrowthText");
        GameObject.Find("TEXT_NEXT_LEVEL_CONDITION_KM").GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("bossText");

        GameObject.Find("TOGGLE_AUTO_BOOSTER").gameObject.transform.FindChild("Label").GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("boosterAutoUseText");
        GameObject.Find("TEXT_BOOSTER").GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("boosterText");
        GameObject.Find("TEXT_SUPER_BOOSTER").GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("superBoosterText");
        GameObject.Find("TEXT_MULTI").GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("pentagonText");

        GameObject.Find("TEXT_SETTING").GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("settingText");
        GameObject.Find("TEXT_SHOP").GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("shopText");
        GameObject.Find("TEXT_ITEM").GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("itemText");
        GameObject.Find("TEXT_HELP").GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("helpText");

        GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_EXIT").gameObject.transform.FindChild("Text").GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("exitText");

        GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_SETTING").gameObject.transform.FindChild("TEXT_VOLUME_EXPLOSION").GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("vol1");
        GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_SETTING").gameObject.transform.FindChild("TEXT_VOLUME_MISSILE").GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("vol2");
        GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_SETTING").gameObject.transform.FindChild("TEXT_VOLUME_COIN").GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("vol3");
        GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_SETTING").gameObject.transform.FindChild("TEXT_VOLUME_WARNING").GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("vol4");
        GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_SETTING").gameObject.transform.FindChild("TEXT_VOLUME_FEVER").GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("vol5");
        GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_SETTING").gameObject.transform.FindChild("TEXT_VOLUME_BOOSTER").GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("vol6");
        GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_SETTING").gameObject.transform.FindChild("TEXT_VOLUME_BGM").GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("vol7");

        //멀티 팀등록
        GameObject.Find("Canvas").gameObject.transform.FindChild("PF_TEAM_REGIST").gameObject.transform.FindChild("PanelInfo").gameObject.transform.FindChild("LABEL_NATION").GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("nation");
        // These labels are reached from the Canvas root, so PF_TEAM_REGIST can be hidden while it
        // is relabeled.
        GameObject.Find("Canvas").gameObject.transform.FindChild("PF_TEAM_REGIST").gameObject.transform.FindChild("PanelInfo").gameObject.transform.FindChild("LABEL_TEAM_NAME").GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("teamName");
        GameObject.Find("Canvas").gameObject.transform.FindChild("PF_TEAM_REGIST").gameObject.transform.FindChild("PanelInfo").gameObject.transform.FindChild("LABEL_RECOMMENDER_NAME").GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("recommender");
        GameObject.Find("Canvas").gameObject.transform.FindChild("PF_TEAM_REGIST").gameObject.transform.FindChild("PanelInfo").gameObject.transform.FindChild("TEXT_NATION").GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("textNation");
        GameObject.Find("Canvas").gameObject.transform.FindChild("PF_TEAM_REGIST").gameObject.transform.FindChild("PanelInfo").gameObject.transform.FindChild("BUTTON_TEMANAME_CHECK").gameObject.transform.FindChild("TEXT_BUTTON_TEMANAME_CHECK").GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("doubleCheck");
        GameObject.Find("Canvas").gameObject.transform.FindChild("PF_TEAM_REGIST").gameObject.transform.FindChild("PanelInfo").gameObject.transform.FindChild("BUTTON_RECOMMENDER_CHECK").gameObject.transform.FindChild("TEXT_BUTTON_RECOMMENDER_CHECK").GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("recommenderCheck");
        GameObject.Find("Canvas").gameObject.transform.FindChild("PF_TEAM_REGIST").gameObject.transform.FindChild("PanelInfo").gameObject.transform.FindChild("INPUT_TEAMNAME").gameObject.transform.FindChild("Placeholder").GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("placeholderTeamName");
        GameObject.Find("Canvas").gameObject.transform.FindChild("PF_TEAM_REGIST").gameObject.transform.FindChild("PanelInfo").gameObject.transform.FindChild("INPUT_RECOMMENDER").gameObject.transform.FindChild("Placeholder").GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("placeholderRecommender");
        GameObject.Find("Canvas").gameObject.transform.FindChild("PF_TEAM_REGIST").gameObject.transform.FindChild("PanelInfo").gameObject.transform.FindChild("BUTTON_CONFIRM").gameObject.transform.FindChild("TEXT_CONFIRM").GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("create");
    }

	public void multiPLay(){
		GameObject.Find("PANEL_WORLDMAP").gameObject.transform.FindChild("PANEL_MULTI").gameObject.SetActive(true);
	}

    /// <summary>
    /// myPosition must be in the same local space as the targets' localPosition. Squared distances
    /// are compared, which avoids a square root: a target at (3,4,0) scores 25 and beats one at
    /// (0,6,0), which scores 36. With no active tagged objects the result is null. On a tie the
    /// first one found is kept.
    /// </summary>
    public GameObject FindClosestEnemy(Vector3 myPosition, string enemyTag){
        GameObject[] gos = GameObject.FindGameObjectsWithTag(enemyTag);
        GameObject closest = null;
        float distance = Mathf.Infinity;

        foreach (GameObject go in gos) {
            RectTransform go_rectTransform = go.GetComponent<RectTransform>();
            Vector3 diff = go_rectTransform.transform.localPosition - myPosition;
            float curDistance = diff.sqrMagnitude;
            if (curDistance < distance) {
                closest = go;
                distance = curDistance;
            }
        }
        return closest;
    }

    /// <summary>
    /// Both pointer handlers only log the event.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData) {
        Debug.Log(eventData.ToString());
    }
    public void OnPointerUp(PointerEventData eventData) {
        Debug.Log(eventData.ToString());
    }

    public delegate void EventDelegate(BaseEventData baseEvent);
}
