/*
 * Checks the game's own helper classes on their own. TimeTool is checked on day comparison and
 * elapsed time, EventCenter on delivery by argument type, TempMessage on fallbacks, and DataLoader
 * on round trips. The rest cover PropGetter's weighted draws and blueprint hand-out pool,
 * BattleFSM's transition order and ObjectPool's reuse after an object's lifetime. The base
 * constructor resets game statics, so each singleton starts fresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The rules of the game's own classes that the start and the jobs rest on.</summary>
    public class GameRulesTests : GameTest
    {
        [Fact]
        public void TimeToolComparesCalendarDays()
        {
            // GetFormatString gives the current time as a string that IsSameDay accepts both as
            // text and after parsing into a DateTime.
            Assert.True(TimeTool.IsSameDay(TimeTool.GetFormatString()));
            Assert.True(TimeTool.IsSameDay(DateTime.Parse(TimeTool.GetFormatString())));
            Assert.False(TimeTool.IsSameDay(DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss")));
            // An empty string is not treated as today.
            Assert.False(TimeTool.IsSameDay(""));
            // Ninety seconds ago, the elapsed span falls between 89 and 92 seconds, leaving room
            // for formatting to whole seconds and test run time.
            Assert.InRange(TimeTool.GetLeadTimeSpan(DateTime.Now.AddSeconds(-90).ToString("yyyy-MM-dd HH:mm:ss")).TotalSeconds, 89, 92);
        }

        [Fact]
        public void EventCenterCallsOnlyListenersOfTheBroadcastType()
        {
            var got = new List<bool>();
            CallBack<bool> onBool = b => got.Add(b);
            EventCenter.AddListener(EventCode.GAME_OVER_EVENT, onBool);

            EventCenter.Broadcast(EventCode.GAME_OVER_EVENT, true);
            EventCenter.Broadcast(EventCode.GAME_OVER_EVENT, "a name");   // BattleManager's string: logged, not delivered
            EventCenter.RemoveListener(EventCode.GAME_OVER_EVENT, onBool);
            EventCenter.Broadcast(EventCode.GAME_OVER_EVENT, false);

            // Only the first broadcast reaches the listener; the false broadcast comes after
            // removal.
            Assert.Equal(new[] { true }, got);
        }

        [Fact]
        public void TempMessageGivesTheFallbackForAnUnsetOrUnknownKey()
        {
            // An unset key returns the fallback, whether the key is the enum or an unknown string,
            // and after Set the stored value wins.
            Assert.Equal(7, TempMessage.Get<int>(TempMsgKey.TEST, 7));
            Assert.Equal("none", TempMessage.Get(TempMsgKey.TEST, (object)"none"));
            Assert.Equal("none", TempMessage.Get("NO_SUCH_KEY", (object)"none"));
            TempMessage.Set(TempMsgKey.TEST, 3);
            Assert.Equal(3, TempMessage.Get<int>(TempMsgKey.TEST, 7));
        }

        [Fact]
        public void DataLoaderRoundTripsJsonAndBinaryFiles()
        {
            var profile = new Dictionary<float, float> { [0f] = 0.25f, [0.04f] = 0.5f };
            string json = JsonUtility.ToJson(new SerializationDictionary<float, float>(profile));
            // xUnit compares the dictionaries by content, so both keys and values must survive the
            // JSON round trip.
            Assert.Equal(profile, JsonUtility.FromJson<SerializationDictionary<float, float>>(json).ToDictionary());

            var info = new UserInfo { Gold = 50 };
            // JSON and binary go into separate folders under this test's own save path.
            Singleton<DataLoader>().Save(info, DataPath + "/json", "user", AllEnum.SerializaedType.Json);
            Singleton<DataLoader>().Save(info, DataPath + "/bin", "user", AllEnum.SerializaedType.Binary);
            Assert.Equal(50, Singleton<DataLoader>().Load<UserInfo>(DataPath + "/json", "user", AllEnum.SerializaedType.Json, false).Gold);
            Assert.Equal(50, Singleton<DataLoader>().Load<UserInfo>(DataPath + "/bin", "user", AllEnum.SerializaedType.Binary, false).Gold);
            // Loading a file that was never saved gives null.
            Assert.Null(Singleton<DataLoader>().Load<UserInfo>(DataPath + "/bin", "none", AllEnum.SerializaedType.Binary, false));
        }

        [Fact]
        public void PropGetterDrawsTheWeightedRarityAndHandsOutEachBlueprintOnce()
        {
            PropGetter getter = Singleton<PropGetter>();
            // The weights run S, A, B, C.
            Assert.Equal(AllEnum.RarityType.Grade_S, getter.GetRarityByProb(getter.CreatePropProbability(1, 0, 0, 0)));
            // With all weight on C, the draw must be C; the skin draw with all weight on B must
            // give a B skin.
            Assert.Equal(AllEnum.RarityType.Grade_C, getter.GetRarityByProb(getter.CreatePropProbability(0, 0, 0, 1)));
            Assert.Equal(AllEnum.RarityType.Grade_B, getter.GetSkin(getter.CreatePropProbability(0, 0, 1, 0)).RarityType);

            PropProbability onlyS = getter.CreatePropProbability(1, 0, 0, 0);
            var handedOut = new HashSet<int>();
            GyroDesignBaseInfo design;
            // Draws S blueprints until none is left. Each draw is moved to the cache list, and
            // HashSet.Add fails the test if a blueprint repeats.
            while ((design = getter.GetDesign(onlyS)) != null)
            {
                Assert.True(handedOut.Add(design.ID));
                getter.RemoveDesignToCacheList(design);
            }
            Assert.NotEmpty(handedOut);
            // After the pool is reset, the S blueprints can be drawn again.
            getter.ResetDesignHandOutPool();
            Assert.NotNull(getter.GetDesign(onlyS));

            // A blueprint the player owns is never drawn: with every S blueprint owned, none is left (a box gives a skin).
            foreach (GyroDesignBaseInfo info in Singleton<StaticDataRoot>().GetGyroDesginData().GetAllInfos().Values)
                if (info.RarityType == AllEnum.RarityType.Grade_S)
                    Singleton<UserDataRoot>().GetUserGyroDesignData().AddToList(new UserGyroDesignInfo(info));
            // Once every S blueprint is owned, GetDesign returns null.
            Assert.Null(getter.GetDesign(onlyS));
        }

        /// <summary>
        /// Writes each lifecycle call into a shared log as "name.Start", "name.Update" or
        /// "name.End", so the test can check the call order.
        /// </summary>
        sealed class RecordingState : IBattleState
        {
            readonly List<string> log;
            public RecordingState(string name, List<string> log) : base(name) { this.log = log; }
            public override void StateStart() => log.Add(StateName + ".Start");
            public override void StateUpdate() => log.Add(StateName + ".Update");
            public override void StateEnd() => log.Add(StateName + ".End");
        }

        [Fact]
        public void BattleFsmEndsTheOldStateBeforeStartingTheNew()
        {
            var log = new List<string>();
            var fsm = new BattleFSM();
            // Updating before any state is set must not throw and logs nothing.
            fsm.StateUpdate();
            fsm.SwitchState(new RecordingState("A", log));
            fsm.StateUpdate();
            fsm.SwitchState(new RecordingState("B", log));
            // Switching to B ends A before B starts. B is never updated, so its log stops at
            // Start.
            Assert.Equal(new[] { "A.Start", "A.Update", "A.End", "B.Start" }, log);
        }

        [Fact]
        public void ObjectPoolReusesAnObjectOnceItsLifeTimeIsOver()
        {
            // A pool named "effect" that clones the spark prefab. GetObject takes the pool name, a
            // position and a lifetime in seconds.
            ObjectPool pool = MMOSingleton<ObjectPoolManager>.Instance.CreatePool<ObjectPool>("effect");
            pool.Prefab = new GameObject("spark");
            GameObject first = MMOSingleton<ObjectPoolManager>.Instance.GetObject("effect", Vector3.one, 0.5f);
            GameObject second = MMOSingleton<ObjectPoolManager>.Instance.GetObject("effect", Vector3.zero, 0.5f);
            // While the first object is still alive, a second request must create a new one.
            Assert.NotSame(first, second);
            Assert.Equal(Vector3.one, first.transform.position);

            // 0.6 seconds passes the 0.5-second lifetime, so the first object is deactivated and
            // the next request returns that same object.
            Run("wait 0.6");
            Assert.False(first.activeSelf);
            Assert.Same(first, MMOSingleton<ObjectPoolManager>.Instance.GetObject("effect", Vector3.zero, 0.5f));
        }
    }
}
