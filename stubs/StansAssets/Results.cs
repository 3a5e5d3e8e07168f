// Stand-in for the result types of Stan's Assets IOS Native (Asset Store plugin, not available here): a result
// succeeded when it carries no Error.
using System.Collections.Generic;
using SA.Common.Models;

namespace SA.Common.Models
{
    public class Error
    {
        public string Message { get; }

        public Error(string message) { Message = message; }
    }

    public class Result
    {
        public Error Error { get; }
        public bool IsSucceeded => Error == null;

        public Result(Error error = null) { Error = error; }
    }
}

public class GK_LeaderboardResult : Result
{
    public GK_Leaderboard Leaderboard { get; }

    public GK_LeaderboardResult(Error error, GK_Leaderboard leaderboard) : base(error) { Leaderboard = leaderboard; }
}

public class GK_AchievementProgressResult : Result
{
    public GK_AchievementTemplate Achievement { get; }

    public GK_AchievementProgressResult(Error error, GK_AchievementTemplate achievement) : base(error) { Achievement = achievement; }
}

public class GK_SaveResult : Result
{
    public GK_SavedGame SavedGame { get; }

    public GK_SaveResult(Error error, GK_SavedGame savedGame) : base(error) { SavedGame = savedGame; }
}

public class GK_SaveDataLoaded : Result
{
    public GK_SavedGame SavedGame { get; }

    public GK_SaveDataLoaded(Error error, GK_SavedGame savedGame) : base(error) { SavedGame = savedGame; }
}

public class GK_FetchResult : Result
{
    public List<GK_SavedGame> SavedGames { get; }

    public GK_FetchResult(Error error, List<GK_SavedGame> savedGames) : base(error) { SavedGames = savedGames; }
}
