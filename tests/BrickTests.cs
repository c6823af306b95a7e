/*
 * Checks the brick-breaker game from end to end. Each test loads a scene with the typed commands
 * of Game.Run and waits in simulated seconds. It then sends mouse, key and script messages to
 * objects by name. Finally it asserts on positions, sprite names, animator flags, time scale and
 * saved PlayerPrefs, so the tests depend on those object names and timings staying as they are.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit builds a new instance for each test, so Game's constructor deletes the saved prefs file
/// and resets static state before every test here.
/// </summary>
public class BrickTests : Game {
  private static GameController Controller { get { return Find<GameController>("game_controller"); } }

  /// <summary>A level started by a click, with the paddle out after a second.</summary>
  private static void StartLevel(int level) {
    // The paddle comes out about a second after the click, as the next test shows: it is absent at
    // 0.9 seconds and present at 1.1 seconds. Waiting 1.1 seconds therefore leaves the paddle in
    // play.
    Run("load " + level, "wait 0.1", "down Mouse0", "up Mouse0", "wait 1.1");
  }

  [Fact]
  public void TitleSlidesToLevelsThatAreLockedOrOpenWithStars() {
    // With CurrentLevel 1 and a best of two stars on level 1 saved, levels 1 and 2 should be open,
    // level 3 locked, and the star shows stars2.
    PlayerPrefs.SetInt("CurrentLevel", 1);
    PlayerPrefs.SetInt("Level1", 2);
    Run("load 0", "wait 0.1");
    Assert.False(Find<LevelButton>("level1").IsLocked());
    Assert.Equal("stars2", SpriteOf("star"));
    Assert.False(Find<LevelButton>("level2").IsLocked());
    Assert.True(Find<LevelButton>("level3").IsLocked());
    // After the 2.1-second slide the level list is expected at (0, 2, 0) and the title near y 20,
    // compared to three decimals, and click-to-play is gone.
    Run("send clickToPlay OnMouseDown", "wait 2.1");
    Assert.Equal(new Vector3(0, 2, 0), At("levels"));
    Assert.Equal(20, At("title").y, 3);
    Assert.Null(Obj("clickToPlay"));
    // Back restores click-to-play within 1.6 seconds, and the title reaches (0, 1, -7) by 2.1
    // seconds in all.
    Run("send back_button OnMouseDown", "wait 1.6");
    Assert.NotNull(Obj("clickToPlay"));
    Run("wait 0.5");
    Assert.Equal(new Vector3(0, 1, -7), At("title"));
    Run("send swimmer_button OnMouseDown", "wait 1.1");
    Assert.Equal(3, Application.loadedLevel);
  }

  [Fact]
  public void ClickStartsTheLevelAndThePaddleAppearsAfterASecond() {
    Run("load 1", "wait 0.1", "down Mouse0", "up Mouse0", "wait 0.9");
    Assert.True(Find<Animator>("start_level").GetBool("Start"));
    Assert.Null(Obj("chili_bar"));
    Run("wait 0.2");
    Assert.NotNull(Obj("chili_bar"));
    Assert.False(Screen.showCursor);
    // Mouse x 1280 maps to (1280 / 1280 - 0.5) * 10 * 16 / 9, about 8.89, so expecting 8.5 means
    // the paddle is held at that limit.
    Run("mouse 1280 360", "send game_controller OnMouseOver");
    Assert.Equal(8.5f, At("chili_bar").x);
  }

  [Fact]
  public void PaddleFollowsTheMouseAndLeavingPauses() {
    StartLevel(1);
    // Mouse x 0 maps to about -8.89 by the same formula, and the paddle is expected at the other
    // limit, -8.5.
    Run("mouse 0 360", "send game_controller OnMouseOver");
    Assert.Equal(-8.5f, At("chili_bar").x);
    // Mouse x 800 gives 0.125 * 10 * 16 / 9, about 2.22, inside the limits, and the mouse height
    // leaves the paddle at y -4.
    Run("mouse 800 100", "send game_controller OnMouseOver");
    Assert.Equal((800f / 1280 - 0.5f) * 10 * 16 / 9, At("chili_bar").x, 3);
    Assert.Equal(-4, At("chili_bar").y);
    // Leaving the game area should pause: time scale 0, cursor shown, paused background present.
    // Entering again restores the time scale and removes the background.
    Run("send game_controller OnMouseExit");
    Assert.Equal(0, Time.timeScale);
    Assert.True(Screen.showCursor);
    Assert.NotNull(Obj("paused_bg"));
    Run("send game_controller OnMouseEnter");
    Assert.Equal(1, Time.timeScale);
    Assert.Null(Obj("paused_bg"));
  }

  [Fact]
  public void BallRidesThePaddleLaunchesAndBouncesByTheHitPoint() {
    StartLevel(1);
    Run("mouse 800 360", "send game_controller OnMouseOver", "wait 0.1");
    // While riding, the ball sits one unit above the paddle and 0.1 nearer on z.
    Assert.Equal(At("chili_bar") + new Vector3(0, 1, -0.1f), At("ball(Clone)"));
    // The launched ball moves straight up at speed 10, so in 0.5 seconds it climbs about 5 units
    // from its spot 1 above the paddle. The gap should then be near 6, give or take a frame.
    Run("down LeftControl", "wait 0.5", "up LeftControl");
    Rigidbody2D ball = Find<Rigidbody2D>("ball(Clone)");
    Assert.Equal(new Vector2(0, 10), ball.velocity);
    Assert.InRange(At("ball(Clone)").y - At("chili_bar").y, 5.5f, 6.5f);
    // With the ball placed 0.5 right of the paddle's centre, it should leave along (0.25, 1)
    // normalized, keeping speed 10.
    ball.transform.position = At("chili_bar") + new Vector3(0.5f, 0.5f, 0);
    Run("send chili_bar OnCollisionEnter2D ball(Clone)");
    Assert.Equal(new Vector2(0.25f, 1).normalized * 10, ball.velocity);
    Run("wait 0.5");
    Assert.Equal(new Vector3(1, 1, 1), Obj("chili_bar").transform.localScale);
  }

  [Fact]
  public void TilesBreakAndTheObjectiveGivesVictoryAndStars() {
    StartLevel(1);
    // A tile takes two hits: the first swaps in the tile_broken sprite and leaves dust, and the
    // second removes the tile.
    Run("send tile1 OnCollisionEnter2D ball(Clone)");
    Assert.Equal("tile_broken", SpriteOf("tile1"));
    Assert.Equal(new Vector3(-4, 3, -0.5f), At("dust(Clone)"));
    // One strong_tile hit brings no victory yet; hitting tiles 2 to 4 twice each, sent with no
    // ball argument, reaches it.
    Run("send tile1 OnCollisionEnter2D ball(Clone)", "send strong_tile OnCollisionEnter2D ball(Clone)");
    Assert.Null(Obj("tile1"));
    Assert.Null(Obj("victory_fx"));
    foreach (string tile in new[] { "tile2", "tile3", "tile4" }) Run("send " + tile + " OnCollisionEnter2D", "send " + tile + " OnCollisionEnter2D");
    Assert.NotNull(Obj("victory_fx"));
    Assert.True(Screen.showCursor);
    Run("wait 0.1");
    Assert.Equal("stars2", SpriteOf("stars"));
    Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevel"));
    Assert.Equal(3, PlayerPrefs.GetInt("Level1"));
  }

  [Fact]
  public void CoinsCountOnlyInCoinModeAndTilesOnlyInBreakout() {
    StartLevel(2);
    // In level 2 a broken tile should not count; the objective reads 3 afterwards.
    Run("send tile1 OnCollisionEnter2D", "send tile1 OnCollisionEnter2D");
    Assert.Equal(3, Controller.objective);
    // The same coin triggered twice lowers the objective only once, from 3 to 2, and sets its
    // Destroy flag. Coins 2 and 3 then finish the level, saving CurrentLevel 2.
    Run("send coin1 OnTriggerEnter2D ball(Clone)", "send coin1 OnTriggerEnter2D ball(Clone)");
    Assert.True(Find<Animator>("coin_sprite").GetBool("Destroy"));
    Assert.Equal(2, Controller.objective);
    Run("send coin2 OnTriggerEnter2D ball(Clone)", "send coin3 OnTriggerEnter2D ball(Clone)");
    Assert.NotNull(Obj("victory_fx"));
    Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));

    // In level 1 a counted coin is ignored, leaving the objective at 4.
    StartLevel(1);
    Controller.CountCoin();
    Assert.Equal(4, Controller.objective);
  }

  [Fact]
  public void BestScoreIsKeptOnlyWhenBeaten() {
    // With a best of 3 and CurrentLevel 2 saved, clearing level 1 after losing a ball must lower
    // neither value.
    PlayerPrefs.SetInt("CurrentLevel", 2);
    PlayerPrefs.SetInt("Level1", 3);
    StartLevel(1);
    Run("send ground OnTriggerEnter2D ball(Clone)");
    foreach (string tile in new[] { "tile1", "tile2", "tile3", "tile4" }) Run("send " + tile + " OnCollisionEnter2D", "send " + tile + " OnCollisionEnter2D");
    Assert.Equal(3, PlayerPrefs.GetInt("Level1"));
    Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
  }

  [Fact]
  public void LosingEveryBallIsDefeat() {
    StartLevel(1);
    // Each lost ball marks the next life sprite, starting from life3, and leaves one ball in play.
    // The third loss shows defeat, marks life1 and leaves no ball.
    Run("send ground OnTriggerEnter2D ball(Clone)", "wait 0.1");
    Assert.Equal("life_lost", SpriteOf("life3"));
    Assert.Equal("life", SpriteOf("life2"));
    Assert.Equal(2, Controller.GetCurrentHp());
    Assert.Single(Player.Objects, o => o.name == "ball(Clone)");
    Run("send ground OnTriggerEnter2D ball(Clone)", "wait 0.1", "send ground OnTriggerEnter2D ball(Clone)");
    Assert.NotNull(Obj("defeat_fx"));
    Assert.Equal("life_lost", SpriteOf("life1"));
    Assert.DoesNotContain(Player.Objects, o => o.name == "ball(Clone)");
  }

  [Fact]
  public void CreaturesReactToTheBall() {
    StartLevel(1);
    // Expected timeline: the blowfish sets Hit and turns off its collider at once, and the hit
    // reports BlowfishHit to the events. By 3.1 seconds Bloat replaces Hit. One second later both
    // flags are clear and the collider is back.
    Run("send blowfish OnCollisionEnter2D ball(Clone)");
    Assert.True(Find<Animator>("blowfish_body").GetBool("Hit"));
    Assert.False(Find<CircleCollider2D>("blowfish").enabled);
    Assert.Contains(MonitoredVariables.BlowfishHit, events);
    Run("wait 3.1");
    Assert.True(Find<Animator>("blowfish_body").GetBool("Bloat"));
    Assert.False(Find<Animator>("blowfish_body").GetBool("Hit"));
    Run("wait 1");
    Assert.True(Find<CircleCollider2D>("blowfish").enabled);
    Assert.False(Find<Animator>("blowfish_body").GetBool("Bloat"));

    Run("send small_fish OnCollisionEnter2D ball(Clone)", "wait 5");
    Assert.True(Find<Animator>("small_fish_body").GetBool("Hit"));
    Assert.False(Find<CircleCollider2D>("small_fish").enabled);

    // Hit on el_polvo_legs clears within 0.12 seconds. After a head hit sets Die, the legs'
    // collider is off and further leg hits no longer set Hit.
    Run("send el_polvo_legs OnCollisionEnter2D ball(Clone)");
    Assert.True(Find<Animator>("el_polvo_legs").GetBool("Hit"));
    Run("wait 0.12");
    Assert.False(Find<Animator>("el_polvo_legs").GetBool("Hit"));
    Run("send el_polvo_head OnCollisionEnter2D ball(Clone)", "wait 0.1");
    Assert.True(Find<Animator>("el_polvo_head").GetBool("Die"));
    Assert.False(Find<BoxCollider2D>("el_polvo_legs").enabled);
    Run("send el_polvo_legs OnCollisionEnter2D ball(Clone)");
    Assert.False(Find<Animator>("el_polvo_legs").GetBool("Hit"));
  }

  [Fact]
  public void SceneButtonsLoadAfterASecondAndHudButtonsAct() {
    StartLevel(1);
    Run("send pause_button OnMouseDown");
    Assert.Equal(0, Time.timeScale);
    Run("send pause_button OnMouseDown");
    Assert.Equal(1, Time.timeScale);
    Run("send sound_button OnMouseDown");
    Assert.Equal(0, AudioListener.volume);
    Assert.Equal("sound_off", SpriteOf("sound_button"));
    Run("send game_controller Victory");
    // Scene buttons act after about a second: level 1 is still loaded at 0.9 seconds and level 2
    // at 1.1, with the volume back at 1.
    Run("send next_button OnMouseDown", "wait 0.9");
    Assert.Equal(1, Application.loadedLevel);
    Run("wait 0.2");
    Assert.Equal(2, Application.loadedLevel);
    Assert.Equal(1, AudioListener.volume);
    Run("down Mouse0", "up Mouse0", "wait 1.1", "send game_controller Defeat");
    Run("send retry_button OnMouseDown", "wait 1.1");
    Assert.Equal(2, Application.loadedLevel);
    Assert.Null(Obj("defeat_fx"));
    Run("down Mouse0", "up Mouse0", "wait 1.1", "send game_controller Defeat");
    Run("send defeat_menu_button OnMouseDown", "wait 1.1");
    Assert.Equal(0, Application.loadedLevel);
    StartLevel(1);
    // The HUD menu button pressed while paused loads scene 0 at once and leaves the time scale at
    // 1.
    Run("send pause_button OnMouseDown", "send hud_menu_button OnMouseDown");
    Assert.Equal(0, Application.loadedLevel);
    Assert.Equal(1, Time.timeScale);
  }
}
