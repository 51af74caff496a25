/*
 * Editor tool that loads a stored gyro design by DesignID into the GenerateGyro component on
 * GyroCom. It copies that component's height-to-radius map into the inspector-editable GyroInfo
 * array, and after each edit it rebuilds the map, regenerates the gyro and refreshes the RawImage
 * preview. LocalCom fills the array, and the modify and move actions read that array back, so
 * loading comes first. GetJson serializes the current map into ModifyComJson.
 */
using OpenCVForUnity.UnityUtils;
using System;
using UnityEngine;
using UnityEngine.UI;

public class EditorDesign : MonoBehaviour
{

    /// <summary>
    /// Pixel size used only by CreateImageOrder, both for the OpenCV render and for the RawImage
    /// size.
    /// </summary>
    private int w = 1024;
    private int h = 512;
    private string ImageName = "/xxx.png";
    [Space(50)]
    public int DesignID=1;

    [Space(20)]
    public string ModifyComJson = "";


    public Button GetModifyJsonBtn;
    public Button GetLocalComBtn;
    public Button ModifyBtn;


    [Space(20)]
    public HeightAndRadius[] GyroInfo;

    [System.Serializable]
    public struct HeightAndRadius
    {
        public float Height;

        /// <summary>
        /// The slider limit applies only in the inspector; values set from code are not clamped.
        /// </summary>
        [Range(0,0.25f)]
        public float Radius;
    }

    void Start()
    {
        // Looked up by object name, so these override any inspector assignment. ModifyBtn and the
        // two move buttons are not looked up and must be set in the inspector.
        GetModifyJsonBtn=GameObject.Find("GetJson").GetComponent<Button>();
        GetLocalComBtn = GameObject.Find("LocalCom").GetComponent<Button>();
        rawImage=GameObject.Find("Canvas/Image").GetComponent<RawImage>();

        designMoveDown.onClick.AddListener(() => { DesignMoveDown(); }) ;
        designMoveUp.onClick.AddListener(() => { DesignMoveUp(); });
        ModifyBtn.onClick.AddListener(() => {ModifyGyroCom(); });

        GetModifyJsonBtn.onClick.AddListener(GetModifyJson);
        GetLocalComBtn.onClick.AddListener(GetLocalGyro);
    }

    public void GetLocalGyro()
    {
        Debug.Log("Btn onclick GetLocalGyro");
        GenerateGyro generateGyro = GyroCom.GetComponent<GenerateGyro>();



        GyroDesignBaseInfo info=Singleton<StaticDataRoot>.Instance.GetGyroDesginData().GetInfoById(DesignID);
        generateGyro.CreateGyroByJson(info.ComJson);

        // The array always has 51 slots; slots the map does not fill keep height 0 and radius 0.
        GyroInfo = new HeightAndRadius[51];

        int i = 0;
        foreach(var item in generateGyro.GenerateInfo)
        {
            GyroInfo[i].Height = item.Key;
            GyroInfo[i].Radius = item.Value;
            i++;
        }



        createImage();

    }

    public void ModifyGyroCom()
    {
        Debug.Log("Btn onclick ModifyGyroCom");
        GenerateGyro generateGyro = GyroCom.GetComponent<GenerateGyro>();
        // Cleared first so the rebuilt map holds exactly the array's entries.
        generateGyro.GenerateInfo.Clear();


        for (int i = 0; i < GyroInfo.Length; i++)
        {
            float height = GyroInfo[i].Height;
            generateGyro.GenerateInfo.Add(height, GyroInfo[i].Radius);
        }

        generateGyro.CreateByInfo();

        createImage();
    }

    public void GetModifyJson()
    {
        Debug.Log("Btn onclick GetModifyJson");
        GenerateGyro generateGyro = GyroCom.GetComponent<GenerateGyro>();

        // The map is wrapped because JsonUtility does not serialize dictionaries directly.
        ModifyComJson=JsonUtility.ToJson(new SerializationDictionary<float, float>(generateGyro.GenerateInfo));

    }

    public void createImage()
    {

        Texture2D texturepic=Utility.GyroUtility.CreateTexture2D(GyroCom.GetComponent<GenerateGyro>().GenerateInfo);
        rawImage.GetComponent<RawImage>().texture = texturepic;
    }

    public void CreateImageOrder()
    {
        Debug.Log("Btn onclick createImage");
        GenerateGyro generateGyro = GyroCom.GetComponent<GenerateGyro>();

        OpenCVForUnity.CoreModule.Mat texMat = Utility.GyroUtility.CreateTextureMatEx(w,h,generateGyro.GenerateInfo);

        Texture2D texture = new Texture2D(texMat.cols(), texMat.rows(), TextureFormat.RGBA32, false);


        Utils.matToTexture2D(texMat, texture, true);

        rawImage.GetComponent<RawImage>().texture = texture;
        // Resizing the RawImage to w×h shows the render at one texture pixel per UI unit.
        rawImage.GetComponent<RectTransform>().sizeDelta=new Vector2(w,h); 
    }


    public GameObject GyroCom;

    private RawImage rawImage;

    public Button designMoveDown;
    public Button designMoveUp;

    public void DesignMoveDown()
    {
        GenerateGyro generateGyro = GyroCom.GetComponent<GenerateGyro>();
        generateGyro.GenerateInfo.Clear();



        // Adjacent swaps move every radius one slot toward index 0 while heights stay put. For
        // radii [a,b,c]: at i=0 the array becomes [b,a,c]; at i=1 it becomes [b,c,a], and the last
        // slot is zeroed, giving [b,c,0].
        for (int i = 0; i < GyroInfo.Length - 1; i++)
       {
            float radius = GyroInfo[i].Radius;
            GyroInfo[i].Radius = GyroInfo[i+1].Radius;
            GyroInfo[i+1].Radius= radius;
            if (i==GyroInfo.Length-2)
            {
                GyroInfo[i+1].Radius = 0;
            }
        }


        for (int j = 0; j < GyroInfo.Length; j++)
        {
            float height1 = GyroInfo[j].Height;
            generateGyro.GenerateInfo.Add(height1, GyroInfo[j].Radius);
        }

        generateGyro.CreateByInfo();

        createImage();
    }

    public void DesignMoveUp()
    {
        GenerateGyro generateGyro = GyroCom.GetComponent<GenerateGyro>();
        generateGyro.GenerateInfo.Clear();


        // Mirror of DesignMoveDown, moving every radius one slot toward the end. For [a,b,c]: at
        // i=2 the array becomes [a,c,b]; at i=1 it becomes [c,a,b], and slot 0 is zeroed, giving
        // [0,a,b].
        for (int i = GyroInfo.Length - 1; i >0  ; i--)
        {
            float radius = GyroInfo[i].Radius;
            // change radius
            GyroInfo[i].Radius = GyroInfo[i - 1].Radius;
            GyroInfo[i-1].Radius = radius;

            if (i == 1)
            {
                GyroInfo[i-1].Radius = 0;
            }
        }


        for (int j = 0; j < GyroInfo.Length; j++)
        {
            float height1 = GyroInfo[j].Height;
            generateGyro.GenerateInfo.Add(height1, GyroInfo[j].Radius);
        }

        generateGyro.CreateByInfo();
        createImage();
    }
}
