using System.Collections.Generic;

namespace BradeVio
{
    public static class LeaderboardManager
    {
        /// <summary>
        /// Null when no leaderboard has been saved yet.
        /// </summary>
        public static Leaderboard LoadLeaderboard()
        {
            return Serialization.DeserializeJsonToLeaderboard(IO.Load());
        }

        /// <summary>
        /// Keeps the table highest score first: a run goes after every run that scored as much.
        /// </summary>
        public static void SaveRun(Run run)
        {
            Leaderboard leaderboard = LoadLeaderboard() ?? new Leaderboard(new List<Run>());

            int index = leaderboard.Runs.FindIndex(saved => saved.Score < run.Score);
            leaderboard.Runs.Insert(index < 0 ? leaderboard.Runs.Count : index, run);

            IO.Save(Serialization.SerializeLeaderboardToJson(leaderboard));
        }
    }
}
