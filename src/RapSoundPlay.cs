/*
 * Plays, stops and shows text for one row of the rap list. PlayCall starts the download and moves
 * nowPlay on RapButton's RapSoundList to this row, stopping the previous row's audio and
 * animation. Play starts the clip only if that row is still nowPlay when the download ends.
 * SoundStop clears nowPlay, and BackMusic restores the volume that RapSoundList muted.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Ricimi;

public class RapSoundPlay : MonoBehaviour
{
    // 사운드 재생
    public void PlayCall()
    {
        // StartCoroutine runs Play only up to its first yield, so nowPlay below is already updated
        // when the download ends and Play checks it.
        StartCoroutine(Play(transform.parent.FindChild("SOUNDURL").GetComponent<Text>().text));

        // 이전에 재생하던 래핑사운드가 있을 경우, Stop버튼을 비활성화 시킨다.
        if (GameObject.Find("RapButton").GetComponent<RapSoundList>().nowPlay != null) {
            // Four parents up from the button (row, Content, ScrollView, panel) is the RapSound
            // panel, whose AudioSource Play also uses.
            transform.parent.parent.parent.parent.GetComponent<AudioSource>().Stop();
            GameObject.Find("RapButton").GetComponent<RapSoundList>().nowPlay.transform.FindChild("Item").FindChild("Item").GetComponent<Animation>().Stop();
            GameObject.Find("RapButton").GetComponent<RapSoundList>().nowPlay.transform.FindChild("StopButton").gameObject.SetActive(false);
            GameObject.Find("RapButton").GetComponent<RapSoundList>().nowPlay = transform.parent.gameObject;
            GameObject.Find("RapButton").GetComponent<RapSoundList>().nowPlay.transform.FindChild("StopButton").gameObject.SetActive(true);
        }
        else {
			GameObject.Find("RapButton").GetComponent<RapSoundList>().nowPlay = transform.parent.gameObject;
            GameObject.Find("RapButton").GetComponent<RapSoundList>().nowPlay.transform.FindChild("StopButton").gameObject.SetActive(true);
        }
    }
    IEnumerator Play(string url)
    {
        // 래핑리스트에서 재생

        AudioSource sound1 = GameObject.Find("RapSound(Clone)").GetComponent<AudioSource>();
        // The stored name has no extension, so ".ogg" is added here.
        url += ".ogg";

        WWW www;
        www = new WWW(url);
        yield return www;

        // 받는 동안 정지했거나 다른 곡을 골랐으면 재생하지 않는다
        if (GameObject.Find("RapButton").GetComponent<RapSoundList>().nowPlay != transform.parent.gameObject)
            yield break;
        sound1.clip = www.audioClip;
        sound1.Play();
        GameObject.Find("RapButton").GetComponent<RapSoundList>().nowPlay.transform.FindChild("Item").FindChild("Item").GetComponent<Animation>().Play();
    }

    // 배경음악 볼륨 복원
    public void BackMusic()
    {
        GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().volume = 1.0f;
    }

    public void TextCall()
    {
        transform.parent.GetComponent<PopupOpener>().OpenPopup();
        // InfoText is looked up by name in the scene after OpenPopup is called.
        GameObject.Find("InfoText").GetComponent<Text>().text = transform.parent.FindChild("SOUNDTEXT").GetComponent<Text>().text;
    }

    //RapSoundPlay
    public void SoundStop()
    {
        transform.parent.parent.parent.parent.GetComponent<AudioSource>().Stop();
        GameObject.Find("RapButton").GetComponent<RapSoundList>().nowPlay.transform.FindChild("Item").FindChild("Item").GetComponent<Animation>().Stop();
        GameObject.Find("RapButton").GetComponent<RapSoundList>().nowPlay.transform.FindChild("StopButton").gameObject.SetActive(false);
        // Setting nowPlay to null also keeps a download still pending in Play from starting
        // playback.
        GameObject.Find("RapButton").GetComponent<RapSoundList>().nowPlay = null;
    }
}
