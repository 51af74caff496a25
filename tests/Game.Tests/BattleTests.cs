/*
 * Drives the game's battle flow headlessly with scripted host commands (toggle, click, tap, drag,
 * wait) and checks the listed views against the saved user data. Each test starts from the main
 * scene, makes gyros, fills the stand slots LastSelectGyro_1..3 and, before a battle, seeds
 * UnityEngine.Random so the enemy pick and the outcome repeat from run to run. The helpers read
 * the user info, the shared BATTLE_INFO dictionary, whether a view is shown, what sits on a stand
 * and which gyros fight for a side. Some tests step the engine one frame at a time and set gyro
 * fields directly to check hits, falls and deaths; one restarts the engine to check that the
 * stands are saved.
 */
using System.Collections.Generic;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BattleTests : GameTest
    {
        /// <summary>
        /// The tests write the stand slots LastSelectGyro_1..3 through this info; a slot holds a
        /// gyro id, or -1 once the stand is empty.
        /// </summary>
        static UserInfo User() => Singleton<UserDataRoot>().GetUserData().GetInfo();
        /// <summary>
        /// The battle's shared dictionary; the tests read enemy_gyroId_1, magnitude, direction,
        /// loser and gameTime from it, and one test builds it itself.
        /// </summary>
        static Dictionary<string, object> BattleInfo() => (Dictionary<string, object>)TempMessage.Get("BATTLE_INFO");
        /// <summary>
        /// Show() lists views as instantiated clones, so a view counts as shown when its name
        /// followed by "(Clone)" is in the listing.
        /// </summary>
        static bool Shown(string view) => Show().Contains(view + "(Clone)");
        /// <summary>
        /// The first child of the stand's Point holder, or null for an empty stand; a stand's gyro
        /// is named UserGyro_ followed by its id.
        /// </summary>
        static GameObject OnStand(int n) => Host.Find($"Stand_{n}/Point").transform.Cast<Transform>().FirstOrDefault()?.gameObject;
        /// <summary>
        /// Battle gyros are named by side and number, such as Player_1 or Enemy_3, so the prefix
        /// picks one side.
        /// </summary>
        static IEnumerable<GyroController> InBattle(string side) => Object.FindObjectsOfType<GyroController>().Where(g => g.name.StartsWith(side + "_"));

        /// <summary>From the main scene: the battle button, the preview, a drag up the arena, the camera move and the spawns.</summary>
        static void Launch(string button, float seconds = 1.6f)
            => Run("toggle BattleTog on", "wait 1", $"click {button}", "wait 4.5", "drag 540 700 540 1300 0.5", $"wait {seconds}");

        /// <summary>
        /// Polls one second at a time for up to 90 seconds until the result tip shows; a battle
        /// that never ends fails here.
        /// </summary>
        static void WaitForResult()
        {
            for (int i = 0; i < 90 && !Shown("VFTipView"); i++) Run("wait 1");
            Assert.True(Shown("VFTipView"));
        }

        /// <summary>
        /// Two gyros are made but only stand 1 is filled, so stand 1 holds gyro 1 and stand 2
        /// starts empty.
        /// </summary>
        [Fact]
        public void StandsShowTheSavedGyrosAndAPickedGyroGoesOnTheTappedStand()
        {
            StartToMainScene();
            AddGyro();
            AddGyro();
            User().LastSelectGyro_1 = 1;
            Run("toggle BattleTog on", "wait 1");
            Assert.Equal("UserGyro_1", OnStand(1).name);
            Assert.Null(OnStand(2));

            // Tapping at (124, 960) selects Stand_2, lights its effect and opens the list of both
            // gyros instead of the ready view.
            Run("tap 124 960");
            Assert.Equal("Stand_2", MMOSingleton<GyroStandManager>.Instance.CurSelectStand);
            Assert.True(Host.Find("Stand_2/Effect").activeSelf);
            string list = Show();
            Assert.DoesNotContain("ReadyPlayView", list);
            Assert.Contains("GyroName: 陀螺_1", list);
            Assert.Contains("GyroName: 陀螺_2", list);

            // Picking gyro 2 puts it on the selected stand, saves its id in slot 2 and shows its
            // durability of 100.
            Run("toggle 2 on");
            Assert.Equal("UserGyro_2", OnStand(2).name);
            Assert.Equal(2, User().LastSelectGyro_2);
            Assert.Contains("value: 100", Show());

            Run("click ConfirmButton");
            Assert.True(Shown("ReadyPlayView"));
            Assert.False(Shown("SelectGyroView"));
        }

        [Fact]
        public void AGyroMovedToAnotherStandLeavesItsOldStandSavedEmpty()
        {
            StartToMainScene();
            AddGyro();
            User().LastSelectGyro_1 = 1;
            // The tap at (956, 960) selects stand 3, and picking gyro 1 there moves it, so its old
            // slot 1 is saved as -1.
            Run("toggle BattleTog on", "wait 1", "tap 956 960", "toggle 1 on", "click ConfirmButton");
            Assert.Equal((-1, -1, 1), (User().LastSelectGyro_1, User().LastSelectGyro_2, User().LastSelectGyro_3));

            // A fresh start: the game quits and the engine and game statics are reset, so the
            // stands seen afterwards can only come from the saved slots.
            Run("quit");
            Engine.Reset();
            ResetGameStatics();
            StartToMainScene();
            Run("toggle BattleTog on", "wait 1");
            Assert.Null(OnStand(1));
            Assert.Equal("UserGyro_1", OnStand(3).name);
        }

        /// <summary>
        /// Each row gives the gyros made, how many stands are filled, the mode button and the
        /// expected toast: a ladder with no gyro, a ladder with none on a stand, a brawl with fewer
        /// than 3 gyros, and a brawl with only 2 stands filled.
        /// </summary>
        [Theory]
        [InlineData(0, 0, "HighLadderBtn", "你还没制作陀螺,快去去制作一个吧!")]
        [InlineData(1, 0, "HighLadderBtn", "天梯模式(1 vs 1),请选择主将出战陀螺!")]
        [InlineData(2, 2, "ScrimmageBtn", "大乱斗模式(3 vs 3)需要3个陀螺,你制作的陀螺不够3个哦 !")]
        [InlineData(3, 2, "ScrimmageBtn", "请选择 主将/副将 出战陀螺!")]
        public void ABattleNeedsItsGyrosMadeAndOnTheStands(int made, int onStands, string button, string toast)
        {
            StartToMainScene();
            for (int i = 0; i < made; i++) AddGyro();
            if (onStands > 0) User().LastSelectGyro_1 = 1;
            if (onStands > 1) User().LastSelectGyro_2 = 2;
            Run("toggle BattleTog on", "wait 1", $"click {button}", "wait 1");
            string screen = Show();
            Assert.Contains(toast, screen);
            Assert.Contains("ReadyPlayView", screen);
            // Whatever is missing, the screen stays on the ready view and no preview opens.
            Assert.DoesNotContain("PreviewPlayerAndEnemyView", screen);
        }

        [Fact]
        public void LadderBattleLaunchesByADragAndRunsUntilOneGyroDies()
        {
            StartToMainScene();
            AddGyro();
            User().LastSelectGyro_1 = 1;
            // Seed 1 fixes the enemy gyro and the course of the battle.
            UnityEngine.Random.InitState(1);
            Run("toggle BattleTog on", "wait 1", "click HighLadderBtn");
            string preview = Show();
            Assert.Contains("Text: 陀螺_1", preview);
            // The enemy's name comes from the static gyro data, looked up by the id the battle
            // stored under enemy_gyroId_1.
            Assert.Contains("Text: " + Singleton<StaticDataRoot>().GetGyroData().GetInfoById((int)BattleInfo()["enemy_gyroId_1"]).Name, preview);

            Run("wait 4.5");
            Assert.True(Shown("LancherTipView"));
            // The drag runs 600 pixels straight up the screen; 600 / 960 = 0.625, times 15 times
            // tan 30° (about 0.577), gives a magnitude of about 5.41.
            Run("drag 540 700 540 1300 0.5");
            // The drag's length on the plane 15 in front of the camera (field of view 60 over 1920 pixels).
            Assert.Equal(600 / 960f * 15 * (float)System.Math.Tan(System.Math.PI / 6), (float)BattleInfo()["magnitude"], 3);
            // A drag straight up the screen launches straight forward.
            Assert.Equal(Vector3.forward, (Vector3)BattleInfo()["direction"]);

            Run("wait 1.6");
            Assert.True(Shown("BattleView"));
            Assert.Single(InBattle("Player"));
            Assert.Single(InBattle("Enemy"));
            WaitForResult();
            string loser = (string)BattleInfo()["loser"];
            // The loser decides the panel: failurePanel when the player lost, otherwise
            // victoryPanel.
            Assert.True(Host.Find(loser == "Player" ? "failurePanel" : "victoryPanel").activeSelf);

            // Tapping the screen centre closes the result tip and opens the accounting view.
            Run("tap 540 960");
            Assert.True(Shown("AccountingView"));
            Assert.False(Shown("VFTipView"));
        }

        [Fact]
        public void BrawlPutsThreeGyrosASideAndEndsWhenOneSideIsDown()
        {
            StartToMainScene();
            AddGyro();
            AddGyro();
            AddGyro();
            (User().LastSelectGyro_1, User().LastSelectGyro_2, User().LastSelectGyro_3) = (1, 2, 3);
            UnityEngine.Random.InitState(1);
            Launch("ScrimmageBtn", 4);
            Assert.Equal(new[] { "Player_1", "Player_2", "Player_3" }, InBattle("Player").Select(g => g.name).OrderBy(n => n));
            Assert.Equal(3, InBattle("Enemy").Count());

            // Two gyros whose spin runs out in the same frame both die in it. A dead gyro is not run down
            // again, and lying on another gyro it holds up none of the others.
            GyroController[] dead = InBattle("Player").Where(g => g.name != "Player_3").ToArray();
            // Both are disabled with their spin set to 1, so the one step that follows brings both
            // to death in the same frame and turns their colliders off.
            foreach (GyroController g in dead) (g.enabled, g.CurRotateSpeed) = (false, 1);
            Engine.Step();
            Assert.All(dead, g => Assert.False(g.GetComponent<CapsuleCollider>().enabled));
            GyroController[] live = InBattle("Enemy").Concat(InBattle("Player").Where(g => g.name == "Player_3")).ToArray();
            Vector3[] at = live.Select(g => g.CurPosirion).ToArray();
            // A dead gyro is moved onto a live one: its slope must stay unchanged, and every live
            // gyro must still move in that step.
            float slope = dead[0].Slope;
            dead[0].transform.position = dead[0].CurPosirion = live[0].transform.position;
            Engine.Step();
            Assert.Equal(slope, dead[0].Slope);
            Assert.All(live.Select((g, i) => g.CurPosirion - at[i]), moved => Assert.NotEqual(Vector3.zero, moved));

            WaitForResult();
            string loser = (string)BattleInfo()["loser"], winner = loser == "Player" ? "Enemy" : "Player";
            // Every collider on the losing side is off, and at least one winner is still alive.
            Assert.DoesNotContain(InBattle(loser), g => g.GetComponent<CapsuleCollider>().enabled);
            Assert.Contains(InBattle(winner), g => g.GetComponent<CapsuleCollider>().enabled);
        }

        [Fact]
        public void ResultsPayCoinsWearTheGyroGrantABoxOnAWinAndReturnToTheStands()
        {
            StartToMainScene();
            UserGyroInfo gyro = AddGyro();
            User().LastSelectGyro_1 = 1;
            // Seed 13 gives a won ladder, so the enemy loses and the results include a box.
            UnityEngine.Random.InitState(13);   // a seed the starter gyro wins with
            Launch("HighLadderBtn");
            WaitForResult();
            Assert.Equal("Enemy", BattleInfo()["loser"]);
            Run("tap 540 960");

            float time = (float)BattleInfo()["gameTime"];
            string screen = Show();
            // The seconds show as two digits, so a time of 9.4 shows as "09".
            Assert.Contains($"miaoText: {time:00}", screen);
            // A ladder pays 50 coins plus a bonus of 100 to 149, starting from no gold, so the
            // total is 150 to 199.
            Assert.InRange(User().Gold, 50 + 100, 50 + 149);
            Assert.Contains("Text: " + User().Gold, screen);
            // The wear is 3 to 7, so durability ends at 93 to 97 and the screen shows it as "-"
            // followed by the wear.
            Assert.InRange(gyro.Durability, 93, 97);
            Assert.Contains("reduce:  -" + (100 - gyro.Durability), screen);
            UserTreasureBoxInfo box = Assert.Single(Singleton<UserDataRoot>().GetUserTreasureBoxData().GetInfos().InfosList);
            Assert.Contains("BoxImage\n          Text: " + box.Name, screen);

            Run("click AccountingPanel/ReturnBtn", "wait 0.5");
            Assert.True(Shown("ReadyPlayView"));
            Assert.False(Shown("AccountingView"));
            // After the return, gyro 1 is back on stand 1.
            Assert.Equal("UserGyro_1", OnStand(1).name);
        }

        [Fact]
        public void AGyroWornToZeroIsRemovedWhenTheResultsClose()
        {
            StartToMainScene();
            // With durability 3, the smallest wear of 3 already uses it up.
            AddGyro(durability: 3);
            User().LastSelectGyro_1 = 1;
            UnityEngine.Random.InitState(1);
            Launch("HighLadderBtn");
            WaitForResult();
            Run("tap 540 960", "click AccountingPanel/ReturnBtn", "wait 0.5");

            // Closing the results deletes the gyro, sets slot 1 back to -1 and empties the stand.
            Assert.Empty(Singleton<UserDataRoot>().GetUserGyroData().GetInfos().InfosList);
            Assert.Equal(-1, User().LastSelectGyro_1);
            Assert.Null(OnStand(1));
        }

        /// <summary>
        /// Each row is battle type, game time, base coins and bonus range: a ladder under 10 s
        /// earns 100 to 149 extra, and 50 to 99 from 10 s on; a brawl under 20 s earns 50 to 99,
        /// and 25 to 74 from 20 s on.
        /// </summary>
        [Theory]
        [InlineData(AllEnum.BattleType.SingleBattle, 9f, 50, 100, 150)]
        [InlineData(AllEnum.BattleType.SingleBattle, 10f, 50, 50, 100)]
        [InlineData(AllEnum.BattleType.MultiplayerBattle, 19f, 200, 50, 100)]
        [InlineData(AllEnum.BattleType.MultiplayerBattle, 20f, 200, 25, 75)]
        public void ALostBattlePaysTheBaseAndTheTimeBonusAndWearsEachGyroThreeToSeven(AllEnum.BattleType type, float time, int coins, int bonusMin, int bonusMax)
        {
            StartToMainScene();
            UserGyroInfo[] gyros = { AddGyro(), AddGyro(), AddGyro() };
            (User().LastSelectGyro_1, User().LastSelectGyro_2, User().LastSelectGyro_3) = (1, 2, 3);
            Run("toggle BattleTog on", "wait 1");
            // A ladder wears only the gyro on stand 1; a brawl wears all three.
            int worn = type == AllEnum.BattleType.SingleBattle ? 1 : 3;
            // The same draws as the view: the wear of each gyro in the battle, then the bonus.
            UnityEngine.Random.InitState(5);
            int[] wear = Enumerable.Range(0, worn).Select(_ => UnityEngine.Random.Range(3, 8)).ToArray();
            int bonus = UnityEngine.Random.Range(bonusMin, bonusMax);
            // Reseeding to 5 replays the same draws, so the view's own draws give the same wear
            // and bonus that were just computed.
            UnityEngine.Random.InitState(5);

            TempMessage.Set("BATTLE_INFO", new Dictionary<string, object> { ["battletype"] = type, ["loser"] = "Player", ["gameTime"] = time });
            // Showing the accounting view with this dictionary pays the coins and applies the wear
            // at once, with no battle fought.
            MMOSingleton<UIManager>.Instance.ShowView(MMOSingleton<UIManager>.Instance.GetView("Prefabs/UI/BattleScene", "AccountingView"));

            Assert.Equal(coins + bonus, User().Gold);
            // In a ladder with a wear of 4, for example, the durabilities are 96, 100, 100.
            Assert.Equal(wear.Select(w => 100 - w).Concat(Enumerable.Repeat(100, 3 - worn)), gyros.Select(g => g.Durability));
            Assert.Empty(Singleton<UserDataRoot>().GetUserTreasureBoxData().GetInfos().InfosList);
        }

        [Fact]
        public void TheBoxFollowsTheDrawnRarityAndAHundredBoxesIsTheMost()
        {
            StartToMainScene();
            TreasureBoxManager boxes = Singleton<TreasureBoxManager>();
            PropGetter getter = Singleton<PropGetter>();
            // The weights run S, A, B, C.
            Assert.Equal(AllEnum.TreasureBoxType.Legend, boxes.GetBoxTypeByProbability(getter.CreatePropProbability(1, 0, 0, 0)));
            Assert.Equal(AllEnum.TreasureBoxType.Epic, boxes.GetBoxTypeByProbability(getter.CreatePropProbability(0, 1, 0, 0)));
            Assert.Equal(AllEnum.TreasureBoxType.Rare, boxes.GetBoxTypeByProbability(getter.CreatePropProbability(0, 0, 1, 0)));
            Assert.Equal(AllEnum.TreasureBoxType.Common, boxes.GetBoxTypeByProbability(getter.CreatePropProbability(0, 0, 0, 1)));

            var list = Singleton<UserDataRoot>().GetUserTreasureBoxData().GetInfos().InfosList;
            while (list.Count < 99) boxes.GetBox(AllEnum.TreasureBoxType.Common, out _);
            Assert.True(boxes.GetBox(AllEnum.TreasureBoxType.Legend, out UserTreasureBoxInfo hundredth));
            Assert.Same(hundredth, list[99]);
            Assert.Equal(AllEnum.TreasureBoxType.Legend, hundredth.BoxType);
            Assert.False(boxes.GetBox(AllEnum.TreasureBoxType.Legend, out _));
            Assert.Equal(100, list.Count);
            Assert.Contains("宝箱位置已满", Show());
        }

        [Fact]
        public void GlueOwnedRepairsTheGyroUpToAHundredAndIsUsedUp()
        {
            StartToMainScene();
            UserGyroInfo gyro = AddGyro(durability: 50);
            User().LastSelectGyro_1 = 1;
            UserGlueData glue = Singleton<UserDataRoot>().GetUserGlueData();
            glue.AddToList(new UserGlueInfo(Singleton<StaticDataRoot>().GetGlueBaseData().GetInfoById(1)));
            glue.AddToList(new UserGlueInfo(Singleton<StaticDataRoot>().GetGlueBaseData().GetInfoById(3)));
            UnityEngine.Random.InitState(1);
            Launch("HighLadderBtn");
            WaitForResult();
            Run("tap 540 960");
            int worn = gyro.Durability;

            // This opens the glue view for the gyro on stand 1.
            Run("click DSlider_1/FixBtn");
            Assert.True(Shown("UseGlueView"));
            Run("click FixButton");
            // Fixing with no glue picked only shows a toast.
            Assert.Contains("请先选择胶水,再修复陀螺", Show());
            Run("toggle 2 on", "click FixButton");
            // Glue 2 is not owned, so it reports a count of 0 and repairs nothing.
            Assert.Contains("道具 强力胶水 的数量为 0", Show());
            Run("click LookAdButton", "wait 1");
            Assert.Equal(worn, gyro.Durability);
            // The ad button changes nothing: durability stays the same and the counts of glues 1,
            // 2 and 3 stay 1, 0 and 1.
            Assert.Equal(new[] { 1, 0, 1 }, new[] { 1, 2, 3 }.Select(glue.GetInfoCount));

            Run("toggle 1 on", "click FixButton");
            // Glue 1 adds 20, is used up and closes the view, and the stand's slider text shows
            // the new durability.
            Assert.Equal(worn + 20, gyro.Durability);
            Assert.Equal(0, glue.GetInfoCount(1));
            Assert.False(Shown("UseGlueView"));
            Assert.Equal((worn + 20).ToString(), Host.Find("DSlider_1/value").GetComponent<UnityEngine.UI.Text>().text);

            Run("click DSlider_1/FixBtn", "toggle 3 on", "click FixButton");
            // Glue 3 brings durability up to 100 at most.
            Assert.Equal(100, gyro.Durability);
            Assert.Equal(0, glue.GetInfoCount(3));

            // An unlimited glue (Count -1) is not used up.
            glue.AddToList(new UserGlueInfo(Singleton<StaticDataRoot>().GetGlueBaseData().GetInfoById(2)));
            glue.GetInfoById(2).Count = -1;
            // Fixing with glue 2 still closes the view, and its count of -1 is left unchanged.
            Run("click DSlider_1/FixBtn", "toggle 2 on", "click FixButton");
            Assert.False(Shown("UseGlueView"));
            Assert.Equal(-1, glue.GetInfoCount(2));
        }

        [Fact]
        public void SkipEndsTheBattleAndReturnsToTheStands()
        {
            StartToMainScene();
            AddGyro();
            AddGyro();
            AddGyro();
            (User().LastSelectGyro_1, User().LastSelectGyro_2, User().LastSelectGyro_3) = (1, 2, 3);
            UnityEngine.Random.InitState(1);
            Launch("ScrimmageBtn", 4);
            // Skip ends the brawl before any result is shown.
            Run("click skipBtn", "wait 0.5");

            Assert.True(Shown("ReadyPlayView"));
            Assert.False(Shown("BattleView"));
            Assert.Empty(InBattle("Player").Concat(InBattle("Enemy")));
            // Gold stays 0 after a skip, and each gyro is back on its stand.
            Assert.Equal(0, User().Gold);
            Assert.Equal(new[] { "UserGyro_1", "UserGyro_2", "UserGyro_3" }, new[] { 1, 2, 3 }.Select(n => OnStand(n).name));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AHitCostsSpinAndSlopeAndAFallingGyroDies(bool touching)
        {
            StartToMainScene();
            AddGyro();
            User().LastSelectGyro_1 = 1;
            UnityEngine.Random.InitState(1);
            Launch("HighLadderBtn");
            GyroController player = InBattle("Player").Single(), enemy = InBattle("Enemy").Single();
            player.enabled = enemy.enabled = false;   // no spin drift of their own
            Vector3 center = MMOSingleton<BattleControl>.Instance.mPlace.transform.Find("Center").position;
            // Sets both the transform and CurPosirion, then steps one frame so any contact between
            // the gyros is handled.
            void Place(float apart)
            {
                player.transform.position = player.CurPosirion = center;
                enemy.transform.position = enemy.CurPosirion = center + Vector3.right * apart;
                Engine.Step();
            }

            float spin = player.CurRotateSpeed, slope = player.Slope;
            Place(0.1f);
            // A hit costs 100 spin plus the enemy's attack over the player's defence; if that
            // margin is 10, spin drops by 110.
            Assert.Equal(spin - 100 - (enemy.Attack - player.Defence), player.CurRotateSpeed, 3);
            // Slope loses a thirtieth of itself (slope / 90 × 3) plus 0.1 per point of the margin;
            // at slope 30 with a margin of 10, that is 1 + 1 = 2.
            Assert.Equal(slope - slope / 90 * 3 - (enemy.Attack - player.Defence) * 0.1f, player.Slope, 3);

            // At 150 spin the gyro falls: spin and slope decay each frame until one reaches 0.
            player.CurRotateSpeed = 150;
            slope = player.Slope;
            // At 10 apart there is no contact, so only the fall applies: in one frame at 60 per
            // second, spin drops 1200 / 60 = 20 to 130 and slope drops 120 / 60 = 2.
            Place(10);
            Assert.True(player.IsForceSlope);
            Assert.Equal(150 - 1200 / 60f, player.CurRotateSpeed, 3);
            Assert.Equal(slope - 120 / 60f, player.Slope, 3);
            Assert.False(Shown("VFTipView"));

            // A falling gyro that touches another dies at once; otherwise it dies when its spin is gone.
            if (touching) Place(0.1f);
            else Run("wait 0.2");
            Assert.True(Shown("VFTipView"));
            Assert.Equal("Player", BattleInfo()["loser"]);
            Assert.True(Host.Find("failurePanel").activeSelf);
        }
    }
}
