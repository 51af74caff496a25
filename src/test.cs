/*
 * Builds two gyros from JSON files under the project's data path. It reads the same files as
 * float-to-float dictionaries, draws each as a texture on an image material, computes a similarity
 * score between them and shows it on screen.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using System.IO;

public class test : MonoBehaviour
{
    private string path1 = "/gyro0/gyro_com0.json";
    private string path2 = "/gyro1/gyro_com1.json";
    public GameObject Image1;
    public GameObject Image2;
    public GameObject gyro_com1;
    public GameObject gyro_com2;
    double score;
    private void Start()
    {
        path1 = Application.dataPath + "/Resources/Data/GyroBaseData/gyro_temp/" + path1;
        path2 = Application.dataPath + "/Resources/Data/GyroBaseData/Enemy/gyro_info/" + path2;
        gyro_com1.GetComponent<GenerateGyro>().CreateGyroByInfo(path1);
        gyro_com2.GetComponent<GenerateGyro>().CreateGyroByInfo(path2);
        // Each file is parsed as a serializable dictionary and converted to a plain one before
        // being drawn and scored.
        Dictionary<float, float> m1 = JsonUtility.FromJson<SerializationDictionary<float, float>>(File.ReadAllText(path1)).ToDictionary();
        Image1.GetComponent<Image>().material.mainTexture = Utility.GyroUtility.CreateTexture2D(m1);
        Dictionary<float, float> m2 = JsonUtility.FromJson<SerializationDictionary<float, float>>(File.ReadAllText(path2)).ToDictionary();
        Image2.GetComponent<Image>().material.mainTexture = Utility.GyroUtility.CreateTexture2D(m2);
        score = Utility.GyroUtility.Score(m1, m2);
        Debug.Log(score);
    }

    
    //test用
    void OnGUI()
    {
        // The label appears only once the score is nonzero, so a score of exactly 0 is never
        // shown.
        if(score != 0)
        {
            GUI.TextField(new Rect(10, 30, 200, 30), string.Format("score = {0}", score));
        }
        
    } 
} 
