/*
 * Refreshes the minimap every frame from the player ship's transform: it writes a coordinate
 * readout and turns the border to follow the ship's heading.
 */
using TMPro;
using UnityEngine;

namespace BradeVio
{
    public class MinimapUI : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI _coordinates;
        [SerializeField]
        private RectTransform _border;

        private void Update()
        {
            UpdateCoordinates();
            UpdateBorderRotation();
        }

        private void UpdateCoordinates()
        {
            Vector3 position = Player.Instance.GetShip().transform.position;

            Vector3 sphericalCoordinates = CartesianToSpherical(position);

            // Shows the distance from the origin to two decimals, the rounded x-y angle in degrees
            // and the rounded z position; a ship at (3, 4, 0) reads 5.00" 53° 0°.
            _coordinates.text =
                sphericalCoordinates.x.ToString("0.00") + "\" "
                + Mathf.Round(sphericalCoordinates.y).ToString() + "° "
                + Mathf.Round(position.z).ToString() + "°";
        }

        private void UpdateBorderRotation()
        {
            Vector3 rotation = Player.Instance.GetShip().transform.localEulerAngles;
            // The ship's yaw around y becomes the border's spin around z.
            Vector3 newRotation = new(0.0f, 0.0f, rotation.y);

            _border.localEulerAngles = newRotation;
        }

        private static Vector3 CartesianToSpherical(Vector3 cartesianCoordinates)
        {
            float rho = Mathf.Sqrt(
                Mathf.Pow(cartesianCoordinates.x, 2.0f)
                + Mathf.Pow(cartesianCoordinates.y, 2.0f)
                + Mathf.Pow(cartesianCoordinates.z, 2.0f)
            );

            // Atan2 gives -180 to 180 degrees in the x-y plane; theta is the angle from the z
            // axis.
            float phi = Mathf.Atan2(cartesianCoordinates.y, cartesianCoordinates.x) * 180.0f / Mathf.PI;

            float theta = Mathf.Acos(cartesianCoordinates.z / rho) * 180.0f / Mathf.PI;

            return new Vector3(rho, phi, theta);
        }
    }
}
