/*
 * Gives a title menu button a hover effect. Entering with the pointer brings it to full opacity
 * and slides it left, and leaving restores half opacity and the default position. The colors come
 * from the assigned TitlePanel, which also calls SetOpacity and SetDefaultPosition at start to
 * reset every button.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

namespace BradeVio
{
    public class TitleMenuButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private TitlePanel _titlePanel;
        [SerializeField] private Image _backgroundImage;
        [SerializeField] private TMP_Text _text;

        private RectTransform _rectTransform;

        private void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();
        }

        // Mouse cursor hovering
        public void OnPointerEnter(PointerEventData eventData)
        {
            SetOpacity(false);
            SetHighlightedPosition();
        }

        // Mouse cursor not hovering
        public void OnPointerExit(PointerEventData eventData)
        {
            SetOpacity(true);
            SetDefaultPosition();
        }

        // Toggles title menu button opacity
        public void SetOpacity(bool isTransparent)
        {
            // Note that true selects the half-opacity color and false the full one, and the image
            // and the text always get the same color.
            if (isTransparent)
            {
                _backgroundImage.color = _titlePanel.GetHalfOpacity();
                _text.color = _titlePanel.GetHalfOpacity();
            }
            else
            {
                _backgroundImage.color = _titlePanel.GetFullOpacity();
                _text.color = _titlePanel.GetFullOpacity();
            }
        }

        // Default title menu button position
        public void SetDefaultPosition()
        {
            // Only x changes and y is kept. Hovering moves x from -40 to -90, a 50-unit shift
            // left, and this line moves it back.
            _rectTransform.anchoredPosition = new Vector2(-40, _rectTransform.anchoredPosition.y);
        }

        // Move title menu button highlight
        private void SetHighlightedPosition()
        {
            _rectTransform.anchoredPosition = new Vector2(-90, _rectTransform.anchoredPosition.y);
        }
    }
}
