/*
 * Drives an endless-runner session. On each physics step while not paused, it adds to the elapsed
 * time, raises the player's speeds and gravity by acceleration, and reports speed and time to
 * MissionManager. The public pause flag is copied each step into the static paused flag and into
 * the PauseScript on the same object. EndGame sets pause and shows the game-over menu. ResetGame
 * returns camera, player, sidekicks, factories, challenges and missions to their starting state,
 * and RestartGame follows it with StartGame.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameStatus : MonoBehaviour {

    /// <summary>
    /// Static copy of pause that other classes can read; it is refreshed from pause at the end of
    /// each FixedUpdate.
    /// </summary>
    public static bool paused = false;
    public bool pause;

    public float acceleration;
    public SidekickFactory sidekickFactory;

    private static bool _gameOver;
    /// <summary>
    /// Only FixedUpdate changes this, adding time while unpaused; ResetGame leaves it as it is.
    /// </summary>
    private static float _totalElapsedTime;

    private CharacterMovement _characterMovement;
    private Rigidbody2D _characterBody;
    private GameObject _gameOverMenu;
    private GameObject _pauseMenu;
    private Camera _mainCamera;
    private List<BackgroundFactory> _sceneFactories;
    private List<BgFishFactory> _fishFactories;
    private ChallengeManager _challengeManager;
    private AudioManager _audioManager;
    private MissionManager _missionManager;

    /// <summary>
    /// Every dependency is found by tag, so each tagged object must be active when Start runs; the
    /// menus are found first and hidden afterwards, because a tag lookup does not return inactive
    /// objects.
    /// </summary>
    void Start() {
        _characterMovement = GameObject.FindGameObjectWithTag(Tag.player)
                                       .GetComponent<CharacterMovement>();
        _characterBody = GameObject.FindGameObjectWithTag(Tag.player)
                                   .GetComponent<Rigidbody2D>();
        _gameOverMenu = GameObject.FindGameObjectWithTag(Tag.game_over_menu);
        _gameOverMenu.SetActive(false);
        _gameOver = false;
        _pauseMenu = GameObject.FindGameObjectWithTag(Tag.pause_menu);
        _pauseMenu.SetActive(false);
        _mainCamera = GameObject.FindGameObjectWithTag(Tag.main_camera).camera;
        _sceneFactories = new List<BackgroundFactory>();

        // Collects every background factory so ResetGame can reset all of them.
        GameObject[] sceneFactories = GameObject.FindGameObjectsWithTag(Tag.bgFactory);
        foreach(GameObject sceneFactory in sceneFactories) {
            _sceneFactories.Add(sceneFactory.GetComponent<BackgroundFactory>());
        }
        _fishFactories = new List<BgFishFactory>();

        GameObject[] fishFactories = GameObject.FindGameObjectsWithTag(Tag.bgFishFactory);
        foreach(GameObject fishFactory in fishFactories) {
            _fishFactories.Add(fishFactory.GetComponent<BgFishFactory>());
        }
        _challengeManager = GameObject.FindGameObjectWithTag(Tag.challengeManager)
                                      .GetComponent<ChallengeManager>();
        _missionManager = GameObject.FindGameObjectWithTag(Tag.mission_manager).GetComponent<MissionManager>();
        _audioManager = GameObject.FindGameObjectWithTag(Tag.appController)
                                  .GetComponent<AudioManager>();
    }

    void FixedUpdate() {
        // Reads paused as set by the previous step, because it is updated further down; a new
        // pause request therefore lets one more step of speed increase run.
        if (!paused) {
            _totalElapsedTime += Time.deltaTime;
            // Per second of unpaused time, move speed rises by acceleration and gravity scale by
            // 0.2 × acceleration. Flappy vertical speed rises by 5 × acceleration in total (4 here
            // plus 1 below). With acceleration 0.1, ten seconds add 1 to move speed and 0.2 to
            // gravity scale.
            _characterMovement.moveSpeed += acceleration * Time.deltaTime;
            _characterMovement.flappyVerticalSpeed += acceleration * 4 * Time.deltaTime;
            _characterBody.gravityScale += acceleration * 0.2f * Time.deltaTime;

            // Each report uses a new dictionary keyed by the monitored variable's name.
            Dictionary<string, object> missionRequest = new Dictionary<string, object>();

            missionRequest.Add(MonitoredVariables.MoveSpeed.ToString(), _characterMovement.moveSpeed);
            MissionManager.UpdateData(MonitoredVariables.MoveSpeed, missionRequest);

            missionRequest = new Dictionary<string, object>();
            missionRequest.Add(MonitoredVariables.Time.ToString(), _totalElapsedTime);
            MissionManager.UpdateData(MonitoredVariables.Time, missionRequest);

            _characterMovement.verticalSpeed += acceleration * Time.deltaTime;
            _characterMovement.flappyVerticalSpeed += acceleration * Time.deltaTime;
        }

        // Runs every step, not only on change; PauseScript compares the value itself and acts only
        // on transitions.
        if(pause) {
            paused = true;
            gameObject.GetComponent<PauseScript>().pause = true;
            Dictionary<string, object> missionRequest = new Dictionary<string, object>();
            missionRequest.Add(MonitoredVariables.Time.ToString(), _totalElapsedTime);
            // Reports elapsed time under the Time key as a GamePaused event, and sends it on every
            // step while pause stays set.
            MissionManager.UpdateData(MonitoredVariables.GamePaused, missionRequest);
        } else {
            paused = false;
            gameObject.GetComponent<PauseScript>().pause = false;
        }
    }

    /// <summary>
    /// Setting pause makes the next FixedUpdate freeze the scene through PauseScript; the static
    /// game-over flag lets GameOver be read from anywhere.
    /// </summary>
    public void EndGame() {
        pause = true;
        _gameOver = true;
        _gameOverMenu.SetActive(true);
        Dictionary<string, object> missionRequest = new Dictionary<string, object>();
        missionRequest.Add(MonitoredVariables.Time.ToString(), _totalElapsedTime);
        MissionManager.UpdateData(MonitoredVariables.GameEnded, missionRequest);
    }

    public static bool GameOver{
        get { return _gameOver; }
    }

    public static float TotalElapsedTime {
        get { return _totalElapsedTime; }
    }

    /// <summary>
    /// Clearing pause here lets the next FixedUpdate unfreeze the objects PauseScript stopped; the
    /// song is switched back to the game track last.
    /// </summary>
    public void ResetGame() {
        _mainCamera.GetComponent<CameraMovement>().ResetToOrigin();
        
        _characterMovement.GetComponent<CharacterAction>().Reset();
        _characterMovement.GetComponent<CharacterStatus>().Reset();
        _characterMovement.ResetToOrigin();
        sidekickFactory.Reset();

        pause = false;
        _pauseMenu.SetActive(false);
        _gameOver = false;
        _gameOverMenu.SetActive(false);
        foreach (BackgroundFactory sceneFactory in _sceneFactories) {
            sceneFactory.Reset();
        }
        foreach (BgFishFactory fishFactory in _fishFactories) {
            fishFactory.Reset();
        }
        _challengeManager.Reset();
        _missionManager.Reset();
        _audioManager.ChangeSong(AppController.AppState.Game);
    }

    /// <summary>
    /// ResetGame alone does not initialize challenges or report a start; StartGame supplies both.
    /// </summary>
    public void RestartGame() {
        ResetGame();
        StartGame();
    }

    public void StartGame() {
        // Skips initialization when Start has not yet assigned the challenge manager.
        if (_challengeManager != null) {
            _challengeManager.Initialize();
        }
        Dictionary<string, object> missionRequest = new Dictionary<string, object>();
        missionRequest.Add(MonitoredVariables.Time.ToString(), _totalElapsedTime);
        MissionManager.UpdateData(MonitoredVariables.GameStarted, missionRequest);
    }

    /// <summary>
    /// Returns the menu found in Start; it is null before Start runs.
    /// </summary>
    public GameObject pauseMenu{
        get { return _pauseMenu; }
    }
}
