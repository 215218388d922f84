/*
 * Declares fields for audio sources, spectrum data and wave objects, but RecordStart, its only
 * method, just writes a log message.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecordBtn : MonoBehaviour
{
    private int Section = 5;
    /// <summary>
    /// spData has a fixed length of 1024, while numOfSamples defaults to 512 and, being public, can
    /// be changed in the Inspector.
    /// </summary>
    private float[] spData = new float[1024];

    private int[] oriSectionSpectrum;
    private int[] userSectionSpectrum;

    private StudyManager study;
    private GameObject wave1;
    private GameObject wave2;

    private float[] spectrum1;
    private float[] spectrum2;

    private string[] devices;

    public GameObject[] g;

    private AudioSource Step1_audio1;
    private AudioSource Step2_audio1;
    private AudioSource audio2;

    private float temps;
    private int positionX;
    public int numOfSamples = 512;
    public float[] freqData;
    public float[] band;
    private float kkk;
    private GameObject[] wave3;
    public void RecordStart()
    {
        Debug.Log("웹에서는 안됩니다.");
    }
}
