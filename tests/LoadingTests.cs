/*
 * Starts the loading screen from the LogIn scene with guide progress forced to 1, then checks the
 * tip label and the progress nodes, and that the level is handed over once loading ends.
 * GameDataManager is a shared singleton, so the saved progress is written back in finally.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The loading screen's tips and progress line. Scene routing (CutSceneManager) is tested where
    /// the game routes: the login's start, the guides' ends, the skill screen and the result screen.
    /// </summary>
    public class LoadingTests
    {
        private static GameDataManager Data
        {
            // Looked up on every access rather than stored.
            get { return Singleton<GameDataManager>.Instance; }
        }

        [Fact]
        public void LoadingShowsTipsThenTheGuideNodesAndStartsTheLevel()
        {
            GameHost.Start("LogIn");
            // Kept so that the finally block can restore it for the tests that follow.
            int guide = Data.CurRookieGuideProgress;
            try
            {
                Data.CurRookieGuideProgress = 1;
                Singleton<CutSceneManager>.Instance.CutScene();
                // CutScene is called directly. A single step is enough for the first tip, language
                // string 6, to appear.
                EngineHost.Step();
                UILabel tip = GameHost.Find("LoadingRoot/InfoLabel").GetComponent<UILabel>();
                Assert.Equal(Singleton<LanguageManager>.Instance.GetLanguageString(6), tip.text);
                // Once the scene is loaded the last tip shows until the loading time has passed.
                EngineHost.Run(0.6f);
                Assert.Equal(Singleton<LanguageManager>.Instance.GetLanguageString(14), tip.text);

                bool finished = false;
                // The static callback is set before the wait, so it catches the moment the
                // progress bar finishes.
                UILoadingProgress.LoadingProgressFinishCallBack = () => finished = true;
                EngineHost.RunUntil(() => EngineHost.CurrentScene == "RookieGuide_1", 10f);
                EngineHost.RunUntil(() => GameObject.Find("LoadingRoot/Panel/Progress/ProgressNodes") != null, 3f);
                Transform nodes = GameHost.Find("LoadingRoot/Panel/Progress/ProgressNodes/Grid").transform;
                // There are sixteen nodes. The first is labelled tutorial 1 and carries the head
                // but no star, the third shows a star, and the fourth is inactive.
                Assert.Equal(16, nodes.childCount);
                Assert.Equal("tutorial 1", nodes.GetChild(0).Find("ProgressSprite/ProgressLabel").GetComponent<UILabel>().text);
                Assert.True(nodes.GetChild(0).Find("ProgressHead").gameObject.activeSelf);
                Assert.False(nodes.GetChild(0).Find("ProgressStar").gameObject.activeSelf);
                Assert.Equal("tutorial 3", nodes.GetChild(2).Find("ProgressSprite/ProgressLabel").GetComponent<UILabel>().text);
                Assert.True(nodes.GetChild(2).Find("ProgressStar").gameObject.activeSelf);
                Assert.False(nodes.GetChild(3).gameObject.activeSelf);

                // Three more seconds finish the progress. The callback fires and LoadingRoot is
                // removed, which leaves RookieGuide_1 running.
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
