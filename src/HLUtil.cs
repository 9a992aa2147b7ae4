/// <summary>
/// 游戏自己的随机数工具：有独立的、可设种子的生成器，同一个种子得到同样的序列（地图生成依赖这一点）。
/// The game's own random numbers, from a seedable generator of its own, so that the same seed
/// gives the same sequence (map generation relies on this). Until the first RenewSeed the
/// generator is seeded from UnityEngine.Random.
/// </summary>
public static class HLUtil
{
    private static System.Random generator;

    private static System.Random Generator
    {
        get
        {
            if (generator == null)
            {
                RenewSeed();
            }
            return generator;
        }
    }

    /// <summary>
    /// 根据引擎的随机状态重新设定种子。Reseeds from the engine's random state.
    /// </summary>
    public static void RenewSeed()
    {
        RenewSeed(UnityEngine.Random.Range(int.MinValue, int.MaxValue));
    }

    /// <summary>
    /// 用给定的种子重新设定生成器。Reseeds the generator; the numbers that follow depend only on seed.
    /// </summary>
    public static void RenewSeed(int seed)
    {
        generator = new System.Random(seed);
    }

    /// <summary>
    /// 返回 [min, max) 之间的整数，不包含 max；max 不大于 min 时返回 min。
    /// An int in [min, max): the upper bound is exclusive. Returns min when max &lt;= min.
    /// </summary>
    public static int Random(int min, int max)
    {
        if (max <= min)
        {
            return min;
        }
        return Generator.Next(min, max);
    }

    /// <summary>
    /// 返回 min 与 max 之间的浮点数。A float between min and max.
    /// </summary>
    public static float Random(float min, float max)
    {
        return min + (float)Generator.NextDouble() * (max - min);
    }
}
