using UnityEngine;

namespace BradeVio
{
    /// <summary>
    /// Thin wrapper over JsonUtility, which writes only public or [SerializeField] fields of
    /// serializable types; properties and dictionaries are left out.
    /// </summary>
    public static class Serialization
    {
        // Serialize leaderboard to json.
        public static string SerializeLeaderboardToJson(Leaderboard leaderboard)
        {
            return SerializeObjectToJson(leaderboard);
        }

        // Deserializes json to leaderboard.
        public static Leaderboard DeserializeJsonToLeaderboard(string json)
        {
            return DeserializeJsonToObject<Leaderboard>(json);
        }

        // Serializes any json-capable object to json
        private static string SerializeObjectToJson(object obj)
        {
            return JsonUtility.ToJson(obj);
        }

        // Deserializes json string to provided type
        private static T DeserializeJsonToObject<T>(string json)
        {
            return JsonUtility.FromJson<T>(json);
        }
    }
}
