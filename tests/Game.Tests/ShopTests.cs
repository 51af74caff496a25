/*
 * Checks the daily shop: nine goods drawn when a day's first visit finds them stale, purchases
 * that charge gold and remove the bought entry, and a refresh that needs a watched ad. Seeding
 * Unity's random generator before entering the shop fixes which goods are drawn, so the tests can
 * name slot kinds and a blueprint the user does not own yet. Goods and the last update time go
 * into the save, which the tests show by restarting or by back-dating the time. The ad network
 * object decides whether a refresh is rewarded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ByteDance.Union;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ShopTests : GameTest
    {
        static UserShopAllInfos Shop() => Singleton<UserDataRoot>().GetUserShopData().GetInfos();
        /// <summary>
        /// A type:id line for each entry, taking the glue, blueprint or skin id that the entry
        /// holds, so two shop states compare as strings.
        /// </summary>
        static string Goods() => string.Join(",", Shop().InfosList.Select(g => g.type + ":" + (g.glueInfo?.ID ?? g.designInfo?.ID ?? g.skinInfo.ID)));
        static void EnterShop() => Run("toggle ShopTog on", "wait 1");

        [Fact]
        public void DailyShopSellsNineGoodsKeepsThemForTheDayAndReturnsToTheMainScene()
        {
            StartToMainScene();
            UserInfo user = Singleton<UserDataRoot>().GetUserData().GetInfo();
            user.Gold = 20000;
            // Seed 3 fixes the draw so that slot 1 holds a blueprint the user does not own.
            UnityEngine.Random.InitState(3);
            EnterShop();

            List<UserShopInfo> goods = Shop().InfosList.ToList();
            Assert.Equal("04.ShopScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Equal(9, goods.Count);
            // The first slot is always glue and the last five are skins.
            Assert.Equal(AllEnum.PropType.Glue, goods[0].type);
            Assert.All(goods.Skip(4), g => Assert.Equal(AllEnum.PropType.Skin, g.type));
            Assert.Equal(9, Host.Find("ScrollGroup/Mask/Content").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
            TimeSpan left = TimeSpan.Parse(Host.Find("ScrollGroup/Timer/Text").GetComponent<Text>().text.Replace("刷新倒计时: ", ""));
            // The timer counts down to next midnight, within three seconds of the test's own
            // clock.
            Assert.InRange((DateTime.Today.AddDays(1) - DateTime.Now - left).TotalSeconds, -3, 3);

            Run("click 0/IconBtn");
            Assert.Contains("PropNameText: " + goods[0].glueInfo.Name, Show());

            // Buy the glue, a blueprint (this seed draws one not owned) and a skin.
            Run("click 0/buyBtn", "click 1/buyBtn", "click 4/buyBtn");
            // Each purchase takes off that item's gold price and adds it to the owned glue,
            // blueprints or skins.
            Assert.Equal(20000 - goods[0].glueInfo.GoldPrice - goods[1].designInfo.GoldPrice - goods[4].skinInfo.GoldPrice, user.Gold);
            Assert.Equal(1, Singleton<UserDataRoot>().GetUserGlueData().GetInfoCount(goods[0].glueInfo.ID));
            Assert.True(Singleton<UserDataRoot>().GetUserGyroDesignData().haveDesign(goods[1].designInfo.ID));
            Assert.Equal(1, Singleton<UserDataRoot>().GetUserGyroSkinData().GetInfoById(goods[4].skinInfo.ID).Count);
            // Bought entries leave the shop and the rest keep their order.
            Assert.Equal(goods.Where((g, i) => i != 0 && i != 1 && i != 4), Shop().InfosList);
            Assert.Contains("购买成功", Show());

            Run("click ShopView(Clone)/ReturnBtn", "wait 1");
            Assert.Equal("01.MainScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

            // A later visit the same day, after a new start, shows the goods left.
            string left6 = Goods();
            Run("quit");
            Engine.Reset();
            ResetGameStatics();
            StartToMainScene();
            EnterShop();
            // After a restart on the same day the six remaining goods come back unchanged rather
            // than being drawn again.
            Assert.Equal(left6, Goods());
            Assert.Equal(6, Host.Find("ScrollGroup/Mask/Content").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
        }

        [Fact]
        public void BuyingWithTooLittleGoldOrAnOwnedBlueprint()
        {
            StartToMainScene();
            UnityEngine.Random.InitState(3);
            EnterShop();
            UserInfo user = Singleton<UserDataRoot>().GetUserData().GetInfo();

            Run("click 0/buyBtn");
            // A fresh save has no gold, so buying fails and leaves the shop and the glue count as
            // they were.
            Assert.Equal(0, user.Gold);
            Assert.Equal(9, Shop().InfosList.Count);
            Assert.Equal(0, Singleton<UserDataRoot>().GetUserGlueData().GetInfoCount(Shop().InfosList[0].glueInfo.ID));
            Assert.Contains("Bt 不足,购买失败", Show());

            // An owned blueprint is charged and removed from the shop, but not added twice.
            int slot = Shop().InfosList.FindIndex(g => g.designInfo != null);
            GyroDesignBaseInfo design = Shop().InfosList[slot].designInfo;
            UserGyroDesignData designs = Singleton<UserDataRoot>().GetUserGyroDesignData();
            designs.AddToList(new UserGyroDesignInfo(design));
            user.Gold = design.GoldPrice;
            Run($"click {slot}/buyBtn");
            Assert.Equal(0, user.Gold);
            Assert.Single(designs.GetInfos().InfosList, d => d.ID == design.ID);
            Assert.Equal(8, Shop().InfosList.Count);
        }

        [Theory]
        [InlineData(0, true)]
        [InlineData(1, false)]
        public void ShopKeepsItsGoodsOnlyOnTheDayOfTheLastVisit(int daysAgo, bool kept)
        {
            StartToMainScene();
            UserShopInfo old = new UserShopInfo { ID = 5, type = AllEnum.PropType.Glue, glueInfo = Singleton<StaticDataRoot>().GetGlueBaseData().GetInfoById(1) };
            Shop().InfosList.Add(old);
            Shop().LastUpdateShopDateTime = DateTime.Now.AddDays(-daysAgo).ToString("yyyy-MM-dd HH:mm:ss");

            EnterShop();

            // Goods saved today are kept as they are (only the one added); goods from an earlier
            // day are replaced by nine new ones, and the update time is stamped today either way.
            Assert.Equal(kept, Shop().InfosList.Contains(old));
            Assert.Equal(kept ? 1 : 9, Shop().InfosList.Count);
            Assert.True(TimeTool.IsSameDay(Shop().LastUpdateShopDateTime));
        }

        [Theory]
        [InlineData(AllEnum.RarityType.Grade_S, 3)]
        [InlineData(AllEnum.RarityType.Grade_A, 2)]
        [InlineData(AllEnum.RarityType.Grade_B, 1)]
        [InlineData(AllEnum.RarityType.Grade_C, 1)]
        public void ShopGlueFollowsTheDrawnRarity(AllEnum.RarityType rarity, int glueId)
        {
            StartToMainScene();
            PropGetter getter = Singleton<PropGetter>();
            PropProbability prob = getter.CreatePropProbability(0.05f, 0.15f, 0.2f, 0.6f);
            int seed = 0;
            // Finds the first seed whose rarity draw with weights 0.05, 0.15, 0.2 and 0.6 gives
            // the wanted rarity, then replays that seed so the shop's glue draw gets the same
            // rarity.
            do UnityEngine.Random.InitState(++seed); while (getter.GetRarityByProb(prob) != rarity);

            UnityEngine.Random.InitState(seed);
            EnterShop();

            // S gives glue 3, A gives glue 2, and B and C both give glue 1.
            Assert.Equal(glueId, Shop().InfosList[0].glueInfo.ID);
        }

        [Fact]
        public void RefreshButtonGrantsNothingWhileTheNetworkHasNoAd()
        {
            StartToMainScene();
            EnterShop();
            string goods = Goods();
            List<UserShopInfo> entries = Shop().InfosList.ToList();

            // AdManager preloads its slots on Android only (AdManager.cs:21-29); here the test does it.
            MMOSingleton<AdManager>.Instance.LoadReward(SdkConstDefine.UNION_REWARD_UPDATESHOP);
            Run("click ScrollGroup/Timer/Button", "wait 1");

            // With no reward delivered, the refresh leaves the same entries in the same order.
            Assert.Equal(entries, Shop().InfosList);
            Assert.Equal(goods, Goods());
        }

        [Fact]
        public void AWatchedAdRedrawsTheShop()
        {
            StartToMainScene();
            EnterShop();
            List<UserShopInfo> entries = Shop().InfosList.ToList();
            GameObject firstGrid = Host.Find("Content/0");

            // The network now hands out the reward, so the refresh goes through.
            RewardAdNetwork.DeliverRewards = true;
            MMOSingleton<AdManager>.Instance.LoadReward(SdkConstDefine.UNION_REWARD_UPDATESHOP);
            Run("click ScrollGroup/Timer/Button", "wait 0.1");

            Assert.Equal(9, Shop().InfosList.Count);
            // Every old entry is replaced by nine new ones, and the old grid objects are destroyed
            // (Unity's == null) and rebuilt.
            Assert.Empty(Shop().InfosList.Intersect(entries));
            Assert.True(firstGrid == null);
            Assert.NotNull(Host.Find("Content/0"));
        }
    }
}
