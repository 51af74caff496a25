using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test starts from a clean engine, fresh game statics (as a new process would) and its own save folder,
    /// then plays the game through the Player's commands.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string DataPath;

        protected GameTest()
        {
            Engine.Reset();
            ResetGameStatics();
            DataPath = Path.Combine(Path.GetTempPath(), "gyro-tests", Guid.NewGuid().ToString("N"));
            Application.SetPersistentDataPath(DataPath);
        }

        public void Dispose()
        {
            Engine.Reset();
            try { Directory.Delete(DataPath, true); } catch (IOException) { }
        }

        /// <summary>Static fields of the game's classes back to a fresh start; collections are emptied.</summary>
        protected static void ResetGameStatics()
        {
            Assembly game = typeof(GameRoot).Assembly;
            var types = game.GetTypes().Where(t => !t.ContainsGenericParameters).ToList();
            types.AddRange(game.GetTypes().Select(t => t.BaseType).Where(b => b != null && b.IsGenericType && !b.ContainsGenericParameters && b.Assembly == game));
            foreach (Type t in types.Distinct())
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsLiteral) continue;
                    object v = f.GetValue(null);
                    if (v is IDictionary d) d.Clear();
                    else if (v is IList l && !l.IsFixedSize) l.Clear();
                    else if (!f.IsInitOnly && !(v is ValueType) && !(v is string)) f.SetValue(null, null);
                }
            // A new process would run WaitTimeManager's static constructor again, which makes its host object.
            var host = new GameObject("WaitTimeManager");
            UnityEngine.Object.DontDestroyOnLoad(host);
            typeof(WaitTimeManager).GetField("m_Task", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, host.AddComponent(typeof(WaitTimeManager).GetNestedType("TaskBehaviour", BindingFlags.NonPublic)));
        }

        protected static void Boot(string scene = "00.LoginScene") => Host.Boot(scene);
        protected static string Run(params string[] commands) => string.Concat(commands.Select(Host.Execute));
        protected static string Show() => Host.Show();
        protected static T Singleton<T>() where T : class, new() => global::Singleton<T>.Instance;

        /// <summary>A part's profile (layer height to radius) from its JSON, as GenerateGyro reads it.</summary>
        protected static Dictionary<float, float> Profile(string comJson) => JsonUtility.FromJson<SerializationDictionary<float, float>>(comJson).ToDictionary();

        /// <summary>A finished gyro of the starter skin and blueprints 1..3, added as GenerateManager and CompleteGyroView add one.</summary>
        protected static UserGyroInfo AddGyro(int durability = 100)
        {
            int id = MMOSingleton<GenerateManager>.Instance.GetNextGyroIndex();
            var gyro = new UserGyroInfo { ID = id, Name = "陀螺_" + id, Complete = 1, Durability = durability };
            UserGyroComInfo[] coms = { gyro.ComInfo_1, gyro.ComInfo_2, gyro.ComInfo_3 };
            for (int i = 0; i < 3; i++)
            {
                UserGyroDesignInfo design = Singleton<UserDataRoot>().GetUserGyroDesignData().GetInfos().InfosList[i];
                coms[i].SkinBaseInfo = Singleton<UserDataRoot>().GetUserGyroSkinData().GetInfos().InfosList[0];
                coms[i].DesignBaseInfo = design;
                coms[i].comJson = design.ComJson;
                coms[i].Score = 1;
                coms[i].attribute = coms[i].GetBaseAttribute();
            }
            Singleton<UserDataRoot>().GetUserGyroData().GetInfos().InfosList.Add(gyro);
            return gyro;
        }

        /// <summary>Boots, waits out the splash and lands in the main scene.</summary>
        protected static void StartToMainScene()
        {
            Boot();
            Run("wait 2.2");
        }
    }
}
