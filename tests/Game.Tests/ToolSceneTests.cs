/*
 * Tests the designer tool scenes, each booted directly by scene name and driven with the harness's
 * wait, click and quit commands. The checks look at the part profiles, which are height-to-radius
 * dictionaries parsed by Profile, and also at mesh faces, object positions and console output.
 * Logged captures whatever the commands print. The gyro editor test first saves a gyro from the
 * main scene, then restarts straight into the tool so that it loads that save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The designers' tool scenes, each started on its own as the Player's --scene does.</summary>
    public class ToolSceneTests : GameTest
    {

        /// <summary>What the commands log.</summary>
        static string Logged(params string[] commands)
        {
            // The previous writer is kept and restored in finally, so a failing command still
            // leaves later tests writing to the real console.
            TextWriter console = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try { Run(commands); }
            finally { Console.SetOut(console); }
            return log.ToString();
        }

        [Fact]
        public void EditorGyroLoadsTheSavedPartRebuildsItFromTheRowsAndBuildsTheWholeGyro()
        {
            StartToMainScene();
            UserGyroInfo gyro = AddGyro();
            // Part 2 is saved with two layers only.
            gyro.ComInfo_2.comJson = JsonUtility.ToJson(new SerializationDictionary<float, float>(new Dictionary<float, float> { [0f] = 0.1f, [0.04f] = 0.1f }));
            Run("quit");
            Engine.Reset();
            ResetGameStatics();
            Boot("EditorGyro");

            // The short wait lets the scene start before LocalCom loads the saved part into the
            // tool's rows.
            Run("wait 0.1", "click LocalCom");
            EditorGyro tool = UnityEngine.Object.FindObjectOfType<EditorGyro>();
            GenerateGyro part = tool.GyroCom.GetComponent<GenerateGyro>();
            Assert.Equal(Profile(gyro.ComInfo_1.comJson), tool.GyroInfo.ToDictionary(r => r.Height, r => r.Radius));
            Assert.NotNull(Host.Find("Canvas/Image").GetComponent<RawImage>().texture);

            // After the first row is edited and details are coarsened, ModifyCom rebuilds the mesh
            // from the rows and GetJson writes ModifyComJson; both must carry the 0.2 radius.
            tool.GyroInfo[0].Radius = 0.2f;
            part.details = 12;   // a coarser detail set in the inspector
            Run("click ModifyCom", "click GetJson");
            Assert.Equal(0.2f, part.GenerateInfo[0f]);
            Assert.Equal(part.GenerateInfo, Profile(tool.ModifyComJson));
            // Each face joins points at most one detail step apart around the axis.
            Vector3[] points = part.GetComponent<MeshFilter>().mesh.vertices;
            int[] faces = part.GetComponent<MeshFilter>().mesh.triangles;
            // Dropping y measures each angle around the vertical axis only.
            Vector3 Flat(int i) => Vector3.Scale(points[faces[i]], new Vector3(1, 0, 1));
            // With details = 12, one step is 360 / 12 = 30 degrees, and 30.01 leaves room for
            // float error.
            for (int t = 0; t < faces.Length; t += 3)
                for (int k = 0; k < 3; k++)
                    Assert.InRange(Vector3.Angle(Flat(t + k), Flat(t + (k + 1) % 3)), 0f, 30.01f);

            Run("click BuildGyro");
            GyroController built = UnityEngine.Object.FindObjectOfType<GyroController>();
            Assert.False(built.enabled);
            // BuildGyro leaves the built controller disabled and placed at x = -0.34.
            Assert.Equal(new Vector3(-0.34f, 0, 0), built.transform.position);

            // Switching to Center and reloading must bring in part 2, the two-layer profile saved
            // above.
            tool.ComType = AllEnum.GyroComType.Center;
            Run("click LocalCom", "click ModifyCom");
            Assert.Equal(Profile(gyro.ComInfo_2.comJson), part.GenerateInfo);
        }

        [Fact]
        public void EditorDesignMovesTheBlueprintsRowsDownAndUpAndRebuildsThePart()
        {
            Boot("EditorDesign");
            Run("wait 0.1", "click LocalCom");
            EditorDesign tool = UnityEngine.Object.FindObjectOfType<EditorDesign>();
            GenerateGyro part = tool.GyroCom.GetComponent<GenerateGyro>();
            float[] radii = Profile(Singleton<StaticDataRoot>().GetGyroDesginData().GetInfoById(1).ComJson).Values.ToArray();
            Assert.Equal(radii, tool.GyroInfo.Select(r => r.Radius));

            // Moving down drops the first radius and appends 0, so radii [a, b, c] become [b, c,
            // 0], and the part is rebuilt at once. Moving up then gives [0, b, c].
            Run("click designMoveDown");
            Assert.Equal(radii.Skip(1).Append(0f), tool.GyroInfo.Select(r => r.Radius));
            Assert.Equal(radii.Skip(1).Append(0f), part.GenerateInfo.Values);
            Run("click designMoveUp", "click GetJson");
            Assert.Equal(radii.Skip(1).Prepend(0f), Profile(tool.ModifyComJson).Values);
        }

        [Fact]
        public void EditorEnemyGyroPlacesEveryEnemyInARow()
        {
            Boot("EditorEnemyGyro");
            Run("wait 0.1");
            // Enemies 1 to 45 each sit at x equal to their id.
            for (int id = 1; id <= 45; id++)
                Assert.Equal(new Vector3(id, 0, 0), GameObject.Find("EnemyGyro_" + id).transform.position);
        }

        [Fact]
        public void TestSceneBuildsBothPartsFromTheirFilesAndLogsTheirScore()
        {
            Boot("test");
            string log = Logged("wait 0.1");
            // The expected profiles come from the same JSON files under Resources that the scene
            // builds its two parts from.
            string data = Path.Combine(Application.dataPath, "Resources/Data/GyroBaseData");
            var blueprint = Profile(File.ReadAllText(Path.Combine(data, "gyro_temp/gyro0/gyro_com0.json")));
            var enemy = Profile(File.ReadAllText(Path.Combine(data, "Enemy/gyro_info/gyro1/gyro_com1.json")));
            Assert.Equal(blueprint, GameObject.Find("gyro_com1").GetComponent<GenerateGyro>().GenerateInfo);
            Assert.Equal(enemy, GameObject.Find("gyro_com2").GetComponent<GenerateGyro>().GenerateInfo);
            // Each image must get its own texture object.
            Assert.NotSame(Host.Find("Image1").GetComponent<Image>().material.mainTexture, Host.Find("Image2").GetComponent<Image>().material.mainTexture);
            // The score computed here from the two profiles has to appear in what the scene
            // printed.
            Assert.Contains(Utility.GyroUtility.Score(blueprint, enemy).ToString(), log);
        }

        [Fact]
        public void PlaytestKeepsItsValueAcrossRunsAndTheWaitCallsBackAfterFiveSeconds()
        {
            Boot("playtest");
            // Only Engine.Reset runs between the two boots, so the value set by the first run is
            // there when the second run reads it.
            Assert.Contains("null", Logged("wait 0.1"));
            Engine.Reset();
            Boot("playtest");
            Assert.Contains("hello world", Logged("wait 0.1"));

            Engine.Reset();
            ResetGameStatics();
            Boot("WaitTimeManagerTest");
            // Waiting 4.9 seconds prints nothing. Another 0.2 seconds brings the total to 5.1,
            // past five seconds, so the callback message appears.
            Assert.DoesNotContain("等待5秒后回调", Logged("wait 4.9"));
            Assert.Contains("等待5秒后回调", Logged("wait 0.2"));
        }
    }
}
