using UnityEngine;

/// <summary>
/// 场景单例基类：第一次访问 Instance 时用 FindObjectOfType 在场景里查找并缓存，不会自动创建。
/// Scene singleton: Instance is looked up with FindObjectOfType on first access and cached, so an
/// object that hides itself after touching Instance stays reachable. It is null while none is in
/// the scene, and a destroyed cached instance is looked up again. Subclasses keep their own Awake.
/// </summary>
public class HLSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            // Unity's == treats a destroyed object as null.
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
}
