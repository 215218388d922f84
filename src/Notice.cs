/*
 * Keeps the device screen from sleeping and writes "ClientVer 1.0030101", built by concatenation,
 * into the child named Ver.
 */
using UnityEngine;
using UnityEngine.UI;

public class Notice : MonoBehaviour
{
    private string version = "ClientVer ";
    private void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        version += "1.0";

		version += "03";
        version += "01";
        version += "01";
        transform.FindChild("Ver").GetComponent<Text>().text = version;
    }
}
