/*
 * Helpers for building and comparing gyros made of three stacked components, each described by a
 * dictionary from a height key to a half-width value. Such dictionaries are saved and loaded as
 * JSON, trimmed of empty ends by GetHeightDiff, and used by the three builders. The builders
 * instantiate component prefabs in index order 2, 1, 0 under one controller and carry a running y
 * position from each to the next. The same dictionaries can be drawn as mirrored filled outlines
 * with OpenCV, and Score compares two drawings by SSIM. Tuning values sit in public static fields,
 * and SCORE_KEY marks an entry the drawing methods skip.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Object = System.Object;
using System.Linq;
using DG.Tweening;
using OpenCVForUnity.CoreModule;
using OpenCVForUnity.ImgprocModule;
using OpenCVForUnity.ImgcodecsModule;
using OpenCVForUnity.UnityUtils;

namespace Utility
{
    public class GyroUtility
    {
        #region 特殊常量
        /// <summary>
        /// 基地tag
        /// </summary>
        public static string PLACE_TAG = "place";
        /// <summary>
        /// 基地高度
        /// </summary>
        public static int PLACE_HEIGHT = 50;
        /// <summary>
        /// 游戏陀螺组件数目
        /// </summary>
        public static int GYRO_COM_COUNT = 3;
        /// <summary>
        /// 地图tag
        /// </summary>
        public static string MAP_TAG = "map";
        /// <summary>
        /// 陀螺受重力旋转最大速度限制(切换重力方向时旋转最快时加速度产生的最大离心力应小于库伦定律的最大中心力)
        /// </summary>
        public static float THRESHOLD_CENTRIPETAL_FORCE_ROTATE = 1200;
        /// <summary>
        /// 陀螺脱落地图高度判断阈值
        /// </summary>
        public static int SLOPE_THRESHOLD = 65;
        /// <summary>
        /// 陀螺旋转过多的阈值（半圈）
        /// </summary>
        public static int ROTATE_THRESHOLD = 150;
        /// <summary>
        /// Key skipped by every outline-drawing method below; keys are floats, so it matches the
        /// entry stored under 999f.
        /// </summary>
        public static int SCORE_KEY = 999;
        #endregion

        #region
        /// <summary>
        /// 陀螺推力大小
        /// </summary>
        public static int THRUST_MAGNITUDE = 90;
        #endregion

        #region 数据转换系数
        /// <summary>
        /// 攻防2角速度系数
        /// </summary>
        public static float ATTACK_DEFENCE_2_ROTATE_RATIO = 1f;
        /// <summary>
        /// 攻防2坡度取值系数
        /// </summary>
        public static float ATTACK_DEFENCE_2_SLOPE_RATIO = 0.1f;
        /// <summary>
        /// 攻防2角加速度系数
        /// </summary>
        public static float ATTACK_DEFENCE_2_ROTATE_ACCELERATION_RATIO = 1f;
        /// <summary>
        /// quality系数
        /// </summary>
        public static float QUALITY_RATIO = 1f;
        /// <summary>
        /// 将quality换算角速度系数
        /// </summary>
        public static float QUALITY_2_ROTATE_RATIO = 0.01f;
        /// <summary>
        /// balance系数
        /// </summary>
        public static float BALANCE_RATIO = 0.01f;
        /// <summary>
        /// 将speed换算为角加速度系数
        /// </summary>
        public static float SPEED_2_ROTATE_ACCELERATION_RATIO = 0.1f;
        /// <summary>
        /// 将speed换算为时角加速度系数
        /// </summary>
        public static float SPEED_2_ROTATE_ACCELERATION_FOR_TIME_RATIO = 0.1f;
        /// <summary>
        /// 将refinement换算为速度系数
        /// </summary>
        public static float REFINEMENT_2_VELOCITY_RATIO = 0.01f;
        /// <summary>
        /// 将refinement换算为角速度系数
        /// </summary>
        public static float REFINEMENT_2_ROTATE_RATIO = 0.1f;
        /// <summary>
        /// refinement系数
        /// </summary>
        public static float REFINEMENT_RATIO = 0.1f;
        #endregion
        
        
        /// <summary>
        /// Chooses the end GetHeightDiff scans from: up starts at the largest key, down at the
        /// smallest.
        /// </summary>
        public enum HEIGHT_DIFF_TYPE
        {
            up=1,
            down=2
        }

        #region 存储
        /// <summary>
        /// JsonUtility cannot serialize a Dictionary directly, so it is wrapped in
        /// SerializationDictionary first; the parent directory is created when missing, the file is
        /// overwritten, and the JSON text is returned too.
        /// </summary>
        public static string Save2Json(string path, Dictionary<float,float> info)
        {
            string json_str = JsonUtility.ToJson(new SerializationDictionary<float,float>(info));
            if (!Directory.Exists(Path.GetDirectoryName(path)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
            }
            File.WriteAllText(path, json_str);
            return json_str;
        }

        /// <summary>
        /// Inverse of Save2Json: reads the whole file, deserializes the wrapper and converts it
        /// back; a missing file makes File.ReadAllText throw.
        /// </summary>
        public static Dictionary<float,float> Load2Json(string path)
        {
            SerializationDictionary<float, float> dict = JsonUtility.FromJson<SerializationDictionary<float, float>>(File.ReadAllText(path));
            return dict.ToDictionary();
        }
        #endregion

        #region 陀螺
        /// <summary>
        /// 获取本地已绘制陀螺数量
        /// </summary>
        /// <returns></returns>
        public static int GetGyroCount()
        {
            // The directory is created first so DirectoryInfo can list it; the count is of
            // subdirectories only, each one counting as a gyro, and loose files are ignored.
            FileTool.CreateDirectory(AssetsPath.PersPath.GYRO_INFO_PERSISTENT_DIR, true);
            DirectoryInfo dir_info = new DirectoryInfo(AssetsPath.PersPath.GYRO_INFO_PERSISTENT_DIR);
            return dir_info.GetDirectories().Length;
        }
        
        /// <summary>
        /// 获取高度差
        /// </summary>
        /// <param name="info"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static float GetHeightDiff(Dictionary<float,float> info, HEIGHT_DIFF_TYPE type)
        {
            // Measures how much of one end of a profile is empty, where keys are heights and a
            // zero value means no width at that height. The keys are copied into a list because a
            // Dictionary cannot be sorted.
            List<float> keys = new List<float>();
            foreach (var pair in info)
            {
                keys.Add(pair.Key);
            }

            // up orders keys from largest to smallest, down from smallest to largest, so the scan
            // always starts at the requested end.
            if (type == HEIGHT_DIFF_TYPE.up)
            {
                keys.Sort();
                keys.Reverse();
            }
            else
            {
                keys.Sort();
            }
            // target starts at the first key and stays there when the scan stops on a non-zero
            // pair or runs to the end, as an all-zero profile does; an empty dictionary makes this
            // index throw.
            float target = keys[0];
            
            float val;
            int i = 0;
            foreach (var key in keys)
            {
                info.TryGetValue(key, out val);
                // Only a zero entry followed by a non-zero one moves target, to the zero entry's
                // key; e.g. ascending keys 0, 1, 2 with values 0, 0, 4 stop at key 1. The last key
                // has no successor to test.
                if (val == 0)
                {
                    if (i != keys.Count - 1)
                    {
                        float other_key = keys[i + 1];
                        float other_val;
                        info.TryGetValue(other_key, out other_val);
                        if (other_val != 0)
                        {
                            target = key;
                            break;
                        }
                    }
                }
                else
                {
                    // A non-zero entry followed by another non-zero one ends the scan with target
                    // unchanged; a non-zero entry followed by zero keeps scanning, so ascending
                    // values 5, 0, 0, 5 still stop at the third key.
                    if (i != keys.Count - 1)
                    {
                        float other_key = keys[i + 1];
                        float other_val;
                        info.TryGetValue(other_key, out other_val);
                        if (other_val != 0)
                        {
                            break;
                        }
                    }
                }

                i++;
            }
            // up returns the gap between the top key and target, e.g. descending keys 3, 2, 1, 0
            // with values 0, 0, 5, 5 give 3 - 2 = 1; down returns target itself, measured from
            // zero rather than from the smallest key.
            if (type == HEIGHT_DIFF_TYPE.up)
            {
                return keys[0] - target;
            }
            else
            {
                return target;
            }
        }

        /// <summary>
        /// 根据路径创建陀螺
        /// </summary>
        /// <param name="gyro_dir"></param>
        /// <returns></returns>
        public static GameObject BulidGyro(string gyro_dir)
        {
            // Only the number of files is checked, not their names; CreateGyroCom later reads
            // gyro_com0.json to gyro_com2.json from this directory. On failure null is returned
            // and no object is created.
            if (new DirectoryInfo(gyro_dir).GetFiles().Length < 3)
            {
                Debug.Log("build fail！ json file error !");
                return null;
            }
            // This builder loads the controller prefab straight from Resources, while the others
            // use ResManager; its Gyro child becomes the parent of all three components.
            GameObject gyro_con = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/GyroController"), new Vector3(0, 0, 0), Quaternion.identity);
            Transform gyro_tra = gyro_con.transform.Find("Gyro");
            // Index 2 is placed first and 1 then 0 after it, each positioned relative to the one
            // before through current_pos.
            List<int> list = new List<int>();
            list.Add(2);
            list.Add(1);
            list.Add(0);
            Vector3 current_pos = Vector3.zero;
            float total = 0f;
            foreach (var idx in list)
            {
                GameObject gyro_com = CreateGyroCom(gyro_tra, gyro_dir, idx);
                GenerateGyro gg = gyro_com.GetComponent<GenerateGyro>();
                // h1 is the empty span at the low-key end of the profile and h2 at the high-key
                // end; both are left out when components are stacked.
                var h1 = GetHeightDiff(gg.GenerateInfo, HEIGHT_DIFF_TYPE.down);
                var h2 = GetHeightDiff(gg.GenerateInfo, HEIGHT_DIFF_TYPE.up);
                // The first component is only shifted down by h1; each later one adds half its
                // TotalHeight minus h1 to the running y, which the previous step left at its
                // trimmed top. E.g. TotalHeight 10, h1 1, h2 2 for all: first at y -1, running y
                // -1 + 5 - 2 = 2, second at 2 + 5 - 1 = 6, whose trimmed bottom 6 - 5 + 1 is again
                // 2.
                if (idx == 2)
                {
                    current_pos.y = current_pos.y - h1;
                }
                else
                {
                    current_pos.y = current_pos.y + gg.TotalHeight *0.5f - h1;
                }
                gyro_com.transform.position = current_pos;
                current_pos.y = current_pos.y + gg.TotalHeight * 0.5f - h2;
                // TrulyHeight stores the height left after trimming both empty ends; total adds
                // these up across the loop.
                float h = gg.TotalHeight - h1 - h2;
                gg.TrulyHeight = h;
                total += h;
            }
            return gyro_con;
        }
        
        /// <summary>
        /// 根据Info创建陀螺
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static GameObject BulidUserGyro(UserGyroInfo info)
        {
            // Same stacking as BulidGyro, but each component's profile JSON and skin come from
            // UserGyroInfo, and the controller prefab comes through ResManager.
            GameObject gyro_con = GameObject.Instantiate(Singleton<ResManager>.Instance.GetPrefab("Prefabs/GyroController"), new Vector3(0, 0, 0), Quaternion.identity);
            Transform gyro_tra = gyro_con.transform.Find("Gyro");
            List<int> list = new List<int>();
            list.Add(2);
            list.Add(1);
            list.Add(0);
            Vector3 current_pos = Vector3.zero;
            float total = 0f;
            foreach (var idx in list)
            {
                string com_json = "";
                string skin_name = "";
                // Index 0 takes ComInfo_1, 1 takes ComInfo_2 and 2 takes ComInfo_3; the list holds
                // only 0 to 2, so the default branch, which would leave both strings empty, is
                // never reached.
                switch (idx)
                {
                    case 0:
                        com_json = info.ComInfo_1.comJson;
                        skin_name = info.ComInfo_1.SkinBaseInfo.ResName;
                        break;
                    case 1:
                        com_json = info.ComInfo_2.comJson;
                        skin_name = info.ComInfo_2.SkinBaseInfo.ResName;
                        break;
                    case 2:
                        com_json = info.ComInfo_3.comJson;
                        skin_name = info.ComInfo_3.SkinBaseInfo.ResName;
                        break;
                    default:
                        break;
                }
                GameObject gyro_com = CreateGyroComByJson(gyro_tra, com_json, idx);
                // The skin replaces the prefab's material before the profile heights are measured;
                // the measurement reads only GenerateInfo.
                Material mat = CommonTool.GetSkinMat(skin_name);
                gyro_com.GetComponent<MeshRenderer>().material = mat;
                GenerateGyro gg = gyro_com.GetComponent<GenerateGyro>();
                var h1 = GetHeightDiff(gg.GenerateInfo, HEIGHT_DIFF_TYPE.down);
                var h2 = GetHeightDiff(gg.GenerateInfo, HEIGHT_DIFF_TYPE.up);
                if (idx == 2)
                {
                    current_pos.y = current_pos.y - h1;
                }
                else
                {
                    current_pos.y = current_pos.y + gg.TotalHeight *0.5f - h1;
                }
                gyro_com.transform.position = current_pos;
                current_pos.y = current_pos.y + gg.TotalHeight * 0.5f - h2;
                float h = gg.TotalHeight - h1 - h2;
                gg.TrulyHeight = h;
                total += h;
            }
            return gyro_con;
        }

        /// <summary>
        /// 依据陀螺信息 生成地图上阵陀螺预制体
        /// </summary>
        /// <param name="baseInfo"></param>
        /// <returns></returns>
        public static GameObject BuildEnemyGyroByInfo(GyroBaseInfo baseInfo)
        {
            // Enemy variant: profile JSON is looked up by DesignID in the static design table,
            // ComBaseInfo1 for index 0, ComBaseInfo2 for 1 and ComBaseInfo3 for 2; no skin is set,
            // so the prefab materials stay. Stacking matches BulidGyro.
            GameObject gyro_con = GameObject.Instantiate(Singleton<ResManager>.Instance.GetPrefab("Prefabs/GyroController"), new Vector3(0, 0, 0), Quaternion.identity);
            Transform gyro_tra = gyro_con.transform.Find("Gyro");
            List<int> list = new List<int>();
            list.Add(2);
            list.Add(1);
            list.Add(0);
            Vector3 current_pos = Vector3.zero;
            float total = 0f;
            foreach (var idx in list)
            {
                string com_json = "";
                switch (idx)
                {
                    case 0:
                        com_json = Singleton<StaticDataRoot>.Instance.GetGyroDesginData().GetInfoById( baseInfo.ComBaseInfo1.DesignID).ComJson;
                        break;
                    case 1:
                        com_json = Singleton<StaticDataRoot>.Instance.GetGyroDesginData().GetInfoById( baseInfo.ComBaseInfo2.DesignID).ComJson;
                        break;
                    case 2:
                        com_json = Singleton<StaticDataRoot>.Instance.GetGyroDesginData().GetInfoById( baseInfo.ComBaseInfo3.DesignID).ComJson;
                        break;
                    default:
                        break;
                }
                
                GameObject gyro_com = CreateGyroComByJson(gyro_tra, com_json, idx);
                GenerateGyro gg = gyro_com.GetComponent<GenerateGyro>();
                var h1 = GetHeightDiff(gg.GenerateInfo, HEIGHT_DIFF_TYPE.down);
                var h2 = GetHeightDiff(gg.GenerateInfo, HEIGHT_DIFF_TYPE.up);
                if (idx == 2)
                {
                    current_pos.y = current_pos.y - h1;
                }
                else
                {
                    current_pos.y = current_pos.y + gg.TotalHeight *0.5f - h1;
                }
                gyro_com.transform.position = current_pos;
                current_pos.y = current_pos.y + gg.TotalHeight * 0.5f - h2;
                float h = gg.TotalHeight - h1 - h2;
                gg.TrulyHeight = h;
                total += h;
            }
            return gyro_con;
        }

        /// <summary>
        /// 创建陀螺组件
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="dir"></param>
        /// <param name="idx"></param>
        /// <returns></returns>
        public static GameObject CreateGyroCom(Transform parent, string dir, int idx)
        {
            // Prefab names are one-based and JSON files zero-based: idx 0 instantiates gyro_com1
            // and reads gyro_com0.json from dir.
            string com_path = string.Format("Prefabs/Gyro/Com/gyro_com{0}", idx + 1);
            GameObject gyro_com = GameObject.Instantiate(Singleton<ResManager>.Instance.GetPrefab(com_path), new Vector3(0, 0, 0), Quaternion.identity);
            string json_path = string.Format(dir + "/gyro_com{0}.json", idx);
            // IsInBattle is set before the profile file is applied; the new object sits at the
            // origin and SetParent keeps that world position, so callers place it afterwards.
            gyro_com.GetComponent<GenerateGyro>().IsInBattle = true;
            gyro_com.GetComponent<GenerateGyro>().CreateGyroByInfo(json_path);
            gyro_com.transform.SetParent(parent);
            return gyro_com;
        }

        /// <summary>
        /// 通过json创建陀螺组件
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="comJson"></param>
        /// <param name="idx"></param>
        /// <returns></returns>
        public static GameObject CreateGyroComByJson(Transform parent, string comJson, int idx)
        {
            // Same as CreateGyroCom, but the profile arrives as JSON text; idx only selects prefab
            // gyro_com{idx + 1}.
            string com_path = string.Format("Prefabs/Gyro/Com/gyro_com{0}", idx + 1);
            GameObject gyro_com = GameObject.Instantiate(Singleton<ResManager>.Instance.GetPrefab(com_path), new Vector3(0, 0, 0), Quaternion.identity);
            gyro_com.GetComponent<GenerateGyro>().IsInBattle = true;
            gyro_com.GetComponent<GenerateGyro>().CreateGyroByJson(comJson);
            gyro_com.transform.SetParent(parent);
            return gyro_com;
        }

        /// <summary>
        /// 创建可视化陀螺部件
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="comJson"></param>
        /// <returns></returns>
        public static GameObject CreateGyroComModel(Transform parent, string comJson)
        {
            // Always uses prefab index 1, gyro_com2; CreateGyroByJson then runs a second time with
            // the same text before GenerateGyro is disabled.
            GameObject gyro_com = CreateGyroComByJson(parent, comJson, 1);
            gyro_com.GetComponent<GenerateGyro>().CreateGyroByJson(comJson);
            gyro_com.GetComponent<GenerateGyro>().enabled = false;
            return gyro_com;
        }

        /// <summary>
        /// 创建可视化陀螺
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static GameObject CreateGyroModel(UserGyroInfo info)
        {
            // Builds through BulidUserGyro, then disables the controller, the effect and every
            // GenerateGyro in the hierarchy so no behaviour on the model keeps running.
            GameObject gyro_con = BulidUserGyro(info);
            gyro_con.GetComponent<GyroController>().enabled = false;
            gyro_con.GetComponent<GyroEffect>().enabled = false;
            GenerateGyro[] generates = gyro_con.GetComponentsInChildren<GenerateGyro>();
            foreach (GenerateGyro gg in generates)
            {
                gg.enabled = false;
            }
            // Components are found by their instantiated names, prefab name plus (Clone);
            // gyro_com1 is index 0 and so takes ComInfo_1's skin, the same skin BulidUserGyro
            // assigned.
            gyro_con.transform.Find("Gyro/gyro_com1(Clone)").GetComponent<MeshRenderer>().material = CommonTool.GetSkinMat(info.ComInfo_1.SkinBaseInfo.ResName);
            gyro_con.transform.Find("Gyro/gyro_com2(Clone)").GetComponent<MeshRenderer>().material = CommonTool.GetSkinMat(info.ComInfo_2.SkinBaseInfo.ResName);
            gyro_con.transform.Find("Gyro/gyro_com3(Clone)").GetComponent<MeshRenderer>().material = CommonTool.GetSkinMat(info.ComInfo_3.SkinBaseInfo.ResName);
            return gyro_con;
        }
        #endregion

        #region
        /// <summary>
        /// 影像评相似度
        /// </summary>
        /// <param name="src"></param>
        /// <param name="dst"></param>
        public static double Score(Dictionary<float, float> src, Dictionary<float, float> dst)
        {
            // Both profiles are drawn onto copies of one template texture and compared; the result
            // is SSIM averaged over three channels, 1 for identical drawings.
            Mat mat_src = CreateTextureMat(src);
            Mat mat_dst = CreateTextureMat(dst);
            return ssim(mat_src, mat_dst);
        }

        /// <summary>
        /// 创建影像mat
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private static Mat CreateTextureMat(Dictionary<float,float> info)
        {
            // The template is copied into a new four-channel 8-bit Mat of the same size, so the
            // outline is drawn over whatever the template contains.
            Texture2D tex = Resources.Load<Texture2D>("Textures/Temp/temp");
            Mat target = new Mat(tex.height, tex.width, CvType.CV_8UC4);
            Utils.texture2DToMat(tex, target);
            List<Point> ps = new List<Point>();
            List<float> keys = new List<float>();
            // zoom turns profile units into pixels: a value becomes a horizontal offset either
            // side of the centre column, and a key a row at half that scale. E.g. width 512, key
            // 0.1, value 0.02 give left point (216, 100) and right point (296, 100).
            int zoom = 2000;
            foreach (var pair in info)
            {
                float key = pair.Key;
                keys.Add(key);
                float value = pair.Value;
                // Zero values and the SCORE_KEY entry add no point on either side.
                if (key != SCORE_KEY && value!=0)
                {
                    ps.Add(new Point((tex.width * 0.5 - value * zoom),key * zoom*0.5));
                }
            }

            // keys is in the dictionary's enumeration order; walking it backwards adds the
            // right-hand points in the opposite direction, so the list runs down one side and back
            // up the other as a single outline.
            keys.Reverse();
            
            foreach (var key in keys)
            {
                float value = info[key];
                if (key != SCORE_KEY && value!=0)
                {
                    ps.Add(new Point((tex.width * 0.5 + value * zoom),key * zoom*0.5));
                }
            }

            var points = ps.ToArray();
            List<MatOfPoint> pts = new List<MatOfPoint>();
            pts.Add(new MatOfPoint(points));
            // The outline is filled opaque black over the template; fillConvexPoly treats the
            // points as one convex polygon.
            Imgproc.fillConvexPoly (target, new MatOfPoint(points), new Scalar(0, 0, 0, 255));

            return target;
        }
        
        /// <summary>
        /// 调试方法
        /// </summary>
        /// <returns></returns>
        public static Texture2D CreateTexture()
        {
            // Produces a blank 1024 by 512 image, white with zero alpha, writes it as tttttt.png
            // under Application.dataPath and returns it as an RGBA32 texture; no profile is drawn.
            Mat target = new Mat(512, 1024, CvType.CV_8UC4, new Scalar(255,255,255, 0));
            Texture2D texture2D = new Texture2D(target.cols(), target.rows(), TextureFormat.RGBA32, false);
            Utils.matToTexture2D(target, texture2D);
            Imgcodecs.imwrite(Application.dataPath + "/tttttt.png", target);
            return texture2D;
        }

        /// <summary>
        /// 创建影像mat
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static Mat CreateTextureMatEx(int W,int H,Dictionary<float,float> info)
        {
            // Same outline on a fresh W by H canvas, white with zero alpha, instead of the
            // template; keys use the full zoom, so key 0.1 lands on row 200 rather than 100.
            Mat target = new Mat(H, W, CvType.CV_8UC4, new Scalar(255,255,255, 0));
            List<Point> ps = new List<Point>();
            List<float> keys = new List<float>();
            int zoom = 2000;
            foreach (var pair in info)
            {
                float key = pair.Key;
                keys.Add(key);
                float value = pair.Value;
                if (key != SCORE_KEY && value!=0)
                {
                    ps.Add(new Point((W * 0.5f - value * zoom),key * zoom));
                }
            }

            keys.Reverse();
            
            foreach (var key in keys)
            {
                float value = info[key];
                if (key != SCORE_KEY && value!=0)
                {
                    ps.Add(new Point((W * 0.5f + value * zoom),key * zoom));
                }
            }

            var points = ps.ToArray();
            List<MatOfPoint> pts = new List<MatOfPoint>();
            pts.Add(new MatOfPoint(points));
            Imgproc.fillConvexPoly (target, new MatOfPoint(points), new Scalar(0, 0, 0, 255));

            return target;
        }

        /// <summary>
        /// name is appended to Application.dataPath with no separator added, so "/out.png" writes
        /// dataPath/out.png; imwrite picks the encoding from the extension.
        /// </summary>
        public static void SaveToFile(Mat mat,int w,int h,string name)
        {
            Imgcodecs.imwrite(Application.dataPath + name , mat);
        }

        public static Texture2D CreateTexture2D(Dictionary<float,float> info)
        {
            // Same outline as CreateTextureMat, but the template comes from ResManager, the fill
            // is opaque white, and the Mat is converted to an RGBA32 Texture2D of the template's
            // size.
            Texture2D tex = Singleton<ResManager>.Instance.GetRes<Texture2D>("Textures/Temp/temp");
            Mat target = new Mat(tex.height, tex.width, CvType.CV_8UC4);
            Utils.texture2DToMat(tex, target);
            List<Point> ps = new List<Point>();
            List<float> keys = new List<float>();
            int zoom = 2000;
            foreach (var pair in info)
            {
                float key = pair.Key;
                keys.Add(key);
                float value = pair.Value;
                if (key != SCORE_KEY && value!=0)
                {
                    ps.Add(new Point((tex.width * 0.5 - value * zoom),key * zoom*0.5));
                }
            }

            keys.Reverse();
            
            foreach (var key in keys)
            {
                float value = info[key];
                if (key != SCORE_KEY && value!=0)
                {
                    ps.Add(new Point((tex.width * 0.5 + value * zoom),key * zoom*0.5));
                }
            }

            var points = ps.ToArray();
            List<MatOfPoint> pts = new List<MatOfPoint>();
            pts.Add(new MatOfPoint(points));
            Imgproc.fillConvexPoly (target, new MatOfPoint(points), new Scalar(255, 255, 255, 255));

            Texture2D texture2D = new Texture2D(target.cols(), target.rows(), TextureFormat.RGBA32, false);
            Utils.matToTexture2D(target, texture2D);
            return texture2D;
        }
        
        /// <summary>
        /// 计算影像相似度
        /// </summary>
        /// <param name="i1"></param>
        /// <param name="i2"></param>
        /// <returns></returns>
        public static double ssim(Mat i1, Mat i2)
        {
            // Float math keeps squares and products from saturating as 8-bit values would.
            int d = CvType.CV_32F;
            Mat I1 = new Mat();
            Mat I2 = new Mat();
            i1.convertTo(I1,d);
            i2.convertTo(I2,d);
            Mat I1_2 = I1.mul(I1);
            Mat I2_2 = I2.mul(I2);
            Mat I1_I2 = I1.mul(I2);
            Mat mu1 = new Mat();
            Mat mu2 = new Mat();
            // mu1 and mu2 are local means over an 11 by 11 Gaussian window with sigma 1.5.
            Imgproc.GaussianBlur(I1, mu1, new Size(11, 11), 1.5);
            Imgproc.GaussianBlur(I2, mu2, new Size(11, 11), 1.5);
            Mat mu1_2 = mu1.mul(mu1);
            Mat mu2_2 = mu2.mul(mu2);
            Mat mu1_mu2 = mu1.mul(mu2);
            Mat sigma1_2 = new Mat();
            Mat sigma2_2 = new Mat();
            Mat sigma12 = new Mat();
            // Blurring the squared image and subtracting the squared local mean gives local
            // variance, E[x²] minus E[x]²; the same is done for the second image and, with the
            // product image, for covariance.
            Imgproc.GaussianBlur(I1_2, sigma1_2, new Size (11, 11), 1.5);
            sigma1_2 = sigma1_2 - mu1_2;
            
            Imgproc.GaussianBlur(I2_2, sigma2_2, new Size (11, 11), 1.5);
            sigma2_2 = sigma2_2 - mu2_2;
            
            Imgproc.GaussianBlur(I1_I2, sigma12, new Size (11, 11), 1.5);
            sigma12 = sigma12 - mu1_mu2;
            Mat t1 = new Mat();
            Mat t2 = new Mat();
            Mat t3 = new Mat();
            
            // t1 = 2·mu1·mu2 + C1 and t2 = 2·sigma12 + C2 form the numerator, with C1 6.5025 and
            // C2 58.5225 keeping numerator and denominator non-zero where means or variances
            // vanish; depth -1 keeps float.
            mu1_mu2.convertTo(t1, -1 , 2.0,6.5025);
            sigma12.convertTo(t2, -1 , 2.0, 58.5225);

            Mat temp3 = t1.mul(t2);
            // t1 and t2 are reused for the denominator terms mu1² + mu2² + C1 and sigma1² +
            // sigma2² + C2, multiplied on the next step.
            Core.addWeighted(mu1_2, 1, mu2_2, 1, 6.5025, t1);
            Core.addWeighted(sigma1_2, 1, sigma2_2, 1, 58.5225, t2);
            
            t1 = t1.mul(t2);
            Mat temp2 = new Mat();
            // Element-wise division yields the per-pixel SSIM map; Core.mean then gives one
            // average per channel.
            Core.divide(temp3, t1, temp2);
            Scalar scalar = Core.mean(temp2);
                    
            // Only channels 0 to 2 are averaged, so the alpha channel of the four-channel drawings
            // does not count.
            return (scalar.val[0] + scalar.val[1] + scalar.val[2]) / 3;
        }
        #endregion
    }
}
