/*
 * Builds the leaderboard list once, on Awake: it loads the saved runs and, for each one,
 * instantiates a row prefab under the scroll content, positions it and fills in name, score and
 * rank.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BradeVio
{
    public class LeaderboardPanelUI : MonoBehaviour
    {
        [SerializeField]
        private RectTransform _runUiPrefab;
        [SerializeField]
        private RectTransform _scvContent;

        private List<Run> _runs;

        private void Awake()
        {
            Leaderboard leaderboard = LeaderboardManager.LoadLeaderboard();

            if (leaderboard == null)
            {
                // A missing save is treated as an empty board, so no rows are created.
                leaderboard = new Leaderboard(new List<Run>());
            }

            _runs = leaderboard.Runs;
            int positionCounter = 1;

            foreach (Run run in _runs)
            {
                Transform runTransform = Instantiate(_runUiPrefab, _scvContent);
                // Rows step down 30 units per rank in stored order: rank 1 sits at y -30, rank 3
                // at y -90.
                runTransform.localPosition = new Vector3(
                    runTransform.localPosition.x,
                    -positionCounter * 30,
                runTransform.localPosition.z
                );

                RunUI ui = runTransform.GetComponent<RunUI>();
                ui.SetNameText(run.Name);
                ui.SetScoreText(run.Score.ToString());
                ui.SetRankText(positionCounter.ToString());

                positionCounter++;
            }
        }
    }
}
