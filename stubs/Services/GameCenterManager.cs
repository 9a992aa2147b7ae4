// Stand-in for the game's Game Center wrapper GameCenterManager (sign-in, leaderboard, achievements; not available here): keeps the local player's scores and achievement progress in memory and logs each report.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// The Game Center service as the game sees it, for the local player. A leaderboard keeps the best
/// score reported to it. An achievement is unknown (GetAchievementData returns null) until
/// progress is first reported; its progress never goes down and is complete at 100 percent.
/// </summary>
public class GameCenterManager : Singleton<GameCenterManager>
{
    /// <summary>The leaderboard of collected stars.</summary>
    public string leaderboardID1 = "leaderboard_stars";

    /// <summary>The achievement of defeated enemies.</summary>
    public string AchievementID1 = "achievement_enemies";

    readonly Dictionary<string, long> scores = new Dictionary<string, long>();

    readonly Dictionary<string, GameCenterAchievement> achievements = new Dictionary<string, GameCenterAchievement>();

    /// <summary>The local player's score on the leaderboard, 0 before any report.</summary>
    public long GetLeaderBoardData(string leaderboardId)
    {
        long score;
        return scores.TryGetValue(leaderboardId, out score) ? score : 0;
    }

    /// <summary>Reports a score; the leaderboard keeps it when it beats the stored one.</summary>
    public void ReportScore(string leaderboardId, long score)
    {
        long best = GetLeaderBoardData(leaderboardId);
        if (!scores.ContainsKey(leaderboardId) || score > best)
        {
            scores[leaderboardId] = score;
        }
        Debug.Log("GameCenter: ReportScore(" + leaderboardId + ", " + score + "), best " + scores[leaderboardId]);
    }

    /// <summary>Shows the leaderboards; with no Game Center UI here it logs them.</summary>
    public void ShowLeaderboard()
    {
        if (scores.Count == 0)
        {
            Debug.Log("GameCenter: leaderboard has no scores");
            return;
        }
        foreach (KeyValuePair<string, long> pair in scores)
        {
            Debug.Log("GameCenter: leaderboard " + pair.Key + ": " + pair.Value);
        }
    }

    /// <summary>The achievement as last reported, or null when no progress was ever reported.</summary>
    public IAchievement GetAchievementData(string achievementId)
    {
        GameCenterAchievement achievement;
        return achievements.TryGetValue(achievementId, out achievement) ? achievement : null;
    }

    /// <summary>Reports progress in percent (0 to 100); a lower value than the stored one is ignored.</summary>
    public void ReportProgress(string achievementId, double progress)
    {
        GameCenterAchievement achievement;
        if (!achievements.TryGetValue(achievementId, out achievement))
        {
            achievement = new GameCenterAchievement();
            achievements[achievementId] = achievement;
        }
        double clamped = Math.Max(0.0, Math.Min(100.0, progress));
        if (clamped > achievement.percentCompleted)
        {
            achievement.percentCompleted = clamped;
        }
        Debug.Log("GameCenter: ReportProgress(" + achievementId + ", " + progress + "), now " + achievement.percentCompleted + "%" + (achievement.completed ? " (completed)" : ""));
    }

    /// <summary>The local player's progress on one achievement.</summary>
    class GameCenterAchievement : IAchievement
    {
        public double percentCompleted { get; set; }

        public bool completed
        {
            get { return percentCompleted >= 100.0; }
        }
    }
}
