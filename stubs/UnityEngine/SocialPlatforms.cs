// Stand-in for UnityEngine.SocialPlatforms (no engine here): the achievement interface that the game-centre wrapper hands out.
using System;
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement
    {
        double percentCompleted { get; set; }

        bool completed { get; }
    }
}
