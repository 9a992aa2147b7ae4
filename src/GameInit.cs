using UnityEngine;

/// <summary>
/// 游戏启动：数据表和各个管理器每个进程只初始化一次，顺序按依赖关系
/// </summary>
public class GameInit : MonoBehaviour
{
    private static bool isInit = false;

    void Awake()
    {
        if (isInit)
        {
            return;
        }
        isInit = true;
        Singleton<TableDataManager>.Instance.Init();
        // Both managers read their saved state from PlayerPrefs when they are made.
        GameDataManager gameData = Singleton<GameDataManager>.Instance;
        LanguageManager language = Singleton<LanguageManager>.Instance;
        Singleton<CutSceneManager>.Instance.Init();
        Singleton<SkillDataManager>.Instance.Init();
        Singleton<SkillDataManager>.Instance.InitPlayerSkill();
        ShopDataManager shop = Singleton<ShopDataManager>.Instance;
    }
}
