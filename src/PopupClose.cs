/*
 * Closing the popup in the Speaking scene sends StepReady with Common.nowStep to the Canvas; in
 * any other scene nothing happens.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PopupClose : MonoBehaviour {

    // 투명 검정 배경X 버튼 작용
    public void SceneCheck()
    {
        if (SceneManager.GetActiveScene().name.Equals("Speaking")) {
            GameObject.Find("Canvas").GetComponent<Speaking>().SendMessage("StepReady", Common.nowStep);
        }
    }
}
