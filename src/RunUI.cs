/*
 * Puts caller-formatted strings into three assigned TextMeshPro labels for a name, a rank and a
 * score; each setter only replaces its label's text and keeps no other state.
 */
using UnityEngine;
using TMPro;

namespace BradeVio
{
    public class RunUI : MonoBehaviour
    {
        [SerializeField] private TMP_Text _nameText;
        [SerializeField] private TMP_Text _rankText;
        [SerializeField] private TMP_Text _scoreText;

        public void SetNameText(string text)
        {
            _nameText.text = text;
        }

        public void SetRankText(string text)
        {
            _rankText.text = text;
        }

        public void SetScoreText(string text)
        {
            _scoreText.text = text;
        }
    }
}
