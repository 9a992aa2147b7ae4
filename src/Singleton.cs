/// <summary>
/// 普通单例基类：第一次访问 Instance 时才用 new T() 创建，之后一直返回同一个对象。
/// Plain (non-MonoBehaviour) singleton: Instance is made lazily with new T() on first access.
/// </summary>
public class Singleton<T> where T : class, new()
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }
}
