/*
 * Exercises the whole game through a scripted player that advances frames. Run takes command
 * strings such as "load 3", "wait", key and mouse presses, "mouse x y", "set", and "send object
 * Method argument", which calls a method on a named object. The assertions read the scene through
 * Find, Obj, At and Children, and check the monitored events collected in events. Each test starts
 * from NewGame or a scene load. Some tests call Restart and load again to check that PlayerPrefs
 * values such as the pepper account, missions, mute flags and language carry over to the next run.
 */
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SwimmerTests : Game {
  /// <summary>
  /// Both properties look up the object named "player" again on every access, so after a reset they
  /// return whatever object carries that name at that moment.
  /// </summary>
  private static CharacterStatus Status { get { return Find<CharacterStatus>("player"); } }
  private static CharacterMovement Movement { get { return Find<CharacterMovement>("player"); } }

  /// <summary>
  /// Steps at most 1000 single frames until any object tagged sidekick exists. If none ever
  /// appears, First throws and the calling test fails there.
  /// </summary>
  private static GameObject FirstSidekick() {
    for (int i = 0; i < 1000 && !Player.Objects.Any(o => o.tag == Tag.sidekick); i++) Player.Frame();
    return Player.Objects.First(o => o.tag == Tag.sidekick);
  }

  [Fact]
  public void AppStartsWithSplashAndMainMenu() {
    // The load runs under es-ES, where decimals use a comma. The culture goes back to invariant
    // right after, so the test's own formatting is unaffected. With that culture active during the
    // load, the menu comes up in Spanish, as the label checks below expect.
    CultureInfo.CurrentCulture = new CultureInfo("es-ES");
    Run("load 3", "wait 1.5");
    CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    Assert.InRange(At("logo").x, -1, 1);
    Assert.True(Obj("logo").transform.localScale.x > 0);
    Assert.Equal(AppController.AppState.MainMenu, Find<AppController>("app_controller").state);
    Assert.NotNull(Obj("main_menu_ui_camera"));
    Assert.Null(Obj("hud_camera"));
    Assert.Null(Obj("player"));
    Assert.Equal("main_menu_song", Find<AudioSource>("app_controller").clip.name);
    Assert.True(Find<AudioSource>("app_controller").isPlaying);
    // A fresh start must have exactly three non-null active missions.
    Assert.Equal(3, MissionManager.ActiveMissions.Count(m => m != null && m.Active));
    Assert.Equal("Jugar", Find<TextMesh>("play_label").text);
    Assert.Equal("Español", Find<TextMesh>("language_selector").text);

    // By 5.5 seconds the logo is gone and the loading icon shows. The pepper icon's z angle,
    // sampled 0.3 seconds apart, must differ, so it spins.
    Run("wait 4");
    Assert.Null(Obj("logo"));
    Assert.NotNull(Obj("loading_icon"));
    float angle = Obj("pepper_icon").transform.rotation.zAngle;
    Run("wait 0.3");
    Assert.NotEqual(angle, Obj("pepper_icon").transform.rotation.zAngle);
    // In the main menu the character camera must not scroll between two samples taken 0.02 seconds
    // apart.
    float camera = At("character_camera").x;
    Run("wait 0.02");
    Assert.Equal(camera, At("character_camera").x);
  }

  [Fact]
  public void NewGameEntersGameState() {
    NewGame();
    Assert.Equal(AppController.AppState.Game, Find<AppController>("app_controller").state);
    Assert.NotNull(Obj("hud"));
    Assert.NotNull(Obj("player"));
    Assert.NotNull(Obj("challenges"));
    Assert.Null(Obj("main_menu"));
    Assert.Equal("game_song", Find<AudioSource>("app_controller").clip.name);
    Assert.Contains(MonitoredVariables.GameStarted, events);
  }

  [Fact]
  public void FlappySwimRisesMovesOnAndIsClamped() {
    NewGame();
    Vector3 start = At("player");
    float camera = At("character_camera").x;
    // Holding A for 0.5 seconds must both lift the player and carry it 2.4 to 2.8 units forward,
    // which is about 5 units per second.
    Run("down A", "wait 0.5");
    Assert.True(At("player").y > start.y);
    Assert.InRange(At("player").x - start.x, 2.4f, 2.8f);
    Assert.True(At("character_camera").x > camera);
    Assert.True(Find<ParticleSystem>("bubbles").isPlaying);
    // After 2 more seconds of holding, the height sits at maxHeight within 0.01. Releasing for 3
    // seconds lets it sink to minHeight.
    Run("wait 2");
    Assert.InRange(At("player").y, Movement.maxHeight - 0.01f, Movement.maxHeight + 0.01f);
    Run("up A", "wait 3");
    Assert.InRange(At("player").y, Movement.minHeight - 0.01f, Movement.minHeight + 0.01f);
    Assert.Contains(MonitoredVariables.Distance, events);
  }

  [Fact]
  public void TouchSwimMovesToTheTouchedHeightOnlyOnTheLeftHalf() {
    NewGame();
    // Turning off flappy movement and making the body kinematic leaves only the touch steering to
    // change the height.
    Movement.flappyMovement = false;
    Find<Rigidbody2D>("player").isKinematic = true;
    float y = At("player").y;
    // A press at screen x 1000 leaves the height equal to 3 decimals. Moving to x 100 at the same
    // screen y lifts the player about 2 units, and screen y 360 brings it near world 0.
    Run("mouse 1000 700", "down Mouse0", "wait 0.5");
    Assert.Equal(y, At("player").y, 3);
    Run("mouse 100 700", "wait 0.5");
    Assert.InRange(At("player").y - y, 1.9f, 2.1f);
    Run("mouse 100 360", "wait 1");
    Assert.InRange(At("player").y, -0.5f, 0.5f);
  }

  [Fact]
  public void DifficultyGrowsOnlyWhileNotPaused() {
    NewGame();
    // Speed must rise by about 0.1 per second of play (0.09 to 0.11 after 1 second), and gravity
    // scale must rise as well.
    float speed = Movement.moveSpeed, gravity = Find<Rigidbody2D>("player").gravityScale;
    Run("wait 1");
    Assert.InRange(Movement.moveSpeed - speed, 0.09f, 0.11f);
    Assert.True(Find<Rigidbody2D>("player").gravityScale > gravity);
    Assert.Contains(MonitoredVariables.MoveSpeed, events);
    Assert.Contains(MonitoredVariables.Time, events);
    // The 0.1 second wait lets the pause take effect before speed is sampled. The speed must then
    // stay unchanged for a full second.
    Find<GameStatus>("game_controller").pause = true;
    Run("wait 0.1");
    speed = Movement.moveSpeed;
    Run("wait 1");
    Assert.Equal(speed, Movement.moveSpeed);
  }

  [Fact]
  public void ChallengesArePlacedAheadRecycledAndSwitchTier() {
    NewGame();
    // The nearest active tier1 challenge must start more than 8 units ahead of the camera, so it
    // appears off screen.
    var placed = Children("tier1").Where(b => b.gameObject.activeSelf).OrderBy(b => b.position.x).ToList();
    Assert.NotEmpty(placed);
    Assert.True(placed[0].position.x > At("character_camera").x + 8);
    Assert.Contains(Player.Objects, o => o.name == "fish_warning(Clone)");
    Vector3 first = placed[0].position, fish = placed[0].FindChild("fish").position;
    Run("wait 1");
    // The fish inside that challenge moves about 2 units left in 1 second.
    Assert.InRange(fish.x - placed[0].FindChild("fish").position.x, 1.9f, 2.1f);
    Run("wait 8");
    // After 9 seconds the first challenge is either deactivated or placed somewhere else.
    Assert.True(!placed[0].gameObject.activeSelf || placed[0].position != first);
    // By 31 seconds the tier1 factory is off and tier2 is on.
    Run("wait 22");
    Assert.False(Find<ChallengeFactory>("tier1").on);
    Assert.True(Find<ChallengeFactory>("tier2").on);
    Camera cam = Find<Camera>("character_camera");
    var bricks = Children("tier2");
    var placedAt = bricks.ToDictionary(b => b, b => b.position.x);
    // Whenever an active tier2 brick's x differs from the last value seen, its x minus 2 must be
    // at or beyond the camera's right edge minus 0.25. The right edge is camera x plus
    // orthographicSize times aspect. For example, with the camera at 10, size 5 and aspect 1.6,
    // the edge is 18, so the brick must be at 19.75 or more.
    for (int i = 0; i < 500; i++) {
      Player.Frame();
      foreach (Transform brick in bricks.Where(b => b.gameObject.activeSelf && b.position.x != placedAt[b])) {
        placedAt[brick] = brick.position.x;
        Assert.True(brick.position.x - 2 >= cam.transform.position.x + cam.orthographicSize * cam.aspect - 0.25f);
      }
    }
  }

  [Fact]
  public void BackgroundBricksAndFishSpawnMoveAndRecycle() {
    Run("load 3");
    // The background is shifted to x -5 before the spacing check. Neighbouring active pieces must
    // then sit exactly 6 units apart.
    Obj("background").transform.position = new Vector3(-5, 0, 0);
    Run("wait 0.1");
    var background = Children("background");
    var placed = background.Where(b => b.gameObject.activeSelf).OrderBy(b => b.position.x).ToList();
    for (int i = 1; i < placed.Count; i++) Assert.Equal(6, placed[i].position.x - placed[i - 1].position.x, 3);
    // After 5 seconds of play, the farthest active piece must be at least 15 units ahead of
    // bg1_camera and the rearmost at most 21 units (12 + 3 + 6) behind it. Some pieces must be
    // inactive, so the pool holds more pieces than are shown.
    Run("send new_game_button OnMouseDown", "wait 5");
    placed = background.Where(b => b.gameObject.activeSelf).ToList();
    Assert.True(placed.Max(b => b.position.x) - At("bg1_camera").x >= 15);
    Assert.True(At("bg1_camera").x - placed.Min(b => b.position.x) <= 12 + 3 + 6);
    Assert.True(placed.Count < background.Count);
    // Picks a spawned fish, whose name starts with bg_fish but isn't exactly "bg_fish". It must
    // move left about 1 unit per second.
    GameObject fish = Player.Objects.First(o => o.name.StartsWith("bg_fish") && o.name != "bg_fish");
    float x = fish.transform.position.x;
    Run("wait 0.5");
    Assert.InRange(x - fish.transform.position.x, 0.45f, 0.55f);
  }

  [Fact]
  public void SidekicksSpawnFollowAndAreLost() {
    NewGame();
    GameObject passed = FirstSidekick();
    // A sidekick spawns more than 8 units ahead of the camera. Frames run, up to 600, until it is
    // deactivated or moves. By then the camera must be more than 12 units past the sidekick's old
    // x, so it is recycled only after falling well behind.
    Assert.True(passed.transform.position.x > At("character_camera").x + 8);
    float x = passed.transform.position.x;
    bool recycled = false;
    for (int i = 0; i < 600 && !recycled; i++) {
      Player.Frame();
      recycled = !passed.activeSelf || passed.transform.position.x != x;
    }
    Assert.True(recycled);
    Assert.True(At("character_camera").x - x > 12);
    GameObject sidekick = FirstSidekick();
    // Adding the sidekick by name must enable its SidekickMovement and leave one remaining life.
    Run("wait 1", "send sidekicks AddSidekick " + sidekick.name);
    Assert.True(sidekick.GetComponent<SidekickMovement>().enabled);
    sidekick.GetComponent<SidekickMovement>().accelerationX = 0.2f;
    Assert.Equal(1, Find<SidekickFactory>("sidekicks").GetRemainingLives());
    Run("wait 10");
    // After 10 seconds the sidekick trails the player by 1.4 to 1.6 units and stays within about 1
    // unit vertically.
    Assert.InRange(sidekick.transform.position.x - At("player").x, -1.6f, -1.4f);
    Assert.InRange(sidekick.transform.position.y - At("player").y, -1.01f, 1.01f);
    // Losing the sidekick sets the Dead bool on its first child's animator within 0.1 seconds. The
    // sidekick is deactivated by 0.6 seconds.
    Run("send sidekicks LoseSidekick 1", "wait 0.1");
    Assert.True(sidekick.transform.GetChild(0).GetComponent<Animator>().GetBool("Dead"));
    Run("wait 0.5");
    Assert.False(sidekick.activeSelf);
    Assert.Contains(MonitoredVariables.PequenitoLost, events);
  }

  [Fact]
  public void PepperPowerIsClampedAndPickUpsAreCounted() {
    NewGame();
    // Power is clamped at 100. The fill bar's y scale follows power divided by 100, so 100 minus
    // 30 shows 0.7. A large negative amount clamps power to 0.
    Run("send player AddPepperPower 150");
    Assert.Equal(100, Status.PepperPower);
    Run("wait 1");
    Assert.Equal(1, Obj("fill").transform.localScale.y, 3);
    Run("send player AddPepperPower -30");
    Assert.Equal(0.7f, Obj("fill").transform.localScale.y, 3);
    Run("send player AddPepperPower -500");
    Assert.Equal(0, Status.PepperPower);
    // Coins add to coinsCollected, and each kind of pickup raises its own monitored event.
    Run("send player AddPepperCoins 5", "send player AddPepper 1");
    Assert.Equal(5, Status.coinsCollected);
    Assert.Contains(MonitoredVariables.CoinCollected, events);
    Assert.Contains(MonitoredVariables.PepperCollected, events);
  }

  [Fact]
  public void FireBreathNeedsPowerAndDrainsIt() {
    NewGame();
    // Holding S with no power produces no fire. With 50 power, power is 39 to 41 after 0.5
    // seconds, so the fire drains about 20 per second.
    Run("down S", "wait 0.2");
    Assert.Null(Obj("fire"));
    Run("send player AddPepperPower 50", "wait 0.5");
    Assert.NotNull(Obj("fire"));
    Assert.InRange(Status.PepperPower, 39, 41);
    Assert.True(Find<Animator>("player").GetBool("ChiliPower1"));
    Run("up S", "wait 0.1");
    Assert.Null(Obj("fire"));
  }

  [Fact]
  public void FireballsAreSpitFlyAheadAndAreRecycled() {
    NewGame();
    // In fireball mode, one press of S spends 20 (50 becomes 30) and the fireball starts ahead of
    // the player. A click at x 1000 spends another 20, while the click at x 100 leaves 10
    // unchanged.
    Find<CharacterAction>("player").spitFireball = true;
    Run("send player AddPepperPower 50", "down S", "wait 0.3", "up S");
    GameObject fireball = Player.Objects.Single(o => o.tag == Tag.fireball);
    Assert.Equal(30, Status.PepperPower);
    Assert.True(fireball.transform.position.x > At("player").x);
    Run("mouse 1000 300", "down Mouse0", "wait 0.3", "up Mouse0");
    Assert.Equal(10, Status.PepperPower);
    Run("mouse 100 300", "down Mouse0", "wait 0.3", "up Mouse0");
    Assert.Equal(10, Status.PepperPower);
    // With clicking_bg inactive, a click at x 1000 spends nothing, so power stays at 30.
    Run("send player AddPepperPower 20", "set clicking_bg active false", "mouse 1000 300", "down Mouse0", "wait 0.3", "up Mouse0");
    Assert.Equal(30, Status.PepperPower);
    // The fireball must be deactivated within 3 seconds.
    Run("wait 3");
    Assert.False(fireball.activeSelf);
  }

  [Fact]
  public void FireShieldBoostsDrainsAndEnds() {
    NewGame();
    GameObject sidekick = FirstSidekick();
    Run("send sidekicks AddSidekick " + sidekick.name);
    float speed = Movement.moveSpeed;
    // A tap of S with full power starts the fire shield. Speed rises by 2 to 2.1, and each
    // attached sidekick's second child is switched on. After 4.1 seconds all of it ends, and speed
    // is back within the 0.5 that normal growth allows.
    Run("send player AddPepperPower 100", "down S", "wait 0.1", "up S");
    Assert.True(Status.fireShield);
    Assert.NotNull(Obj("fireshield"));
    Assert.InRange(Movement.moveSpeed - speed, 2, 2.1f);
    Assert.True(sidekick.transform.GetChild(1).gameObject.activeSelf);
    Run("wait 4.1");
    Assert.False(Status.fireShield);
    Assert.Null(Obj("fireshield"));
    Assert.InRange(Movement.moveSpeed - speed, 0, 0.5f);
    Assert.False(sidekick.transform.GetChild(1).gameObject.activeSelf);
  }

  [Fact]
  public void FireKillsEnemiesAndReportsTheAttack() {
    NewGame();
    Find<CharacterAction>("player").spitFireball = true;
    var hits = new System.Collections.Generic.List<object>();
    // Collects the "FireHit" payload of every FireHit update, so the test can tell which attack
    // scored each hit.
    MissionManager.OnUpdateMissionInfo += (v, p) => { if (v == MonitoredVariables.FireHit) hits.Add(p["FireHit"]); };
    Run("send player AddPepperPower 50", "down S", "wait 0.3", "up S");
    string fireball = Player.Objects.Single(o => o.tag == Tag.fireball).name;
    GameObject fish = Obj("fish");
    Assert.Contains(Player.Objects, o => o.name == "fish_warning(Clone)");
    // A simulated trigger between the fireball and the fish deactivates the fish, removes its
    // warning, destroys the fireball and plays a bubble explosion. That hit reports "Fireball".
    Run("send " + fireball + " OnTriggerEnter2D fish");
    Assert.False(fish.activeSelf);
    Assert.DoesNotContain(Player.Objects, o => o.name == "fish_warning(Clone)");
    Assert.Equal(new object[] { "Fireball" }, hits);
    Assert.Null(Obj(fireball));
    Assert.True(Player.Objects.Single(o => o.name == "bubble_explosion(Clone)").GetComponent<ParticleSystem>().isPlaying);
    // A hit from the fire shield on the urchin reports "PlayerFireball".
    Run("send player AddPepperPower 100", "down S", "wait 0.1", "send fireshield OnTriggerEnter2D urchin");
    Assert.Equal("PlayerFireball", hits[1]);
    fish.SetActive(true);
    // FireDeath sets the fish's animator bool by 0.4 seconds, and the fish is deactivated by 0.6
    // seconds.
    Run("send death FireDeath", "wait 0.4");
    Assert.True(fish.transform.GetChild(0).GetComponent<Animator>().GetBool("FireDeath"));
    Run("wait 0.2");
    Assert.False(fish.activeSelf);
    // The bubble shield grows to scale 1 within 2.1 seconds and shrinks back to 0, after which it
    // is no longer alive.
    Run("send bubble_shield CreateShield", "wait 2.1");
    Assert.Equal(1, Obj("shield_sprite").transform.localScale.x, 3);
    Run("send bubble_shield DestroyShield", "wait 2.1");
    Assert.Equal(0, Obj("shield_sprite").transform.localScale.x, 3);
    Assert.False(Find<BubbleShield>("bubble_shield").alive);
  }

  [Fact]
  public void PauseFreezesAndUnpauseRestores() {
    NewGame();
    Run("down A", "wait 0.5");
    Vector2 velocity = Find<Rigidbody2D>("player").velocity;
    GameStatus status = Find<GameStatus>("game_controller");
    // The pause takes effect after the 0.1 second wait. The menu is opened directly so its texts
    // can be checked.
    status.pause = true;
    Run("wait 0.1");
    status.pauseMenu.SetActive(true);
    Assert.True(Find<Rigidbody2D>("player").isKinematic);
    Assert.False(Find<ParticleSystem>("bubbles").isPlaying);
    Assert.False(Find<Animator>("player").enabled);
    Assert.False(Find<AudioSource>("app_controller").isPlaying);
    // The distance label is the player's x cast to int plus "m". The cast truncates, so 12.7 shows
    // "12m".
    Assert.Equal(((int)At("player").x) + "m", Find<TextMesh>("pause_distance_text").text);
    Assert.Equal(3, Obj("PauseMenu_body").transform.childCount);
    Vector3 at = At("player");
    Run("wait 1");
    // A frozen player keeps the exact same position over a whole second. After unpausing, it moves
    // forward again.
    Assert.Equal(at, At("player"));
    status.pause = false;
    Run("wait 0.1");
    Assert.False(Find<Rigidbody2D>("player").isKinematic);
    Assert.True(Find<Animator>("player").enabled);
    Assert.True(Find<AudioSource>("app_controller").isPlaying);
    Assert.True(At("player").x > at.x);
  }

  [Fact]
  public void GameOverShowsAndSavesTheAccountAndRestartResets() {
    // The account is seeded with 100. EndGame saves 105 at once, while the label starts at 100 and
    // counts up: it shows 102 at 2.5 seconds and 105 at 3.5 seconds.
    PlayerPrefs.SetInt("PepperAccount", 100);
    NewGame();
    Run("send player AddPepperCoins 5", "wait 1", "send game_controller EndGame");
    Assert.Equal(((int)At("player").x) + "m", Find<TextMesh>("distance_text").text);
    Assert.Equal("5", Find<TextMesh>("peppers_text").text);
    Assert.Equal("100", Find<TextMesh>("total_peppers_text").text);
    Assert.Equal(105, PlayerPrefs.GetInt("PepperAccount"));
    Run("wait 2.5");
    Assert.Equal("102", Find<TextMesh>("total_peppers_text").text);
    Run("wait 1");
    Assert.Equal("105", Find<TextMesh>("total_peppers_text").text);
    Assert.Contains(MonitoredVariables.GameEnded, events);
    // Restarting clears game over and coins and puts the player back between x -4 and -3.8.
    Run("send game_controller RestartGame", "wait 0.02");
    Assert.Null(Obj("game_over_menu"));
    Assert.False(GameStatus.GameOver);
    Assert.Equal(0, Status.coinsCollected);
    Assert.InRange(At("player").x, -4, -3.8f);
  }

  [Fact]
  public void LeavingTheGameResetsIt() {
    NewGame();
    // The reference is kept before the state change so the reset is checked on the same component.
    CharacterStatus status = Status;
    Run("send player AddPepperPower 50", "wait 1");
    // Assigning MainMenu to state by itself must reset power, player x and camera x.
    Find<AppController>("app_controller").state = AppController.AppState.MainMenu;
    Assert.Equal(0, status.PepperPower);
    Assert.Equal(-4, status.transform.position.x, 3);
    Assert.Equal(0, At("character_camera").x, 3);
  }

  [Fact]
  public void MissionIsAccomplishedUnlocksTheNextAndIsSavedAcrossRestarts() {
    // Seeds MGet50Coins as a saved active mission before the game starts.
    SavedActive(new MGet50Coins());
    NewGame();
    Mission mission = MissionManager.ActiveMissions[0];
    Assert.IsType<MGet50Coins>(mission);
    Assert.Equal("Collect 50 coins in one game", mission.InGameWarning.transform.FindChild("mission_description").GetComponent<TextMesh>().text);
    Assert.Equal("500", mission.InGameMenuIcon.transform.FindChild("active_body").FindChild("mission_value").GetComponent<TextMesh>().text);
    Run("send player AddPepperCoins 30");
    Assert.False(mission.Accomplished);
    // 30 coins, then a restart, then 30 more coins do not accomplish the mission, so the count is
    // per game. 20 more coins in the same game reach 50.
    Run("send game_controller RestartGame", "send player AddPepperCoins 30");
    Assert.False(mission.Accomplished);
    Run("send player AddPepperCoins 20");
    Assert.True(mission.Accomplished);
    Assert.True(mission.InGameWarning.activeSelf);
    Run("send game_controller EndGame");

    // After a full restart, the accomplishment is kept and MGet200Coins is unlocked. The higher
    // missions stay locked, and the finished mission has left the active list.
    Restart();
    Run("load 3");
    var all = MissionManager.GetAllMissions();
    Assert.True(all.Single(m => m.GetUniqueId() == "MGet50Coins").Accomplished);
    Assert.False(all.Single(m => m.GetUniqueId() == "MGet200Coins").Locked);
    Assert.True(all.Single(m => m.GetUniqueId() == "MGet500Coins").Locked);
    Assert.True(all.Single(m => m.GetUniqueId() == "MSwim2000Meters").Locked);
    Assert.DoesNotContain(MissionManager.ActiveMissions, m => m.GetUniqueId() == "MGet50Coins");
  }

  [Fact]
  public void MuteButtonsSwitchSpriteAreSavedAndHonoured() {
    // A toggle needs OnMouseDown followed by OnMouseUp. A stored value of 1 marks a muted channel.
    Run("load 3", "wait 0.1", "send music_button OnMouseDown", "send music_button OnMouseUp");
    Assert.Equal("music_off", SpriteOf("music_button"));
    Assert.True(Find<AudioSource>("app_controller").mute);
    Run("send effects_button OnMouseDown", "send effects_button OnMouseUp");
    Assert.Equal(1, PlayerPrefs.GetInt(Preferences.musicVolume));
    Assert.Equal(1, PlayerPrefs.GetInt(Preferences.effectsVolume));

    Restart();
    Run("load 3", "wait 0.1");
    Assert.Equal("music_off", SpriteOf("music_button"));
    Assert.Equal("effects_off", SpriteOf("effects_button"));
    Assert.True(Find<AudioSource>("app_controller").mute);
    // With effects muted, swimming must not play the player's audio.
    Run("send new_game_button OnMouseDown", "down A", "wait 0.5");
    Assert.False(Find<AudioSource>("player").isPlaying);
    Run("send effects_button OnMouseDown");
    // Reloading must not pile up listeners: after it, the private static OnVolumeChanged has
    // exactly two. Unmuting effects stores 0.
    Run("load 3", "wait 0.1", "send effects_button OnMouseDown", "send effects_button OnMouseUp");
    Assert.Equal("effects_on", SpriteOf("effects_button"));
    var listeners = (System.Delegate)typeof(AudioManager).GetField("OnVolumeChanged", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
    Assert.Equal(2, listeners.GetInvocationList().Length);
    Assert.Equal(0, PlayerPrefs.GetInt(Preferences.effectsVolume));
  }

  [Fact]
  public void LanguagesCycleAreSavedAndRefreshLabels() {
    Run("load 3", "wait 0.1");
    // With nothing saved, the game starts in English. Two next steps go from English to Spanish
    // and back, so only these two languages are cycled.
    Assert.Equal("English", Find<TextMesh>("language_selector").text);
    Run("send side_menu OnMouseDown", "send next_language OnMouseDown", "send side_menu OnMouseDown");
    Assert.Equal("Español", Find<TextMesh>("language_selector").text);
    Assert.Equal("Jugar", Find<TextMesh>("play_label").text);
    Assert.Equal("Spanish", PlayerPrefs.GetString(Preferences.language));
    Run("send next_language OnMouseDown");
    Assert.Equal("Play", Find<TextMesh>("play_label").text);
    Run("send previous_language OnMouseDown");

    // The language chosen last, Spanish, survives the restart. Stepping back then stores
    // "English".
    Restart();
    Run("load 3", "wait 0.1");
    Assert.Equal("Jugar", Find<TextMesh>("play_label").text);
    Run("send previous_language OnMouseDown");
    Assert.Equal("English", PlayerPrefs.GetString(Preferences.language));
  }

  [Fact]
  public void MainMenuExtras() {
    PlayerPrefs.SetInt("PepperAccount", 7);
    Run("load 3", "wait 0.1");
    // Opening the side menu shows the close sprite, removes the play label and starts the buttons
    // at scale 0. After 1.1 seconds the block has slid 3.5 units left and the buttons have grown
    // to scale 1.
    float block = At("menu_block").x;
    Run("send side_menu OnMouseDown");
    Assert.Equal("close_menu", SpriteOf("side_menu"));
    Assert.Null(Obj("play_label"));
    Assert.Equal(0, Obj("missions_button").transform.localScale.x);
    Run("wait 1.1");
    Assert.Equal(block - 3.5f, At("menu_block").x, 3);
    Assert.Equal(1, Obj("missions_button").transform.localScale.x, 3);
    Assert.Equal(1, Obj("store_button").transform.localScale.x, 3);
    Run("send side_menu OnMouseDown", "wait 1.1");
    Assert.Equal(block, At("menu_block").x, 3);
    Assert.Null(Obj("missions_button"));
    float title = At("main_title").x;
    // Reopening and closing again 0.5 seconds apart must still leave the block and the title at
    // their resting x.
    Run("send side_menu OnMouseDown", "wait 0.5", "send side_menu OnMouseDown", "wait 1.1");
    Assert.Equal(block, At("menu_block").x, 3);
    Assert.Equal(title, At("main_title").x, 3);

    // Clearing data sets the pepper account to 0.
    Run("send side_menu OnMouseDown", "send clear_data_button OnMouseUp");
    Assert.Equal(0, PlayerPrefs.GetInt("PepperAccount"));
    Run("send web_link OnMouseDown", "wait 1.1");
    Assert.Equal("window.open('https://example.com/','_blank')", Player.Evaluated.Last());

    Vector3 rest = At("main_menu_ui_camera");
    // A shake of 0.5 moves the menu camera away from its place, and within 0.6 seconds it returns
    // exactly to its resting position.
    Find<CameraShake>("main_menu_ui_camera").shake = 0.5f;
    Run("wait 0.1");
    Assert.NotEqual(rest, At("main_menu_ui_camera"));
    Run("wait 0.5");
    Assert.Equal(rest, At("main_menu_ui_camera"));
  }

  [Fact]
  public void GizmosDrawTheSceneBoundsAndTargets() {
    NewGame();
    string brick = Player.Objects.First(o => o.name.StartsWith("tier1_brick")).name;
    Run("send in_game_scene OnDrawGizmos", "send " + brick + " OnDrawGizmos", "send bg_fish OnDrawGizmosSelected",
        "send sidekicks OnDrawGizmosSelected", "send main_camera OnDrawGizmosSelected");
    // The five gizmo calls together must draw 22 items.
    Assert.Equal(4 + 4 + 3 + 3 + 8, Gizmos.Drawn.Count);
    Find<CharacterMovement>("player").flappyMovement = false;
    // With touch steering held on the left half, the player's gizmo must draw a sphere, and the
    // last such line must be green. Show empties the list of drawn gizmos.
    Run("mouse 100 700", "down Mouse0", "send player OnDrawGizmosSelected");
    string screen = Commands.Show();
    Assert.Contains("gizmo sphere", screen);
    Assert.Contains("RGBA(0.00, 1.00, 0.00, 1.00)", screen.Split('\n').Last(l => l.StartsWith("gizmo sphere")));
    Assert.Empty(Gizmos.Drawn);
  }
}
