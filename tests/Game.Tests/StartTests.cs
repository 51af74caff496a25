/*
 * Checks game startup through the test harness: a boot shows the login view and, after simulated
 * time passes, switches to the main scene with its bars. A first login seeds the user's starter
 * data. Quitting writes the saves. Engine.Reset plus ResetGameStatics then stand for a new
 * process, so the second start must read that data back from the same folder.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void LaunchShowsTheSplashThenTheMainSceneWithItsBars()
        {
            Boot();
            Assert.Contains("LoginView", Show());

            // Advancing simulated time by 2.1 seconds is enough for the switch to 01.MainScene
            // that the next checks expect.
            Run("wait 2.1");

            string screen = Show();
            Assert.Equal("01.MainScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.DoesNotContain("LoginView", screen);
            Assert.Contains("MainView", screen);
            Assert.Contains("BottomBarView", screen);
            Assert.Contains("TopBarView", screen);
        }

        [Fact]
        public void FirstLoginGrantsTheStartersAndASecondStartReadsTheSavesBack()
        {
            StartToMainScene();
            UserInfo info = Singleton<UserDataRoot>().GetUserData().GetInfo();
            Assert.False(info.IsFirstLogin);
            Assert.Equal("逮虾户 9527", info.NickName);
            Assert.Equal(0, info.Gold);
            var skins = Singleton<UserDataRoot>().GetUserGyroSkinData().GetInfos().InfosList;
            Assert.Single(skins);
            Assert.Equal(-1, skins[0].Count);
            Assert.Equal(new[] { 1, 2, 3 }, Singleton<UserDataRoot>().GetUserGyroDesignData().GetInfos().InfosList.ConvertAll(d => d.ID));

            // One glue of base id 1 is added after the first login, so the reload proves that
            // changes made during play are saved, not only the starters.
            Singleton<UserDataRoot>().GetUserGlueData().AddToList(new UserGlueInfo(Singleton<StaticDataRoot>().GetGlueBaseData().GetInfoById(1)));

            // Quitting is what writes the saves, and the file check confirms UserInfo.bytes sits
            // under the persistent user-data path before the restart.
            Run("quit");
            Assert.True(File.Exists(AssetsPath.PersPath.USER_DATA_BYTES_PERS + "/UserInfo.bytes"));

            // A second start on the same folder, as a new process.
            Engine.Reset();
            // Engine.Reset alone would leave the game's static state in place, so both are cleared
            // to make the next start load from disk.
            ResetGameStatics();
            StartToMainScene();
            UserInfo again = Singleton<UserDataRoot>().GetUserData().GetInfo();
            Assert.False(again.IsFirstLogin);
            Assert.Equal("逮虾户 9527", again.NickName);
            Assert.Single(Singleton<UserDataRoot>().GetUserGyroSkinData().GetInfos().InfosList);
            Assert.Equal(3, Singleton<UserDataRoot>().GetUserGyroDesignData().GetInfos().InfosList.Count);
            // A count of 1 for glue id 1 shows the glue added before quitting was read back.
            Assert.Equal(1, Singleton<UserDataRoot>().GetUserGlueData().GetInfoCount(1));
        }
    }
}
