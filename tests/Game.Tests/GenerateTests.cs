/*
 * Drives the gyro workshop end to end by scripted UI commands and checks each screen and the saved
 * data against the user's owned skins and blueprints. The helpers read the owned lists fresh on
 * every call, so the tests can compare against whatever the session has added. A session first
 * fills three skin slots and three blueprint slots, then confirm stores the picks and opens the
 * carving view. There, a tool is moved and sized by two sliders to cut each of the three spinning
 * parts in turn, and the finished parts are stacked and scored into one saved gyro. The last few
 * tests call the scoring, attribute, id and height helpers directly with hand-made data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utility;
using Xunit;

namespace Game.Tests
{
    public class GenerateTests : GameTest
    {
        /// <summary>
        /// Reads the owned skin list on every call, so after AddSkin the new entries show up at the
        /// end and index 0 stays the skin the user starts with.
        /// </summary>
        static List<UserGyroSkinInfo> Skins() => Singleton<UserDataRoot>().GetUserGyroSkinData().GetInfos().InfosList;
        static List<UserGyroDesignInfo> Designs() => Singleton<UserDataRoot>().GetUserGyroDesignData().GetInfos().InfosList;
        /// <summary>
        /// Builds a user skin from the static entry with that id and adds it to the owned list with
        /// the given count, before the workshop is entered so its lists include it.
        /// </summary>
        static void AddSkin(int id, int count) => Singleton<UserDataRoot>().GetUserGyroSkinData().AddToList(new UserGyroSkinInfo(Singleton<StaticDataRoot>().GetGyroSkinData().GetInfoById(id)), count);
        /// <summary>
        /// The one-second wait gives the scene load time to finish before the next command looks up
        /// workshop objects.
        /// </summary>
        static void EnterWorkshop() => Run("toggle GenerateTog on", "wait 1");
        /// <summary>
        /// Turning a slot's toggle on is enough to fill it; the first test shows this leaves three
        /// copies of the first skin and blueprints 0, 1 and 2 in the six slots.
        /// </summary>
        static void PickTheRest() => Run("toggle Right_Tog_Group/Tog_2 on", "toggle Right_Tog_Group/Tog_3 on",
            "toggle Left_Tog_Group/Tog_1 on", "toggle Left_Tog_Group/Tog_2 on", "toggle Left_Tog_Group/Tog_3 on");
        /// <summary>
        /// Names of the list entries that are currently active, in hierarchy order, so a filter is
        /// checked by which entries stay visible.
        /// </summary>
        static string[] Grids() => Host.Find("Mask/Content").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray();
        static string Text(string path) => Host.Find(path).GetComponent<Text>().text;
        /// <summary>
        /// Parts are named gyro_com_1 to gyro_com_3; the last test puts the upper part at 1 and the
        /// lowest at 3.
        /// </summary>
        static GenerateGyro Part(int n) => GameObject.Find("gyro_com_" + n).GetComponent<GenerateGyro>();
        /// <summary>
        /// The rich-text markup the radar labels use; the value goes through default float
        /// formatting, so a whole sum such as 24 shows as "24".
        /// </summary>
        static string Radar(float value) => $"<color=#00ffff><b>{value}</b></color>";

        [Fact]
        public void PickingThreeSkinsAndThreeBlueprintsOpensTheCarving()
        {
            StartToMainScene();
            EnterWorkshop();
            Button confirm = Host.Find("SelectSkinAndDesignView(Clone)/ConfirmButton").GetComponent<Button>();
            // Entering the workshop loads the generate scene with the first skin slot selected,
            // listing only the one skin a fresh save owns.
            Assert.Equal("02.GenerateScene", SceneManager.GetActiveScene().name);
            Assert.Equal(new[] { "0" }, Grids());
            Assert.Equal(Skins()[0].Name, Text("Right_Tog_Group/Tog_1/Text"));
            // Confirm stays disabled until all six slots hold a pick.
            Assert.False(confirm.IsInteractable());

            // The centre part's toggle lists only the centre blueprint and previews its shape.
            Run("toggle Left_Tog_Group/Tog_2 on");
            Assert.Equal(new[] { "1" }, Grids());
            Assert.Equal(Designs()[1].Name, Text("Content/1/Text"));
            // The preview part's profile equals the blueprint's shape data parsed by Profile,
            // layer for layer.
            Assert.Equal(Profile(Designs()[1].ComJson), GameObject.Find("gyro_com_center").GetComponent<GenerateGyro>().GenerateInfo);

            PickTheRest();
            Assert.True(confirm.IsInteractable());
            // With all slots filled, the radar adds the one skin three times to every owned
            // blueprint: skin attack 5 with blueprints 2, 3 and 4 shows 24.
            Assert.Equal(Radar(3 * Skins()[0].attribute.Attack + Designs().Sum(d => d.attribute.Attack)), Text("Radar/Attact"));
            Assert.Equal(Radar(3 * Skins()[0].attribute.Speed + Designs().Sum(d => d.attribute.Speed)), Text("Radar/Speed"));

            Run("click SelectSkinAndDesignView(Clone)/ConfirmButton");
            // Confirm leaves the picks in TempMessage as a dictionary keyed skin1 to skin3 and
            // design1 to design3, which the carving view reads.
            var picks = (Dictionary<string, object>)TempMessage.Get("GENERATE_GYRO_INFO");
            Assert.Equal(new object[] { Skins()[0], Skins()[0], Skins()[0], Designs()[0], Designs()[1], Designs()[2] },
                new[] { "skin1", "skin2", "skin3", "design1", "design2", "design3" }.Select(k => picks[k]));
            // The state name is spelled as the enum declares it.
            Assert.Equal(AllEnum.GameStates.GenerageGyro, GameRoot.Instance.GameState);
            // The skin and blueprint views and the bottom bar close, leaving only the carving view
            // on screen.
            string screen = Show();
            Assert.Contains("GenerateGyroView", screen);
            Assert.DoesNotContain("SelectSkinAndDesignView", screen);
            Assert.DoesNotContain("BottomBarView", screen);
        }

        [Fact]
        public void ASkinIsRefusedOnceUsedAsOftenAsItsCountAndRarityTogglesFilterTheLists()
        {
            StartToMainScene();
            AddSkin(2, 1);
            AddSkin(13, 1);   // rarity B; skins 1 and 2 are C
            EnterWorkshop();
            Assert.Equal(new[] { "0", "1", "2" }, Grids());
            // The starting skin is listed as Max, while each added skin shows the uses left.
            Assert.Equal(new[] { "Max", "X1", "X1" }, Grids().Select(g => Text($"Content/{g}/Count")));

            // Clicking an entry puts that skin in the selected slot and lowers its shown count by
            // one, here from X1 to X0.
            Run("click Content/1");
            Assert.Equal(Skins()[1].Name, Text("Right_Tog_Group/Tog_1/Text"));
            Assert.Equal("X0", Text("Content/1/Count"));
            // A second use of a skin with no uses left is refused with a message, and slot 2 keeps
            // the default skin it already had.
            Run("toggle Right_Tog_Group/Tog_2 on", "click Content/1");
            Assert.Contains("材质数量不足", Show());
            Assert.Equal(Skins()[0].Name, Text("Right_Tog_Group/Tog_2/Text"));

            // Rarity toggles filter the list: B keeps only skin 13 (entry 2), C keeps skins 1 and
            // 2.
            Run("toggle KindTogs/Tog_B on");
            Assert.Equal(new[] { "2" }, Grids());
            Run("toggle KindTogs/Tog_C on");
            Assert.Equal(new[] { "0", "1" }, Grids());
            // Switching to blueprint slot 1 with rarity B leaves nothing listed, so no blueprint
            // in that slot's list has rarity B.
            Run("toggle Left_Tog_Group/Tog_1 on", "toggle KindTogs/Tog_B on");
            Assert.Empty(Grids());
        }

        [Fact]
        public void TheToolCarvesTheSpinningPartAndConfirmMovesOnToTheNextPart()
        {
            StartToMainScene();
            EnterWorkshop();
            PickTheRest();
            // 1.4 seconds after confirm the first part has not been created yet; two more seconds
            // later it has.
            Run("click SelectSkinAndDesignView(Clone)/ConfirmButton", "wait 1.4");
            Assert.Null(GameObject.Find("gyro_com_1"));

            // The flat tool's box (layers 0.65..1.35) is pushed in to step 1: its face at -0.55 + 0.35 * 0.6.
            Run("wait 2");
            GenerateGyro part = Part(1);
            bool InBand(float h) => h > 0.65f && h < 1.35f;
            // Each part has 51 layers keyed by height, each uncut layer at radius 0.5.
            Assert.Equal(51, part.GenerateInfo.Count);
            // Only layers inside the tool's band change, and a step-1 face at x = -0.34 leaves
            // them at radius 0.34.
            Assert.All(part.GenerateInfo, p => Assert.Equal(InBand(p.Key) ? 0.34f : 0.5f, p.Value, 3));
            // Slider 0.5 falls in step 2 (drag 0.65), putting the face at -0.55 + 0.65 × 0.6 =
            // -0.16, so the band drops to 0.16.
            Run("slide CutDragSlider/Slider 0.5", "wait 1.5");
            Assert.All(part.GenerateInfo, p => Assert.Equal(InBand(p.Key) ? 0.16f : 0.5f, p.Value, 3));
            // Back to step 1 at three times the size: the whole height is cut, but no radius grows back.
            Run("slide CutDragSlider/Slider 0.2", "slide CutSizeSlider/Slider 1", "wait 1.5");
            Assert.All(part.GenerateInfo, p => Assert.Equal(InBand(p.Key) ? 0.16f : 0.34f, p.Value, 3));

            // The pointed tool at full reach passes the axis: its layers are cut away.
            Run("click cutBtn_3");
            Assert.Equal("Cut_3", MMOSingleton<CutController>.Instance.CurrentCutObj.name);
            Assert.Null(GameObject.Find("Cut_1"));
            Assert.Equal("尖刀", Text("CutName/Text"));
            Assert.Equal("1", Text("CutSizeText/Text"));
            // Step 3 puts the face at -0.55 + 0.6 = 0.05, past the axis at 0, so the layers this
            // tool reaches drop to radius 0.
            Run("slide CutDragSlider/Slider 1", "wait 1.5");
            Assert.All(part.GenerateInfo, p => Assert.Equal(p.Key > 1.42f && p.Key < 1.58f ? 0f : InBand(p.Key) ? 0.16f : 0.34f, p.Value, 3));

            // Confirm sends the tool back to its start position at once and disables itself until
            // the part change finishes.
            Run("click ConfirmBtn");
            Assert.True(new Vector3(-0.55f, 1.5f, 0) == MMOSingleton<CutController>.Instance.CurrentCutObj.transform.localPosition);
            Assert.False(Host.Find("ConfirmBtn").GetComponent<Button>().IsInteractable());
            Run("wait 1.1");
            // About a second later the carved part is shrunk to half size and set aside at (-0.6,
            // 0.9, -2), the next part sits at the origin and the preview shows the centre
            // blueprint.
            Assert.True(Vector3.one * 0.5f == part.transform.localScale);
            Assert.True(new Vector3(-0.6f, 0.9f, -2f) == part.transform.position);
            Assert.True(Vector3.zero == Part(2).transform.position);
            Assert.Equal(Profile(Designs()[1].ComJson), GameObject.Find("gyro_com_pre(Clone)").GetComponent<GenerateGyro>().GenerateInfo);
            Assert.True(Host.Find("ConfirmBtn").GetComponent<Button>().IsInteractable());
            // The next part turns uncut: the slider kept its value, the tool is back at the start.
            Assert.Equal(Enumerable.Repeat(0.5f, 51), Part(2).GenerateInfo.Values);
        }

        [Fact]
        public void TheSlidersMoveAndSizeTheToolInSteps()
        {
            StartToMainScene();
            EnterWorkshop();
            PickTheRest();
            Run("click SelectSkinAndDesignView(Clone)/ConfirmButton");
            Transform tool = MMOSingleton<CutController>.Instance.CurrentCutObj.transform;
            Slider size = Host.Find("CutSizeSlider/Slider").GetComponent<Slider>();

            // Drag slider bands: below 0.1 is step 0, 0.1 to under 0.4 is step 1, 0.4 to under 0.7
            // is step 2, 0.7 and up is step 3; the tool's x is -0.55 + 0.6 × drag, so step 2 puts
            // it at -0.16.
            foreach (var (value, step, drag) in new[] { (0.05f, "0", 0f), (0.1f, "1", 0.35f), (0.39f, "1", 0.35f), (0.4f, "2", 0.65f), (0.69f, "2", 0.65f), (0.7f, "3", 1f) })
            {
                Run(FormattableString.Invariant($"slide CutDragSlider/Slider {value}"));
                Assert.Equal(step, Text("CutDragText/Text"));
                Assert.Equal(-0.55f + 0.6f * drag, tool.localPosition.x, 4);
            }
            // The size slider snaps to multiples of 0.2, with 0.5 going up to 0.6, and the scale
            // is 0.5 + 2.5 × snapped, so 0.4 gives 1.5 and 1 gives 3.
            foreach (var (value, snapped, scale) in new[] { (0.05f, 0f, 0.5f), (0.15f, 0.2f, 1f), (0.47f, 0.4f, 1.5f), (0.5f, 0.6f, 2f), (0.75f, 0.8f, 2.5f), (0.95f, 1f, 3f) })
            {
                Run(FormattableString.Invariant($"slide CutSizeSlider/Slider {value}"));
                Assert.Equal(snapped, size.value);
                Assert.Equal(scale.ToString(), Text("CutSizeText/Text"));
                Assert.Equal(Vector3.one * scale, tool.localScale);
            }
        }

        [Fact]
        public void CarvingAllThreePartsBuildsTheGyroAndTheFinishScreenSavesIt()
        {
            StartToMainScene();
            // Three extra uses of skin 2 let it go on two parts and still have one left
            // afterwards.
            AddSkin(2, 3);
            EnterWorkshop();
            // Skin 2 on the upper and centre parts, skin 1 below.
            Run("click Content/1", "toggle Right_Tog_Group/Tog_2 on", "click Content/1");
            PickTheRest();
            Run("click SelectSkinAndDesignView(Clone)/ConfirmButton", "wait 2.5");
            // Part 1: the round tool, full size and reach, cuts away its lower layers.
            Run("click cutBtn_2", "slide CutSizeSlider/Slider 1", "slide CutDragSlider/Slider 1", "wait 1.5", "click ConfirmBtn", "wait 1");
            // Part 2, of stone, cut by the round tool: the stone clip of the second tool.
            Run("slide CutDragSlider/Slider 0.5", "wait 1.5");
            // Carving a stone part plays the stone clip that belongs to the round tool.
            Assert.Equal("cut_rock02", MMOSingleton<CuttingEffectController>.Instance.GetComponent<AudioSource>().clip.name);
            Run("click ConfirmBtn", "wait 1");
            // The last confirm finishes the gyro; 3.1 seconds gives the finish screen time to
            // appear.
            Run("slide CutDragSlider/Slider 0.2", "wait 1.5", "click ConfirmBtn", "wait 3.1");

            // A fresh save gets exactly one gyro, with id 1.
            UserGyroInfo gyro = Assert.Single(Singleton<UserDataRoot>().GetUserGyroData().GetInfos().InfosList);
            Assert.Equal(1, gyro.ID);
            UserGyroComInfo[] coms = { gyro.ComInfo_1, gyro.ComInfo_2, gyro.ComInfo_3 };
            for (int i = 0; i < 3; i++)
            {
                // Each saved part keeps its carved profile as shape data that parses back to the
                // part's layers.
                Assert.Equal(Profile(coms[i].comJson), Part(i + 1).GenerateInfo);
                Assert.InRange(coms[i].Score, 0f, 1f);
                // Part scores lie in 0 to 1 and are stored rounded to two decimals.
                Assert.Equal(Math.Round(coms[i].Score, 2), coms[i].Score, 5);
                Assert.Equal(coms[i].SkinBaseInfo.attribute.Attack + Designs()[i].attribute.Attack, coms[i].attribute.Attack);
            }
            // Part 1's score compares its blueprint's profile with the carved one, matching to two
            // places because of that rounding.
            Assert.Equal(GyroUtility.Score(Profile(Designs()[0].ComJson), Profile(coms[0].comJson)), coms[0].Score, 2);
            // Slot order holds through saving: skin 2 (Skins()[1]) on parts 1 and 2, the default
            // skin on part 3.
            Assert.Equal(new[] { Skins()[1], Skins()[1], Skins()[0] }, coms.Select(c => c.SkinBaseInfo));

            // Stacked from the bottom part up, each part's solid layers on those below.
            float Diff(int n, GyroUtility.HEIGHT_DIFF_TYPE end) => GyroUtility.GetHeightDiff(Part(n).GenerateInfo, end);
            // The full-reach round tool left part 1 with more than one unit of empty layers at its
            // bottom.
            Assert.True(Diff(1, GyroUtility.HEIGHT_DIFF_TYPE.down) > 1f);
            // The bottom part sits at -0.5 and each part above is raised 2 minus the empty margins
            // at the two touching ends: margins 0.1 and 0.2 put part 2 at -0.5 + 2 - 0.3 = 1.2.
            float y3 = -0.5f, y2 = y3 + 2f - Diff(3, GyroUtility.HEIGHT_DIFF_TYPE.up) - Diff(2, GyroUtility.HEIGHT_DIFF_TYPE.down);
            float y1 = y2 + 2f - Diff(2, GyroUtility.HEIGHT_DIFF_TYPE.up) - Diff(1, GyroUtility.HEIGHT_DIFF_TYPE.down);
            Assert.Equal(y1, Part(1).transform.position.y, 4);
            Assert.Equal(y2, Part(2).transform.position.y, 4);
            Assert.Equal(y3, Part(3).transform.position.y, 4);

            // The finish screen.
            float complete = (coms[0].Score + coms[1].Score + coms[2].Score) / 3f;
            Assert.Equal(complete, gyro.Complete, 5);
            Assert.Equal(100f, gyro.Durability);
            Assert.Equal($"完成度 {(int)(complete * 100)}%", Text("CompleteMsg/CompleteText"));
            // The finish radar shows the summed part attack scaled by completion and rounded to a
            // whole number.
            Assert.Equal(Radar(Mathf.RoundToInt(coms.Sum(c => c.attribute.Attack) * complete)), Text("RadarControl/Radar/Attact"));
            // Skin 2 had four uses and two were spent, leaving 1; the default skin's count stays
            // -1.
            Assert.Equal(1, Skins()[1].Count);
            Assert.Equal(-1, Skins()[0].Count);

            Run("type ChangeNameBar/InputField 飞燕", "click CompleteGyroView(Clone)/ConfirmButton", "wait 1");
            Assert.Equal("01.MainScene", SceneManager.GetActiveScene().name);
            Assert.Equal("飞燕", gyro.Name);

            // Quitting and restarting from a clean engine and clean statics shows that the gyro,
            // its name and the spent skin uses were saved.
            Run("quit");
            Engine.Reset();
            ResetGameStatics();
            StartToMainScene();
            UserGyroInfo saved = Assert.Single(Singleton<UserDataRoot>().GetUserGyroData().GetInfos().InfosList);
            Assert.Equal(("飞燕", 100f, gyro.Complete, coms[2].comJson), (saved.Name, saved.Durability, saved.Complete, saved.ComInfo_3.comJson));
            Assert.Equal(1, Skins()[1].Count);
        }

        [Fact]
        public void ReturnButtonsGoBackToTheMainSceneAndEndTheSession()
        {
            StartToMainScene();
            EnterWorkshop();
            Run("click ReturnButton", "wait 1");
            Assert.Equal("01.MainScene", SceneManager.GetActiveScene().name);
            Toggle generateTog = Host.Find("GenerateTog").GetComponent<Toggle>();
            Assert.False(generateTog.isOn);
            Assert.True(generateTog.IsInteractable());

            EnterWorkshop();
            PickTheRest();
            Run("click SelectSkinAndDesignView(Clone)/ConfirmButton", "wait 2", "click GenerateGyroView(Clone)/ReturnBtn", "wait 1");
            Assert.Equal("01.MainScene", SceneManager.GetActiveScene().name);
            Assert.Equal(AllEnum.GameStates.Normal, GameRoot.Instance.GameState);
            Assert.Null(GameObject.Find("gyro_com_1"));
            Assert.Empty(Singleton<UserDataRoot>().GetUserGyroData().GetInfos().InfosList);
            Assert.Contains("MainView", Show());
        }

        [Fact]
        public void TruthAttributeIsThePartSumTimesCompletionRoundedHalfToEven()
        {
            // The parts are set by hand, so no scene is needed.
            var gyro = new UserGyroInfo { Complete = 0.5f };
            gyro.ComInfo_1.attribute = new GyroAttribute { Attack = 17, Speed = 3, Balance = 10 };
            gyro.ComInfo_2.attribute = new GyroAttribute { Attack = 20, Speed = 4, Balance = 0.5f };
            gyro.ComInfo_3.attribute = new GyroAttribute { Defence = 5 };

            GyroAttribute truth = gyro.GetTruthAttribute;
            // Each field is (sum of parts) × completion, rounded half to even: attack 37 × 0.5 =
            // 18.5 gives 18, speed 3.5 gives 4, defence 2.5 gives 2, balance 10.5 × 0.5 = 5.25
            // gives 5.
            Assert.Equal((18f, 4f, 2f, 5f, 0f), (truth.Attack, truth.Speed, truth.Defence, truth.Balance, truth.Quality));

            // Read again after the completion changes, and a part's base (skin + blueprint) leaves its attribute as it is.
            gyro.Complete = 1;
            // The property works the value out on each read, so raising completion to 1 gives the
            // full sum of 37.
            Assert.Equal(37f, gyro.GetTruthAttribute.Attack);
            UserGyroComInfo part = gyro.ComInfo_1;
            part.SkinBaseInfo = new UserGyroSkinInfo(Singleton<StaticDataRoot>().GetGyroSkinData().GetInfoById(1));
            part.DesignBaseInfo = new UserGyroDesignInfo(Singleton<StaticDataRoot>().GetGyroDesginData().GetInfoById(1));
            // The base attribute adds skin and blueprint together on request; the part's stored
            // attribute keeps the value set earlier.
            Assert.Equal(part.SkinBaseInfo.attribute.Attack + part.DesignBaseInfo.attribute.Attack, part.GetBaseAttribute().Attack);
            Assert.Equal(17f, part.attribute.Attack);
        }

        [Fact]
        public void NextGyroIdFollowsTheLastSavedGyro()
        {
            StartToMainScene();
            List<UserGyroInfo> gyros = Singleton<UserDataRoot>().GetUserGyroData().GetInfos().InfosList;
            // With no saved gyros the next id is 1.
            Assert.Equal(1, MMOSingleton<GenerateManager>.Instance.GetNextGyroIndex());
            gyros.Add(new UserGyroInfo { ID = 1 });
            gyros.Add(new UserGyroInfo { ID = 5 });
            // The next id is the last list entry's id plus one, not the highest id: ids 1 and 5
            // give 6, and after removing the entry with 5 it is back to 2.
            Assert.Equal(6, MMOSingleton<GenerateManager>.Instance.GetNextGyroIndex());
            gyros.RemoveAt(1);
            Assert.Equal(2, MMOSingleton<GenerateManager>.Instance.GetNextGyroIndex());
        }

        [Fact]
        public void HeightDiffIsTheEmptyMarginAtEachEnd()
        {
            var emptyBelow = new Dictionary<float, float> { [0f] = 0, [0.1f] = 0, [0.2f] = 0.05f, [0.3f] = 0.04f };
            var emptyAbove = new Dictionary<float, float> { [0f] = 0.05f, [0.1f] = 0.04f, [0.2f] = 0, [0.3f] = 0 };
            // Layers 0 and 0.1 are empty below the first solid layer at 0.2, giving a bottom
            // margin of 0.1; the top has a solid layer, so its margin is 0.
            Assert.Equal(0.1f, GyroUtility.GetHeightDiff(emptyBelow, GyroUtility.HEIGHT_DIFF_TYPE.down));
            Assert.Equal(0f, GyroUtility.GetHeightDiff(emptyBelow, GyroUtility.HEIGHT_DIFF_TYPE.up));
            // The top margin comes out of float arithmetic on keys such as 0.3 and 0.2, so it is
            // only compared to five places.
            Assert.Equal(0.1f, GyroUtility.GetHeightDiff(emptyAbove, GyroUtility.HEIGHT_DIFF_TYPE.up), 5);
            Assert.Equal(0f, GyroUtility.GetHeightDiff(emptyAbove, GyroUtility.HEIGHT_DIFF_TYPE.down));
        }
    }
}
