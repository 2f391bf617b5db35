/*
 * Spawns enemy ships, asteroids, power-ups and black holes at random offsets around this object
 * once the game manager signals that a run has started. Each kind that is enabled gets its own
 * coroutines. The asteroid, power-up and black-hole coroutines loop forever: each waits a random
 * real-time delay and spawns only while the game is running. Enemy ships are spawned one per
 * coroutine, within the active-enemy count kept by the game manager. A new ship attempt starts
 * each time an enemy is defeated. Ships face the parent transform and receive it as their player
 * ship.
 */
using System.Collections;
using UnityEngine;

namespace BradeVio
{
    public class EntitySpawner : MonoBehaviour
    {
        [Header("Enemies")]
        [SerializeField] private bool _spawnEnemyShips;
        [SerializeField] private Transform _enemyShipPrefab;
        [SerializeField] private float _shipSpawnRadius;
        [SerializeField] private int _maxEnemies;

        [Header("Asteroids")]
        [SerializeField] private bool _spawnAsteroids;
        [SerializeField] private Transform _redAsteroidPrefab;
        [SerializeField] private Transform _blueAsteroidPrefab;
        [SerializeField] private float _asteroidSpawnRadius;
        [SerializeField] private float _asteroidMinDelay;
        [SerializeField] private float _asteroidMaxDelay;

        [Header("Powerups")]
        [SerializeField] private bool _spawnPowerups;
        [SerializeField] private Transform _forcefieldPowerupPrefab;
        [SerializeField] private Transform _healthPowerupPrefab;
        [SerializeField] private float _powerupSpawnRadius;
        [SerializeField] private float _powerupMinDelay;
        [SerializeField] private float _powerupMaxDelay;

        [Header("CelestialBodies")]
        [SerializeField] private bool _spawnBlackHoles;
        [SerializeField] private Transform _blackHolePrefab;
        [SerializeField] private float _blackHoleSpawnRadius;
        [SerializeField] private float _blackHoleMinDelay;
        [SerializeField] private float _blackHoleMaxDelay;

        private void Awake()
        {
            // GameManager.Instance must already exist when this Awake runs, or subscribing throws.
            GameManager.Instance.OnEnemyDefeated += GameManager_OnEnemyDefeated;
            GameManager.Instance.OnGameRun += GameManager_OnGameRun;
        }

        private void GameManager_OnGameRun(object sender, System.EventArgs e)
        {
            if (_spawnEnemyShips)
            {
                // Starts _maxEnemies separate attempts, and each checks the cap before its first
                // yield. With a cap of 5 and 2 enemies already active, only 3 ships appear.
                for (int i = 0; i < _maxEnemies; i++)
                    StartCoroutine(GenerateShip());
            }
            if (_spawnAsteroids)
                StartCoroutine(GenerateAsteroids());
            if (_spawnPowerups)
                StartCoroutine(GeneratePowerups());
            if (_spawnBlackHoles)
                StartCoroutine(GenerateBlackHoles());
        }

        private void GameManager_OnEnemyDefeated(object sender, System.EventArgs e)
        {
            // One defeat starts one spawn attempt, which still obeys the cap and the running
            // check.
            StartCoroutine(GenerateShip());
        }

        private IEnumerator GenerateShip()
        {
            // A skipped attempt is not retried by this coroutine. Only another defeat or another
            // run start tries again.
            if (GameManager.Instance.GetActiveEnemies() < _maxEnemies && GameManager.Instance.GetIsRunning())
            {
                Vector3 spawnPos = GetSpawnPos(_shipSpawnRadius);
                Transform newShip = Instantiate(_enemyShipPrefab, spawnPos, Quaternion.identity);
                newShip.LookAt(transform.parent);
                newShip.GetComponent<EnemyShipAI>().SetPlayerShip(transform.parent);
                GameManager.Instance.IncreaseActiveEnemies();
                yield return new WaitForSecondsRealtime(15f);
            }
        }

        private IEnumerator GenerateAsteroids()
        {
            while (true)
            {
                // A real-time wait, so Time.timeScale does not stretch the delay. A spawn skipped
                // because the game is not running does not end the loop.
                yield return new WaitForSecondsRealtime(Random.Range(_asteroidMinDelay, _asteroidMaxDelay));
                if (GameManager.Instance.GetIsRunning())
                {
                    Transform asteroid = _blueAsteroidPrefab;
                    // Random.value lies between 0 and 1, so each colour is picked about half the
                    // time.
                    if (Random.value > 0.5f)
                        asteroid = _redAsteroidPrefab;
                    Instantiate(asteroid, GetSpawnPos(_asteroidSpawnRadius), GetRandomRot());
                }
            }
        }

        private IEnumerator GenerateBlackHoles()
        {
            while (true)
            {
                yield return new WaitForSecondsRealtime(Random.Range(_blackHoleMinDelay, _blackHoleMaxDelay));
                if (GameManager.Instance.GetIsRunning())
                {
                    Vector3 spawnPos = GetSpawnPos(_blackHoleSpawnRadius);
                    Instantiate(_blackHolePrefab, spawnPos, GetRandomRot());
                }
            }
        }

        private IEnumerator GeneratePowerups()
        {
            while (true)
            {
                yield return new WaitForSecondsRealtime(Random.Range(_powerupMinDelay, _powerupMaxDelay));
                if (GameManager.Instance.GetIsRunning())
                {
                    Transform powerup = _healthPowerupPrefab;
                    if (Random.value < 0.5f)
                        powerup = _forcefieldPowerupPrefab;
                    Instantiate(powerup, GetSpawnPos(_powerupSpawnRadius), Quaternion.identity);
                }
            }
        }

        private Vector3 GetSpawnPos(float spawnRadius)
        {
            // Each axis is drawn on its own within plus or minus spawnRadius, so spawns fill a
            // cube, not a sphere. With a radius of 50, a corner spawn can be about 86.6 units
            // away.
            Vector3 randomOffset = new Vector3(Random.Range(-spawnRadius, spawnRadius), Random.Range(-spawnRadius, spawnRadius), Random.Range(-spawnRadius, spawnRadius));
            return transform.position + randomOffset;
        }

        private Quaternion GetRandomRot()
        {
            int constraint = 360;
            int minConstraint = -constraint;
            // The int overload of Random.Range excludes the maximum, so each angle is a whole
            // degree from -360 to 359.
            return Quaternion.Euler(Random.Range(minConstraint, constraint), Random.Range(minConstraint, constraint), Random.Range(minConstraint, constraint));
        }

        private Vector3 GetRandomPosInRadius(float radius)
        {
            return Quaternion.Euler(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f))
                * Vector3.forward * Random.Range(0f, radius);

        }
    }
}
