/*
 * Scene tool for tuning one gyro component's height-to-radius profile. Start finds four buttons by
 * name and wires them up. LocalCom loads a stored player gyro part into the GenerateGyro on
 * GyroCom and copies its map into the inspector array GyroInfo. ModifyCom writes GyroInfo back
 * into that map and rebuilds the part. GetJson serializes the map into ModifyComJson. BuildGyro
 * assembles the whole stored gyro for viewing. GyroInfo and GenerateInfo stay in step only through
 * these buttons, and the preview on Canvas/Image is redrawn after each load or modification.
 */
using UnityEngine;
using UnityEngine.UI;
using Utility;
using OpenCVForUnity.CoreModule;
using OpenCVForUnity.UnityUtils;

public class EditorGyro : MonoBehaviour
{
    public GameObject GyroCom;
    public AllEnum.GyroComType ComType;
    /// <summary>
    /// Height becomes the key and Radius the value in GenerateInfo. The inspector limits Radius to
    /// 0–0.25.
    /// </summary>
    [System.Serializable]
    public struct HeightAndRadius
    {
        public float Height;
        [Range(0, 0.25f)]
        public float Radius;
    }

    [Space(20)]
    public HeightAndRadius[] GyroInfo;

    /// <summary>
    /// Pixel size used only by CreateImageOrder, for both the drawn matrix and the RawImage.
    /// </summary>
    private int w = 1024;
    private int h = 512;
    private Button GetModifyJsonBtn;
    private Button GenerateModifyComBtn;
    private Button GetLocalComBtn;
    private Button BuildGyroBtn;
    private RawImage rawImage;
    string ImageName = "/xxx.png";
    /// <summary>
    /// Selects which stored player gyro the LocalCom and BuildGyro buttons read.
    /// </summary>
    public int LoadGyroID = 1;

    [Space(20)]
    public string ModifyComJson = "";

    private GameObject CurGyros;
    void Start()
    {
        GetModifyJsonBtn = GameObject.Find("GetJson").GetComponent<Button>();
        GenerateModifyComBtn = GameObject.Find("ModifyCom").GetComponent<Button>();
        GetLocalComBtn= GameObject.Find("LocalCom").GetComponent<Button>();
        BuildGyroBtn = GameObject.Find("BuildGyro").GetComponent<Button>();
        // All five objects must exist under these names at Start; otherwise Find returns null and
        // the GetComponent call throws.
        rawImage = GameObject.Find("Canvas/Image").GetComponent < RawImage >();
        GetModifyJsonBtn.onClick.AddListener(GetModifyJson);
        GenerateModifyComBtn.onClick.AddListener(ModifyGyroCom);
        BuildGyroBtn.onClick.AddListener(BuildGyro);
        GetLocalComBtn.onClick.AddListener(GetLocalGyro);
    }

    public void GetLocalGyro()
    {
        Debug.Log("Btn onclick GetLocalGyro");

        var EdiGyroCom = GyroCom.GetComponent<GenerateGyro>();

        UserGyroInfo info = Singleton<UserDataRoot>.Instance.GetUserGyroData().GetInfoById(LoadGyroID, AllEnum.GyroType.Player);
        // Up loads ComInfo_1, Center loads ComInfo_2 and Down loads ComInfo_3. Any other value
        // leaves GenerateGyro unchanged, but its current map is still copied below.
        switch (ComType)
        {
            case AllEnum.GyroComType.Up:
                EdiGyroCom.CreateGyroByJson(info.ComInfo_1.comJson);
                break;
            case AllEnum.GyroComType.Center:
                EdiGyroCom.CreateGyroByJson(info.ComInfo_2.comJson);
                break;
            case AllEnum.GyroComType.Down:
                EdiGyroCom.CreateGyroByJson(info.ComInfo_3.comJson);
                break;
            default:
                break;
        }
        // One slot per entry, filled in dictionary enumeration order.
        this.GyroInfo = new HeightAndRadius[EdiGyroCom.GenerateInfo.Count];
        int count = 0;
        foreach (var ele in EdiGyroCom.GenerateInfo)
        {
            this.GyroInfo[count].Height = ele.Key;
            this.GyroInfo[count].Radius = ele.Value;
            count++;
        }
        createImage();
    }

    public void ModifyGyroCom()
    {
        Debug.Log("Btn onclick ModifyGyroCom");
        var EdiGyroCom = GyroCom.GetComponent<GenerateGyro>();
        // The map is rebuilt from scratch with heights as keys, so every GyroInfo entry needs a
        // distinct Height.
        EdiGyroCom.GenerateInfo.Clear();
        for (int i = 0; i < this.GyroInfo.Length; i++)
        {
            float key = this.GyroInfo[i].Height;
            EdiGyroCom.GenerateInfo.Add(key, this.GyroInfo[i].Radius);
        }
        EdiGyroCom.CreateByInfo();
        createImage();
    }

    public void GetModifyJson()
    {
        Debug.Log("Btn onclick GetModifyJson");
        var EdiGyroCom = GyroCom.GetComponent<GenerateGyro>();
        // JsonUtility cannot serialize a Dictionary directly, hence the SerializationDictionary
        // wrapper. The result lands in the inspector field.
        ModifyComJson = JsonUtility.ToJson(new SerializationDictionary<float, float>(EdiGyroCom.GenerateInfo));

    }

    public void BuildGyro()
    {
        Debug.Log("Btn onclick BuildGyro");

        // Removes the previous build so that only one assembled gyro is shown.
        if (CurGyros != null)
        {
            Destroy(CurGyros);
        }
        UserGyroInfo info = Singleton<UserDataRoot>.Instance.GetUserGyroData().GetInfoById(LoadGyroID, AllEnum.GyroType.Player);

        CurGyros = GyroUtility.BulidUserGyro(info);
        CurGyros.transform.position = new Vector3(-0.34f, 0, 0);
        // The controller is disabled so the displayed gyro does not run its own behaviour.
        CurGyros.GetComponent<GyroController>().enabled = false;
    }


    public void createImage()
    {
        var Tex = GyroUtility.CreateTexture2D(GyroCom.GetComponent<GenerateGyro>().GenerateInfo);
        rawImage.GetComponent<RawImage>().texture = Tex;
    }

    public void CreateImageOrder()
    {
        Debug.Log("Btn onclick createImage");
        // Draws the profile into a w×h OpenCV Mat, converts it to an RGBA32 Texture2D and sizes
        // the RawImage to match, so 1024×512 by default. No button in Start is wired to this
        // method.
        Mat texMat = GyroUtility.CreateTextureMatEx(w,h, GyroCom.GetComponent<GenerateGyro>().GenerateInfo);
        Texture2D tex_2d = new Texture2D(texMat.cols(), texMat.rows(), TextureFormat.RGBA32, false);
        Utils.matToTexture2D(texMat, tex_2d);
        rawImage.GetComponent<RawImage>().texture = tex_2d;
        rawImage.GetComponent<RectTransform>().sizeDelta = new Vector2(w,h);
    }
}
