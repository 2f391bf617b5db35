/*
 * Wraps the run list, which LeaderboardManager keeps highest score first, for JSON saving.
 */
using System;
using System.Collections.Generic;

namespace BradeVio
{
    [Serializable]
    public class Leaderboard
    {
        public List<Run> Runs;

        public Leaderboard(List<Run> runs)
        {
            Runs = runs;
        }
    }
}
