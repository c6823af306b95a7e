/*
 * Drives the top-level app states by switching cameras and scene roots on and off, choosing music
 * through the AudioManager on this object, and starting or resetting play through the GameStatus
 * on gameController. Start finds the four cameras once and enters the main menu. After that, every
 * change goes through the state setter, which runs the exit step of the current state and then the
 * enter step of the new one. Each enter step records the new current state.
 */
using UnityEngine;

public class AppController : MonoBehaviour {
	
  public GameObject cameras;
  public GameObject mainChar;
  public GameObject challenges;
  public GameObject gameController;
  public GameObject sidekickFactory;
  public GameObject ingameUiScene;
  public GameObject gameScene;
  public GameObject mainMenuScene;
  public GameObject hudScene;

  private AppController _instance;
  /// <summary>
  /// Starts as None, the enum's first member, which is what lets SetStartState do its setup on the
  /// first Start.
  /// </summary>
  private AppState _currentState;
  
  private Camera _mainCamera;
  private Camera _ingameUICamera;
  private Camera _hudCamera;
  private Camera _mainMenuUICamera;

  public enum AppState {
    None, MainMenu, Game, Store
  }

	void Start () {
    SetStartState();
  }

  private void SetStartState() {
    if(_currentState == AppState.None) {
      // Each camera must be a child of cameras with this exact name and carry a Camera component,
      // or the lookup fails here.
      _mainCamera = cameras.transform.FindChild("main_camera").camera;
      _ingameUICamera = cameras.transform.FindChild("ingame_ui_camera").camera;
      _hudCamera = cameras.transform.FindChild("hud_camera").camera;
      _mainMenuUICamera = cameras.transform.FindChild("main_menu_ui_camera").camera;
      EnterState(AppState.MainMenu);

      _currentState = AppState.MainMenu;
    }
  }

  public AppState state {
    get { return _currentState; }
    // Setting the current state again is not skipped: assigning Game while in Game resets the game
    // on exit and starts it again on enter.
    set  {
      if(_currentState != AppState.None) {
        ExitState(_currentState);
      }
      EnterState(value);
    }
  }

  private void EnterState(AppState state) {
    switch(state) {
      case AppState.MainMenu:
        EnterMainMenuState();
        break;
      case AppState.Game:
        EnterGameState();
        break;
      case AppState.Store:
        EnterStoreState();
        break;
    }
  }

  private void ExitState(AppState state) {
    switch(state) {
      case AppState.MainMenu:
        ExitMainMenuState();
        break;
      case AppState.Game:
        ExitGameState();
        break;
      case AppState.Store:
        ExitStoreState();
        break;
    }
  }

  private void EnterMainMenuState() {
    _mainCamera.gameObject.SetActive(true);
    _ingameUICamera.gameObject.SetActive(false);
    _hudCamera.gameObject.SetActive(false);
    _mainMenuUICamera.gameObject.SetActive(true);

    // The game scene stays active behind the menu while mainChar, challenges, gameController and
    // sidekickFactory are switched off.
    gameScene.SetActive(true);
    mainMenuScene.SetActive(true);
    hudScene.SetActive(false);
    mainChar.SetActive(false);
    challenges.SetActive(false);
    gameController.SetActive(false);
    sidekickFactory.SetActive(false);

    GetComponent<AudioManager>().ChangeSong(AppState.MainMenu);
    _currentState = AppState.MainMenu;
  }

  private void EnterGameState() {
    _mainCamera.gameObject.SetActive(true);
    _ingameUICamera.gameObject.SetActive(true);
    _hudCamera.gameObject.SetActive(true);
    _mainMenuUICamera.gameObject.SetActive(false);

    gameScene.SetActive(true);
    mainMenuScene.SetActive(false);
    hudScene.SetActive(true);
    mainChar.SetActive(true);
    challenges.SetActive(true);
    gameController.SetActive(true);
    sidekickFactory.SetActive(true);

    GetComponent<AudioManager>().ChangeSong(AppState.Game);
    // StartGame is called only after gameController and the other gameplay objects have been
    // switched on.
    gameController.GetComponent<GameStatus>().StartGame();
    _currentState = AppState.Game;
  }

  private void EnterStoreState() {
    // Only the state is recorded; no camera, scene or song changes, so whatever the previous state
    // enabled stays as it was.
    _currentState = AppState.Store;
  }

  private void ExitMainMenuState() {

  }

  private void ExitGameState() {
    // Runs before the next state's enter step, so the game is reset even when switching straight
    // back to Game.
    gameController.GetComponent<GameStatus>().ResetGame();
  }

  private void ExitStoreState() {

  }
}
