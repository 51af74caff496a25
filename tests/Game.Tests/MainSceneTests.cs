/*
 * Checks the main scene's features through scripted clicks, each test starting from a fresh save.
 * Sign-in claims move gold and the day count, and the tests push the last sign-in date back in
 * time to simulate later days. Events broadcast after direct data edits make the bars and box list
 * redraw. Bottom tabs and return buttons are checked for which scene is active and which tab is
 * lit or locked. Timed waits check the toast fade, the box countdown and the beginner tips shown
 * on a first visit.
 */
using System;
using System.Linq;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The main scene's jobs: daily sign-in, the two bars, toasts, treasure boxes and beginner tips.</summary>
    public class MainSceneTests : GameTest
    {
        static T Get<T>(string path) => Host.Find(path).GetComponent<T>();
        static UserInfo User => Singleton<UserDataRoot>().GetUserData().GetInfo();
        static UserSignInInfo SignIn => Singleton<UserDataRoot>().GetUserSignInData().GetInfo();
        static string Scene => SceneManager.GetActiveScene().name;
        /// <summary>
        /// Timestamp the given number of seconds back, in the format the save stores dates in, used
        /// to make a claim or a box look older.
        /// </summary>
        static string Ago(int seconds) => DateTime.Now.AddSeconds(-seconds).ToString("yyyy-MM-dd HH:mm:ss");
        const string CloseSignIn = "click SignInView(Clone)/Panel/CloseBtn";

        /// <summary>
        /// Asks the box manager for a new box of that type; it comes back through the out parameter
        /// and is already in the user's box list.
        /// </summary>
        static UserTreasureBoxInfo AddBox(AllEnum.TreasureBoxType type)
        {
            Singleton<TreasureBoxManager>().GetBox(type, out UserTreasureBoxInfo box);
            return box;
        }

        [Fact]
        public void SignInClaimsTodaysGiftOnceAndReturnsToTheMainView()
        {
            StartToMainScene();
            GameObject effect = Host.Find("SignInBtn").transform.Find("effect").gameObject;
            // The sign-in button's effect stays on while today's gift is unclaimed.
            Assert.True(effect.activeSelf);

            Run("click SignInBtn", "click GetRewardBtn");
            // A fresh save starts with 0 gold, so the first day's gift of 5888 becomes the whole
            // balance and the day count moves to 2.
            Assert.Equal(5888, User.Gold);
            Assert.True(SignIn.giftInfos[0].haveAccess);
            Assert.Equal(2, SignIn.currentDay);
            Assert.Equal("5888", Get<Text>("AwardPanel/Text").text);
            Assert.Equal("5888", Get<Text>("TopBarView(Clone)/Gold/Text").text);

            // A second claim on the same day is refused with a toast, and the gold stays the same.
            Run("click GetRewardBtn");
            Assert.Equal(5888, User.Gold);
            Assert.Equal("当日签到奖励已经获得过了 ,请明天再来!", Get<Text>("DialogInfoView(Clone)/Text").text);

            Run(CloseSignIn);
            string screen = Show();
            Assert.DoesNotContain("SignInView", screen);
            Assert.Contains("MainView", screen);
            Assert.False(effect.activeSelf);

            // Opened again, each day keeps one GridInfo.
            Run("click SignInBtn");
            Assert.Single(Host.Find("Day_2").GetComponents<GridInfo>());
        }

        [Fact]
        public void SignInRollsOverOnALaterDayAndStartsANewCycleAfterDaySeven()
        {
            StartToMainScene();
            // A fresh save has never signed in, so its last date is empty.
            Assert.Equal("", SignIn.LastSignInDate);
            Run("click SignInBtn");
            Assert.Equal(7, SignIn.giftInfos.Count);
            Run("click GetRewardBtn", CloseSignIn);

            // Pushing the last claim back one day makes the next claim count: day 2's gift (index
            // 1) is taken and the count moves to 3.
            SignIn.LastSignInDate = Ago(86400);
            Run("click SignInBtn", "click GetRewardBtn", CloseSignIn);
            Assert.Equal(3, SignIn.currentDay);
            Assert.True(SignIn.giftInfos[1].haveAccess);

            SignIn.LastSignInDate = Ago(86400);
            // A count past seven restarts the cycle as soon as the view opens: day 1, no award
            // taken, every gift unclaimed, and the date stamped today before any claim.
            SignIn.currentDay = 8;
            Run("click SignInBtn");
            Assert.Equal(1, SignIn.currentDay);
            Assert.False(SignIn.getAward);
            Assert.DoesNotContain(SignIn.giftInfos, g => g.haveAccess);
            Assert.True(TimeTool.IsSameDay(SignIn.LastSignInDate));
        }

        [Fact]
        public void AnOwnedBlueprintGiftTurnsIntoItsGoldPrice()
        {
            StartToMainScene();
            Run("click SignInBtn");
            GyroDesignBaseInfo owned = Singleton<StaticDataRoot>().GetGyroDesginData().GetInfoById(1);
            // Day 3's gift is replaced with blueprint 1, which the user already owns.
            SignIn.currentDay = 3;
            SignIn.giftInfos[2].designInfo = owned;

            Run("click GetRewardBtn");
            // The owned blueprint is paid out as its gold price on a zero balance, and the owned
            // blueprint list keeps its three entries.
            Assert.Equal(owned.GoldPrice, User.Gold);
            Assert.Equal(3, Singleton<UserDataRoot>().GetUserGyroDesignData().GetInfos().InfosList.Count);
        }

        [Fact]
        public void TopBarShowsTheMoneyAndReturnsToTheMainScene()
        {
            StartToMainScene();
            User.Gold = 120;
            User.Diamond = 7;
            // The labels refresh only on this event, so the direct edits above show up only after
            // the broadcast.
            EventCenter.Broadcast(EventCode.UPDATE_USER_MONEY);
            Assert.Equal("120", Get<Text>("TopBarView(Clone)/Gold/Text").text);
            Assert.Equal("7", Get<Text>("TopBarView(Clone)/Daimand/Text").text);

            // The collection scene's top bar return button also leads back to the main view.
            Run("toggle CollectTog on", "wait 0.5", "click TopBarView(Clone)/ReturnBtn", "wait 0.5");
            Assert.Equal("01.MainScene", Scene);
            Assert.Contains("MainView", Show());
        }

        [Fact]
        public void EachBottomTabLoadsItsSceneAndTheResetClearsTheLitTab()
        {
            StartToMainScene();
            var tabs = new[] { ("illustratedTog", "06.illustratedScene"), ("BattleTog", "03.BattleScene"),
                ("GenerateTog", "02.GenerateScene"), ("ShopTog", "04.ShopScene"), ("CollectTog", "05.CollectScene") };
            bool Lit(string tog) => Host.Find("Groups/" + tog).transform.Find("light_bg").gameObject.activeSelf;
            // No tab is lit on arrival.
            Assert.DoesNotContain(tabs, t => Lit(t.Item1));

            foreach (var (tog, scene) in tabs)
            {
                Run("toggle " + tog + " on", "wait 0.5");
                Assert.Equal(scene, Scene);
                foreach (var (other, _) in tabs)
                {
                    // Only the open tab is lit and only it is locked, so pressing it again cannot
                    // reload its own scene.
                    Assert.Equal(other == tog, Lit(other));
                    Assert.Equal(other != tog, Get<Toggle>("Groups/" + other).interactable);
                }
            }

            void BackOnTheMainSceneWithNoTabLocked()
            {
                Assert.Equal("01.MainScene", Scene);
                Assert.DoesNotContain(tabs, t => Lit(t.Item1) || !Get<Toggle>("Groups/" + t.Item1).interactable);
            }
            // Return buttons in both the collection and shop views go back with every tab unlit
            // and unlocked.
            Run("click GyroCollectView(Clone)/ReturnButton", "wait 0.5");
            BackOnTheMainSceneWithNoTabLocked();
            Run("toggle ShopTog on", "wait 0.5", "click ShopView(Clone)/ReturnBtn", "wait 0.5");
            BackOnTheMainSceneWithNoTabLocked();

            // Closing all views with the cache cleared destroys them, so the main scene's next start holds one copy of each.
            MMOSingleton<UIManager>.Instance.CloseAllView();
            SceneManager.LoadScene("01.MainScene");
            Run("wait 0.1");
            // Counts the MainView copies next to the UI manager's object, so a stale cached view
            // would show up as a second copy.
            Assert.Single(Host.Find("UIManager").transform.parent.Cast<Transform>(), t => t.name == "MainView(Clone)");
        }

        [Fact]
        public void ToastShowsItsTextThenFadesAndCloses()
        {
            StartToMainScene();
            Run("click SignInBtn", "click GetRewardBtn");
            CanvasGroup toast = Get<CanvasGroup>("DialogInfoView(Clone)");
            // The gold toast appears with the claimed amount.
            Assert.Equal("恭喜你获得 5888 金币", Get<Text>("DialogInfoView(Clone)/Text").text);

            Run("wait 0.9");
            // The toast stays fully opaque for about the first second, is near half faded at 1.5
            // seconds and is hidden by 3.1 seconds.
            Assert.Equal(1f, toast.alpha);
            Run("wait 0.6");
            Assert.InRange(toast.alpha, 0.4f, 0.6f);
            Run("wait 1.6");
            Assert.False(toast.gameObject.activeSelf);
        }

        [Fact]
        public void BoxDisplayCountsDownALockedBoxAndOpensAnUnlockedOne()
        {
            StartToMainScene();
            UserTreasureBoxInfo locked = AddBox(AllEnum.TreasureBoxType.Common);
            UserTreasureBoxInfo unlocked = AddBox(AllEnum.TreasureBoxType.Rare);
            unlocked.UnLock = true;
            // The box list redraws only on this event; entry 1 is the unlocked rare box.
            EventCenter.Broadcast(EventCode.UPDATE_TREASURE_BOX_SHOW);
            Assert.Equal(unlocked.Name, Get<Text>("TreasureBoxView(Clone)/Content/1/Text").text);

            Run("click TreasureBoxView(Clone)/Content/0", "wait 1");
            // A new common box counts down from about five minutes, so one second in the label
            // reads 00:04:5x.
            Assert.StartsWith("解锁时间: 00:04:5", Get<Text>("boxUnLockTime").text);
            // Without a delivered ad reward the locked box stays locked.
            Run("click lookAdButton", "wait 0.5");
            Assert.False(locked.UnLock);
            Run("click closeBtn");

            Run("click TreasureBoxView(Clone)/Content/1");
            int gold = int.Parse(Get<Text>("showAwardPanel/goldCount").text);
            // Opening an unlocked box pays gold in [Golds[0], Golds[1]) and a skin or blueprint
            // that ends up in the owned lists.
            Assert.InRange(gold, unlocked.Golds[0], unlocked.Golds[1] - 1);
            Assert.Equal(gold, User.Gold);
            Assert.Equal(gold.ToString(), Get<Text>("TopBarView(Clone)/Gold/Text").text);
            string prize = Get<Text>("showAwardPanel/propName").text;
            Assert.True(Singleton<UserDataRoot>().GetUserGyroSkinData().GetInfos().InfosList.Any(s => s.Name == prize)
                || Singleton<UserDataRoot>().GetUserGyroDesignData().GetInfos().InfosList.Any(d => d.Name == prize));
            // The opened box leaves the list and its entry is gone, so clicking it again throws
            // and pays nothing more.
            Assert.Equal(new[] { locked }, Singleton<UserDataRoot>().GetUserTreasureBoxData().GetInfos().InfosList);
            Assert.Throws<ArgumentException>(() => Run("click TreasureBoxView(Clone)/Content/1"));
            Assert.Equal(gold, User.Gold);

            Run("click closeAwardBtn");
            Assert.Equal(1, Host.Find("TreasureBoxView(Clone)/Content").transform.childCount);
        }

        [Fact]
        public void ABoxUnlocksOnceItsLockTimeHasPassedAndOtherwiseCountsDown()
        {
            StartToMainScene();
            UserTreasureBoxInfo late = AddBox(AllEnum.TreasureBoxType.Common);
            UserTreasureBoxInfo early = AddBox(AllEnum.TreasureBoxType.Common);
            // Boxes got 301 and 100 seconds ago, against a lock of about 300 seconds.
            late.GetBoxDate = Ago(301);
            early.GetBoxDate = Ago(100);
            EventCenter.Broadcast(EventCode.UPDATE_TREASURE_BOX_SHOW);

            Run("click TreasureBoxView(Clone)/Content/0");
            // The box past its lock unlocks on the click with no time left, and that click does
            // not open the award view.
            Assert.True(late.UnLock);
            Assert.Equal(0, late.LockTime);
            Assert.DoesNotContain("BoxAwardView", Show());

            Run("click TreasureBoxView(Clone)/Content/1", "wait 2");
            Assert.False(early.UnLock);
            // The other box has about 300 - 100 - 2 = 198 seconds left after the two-second wait.
            Assert.InRange(early.LockTime, 197, 199);

            // Reopened, the time since the box was got counts once, not again on top of the count so far.
            Run("click closeBtn", "click TreasureBoxView(Clone)/Content/1", "wait 2");
            Assert.InRange(early.LockTime, 197, 199);
        }

        [Fact]
        public void BeginnerTipsShowOnTheFirstVisitOfEachSceneOnly()
        {
            StartToMainScene();
            BeginnerView view = Get<BeginnerView>("BeginnerView(Clone)");
            RawImage image = view.showImage;
            // The first start shows the main scene tips and marks them as seen.
            Assert.True(User.MainSceneTip);
            Assert.NotNull(image.texture);
            Assert.Same(view.mainTip[0], image.texture);
            Run("click nextBtn");
            // On the last tip image the next button hides and the back button shows.
            Assert.Same(view.mainTip[1], image.texture);
            Assert.False(view.nextBtn.gameObject.activeSelf);
            Assert.True(view.lastBtn.gameObject.activeSelf);
            Run("click BeginnerView(Clone)/CloseBtn");

            Run("toggle GenerateTog on", "wait 0.5");
            // The first visits to the workshop and battle scenes each show their own tips and set
            // their flags.
            Assert.True(view.gameObject.activeSelf && User.GenerageSceneTip);
            Assert.Same(view.generateTip[0], image.texture);
            Run("toggle BattleTog on", "wait 0.5");
            Assert.True(view.gameObject.activeSelf && User.BattleSceneTip);
            Assert.Same(view.battleTip[0], image.texture);

            Run("toggle GenerateTog on", "wait 0.5");
            // Second visits to a scene whose tips were seen leave the tips view hidden, both on
            // entry and on return.
            Assert.False(view.gameObject.activeSelf);
            Run("click TopBarView(Clone)/ReturnBtn", "wait 0.5");
            Assert.False(view.gameObject.activeSelf);
        }
    }
}
