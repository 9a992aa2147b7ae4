/*
 * Tracks the current dungeon and cut scene and chooses which scene to load next. Init reads the
 * dungeon and map-element tables and sets the current dungeon ID from the debug setting or from
 * saved progress, clamped to the table size. CutScene later rereads progress and picks either a
 * rookie-guide cut scene name or "prototype0". It then loads the loading scene, or the login scene
 * once every dungeon is won. The getters turn the 1-based ID into list indices, so Init must run
 * before any of them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CutSceneManager : Singleton<CutSceneManager>
{
    private Dungeon dungeon;
    private DungeonMapElementData dungeonMapElementData;

    private bool isDebug = false;
    /// <summary>
    /// 1-based dungeon ID; Init keeps it within 1 to the dungeon count, but CutScene can set it
    /// past the count.
    /// </summary>
    private int curDungeonID = 1;
    private string curCutSceneName;

    private string rookieGuidePrefix = "RookieGuide_";
    private string loadingScene = "Loading01";

    public void Init()
    {
        dungeon = Singleton<TableDataManager>.Instance.GetDungeon;
        dungeonMapElementData = Singleton<TableDataManager>.Instance.GetDungeonMapElementData;
        isDebug = Singleton<TableDataManager>.Instance.GetGameData.isOpenDebug;

        if (isDebug)
        {
            curDungeonID = Singleton<TableDataManager>.Instance.GetGameData.curDungeonID;
            Singleton<GameDataManager>.Instance.CurPlayerProgress = curDungeonID;
        }
        else
        {
            curDungeonID = Singleton<GameDataManager>.Instance.CurPlayerProgress;
        }

        // With 5 dungeons, a progress of 0 becomes 1 and a progress of 9 becomes 5.
        curDungeonID = Mathf.Clamp(curDungeonID, 1, dungeon.data.Count);
    }

    public void CutScene()
    {
        if (Singleton<GameDataManager>.Instance.HasPassAllRookieGuides)
        {
            // Progress is reread without clamping, so past the last dungeon every dungeon is won.
            curDungeonID = Singleton<GameDataManager>.Instance.CurPlayerProgress;
            if (IsAllDungeonWin)
            {
                SceneManager.LoadScene("LogIn");
            }
            else
            {
                curDungeonID = Singleton<GameDataManager>.Instance.CurPlayerProgress;
                curCutSceneName = "prototype0";
                Debug.LogWarning("curDungeonID is " + curDungeonID);
            }
        }
        else
        {
            // A rookie guide progress of 2 gives the name "RookieGuide_2".
            curCutSceneName = rookieGuidePrefix + Singleton<GameDataManager>.Instance.CurRookieGuideProgress;
        }

        // After the login scene is loaded above, IsAllDungeonWin is still true, so the loading
        // scene is skipped.
        if (!IsAllDungeonWin)
        {
            SceneManager.LoadScene(loadingScene);
        }
    }

    public Dungeon.DungeonData GetCurDungeonData
    {
        get
        {
            if (curDungeonID > 0 && curDungeonID <= dungeon.data.Count)
            {
                // ID 1 maps to index 0; any ID outside the list gives null.
                return dungeon.data[curDungeonID - 1];
            }
            else return null;
        }
    }

    public DungeonMapElementData.MapElementData GetCurDungeonMapElementData
    {
        get
        {
            if (curDungeonID > 0 && curDungeonID <= dungeonMapElementData.mapElementData.Count)
            {
                return dungeonMapElementData.mapElementData[curDungeonID - 1];
            }
            else return null;
        }
    }

    /// <summary>
    /// 表是否全帮胜利
    /// </summary>
    public bool IsAllDungeonWin
    {
        get
        {
            // With 5 dungeons this is true only for IDs of 6 and above, so it stays false after
            // Init's clamp.
            return curDungeonID > dungeon.data.Count;
        }
    }

    public string GetCurCutSceneName
    {
        get
        {
            return curCutSceneName;
        }
    }

    public bool IsGameWin
    {
        get
        {
            // Unlike IsAllDungeonWin, this is already true at the last dungeon, for example ID 5
            // of 5.
            return curDungeonID >= dungeon.data.Count;
        }
    }
}
