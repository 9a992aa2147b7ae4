using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Scene routing (CutSceneManager) and the loading screen's progress line.</summary>
    public class LoadingTests
    {
        private static GameDataManager Data
        {
            get { return Singleton<GameDataManager>.Instance; }
        }

        [Fact]
        public void CutSceneRoutesToTheGuideThenTheDungeonsThenLogIn()
        {
            GameHost.Start("LogIn");
            int guide = Data.CurRookieGuideProgress;
            int progress = Data.CurPlayerProgress;
            int dungeons = Singleton<TableDataManager>.Instance.GetDungeon.data.Count;
            try
            {
                Data.CurRookieGuideProgress = 3;
                Singleton<CutSceneManager>.Instance.CutScene();
                EngineHost.Step();
                Assert.Equal("Loading01", EngineHost.CurrentScene);
                Assert.Equal("RookieGuide_3", Singleton<CutSceneManager>.Instance.GetCurCutSceneName);

                Data.CurRookieGuideProgress = 4;
                Data.CurPlayerProgress = 2;
                Singleton<CutSceneManager>.Instance.CutScene();
                EngineHost.Step();
                Assert.Equal("prototype0", Singleton<CutSceneManager>.Instance.GetCurCutSceneName);
                Assert.Equal(2, Singleton<CutSceneManager>.Instance.GetCurDungeonData.id);

                // Past the last dungeon: the first call only notes it, the second goes to LogIn.
                GameHost.Start("Scenario");
                Data.CurPlayerProgress = dungeons + 1;
                Singleton<CutSceneManager>.Instance.CutScene();
                EngineHost.Step();
                Assert.Equal("Scenario", EngineHost.CurrentScene);
                Assert.True(Singleton<CutSceneManager>.Instance.IsAllDungeonWin);
                Singleton<CutSceneManager>.Instance.CutScene();
                EngineHost.Step();
                Assert.Equal("LogIn", EngineHost.CurrentScene);
            }
            finally
            {
                Data.CurRookieGuideProgress = guide;
                Data.CurPlayerProgress = progress;
                Singleton<CutSceneManager>.Instance.Init();
            }
        }

        [Fact]
        public void LoadingShowsTipsThenTheGuideNodesAndStartsTheLevel()
        {
            GameHost.Start("LogIn");
            int guide = Data.CurRookieGuideProgress;
            try
            {
                Data.CurRookieGuideProgress = 1;
                Singleton<CutSceneManager>.Instance.CutScene();
                EngineHost.Step();
                UILabel tip = GameHost.Find("LoadingRoot/InfoLabel").GetComponent<UILabel>();
                Assert.Equal(Singleton<LanguageManager>.Instance.GetLanguageString(6), tip.text);
                // Once the scene is loaded the last tip shows until the loading time has passed.
                EngineHost.Run(0.6f);
                Assert.Equal(Singleton<LanguageManager>.Instance.GetLanguageString(14), tip.text);

                bool finished = false;
                UILoadingProgress.LoadingProgressFinishCallBack = () => finished = true;
                EngineHost.RunUntil(() => EngineHost.CurrentScene == "RookieGuide_1", 10f);
                EngineHost.RunUntil(() => GameObject.Find("LoadingRoot/Panel/Progress/ProgressNodes") != null, 3f);
                Transform nodes = GameHost.Find("LoadingRoot/Panel/Progress/ProgressNodes/Grid").transform;
                Assert.Equal(16, nodes.childCount);
                Assert.Equal("tutorial 1", nodes.GetChild(0).Find("ProgressSprite/ProgressLabel").GetComponent<UILabel>().text);
                Assert.True(nodes.GetChild(0).Find("ProgressHead").gameObject.activeSelf);
                Assert.False(nodes.GetChild(0).Find("ProgressStar").gameObject.activeSelf);
                Assert.Equal("tutorial 3", nodes.GetChild(2).Find("ProgressSprite/ProgressLabel").GetComponent<UILabel>().text);
                Assert.True(nodes.GetChild(2).Find("ProgressStar").gameObject.activeSelf);
                Assert.False(nodes.GetChild(3).gameObject.activeSelf);

                EngineHost.Run(3f);
                Assert.True(finished);
                Assert.Null(GameObject.Find("LoadingRoot"));
                Assert.Equal("RookieGuide_1", EngineHost.CurrentScene);
            }
            finally
            {
                Data.CurRookieGuideProgress = guide;
            }
        }
    }
}
