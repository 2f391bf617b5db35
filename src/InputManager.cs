using UnityEngine;
using UnityEngine.InputSystem;

namespace BradeVio
{
    public class InputManager : MonoBehaviour
    {
        public static InputManager Instance;

        [SerializeField] private float _mouseDepth;

        private Vector2 _moveVector;
        private bool _isTurbo;

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        /// <summary>
        /// The point under the mouse, _mouseDepth in front of the main camera.
        /// </summary>
        public Vector3 GetMouseWorldPosition()
        {
            Vector3 mousePosition = Input.mousePosition;
            mousePosition.z = _mouseDepth;

            return Camera.main.ScreenToWorldPoint(mousePosition);
        }

        public Vector2 GetMoveVector() => _moveVector;
        public bool GetIsTurbo() => _isTurbo;

        // A canceled move reads as zero, so releasing the keys stops the ship.
        public void Move(InputAction.CallbackContext context)
        {
            _moveVector = context.ReadValue<Vector2>();
        }

        public void Turbo(InputAction.CallbackContext context)
        {
            if (context.performed)
            {
                _isTurbo = true;
            }
            else if (context.canceled)
            {
                _isTurbo = false;
            }
        }
    }
}
