/*
 * UI tests for the collection scene and the catalogue scene, played through the Player's command
 * strings. Each test boots to the main scene, seeds owned gyros, skins, blueprints or glue
 * straight into the UserDataRoot lists, and enters a scene by toggling a bottom-bar button. It
 * then reads labels, the set of active grids, the radar text and the preview objects. Some tests
 * return and enter again, checking that the reused grids follow owned lists that grew or shrank in
 * between.
 */
using System.Collections.Generic;
using System.Linq;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class CollectTests : GameTest
    {
        /// <summary>
        /// Host.Find resolves the path, and the label is the Text component on that object.
        /// </summary>
        static string Label(string path) => Host.Find(path).GetComponent<Text>().text;
        /// <summary>
        /// GameObject.Find returns only active objects, so false means the object is inactive or
        /// absent.
        /// </summary>
        static bool IsActive(string path) => GameObject.Find(path) != null;
        /// <summary>
        /// Names of the active children under Mask/Content in sibling order, so hidden grids left
        /// over from an earlier visit are not counted.
        /// </summary>
        static string[] Grids() => Host.Find("Mask/Content").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray();
        /// <summary>
        /// Same parse as the base class's Profile: the part's ComJson is turned into a plain
        /// dictionary so it can be compared with GenerateGyro.GenerateInfo.
        /// </summary>
        static Dictionary<float, float> Shape(string comJson) => JsonUtility.FromJson<SerializationDictionary<float, float>>(comJson).ToDictionary();

        /// <summary>A carved gyro as GenerateManager.Confirm adds it: skin 1 and blueprints 1..3 for its parts.</summary>
        static UserGyroInfo SeedGyro(int id = 1)
        {
            // The first owned skin and the first three owned blueprints must exist, so the seeded
            // user data has to be loaded before this is called.
            UserGyroSkinInfo skin = Singleton<UserDataRoot>().GetUserGyroSkinData().GetInfos().InfosList[0];
            List<UserGyroDesignInfo> designs = Singleton<UserDataRoot>().GetUserGyroDesignData().GetInfos().InfosList;
            // With durability 80, the gyro tab test expects the label "80" and a slider value of
            // 0.8.
            var gyro = new UserGyroInfo { ID = id, Name = "陀螺_" + id, Durability = 80, Complete = 0.9f };
            UserGyroComInfo[] coms = { gyro.ComInfo_1, gyro.ComInfo_2, gyro.ComInfo_3 };
            for (int i = 0; i < 3; i++)
            {
                coms[i].SkinBaseInfo = skin;
                coms[i].DesignBaseInfo = designs[i];
                coms[i].attribute = designs[i].attribute;
                coms[i].comJson = designs[i].ComJson;
            }
            // Appended straight to the owned gyro list, with no other bookkeeping.
            Singleton<UserDataRoot>().GetUserGyroData().GetInfos().InfosList.Add(gyro);
            return gyro;
        }

        // Owned items added as the shop and the sign-in add them.
        static void AddSkin(int id, int count = 3) => Singleton<UserDataRoot>().GetUserGyroSkinData().AddToList(new UserGyroSkinInfo(Skin(id)), count);
        /// <summary>
        /// Adds one unit per call, so two calls with the same id give a single grid showing a count
        /// of 2.
        /// </summary>
        static void AddGlue(int id) => Singleton<UserDataRoot>().GetUserGlueData().AddToList(new UserGlueInfo(Singleton<StaticDataRoot>().GetGlueBaseData().GetInfoById(id)), 1);
        static GyroSkinBaseInfo Skin(int id) => Singleton<StaticDataRoot>().GetGyroSkinData().GetInfoById(id);
        /// <summary>
        /// Checks only the attack value, looking for it between the '&gt;' and '&lt;' of the radar
        /// label's markup.
        /// </summary>
        static void AssertRadar(GyroAttribute a) => Assert.Contains(">" + a.Attack + "<", Label("Radar/Attact"));
        /// <summary>
        /// Unlike AddSkin, this takes no count, so each call adds a single blueprint.
        /// </summary>
        static void AddDesign(int id) => Singleton<UserDataRoot>().GetUserGyroDesignData().AddToList(new UserGyroDesignInfo(Singleton<StaticDataRoot>().GetGyroDesginData().GetInfoById(id)));

        /// <summary>
        /// Seeds one gyro, enters the collection scene, and expects that gyro to be shown and
        /// selected first, with its radar, durability, preview model, skin names and blueprint
        /// names.
        /// </summary>
        [Fact]
        public void GyroTabShowsEachOwnedGyroWithItsRadarPreviewSkinsAndBlueprints()
        {
            StartToMainScene();
            UserGyroInfo gyro = SeedGyro();
            Run("toggle CollectTog on", "wait 1");

            Assert.Equal("05.CollectScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            // Grids on the gyro tab are named by gyro ID, here 1.
            Assert.Equal(new[] { "1" }, Grids());
            Assert.Equal("陀螺_1", Label("Content/1/Text"));
            // The grid icon holds a single child, the gyro's model.
            Assert.Equal(1, Host.Find("Content/1/icon").transform.childCount);
            Assert.True(Host.Find("Content/1").GetComponent<Toggle>().isOn);
            AssertRadar(gyro.GetTruthAttribute);
            Assert.Equal("80", Label("DurabilitySlider/value"));
            Assert.Equal(0.8f, Host.Find("DurabilitySlider/Slider").GetComponent<Slider>().value, 3);
            Assert.True(IsActive("CollectSceneCamera/PreViewPos/UserGyro_1"));
            Assert.Equal("松木", Label("Right_Tog_Group/Tog_2/Text"));
            Assert.Equal(gyro.ComInfo_3.DesignBaseInfo.Name, Label("Left_Tog_Group/Tog_3/Text"));
            Assert.Equal(1, Host.Find("Right_Tog_Group/Tog_1/icon").transform.childCount);
        }

        /// <summary>
        /// The starter skin sits in grid 0 and skin 30 in grid 1, which shows "X3" because AddSkin
        /// defaults to three. The radar begins with skin 1, the first grid, and moves to skin 30
        /// when grid 1 is selected.
        /// </summary>
        [Fact]
        public void SkinTabShowsCountsAndGradeModelsSelectsIntoTheRadarAndFiltersByRarity()
        {
            StartToMainScene();
            AddSkin(30);
            Run("toggle CollectTog on", "wait 1", "toggle SkinTog on", "wait 0.2");

            Assert.Equal(new[] { "0", "1" }, Grids());
            Assert.Equal("Max", Label("Content/0/Count"));
            Assert.Equal("X3", Label("Content/1/Count"));
            Assert.Equal("lv4(Clone)", Host.Find("Content/1/icon").transform.GetChild(0).name);
            AssertRadar(Skin(1).attribute);

            Run("toggle Content/1 on", "wait 0.2");
            AssertRadar(Skin(30).attribute);
            Assert.Equal("100", Label("DurabilitySlider/value"));
            Assert.True(IsActive("CollectSceneCamera/PreViewPos/GyroSkinCom"));
            // StartsWith is used because a renderer's material instance carries a suffix after the
            // resource name.
            Assert.StartsWith(Skin(30).ResName, GameObject.Find("PreViewPos/GyroSkinCom").GetComponent<MeshRenderer>().material.name);

            // The rarity filters leave only skin 30 under S and only the starter skin under C.
            Run("toggle Tog_S on", "wait 0.2");
            Assert.Equal(new[] { "1" }, Grids());
            Run("toggle Tog_C on", "wait 0.2");
            Assert.Equal(new[] { "0" }, Grids());
        }

        /// <summary>
        /// The three starter blueprints fill grids 0..2 and blueprint 40 fills grid 3. The preview
        /// part takes the first blueprint's profile until another grid is selected.
        /// </summary>
        [Fact]
        public void DesignTabSelectsABlueprintIntoThePreviewPartAndFiltersByRarity()
        {
            StartToMainScene();
            AddDesign(40);
            Run("toggle CollectTog on", "wait 1", "toggle DesignTog on", "wait 0.2");

            Assert.Equal(new[] { "0", "1", "2", "3" }, Grids());
            GenerateGyro part = GameObject.Find("CollectSceneCamera/PreViewPos/GyroDesignCom").GetComponent<GenerateGyro>();
            List<UserGyroDesignInfo> designs = Singleton<UserDataRoot>().GetUserGyroDesignData().GetInfos().InfosList;
            Assert.Equal(Shape(designs[0].ComJson), part.GenerateInfo);

            Run("toggle Content/3 on", "wait 0.2");
            Assert.Equal(40, designs[3].ID);
            Assert.Equal(Shape(designs[3].ComJson), part.GenerateInfo);
            // A non-empty mesh shows that the preview part built its geometry from the new
            // profile, not only stored it.
            Assert.True(part.GetComponent<MeshFilter>().mesh.vertexCount > 0);
            AssertRadar(designs[3].attribute);

            Run("toggle Tog_S on", "wait 0.2");
            // Only blueprint 40 is left under the S filter.
            Assert.Equal(new[] { "3" }, Grids());
        }

        /// <summary>
        /// The two additions of glue 2 merge into one grid with a count of 2, and that glue's
        /// introduction fills the right view.
        /// </summary>
        [Fact]
        public void GlueTabShowsTheOwnedGlueAndTheSelectedOnesIntroduction()
        {
            StartToMainScene();
            AddGlue(2);
            AddGlue(2);
            Run("toggle CollectTog on", "wait 1", "toggle PropTog on", "wait 0.2");

            Assert.Equal(new[] { "0" }, Grids());
            Assert.Equal("2", Label("Content/0/Count/Text"));
            Assert.Equal("强力胶水", Label("Content/0/Text"));
            Assert.Equal("修复陀螺50点耐久。", Label("Right View/GlueIntroduce"));
            Assert.True(Host.Find("Right View/ShowIcon").GetComponent<Image>().enabled);
        }

        /// <summary>
        /// With no glue owned, the grid area is empty, a toast dialog appears and the preview icon
        /// image stays disabled.
        /// </summary>
        [Fact]
        public void GlueTabWithoutGlueToastsThatNothingIsOwned()
        {
            StartToMainScene();
            Run("toggle CollectTog on", "wait 1", "toggle PropTog on", "wait 0.2");

            Assert.Empty(Grids());
            Assert.Equal("您还没有获得道具", Label("DialogInfoView(Clone)/Text"));
            Assert.False(GameObject.Find("Right View/ShowIcon").GetComponent<Image>().enabled);
        }

        /// <summary>
        /// The first visit opens every tab so all grid sets get built. Between visits, skins, a
        /// blueprint and glue are added and removed, and the second visit must show exactly the
        /// current lists.
        /// </summary>
        [Fact]
        public void OnTheNextVisitTheReusedGridsFollowTheOwnedListsAsTheyGrewAndShrank()
        {
            StartToMainScene();
            AddSkin(20); AddSkin(25, 1); AddSkin(28, 1);
            AddDesign(10);
            AddGlue(1); AddGlue(2);
            Run("toggle CollectTog on", "wait 1", "toggle SkinTog on", "wait 0.2", "toggle DesignTog on", "wait 0.2",
                "toggle PropTog on", "wait 0.2", "click ReturnButton", "wait 1");
            // A bought skin and blueprint sort in before others; a carved gyro uses two skins up; a repair uses one glue up.
            AddSkin(5);
            AddDesign(5);
            UserGyroSkinData skins = Singleton<UserDataRoot>().GetUserGyroSkinData();
            skins.RemoveToList(skins.GetInfoById(25));
            skins.RemoveToList(skins.GetInfoById(28));
            Singleton<UserDataRoot>().GetUserGlueData().RemoveToList(1);
            Run("toggle CollectTog on", "wait 1", "toggle SkinTog on", "wait 0.2");

            // Starter skin, skin 5 and skin 20 remain, so three grids. The extra grid from the
            // first visit must be hidden.
            Assert.Equal(new[] { "0", "1", "2" }, Grids());
            Run("toggle Content/1 on", "wait 0.2");
            Assert.Equal("橡木", Label("Content/1/Text"));
            Assert.Equal(1, Host.Find("Content/1/icon").transform.childCount);
            Assert.StartsWith(Skin(5).ResName, Host.Find("Content/1/icon").transform.GetChild(0).GetComponent<Renderer>().material.name);
            AssertRadar(Skin(5).attribute);
            Run("toggle Content/2 on", "wait 0.2");
            AssertRadar(Skin(20).attribute);

            // Grid 3 holds blueprint 5, after the three starter blueprints, so it sorts before
            // blueprint 10.
            Run("toggle DesignTog on", "wait 0.2", "toggle Content/3 on", "wait 0.2");
            Assert.Equal(Shape(Singleton<StaticDataRoot>().GetGyroDesginData().GetInfoById(5).ComJson),
                GameObject.Find("PreViewPos/GyroDesignCom").GetComponent<GenerateGyro>().GenerateInfo);

            Run("toggle PropTog on", "wait 0.2");
            // After one glue is used up, a single glue grid remains.
            Assert.Equal(new[] { "0" }, Grids());
            Assert.Equal("修复陀螺50点耐久。", Label("Right View/GlueIntroduce"));
        }

        /// <summary>
        /// Removing gyro 1 through GenerateManager between visits must drop its grid, so gyro 2
        /// becomes the selected grid and the shown preview.
        /// </summary>
        [Fact]
        public void AGyroLostInBattleLeavesTheCollectionAndTheNextOneIsShown()
        {
            StartToMainScene();
            UserGyroInfo lost = SeedGyro();
            SeedGyro(2);
            Run("toggle CollectTog on", "wait 1", "click ReturnButton", "wait 1");
            MMOSingleton<GenerateManager>.Instance.RemoveUserGyro(lost);
            Run("toggle CollectTog on", "wait 1");

            Assert.Equal(new[] { "2" }, Grids());
            Assert.True(Host.Find("Content/2").GetComponent<Toggle>().isOn);
            Assert.True(IsActive("CollectSceneCamera/PreViewPos/UserGyro_2"));
        }

        /// <summary>
        /// Run concatenates each command's output, so an empty string means entering again produced
        /// no output. A false light_bg lookup means the bar's highlight object is no longer active.
        /// </summary>
        [Fact]
        public void EveryTabsReturnGoesToTheMainSceneAndFreesTheBottomBar()
        {
            StartToMainScene();
            foreach (string tab in new[] { "GyroTog", "SkinTog", "DesignTog", "PropTog" })
            {
                // Entering again through CollectTog works only if the last return reset the bar.
                Assert.Equal("", Run("toggle CollectTog on", "wait 1"));
                Assert.Contains("GyroCollectView", Show());
                if (tab != "GyroTog") Run("toggle " + tab + " on", "wait 0.2");
                Run("click ReturnButton", "wait 1");

                Assert.Equal("01.MainScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                Assert.Contains("MainView", Show());
                Assert.False(GameObject.Find("CollectTog/light_bg"));
            }
        }

        /// <summary>
        /// The catalogue always shows all 48 blueprints, named by ID. Owned ones (starter 1 and the
        /// added 45) hide their lock while unowned ones such as 4 keep it. Selecting a locked
        /// blueprint (44) still shows its name, radar and preview profile.
        /// </summary>
        [Fact]
        public void TheCatalogueListsEveryBlueprintUnlocksTheOwnedAndShowsTheSelectedOne()
        {
            StartToMainScene();
            AddDesign(45);
            Run("toggle illustratedTog on", "wait 1");

            Assert.Equal("06.illustratedScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Equal(Enumerable.Range(1, 48).Select(i => i.ToString()), Grids());
            Assert.False(IsActive("Content/1/lock"));
            Assert.False(IsActive("Content/45/lock"));
            Assert.True(IsActive("Content/4/lock"));

            Run("toggle Content/44 on", "wait 0.2");
            GyroDesignBaseInfo d = Singleton<StaticDataRoot>().GetGyroDesginData().GetInfoById(44);
            Assert.Equal(d.Name, Label("Content/44/Text"));
            AssertRadar(d.attribute);
            GenerateGyro part = GameObject.Find("illustratedSceneCamera/PreViewPos/GyroDesignCom").GetComponent<GenerateGyro>();
            Assert.Equal(Shape(d.ComJson), part.GenerateInfo);
        }

        /// <summary>
        /// Blueprint 45 is gained after the first visit, so the second visit must refresh the locks
        /// of the existing grids. Grid 1 is selected by default.
        /// </summary>
        [Fact]
        public void ABlueprintGainedLaterIsUnlockedOnTheNextVisit()
        {
            StartToMainScene();
            Run("toggle illustratedTog on", "wait 1", "click ReturnButton", "wait 1");
            AddDesign(45);
            Run("toggle illustratedTog on", "wait 1");

            Assert.Equal(48, Grids().Length);
            Assert.False(IsActive("Content/45/lock"));
            Assert.True(IsActive("Content/44/lock"));
            Assert.True(Host.Find("Content/1").GetComponent<Toggle>().isOn);
        }
    }
}
