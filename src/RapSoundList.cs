/*
 * Loads the rap sound list for the current book. ListCall empties the three parallel lists and,
 * when a member is logged in, starts RapList. RapList fetches the sounds, mutes the background
 * music, opens the RapSound panel and adds one row per sound. Each row stores title, file name and
 * lyric text in named children that RapSoundPlay reads. nowPlay holds the row currently playing;
 * RapSoundPlay sets and clears it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Ricimi;
using LitJson;

public class RapSoundList : MonoBehaviour
{
    /// <summary>
    /// The three lists are filled together, so index i in each describes the same sound.
    /// </summary>
    public List<string> rapTitle = new List<string>();
    public List<string> rapLocal = new List<string>();
    public List<string> rapText = new List<string>();
    public GameObject nowPlay;

    // 목록 불러오기
    public void ListCall()
    {
        Debug.Log("책아이디"+Common.BookID);
        if (!PlayerPrefs.GetString("MemberID").Equals(string.Empty) ) {
            // Each loop runs from the end and leaves its list empty before the new fetch, so
            // opening the list again does not append duplicates.
            for (int i = rapTitle.Count - 1; i >= 0; i--) {
                rapTitle.Remove(rapTitle[i]);
            }
            for (int i = rapLocal.Count - 1; i >= 0; i--) {
                rapLocal.Remove(rapLocal[i]);
            }
            for (int i = rapText.Count - 1; i >= 0; i--) {
                rapText.Remove(rapText[i]);
            }
            StartCoroutine(RapList(Common.BookID));
        }
        else {
            GameObject.Find("PlayButton").GetComponent<PopupOpener>().popupPrefab.transform.FindChild("InfoText").GetComponent<Text>().text = "로그인을 해주세요~";
            GameObject.Find("PlayButton").GetComponent<PopupOpener>().OpenPopup();
        }
    }

    IEnumerator RapList(string BookID)
    {
        WWW www = new WWW("http://www.studyserver.example/app/get_rap_sound_v2.php?BookID=" + BookID);
        yield return www;

        if (www.error == null) {
            Debug.Log("Loaded following JSON string" + www.text);
            JsonData json = JsonMapper.ToObject(www.text);

            if (json["ErrNum"].ToString().Equals("0")) {

                // Volume is set to 0 here, and RapSoundPlay.BackMusic sets it back to 1.
                GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().volume = 0.0f;

                // Resources에서 원하는 Prefab을 원하는 위치로 업로드한다(panel)
                GameObject RapSound = Instantiate(Resources.Load("Prefab/RapSound")) as GameObject;
                RapSound.SetActive(true);
                // The panel starts at zero scale and is parented with worldPositionStays false
                // before Popup.Open runs.
                RapSound.transform.localScale = Vector3.zero;
                RapSound.transform.SetParent(GameObject.Find("Canvas").GetComponent<Canvas>().transform, false);
                // 래핑 팝업 열음
                RapSound.GetComponent<Popup>().Open();

                // json 내의 Sound만큼 들어감.
                for (int i = 0; i < json["Sounds"].Count; i++) {
                    // Sound Json안에 Item(Id,File,Title)을 GetDetail에 insert
                    rapLocal.Add(json["Sounds"][i]["RapSoundFile"].ToString().Replace(".mp3", string.Empty));
                    // rapLocal keeps the file name with ".mp3" removed; RapSoundPlay.Play appends
                    // ".ogg", so "a.mp3" is fetched as "a.ogg".
                    rapTitle.Add(json["Sounds"][i]["RapSoundTitle"].ToString());
                    rapText.Add(json["Sounds"][i]["RapText"].ToString());
                }

                for (int i = 0; i < rapTitle.Count; i++) {
                    // Resources에서 원하는 Prefab을 원하는 위치로 업로드한다(Button)
                    GameObject RapSoundList = Instantiate(Resources.Load("Prefab/RapSoundList")) as GameObject;
                    RapSoundList.transform.FindChild("ItemText").GetComponent<Text>().text = rapTitle[i];
                    // SOUNDURL and SOUNDTEXT are read back by RapSoundPlay.PlayCall and TextCall.
                    RapSoundList.transform.FindChild("SOUNDURL").GetComponent<Text>().text = rapLocal[i];
                    RapSoundList.transform.FindChild("SOUNDTEXT").GetComponent<Text>().text = rapText[i];

                    // 패널안에 저장시킴
                    RapSoundList.transform.SetParent(RapSound.transform.FindChild("ScrollView").FindChild("Content"), false);
                }
            }
            else {
                // Server errors show ErrMsg through the PlayButton's PopupOpener; network errors
                // are only logged.
                GameObject.Find("PlayButton").GetComponent<PopupOpener>().popupPrefab.transform.FindChild("InfoText").GetComponent<Text>().text = json["ErrMsg"].ToString();
                GameObject.Find("PlayButton").GetComponent<PopupOpener>().OpenPopup();
            }
        }
        else {
            Debug.Log("ERROR: " + www.error);
        }
    }
}
