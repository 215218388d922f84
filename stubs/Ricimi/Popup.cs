// Stand-in for the Ricimi GUI pack's Popup, PopupOpener and Transition, written from their callers
// in the scripts: no animation, no art.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Ricimi
{
    public class Popup : MonoBehaviour
    {
        public void Open()
        {
            gameObject.SetActive(true);
            transform.localScale = new Vector3(1, 1, 1);
        }

        // Closing destroys the popup.
        public void Close()
        {
            Destroy(gameObject);
        }
    }

    public class PopupOpener : MonoBehaviour
    {
        public GameObject popupPrefab;

        // Opens a copy of the prefab, NAME(Clone), under the Canvas.
        public void OpenPopup()
        {
            GameObject popup = Instantiate(popupPrefab);
            popup.transform.SetParent(GameObject.Find("Canvas").transform, false);
            popup.GetComponent<Popup>().Open();
        }
    }

    public static class Transition
    {
        // Loads the scene after that many seconds of game time.
        public static void LoadLevel(string level, float duration, Color color)
        {
            Loop.Schedule(duration, null, () => SceneManager.LoadScene(level));
        }
    }
}
