/*
 * One leaderboard entry, a name and its score, saved as JSON.
 */
using System;

namespace BradeVio
{
    [Serializable]
    public class Run
    {
        public string Name;
        public int Score;
    }
}
