/*
 * Runs the Game scene end to end; the constructor loads it, and because xUnit builds a new
 * instance for each fact, every test starts from a freshly loaded scene. Each test feeds Run a
 * script of input, pointer and wait commands, places objects with Spawn where it needs an
 * encounter, and asserts on found objects, health, HUD text, scene names and printed sound lines.
 * Most asserts depend on the waits before them, so a changed duration or speed in the game can
 * move a state past its check.
 */
using System.Linq;
using BradeVio;
using Solvitro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class GameTests : SceneTest
    {
        public GameTests()
        {
            Load("Game");
        }

        private static Ship PlayerShip => Player.Instance.GetShip();
        private static Transform Visual => Find("PlayerShipVisual").transform;

        [Fact]
        public void SpawnerKeepsEnemiesAtTheCapAndSpawnsTheRestAtTheirIntervals()
        {
            Assert.Equal(3, All<EnemyShipAI>().Length);

            // 1000 damage is meant to kill the first non-player ship outright; 0.1 s later a
            // replacement must bring the count back to the cap of three, and GameManager's own
            // tally must agree.
            All<Ship>().First(ship => !ship.GetIsPlayer()).GetShipHealth().TakeDamage(1000);
            Run("wait 0.1");
            Assert.Equal(3, All<EnemyShipAI>().Length);
            Assert.Equal(3, GameManager.Instance.GetActiveEnemies());

            // Within forty seconds asteroids, power-ups and black holes must each have spawned,
            // while enemies stay at three.
            Run("wait 40");
            Assert.Equal(3, All<EnemyShipAI>().Length);
            Assert.NotEmpty(All<Asteroid>());
            Assert.NotEmpty(All<Powerup>());
            Assert.NotEmpty(All<BlackHole>());
        }

        [Fact]
        public void ShipMovesWithinBoundsAimsRollsAndTurbos()
        {
            Run("press Move 1 1", "wait 2");
            // Two seconds of up-right input must pin both axes exactly at 10; three seconds of
            // down-left input are then expected to leave x at -10 but y at 0.
            Assert.Equal(new Vector3(10f, 10f, 0f), Visual.localPosition);
            Run("press Move -1 -1", "wait 3", "release Move");
            Assert.True(Vector3.Distance(new Vector3(-10f, 0f, 0f), Visual.localPosition) < 0.01f);

            Run("mouse 1900 540", "wait 0.5");
            Assert.True(Visual.forward.x > 0.1f);

            Run("press BarrelRoll");
            Assert.InRange(Find("Crosshair").transform.localEulerAngles.z, 1f, 359f);
            Run("wait 0.5");
            // The modulo folds both sides of zero together: 359.95 % 359.9 gives 0.05 and 0.05
            // stays 0.05, so the roll may settle just below or just above level.
            Assert.InRange(Find("Crosshair").transform.localEulerAngles.z % 359.9f, 0f, 0.1f);

            Run("press Turbo", "wait 0.5");
            Assert.Equal(80f, Camera.main.fieldOfView);
            Assert.Equal(0.3f, Find("Crosshair").transform.localScale.x);
            Assert.NotNull(Find("LeftTurboTrail"));
            Run("release Turbo", "wait 0.5");
            Assert.Equal(60f, Camera.main.fieldOfView);
            Assert.Null(Find("LeftTurboTrail"));
        }

        [Fact]
        public void PlayerLasersScoreOnAsteroidsAndDamageOtherShips()
        {
            // Twenty units ahead of the left spawn point lies in the left laser's path; one laser
            // must destroy the asteroid and score 50, shown as eight zero-padded digits.
            Asteroid asteroid = Spawn<Asteroid>("RedAsteroid", Find("LeftSpawnPoint").transform.position + new Vector3(0f, 0f, 20f));
            Run("press FireLeft");
            Assert.Single(All<Laser>());
            Run("wait 1");
            Assert.True(asteroid == null);
            Assert.Equal("00000050", Text("ScoreText"));

            Ship enemy = Spawn<Ship>("EnemyShip", Find("RightSpawnPoint").transform.position + new Vector3(0f, 0f, 20f));
            Run("press FireRight", "wait 1");
            Assert.Equal(20, enemy.GetShipHealth().GetHealth());
            Assert.Equal(100, PlayerShip.GetShipHealth().GetHealth());
        }

        [Fact]
        public void AsteroidsDriftFasterUnderTurboAgeOutAndExplodeOnShips()
        {
            Asteroid asteroid = Spawn<Asteroid>("BlueAsteroid", new Vector3(0f, 50f, 50f));
            Rigidbody body = asteroid.GetComponent<Rigidbody>();
            Run("wait 0.1");
            float cruising = body.velocity.magnitude;
            Assert.True(cruising > 0f);
            Run("press Turbo", "wait 0.1");
            Assert.True(body.velocity.magnitude > 5f * cruising);

            Rigidbody[] bodies = Enumerable.Range(1, 4).Select(i => Spawn<Asteroid>("RedAsteroid", new Vector3(50f * i, 50f, 50f)).GetComponent<Rigidbody>()).ToArray();
            Run("wait 0.1");
            Assert.Contains(bodies, b => b.velocity.x > 0f || b.velocity.y > 0f || b.velocity.z > 0f);

            // Counting the earlier waits of 0.1 s each, the blue asteroid is about 17.3 s old here
            // and must have aged out.
            Run("wait 17");
            Assert.True(asteroid == null);

            // Spawned on the ship, the asteroid must explode within 0.1 s: none may remain within
            // 5 units, and both the explosion clone and its sound must appear.
            Spawn<Asteroid>("RedAsteroid", Visual.position);
            Run("wait 0.1");
            Assert.DoesNotContain(All<Asteroid>(), a => Vector3.Distance(a.transform.position, Visual.position) < 5f);
            Assert.NotNull(Find("SmallExplosion(Clone)"));
            Assert.Contains("SmallExplosion plays", Output);
        }

        [Fact]
        public void BlackHolesPushSpinAndDamageShips()
        {
            Vector3 forward = PlayerShip.transform.forward;
            Spawn<BlackHole>("BlackHole", Visual.position);
            Run("wait 0.5");

            Assert.Equal(90, PlayerShip.GetShipHealth().GetHealth());
            Assert.True(PlayerShip.GetComponent<Rigidbody>().velocity.z < 0f);
            // Between unit vectors a distance above 0.5 means a turn of more than about 29
            // degrees, since that distance is 2 sin(θ/2).
            Assert.True(Vector3.Distance(forward, PlayerShip.transform.forward) > 0.5f);
        }

        [Fact]
        public void DamageShowsOnTheShipAndHudAndDefeatsShipsAtZero()
        {
            PlayerShip.GetShipHealth().TakeDamage(10);
            Assert.Equal("Damaged", Visual.GetComponent<Renderer>().material.name);
            // Ten damage from 100 shows at once as the damaged material, a slider at 90 and a
            // vignette near 0.5; half a second later the base material is back and the vignette
            // has faded below 0.4.
            Assert.Equal(90f, Get<Slider>("HealthSlider").value);
            Get<UnityEngine.Rendering.Volume>("TakeDamageVolume").profile.TryGet(out Vignette vignette);
            Assert.InRange(vignette.intensity.value, 0.49f, 0.5f);
            Run("wait 0.5");
            Assert.Equal("Base", Visual.GetComponent<Renderer>().material.name);
            Assert.True(vignette.intensity.value < 0.4f);

            ShipHealth enemy = All<Ship>().First(ship => !ship.GetIsPlayer()).GetShipHealth();
            // Two hits of 30 must defeat the enemy, so the test relies on enemy ships starting
            // with at most 60 health; exactly one explosion clone may result.
            enemy.TakeDamage(30);
            enemy.TakeDamage(30);
            Run("wait 0.1");
            Assert.True(enemy == null);
            Assert.Single(All<Transform>(), t => t.name == "Explosion(Clone)");

            // Ninety more takes the player from 90 to 0, which ends the run: the loading scene
            // opens and one run is saved under the OS user name.
            PlayerShip.GetShipHealth().TakeDamage(90);
            Run("wait 0.1");
            Assert.Equal("Loading", Engine.SceneName);
            Assert.Equal(System.Environment.UserName, LeaderboardManager.LoadLeaderboard().Runs.Single().Name);
            Run("wait 3", "key space");
            Assert.Equal("Menu", Engine.SceneName);
        }

        [Fact]
        public void PowerupsRestoreHealthAndShowTheForcefield()
        {
            // Health drops from 100 to 50, and the health power-up must lift it to 80, a gain of
            // 30.
            PlayerShip.GetShipHealth().TakeDamage(50);
            Spawn<Powerup>("HealthPowerup", Visual.position);
            Run("wait 0.1");
            Assert.Equal(80, PlayerShip.GetShipHealth().GetHealth());
            Assert.Contains("HealthCollect plays", Output);

            Spawn<Powerup>("ForcefieldPowerup", Visual.position);
            Run("wait 0.1");
            Assert.NotNull(Find("Forcefield"));
            Assert.Contains("Powerup plays", Output);
            Assert.Empty(All<Powerup>());

            Run("wait 15");
            Assert.Null(Find("Forcefield"));
            Assert.Contains("Powerdown plays", Output);
        }

        [Fact]
        public void MinimapFollowsTheShipAndLabelsItsPosition()
        {
            PlayerShip.transform.SetPositionAndRotation(new Vector3(3f, 4f, 0f), Quaternion.Euler(0f, 90f, 0f));
            Run("wait 0.1");

            // The minimap camera is expected 100 units above the ship at (3, 4, 0), with its up
            // axis along the ship's forward.
            Assert.True(Vector3.Distance(new Vector3(3f, 104f, 0f), Find("MinimapCamera").transform.position) < 0.01f);
            Assert.True(Vector3.Distance(PlayerShip.transform.forward, Find("MinimapCamera").transform.up) < 0.01f);
            // 5.00 is the length of (3, 4, 0) and 53 is atan2(4, 3) = 53.13 degrees, rounded.
            Assert.Equal("5.00\" 53° 0°", Text("Coordinates"));
            Assert.Equal(90f, Find("Border").transform.localEulerAngles.z, 1f);
        }

        [Fact]
        public void EnemyShipsFaceThePlayerAndFire()
        {
            Run("wait 0.1");
            foreach (EnemyShipAI enemy in All<EnemyShipAI>())
            {
                Vector3 toPlayer = (PlayerShip.transform.position - enemy.transform.position).normalized;
                Assert.True(Vector3.Distance(toPlayer, enemy.transform.forward) < 0.01f);
            }

            Run("wait 3");
            Assert.Contains(All<Laser>(), laser => laser._sender != null && !laser._sender.GetIsPlayer());
        }
    }
}
