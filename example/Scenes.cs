/*
 * Builds each scene in code by creating game objects and filling their component fields, as a
 * scene file would hold them. Register pairs build indices with builder methods. The small helpers
 * create objects, sprites, colliders, audio sources, cameras and buttons from names, positions and
 * flags. Title and Level call those helpers in order and store the returned objects in each
 * other's fields, so the scripts hold direct references. Several objects, such as the bar and the
 * victory, defeat and pause panels, are created inactive and referenced from the components that
 * hold them. Prefabs are built as scene objects and handed to Player.MakeAsset.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scenes by build index, laid out as the editor would: 0 the brick-breaker title and level
/// select, 1 and 2 brick-breaker levels, 3 the swimmer.
/// </summary>
public static partial class Scenes {
  /// <summary>
  /// Levels 1 and 2 share Level and differ only by the breakout flag, which each lambda captures.
  /// </summary>
  public static void Register() {
    Player.RegisterScene(0, Title);
    Player.RegisterScene(1, () => Level(true));
    Player.RegisterScene(2, () => Level(false));
    Player.RegisterScene(3, Swimmer);
  }

  /// <summary>
  /// The parent is set before localPosition so x and y are relative to the parent, and SetActive
  /// comes last so an inactive object still gets its tag, parent and position. With the defaults it
  /// is an active, untagged root at the origin.
  /// </summary>
  private static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged", bool active = true) {
    var go = new GameObject(name);
    go.tag = tag;
    if (parent != null) go.transform.parent = parent.transform;
    go.transform.localPosition = new Vector3(x, y, 0);
    go.SetActive(active);
    return go;
  }

  /// <summary>
  /// The sprite is a new Sprite named by the string; Show prints that name, so the name is what
  /// tells sprites apart.
  /// </summary>
  private static SpriteRenderer Sprite(GameObject go, string sprite) {
    SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
    renderer.sprite = new Sprite(sprite);
    return renderer;
  }

  /// <summary>
  /// Only the trigger flag is set here; callers size the collider through the returned value, as
  /// with the 18 by 10 box of clickToPlay.
  /// </summary>
  private static T Collider<T>(GameObject go, bool trigger = false) where T : Collider2D, new() {
    T collider = go.AddComponent<T>();
    collider.isTrigger = trigger;
    return collider;
  }

  private static AudioSource Audio(GameObject go, string clip, float length = 1) {
    AudioSource source = go.AddComponent<AudioSource>();
    source.clip = new AudioClip(clip, length);
    return source;
  }

  /// <summary>
  /// Names run from prefix0 to prefix followed by count - 1: Sprites("stars", 4) gives stars0,
  /// stars1, stars2 and stars3.
  /// </summary>
  private static Sprite[] Sprites(string prefix, int count) {
    var sprites = new Sprite[count];
    for (int i = 0; i < count; i++) sprites[i] = new Sprite(prefix + i);
    return sprites;
  }

  /// <summary>
  /// Obj puts the camera at local (x, y, 0); the next line then sets its world position to (x, y,
  /// -10), so a parented camera ends at world x and y rather than being offset by its parent.
  /// </summary>
  private static GameObject Camera(string name, GameObject parent, float x, float y, string tag = "Untagged") {
    GameObject go = Obj(name, parent, x, y, tag);
    go.transform.position = new Vector3(x, y, -10);
    go.AddComponent<Camera>();
    return go;
  }

  /// <summary>
  /// SoundBtn is added once and found again with GetComponent for the second sprite; the renderer
  /// starts on sound_on, the same as defaultSprite.
  /// </summary>
  private static void SoundButton(float x, float y) {
    GameObject sound = Obj("sound_button", null, x, y);
    sound.AddComponent<SoundBtn>().defaultSprite = new Sprite("sound_on");
    sound.GetComponent<SoundBtn>().usedSprite = new Sprite("sound_off");
    Sprite(sound, "sound_on");
    Collider<BoxCollider2D>(sound);
  }

  /// <summary>
  /// Scene buttons sit at local y = -2 under their parent; index is only passed for the Specific
  /// action, so the other actions keep the default 0.
  /// </summary>
  private static GoToScene SceneButton(string name, GameObject parent, float x, GoToScene.loadAction action, int index = 0) {
    GameObject button = Obj(name, parent, x, -2);
    Sprite(button, name);
    Collider<BoxCollider2D>(button);
    GoToScene go = button.AddComponent<GoToScene>();
    go.action = action;
    go.sceneIndex = index;
    return go;
  }

  /// <summary>Scene 0: the title slides away to the level select; each open level's tile loads it.</summary>
  private static void Title() {
    Camera("main_camera", null, 0, 0, "MainCamera");
    GameObject title = Obj("title", null, 0, 1);
    // Replaces the position Obj set, keeping x and y but moving the title to z = -7.
    title.transform.localPosition = new Vector3(0, 1, -7);
    Sprite(title, "title");
    // The level select starts at y = -15; ToLevels and BackToTitle both get the same title, levels
    // and clickToPlay objects.
    GameObject levels = Obj("levels", null, 0, -15);
    GameObject clickToPlay = Obj("clickToPlay", null, 0, -3);
    Sprite(clickToPlay, "click_to_play");
    Collider<BoxCollider2D>(clickToPlay).size = new Vector2(18, 10);
    ToLevels toLevels = clickToPlay.AddComponent<ToLevels>();
    toLevels.title = title;
    toLevels.levels = levels;
    toLevels.clickToPlay = clickToPlay;

    GameObject back = Obj("back_button", levels, -7, 3);
    Sprite(back, "back");
    Collider<BoxCollider2D>(back);
    BackToTitle backToTitle = back.AddComponent<BackToTitle>();
    backToTitle.title = title;
    backToTitle.levels = levels;
    backToTitle.clickToPlay = clickToPlay;

    // Level buttons go at x = level * 3 - 6, so -3, 0 and 3 under levels. Each gets four star
    // sprites stars0 to stars3, a star object showing stars0, a tile that loads the build index
    // equal to its level, and a locked tile.
    for (int level = 1; level <= 3; level++) {
      GameObject button = Obj("level" + level, levels, level * 3 - 6, 0);
      LevelButton levelButton = button.AddComponent<LevelButton>();
      levelButton.level = level;
      levelButton.stars = Sprites("stars", 4);
      levelButton.star = Obj("star", button, 0, -1);
      Sprite(levelButton.star, "stars0");
      levelButton.tile = SceneButton("tile", button, 0, GoToScene.loadAction.Specific, level).gameObject;
      levelButton.lockedTile = Obj("lockedTile", button);
      Sprite(levelButton.lockedTile, "locked_tile");
    }

    // SceneButton puts the button at (0, -2); its transform is then moved to (6, -4), and it loads
    // build index 3.
    SceneButton("swimmer_button", null, 0, GoToScene.loadAction.Specific, 3).transform.localPosition = new Vector3(6, -4, 0);
    SoundButton(8, 4);
    GameObject link = Obj("external_link", null, -8, 4);
    Sprite(link, "link");
    Collider<BoxCollider2D>(link);
    ExternalLinkButton linkButton = link.AddComponent<ExternalLinkButton>();
    linkButton.defaultSprite = new Sprite("link");
    linkButton.mouseOverSprite = new Sprite("link_over");
    linkButton.url = "https://example.com/";
  }

  /// <summary>Scenes 1 and 2: a brick-breaker level; level 1 counts tiles, level 2 counts coins.</summary>
  private static void Level(bool breakout) {
    Camera("main_camera", null, 0, 0, "MainCamera");

    // The ball is kinematic, has no gravity and a 0.25 radius; it is handed to Player.MakeAsset
    // and then given to the bar as ballPrefab.
    GameObject ballPrefab = Obj("ball", null, 0, 0, "Ball");
    Sprite(ballPrefab, "ball");
    Rigidbody2D ballBody = ballPrefab.AddComponent<Rigidbody2D>();
    ballBody.gravityScale = 0;
    ballBody.isKinematic = true;
    Collider<CircleCollider2D>(ballPrefab).radius = 0.25f;
    Player.MakeAsset(ballPrefab);

    // Every tile below gets this object's transform as dustFxPrefab.
    GameObject dustPrefab = Obj("dust");
    dustPrefab.AddComponent<ParticleSystem>();
    Player.MakeAsset(dustPrefab);

    // The bar starts inactive; both GameController and StartLevel hold a reference to it.
    GameObject chiliBar = Obj("chili_bar", null, 0, -4, "Untagged", false);
    Sprite(chiliBar, "chili_bar");
    Collider<BoxCollider2D>(chiliBar).size = new Vector2(2, 0.5f);
    Audio(chiliBar, "bounce");
    ChiliBar bar = chiliBar.AddComponent<ChiliBar>();
    bar.ballSpeed = 10;
    bar.xBoundary = 8.5f;
    bar.ballPrefab = ballPrefab;

    // The controller's box is 17.8 by 10. It starts with 3 lives and one counter per life at x 6,
    // 7 and 8, y 4.5, so the counter array's length equals lives.
    GameObject controllerObj = Obj("game_controller", null, 0, 0, "GameController");
    Collider<BoxCollider2D>(controllerObj).size = new Vector2(17.8f, 10);
    GameController controller = controllerObj.AddComponent<GameController>();
    controller.breakout = breakout;
    controller.lives = 3;
    controller.chiliBar = chiliBar;
    controller.livesCounters = new GameObject[3];
    for (int i = 0; i < 3; i++) {
      GameObject counter = Obj("life" + (i + 1), null, 6 + i, 4.5f);
      Sprite(counter, "life");
      counter.AddComponent<LivesCounter>().lostSprite = new Sprite("life_lost");
      controller.livesCounters[i] = counter;
    }

    // The victory, defeat and pause panels are created inactive and kept on the controller.
    // Victory holds a stars child using stars0 to stars2, plus next, reload and menu buttons at x
    // 3, 0 and -3; defeat holds retry and menu at x 1.5 and -1.5.
    controller.victoryFx = Obj("victory_fx", null, 0, 0, "Untagged", false);
    Sprite(Obj("stars", controller.victoryFx, 0, 1), "stars2").gameObject.AddComponent<Stars>().stars = Sprites("stars", 3);
    SceneButton("next_button", controller.victoryFx, 3, GoToScene.loadAction.Next);
    SceneButton("reload_button", controller.victoryFx, 0, GoToScene.loadAction.Reload);
    SceneButton("menu_button", controller.victoryFx, -3, GoToScene.loadAction.Menu);
    controller.defeatFx = Obj("defeat_fx", null, 0, 0, "Untagged", false);
    SceneButton("retry_button", controller.defeatFx, 1.5f, GoToScene.loadAction.Reload);
    SceneButton("defeat_menu_button", controller.defeatFx, -1.5f, GoToScene.loadAction.Menu);
    controller.pausedBg = Obj("paused_bg", null, 0, 0, "Untagged", false);
    Sprite(controller.pausedBg, "paused");

    GameObject start = Obj("start_level");
    start.AddComponent<Animator>();
    start.AddComponent<StartLevel>().chiliBar = chiliBar;

    // Level 1 (breakout true) gets four tiles at x = i * 2.5 - 4, that is -4, -1.5, 1 and 3.5;
    // level 2 gets one tile at -4. Each tile starts with 2 hp.
    int tiles = breakout ? 4 : 1;
    for (int i = 0; i < tiles; i++) {
      GameObject tileObj = Obj("tile" + (i + 1), null, i * 2.5f - 4, 3);
      Sprite(tileObj, "tile");
      Collider<BoxCollider2D>(tileObj).size = new Vector2(2, 1);
      Tile tile = tileObj.AddComponent<Tile>();
      tile.dustFxPrefab = dustPrefab.transform;
      tile.defaultSprite = new Sprite("tile");
      tile.brokenSprite = new Sprite("tile_broken");
      tile.tileSFX = new AudioClip("tile_hit", 0.5f);
      tile.startHp = 2;
    }
    // The strong tile is added in both levels and counts toward neither objective.
    GameObject strong = Obj("strong_tile", null, 6, 3);
    Sprite(strong, "strong_tile");
    Collider<BoxCollider2D>(strong);
    Audio(strong, "clang");
    strong.AddComponent<StrongTile>();
    // Level 2's objective is the three trigger coins at x -3, 0 and 3; level 1's objective is the
    // tile count, 4.
    if (!breakout) {
      controller.objective = 3;
      for (int i = 0; i < 3; i++) {
        GameObject coin = Obj("coin" + (i + 1), null, i * 3 - 3, 1);
        Collider<CircleCollider2D>(coin, true);
        Audio(coin, "coin");
        coin.AddComponent<Gold>();
        Sprite(Obj("coin_sprite", coin), "coin").gameObject.AddComponent<Animator>();
      }
    } else {
      controller.objective = tiles;
    }

    // The ground is a 20 by 1 trigger at y -5.5, below the bar at y -4.
    GameObject ground = Obj("ground", null, 0, -5.5f);
    Collider<BoxCollider2D>(ground, true).size = new Vector2(20, 1);
    ground.AddComponent<Ground>();

    GameObject blowfish = Obj("blowfish", null, -5, 0);
    Sprite(blowfish, "blowfish");
    Collider<CircleCollider2D>(blowfish);
    Audio(blowfish, "blow");
    Obj("blowfish_body", blowfish).AddComponent<Animator>();
    BlowFish blow = blowfish.AddComponent<BlowFish>();
    blow.audioBlow = new AudioClip("blow", 1);
    blow.audioBloat = new AudioClip("bloat", 1);

    GameObject smallFish = Obj("small_fish", null, 5, 0);
    Sprite(smallFish, "small_fish");
    Collider<CircleCollider2D>(smallFish);
    Audio(smallFish, "small_fish_hit");
    Obj("small_fish_body", smallFish).AddComponent<Animator>();
    smallFish.AddComponent<SmallFish>();

    GameObject legs = Obj("el_polvo_legs", null, 0, 0.5f);
    Sprite(legs, "el_polvo_legs");
    Collider<BoxCollider2D>(legs);
    legs.AddComponent<Animator>();
    legs.AddComponent<ElPolvoLegs>();
    // The head is a child of the legs at local (0, 1), so it sits at world (0, 1.5) and moves with
    // them.
    GameObject head = Obj("el_polvo_head", legs, 0, 1);
    Sprite(head, "el_polvo_head");
    Collider<CircleCollider2D>(head);
    Audio(head, "el_polvo_hit");
    head.AddComponent<Animator>();
    head.AddComponent<ElPolvoHead>();

    // HUD buttons share the row at y 4.5: pause at x -8, sound at -7 and menu at -6.
    GameObject pause = Obj("pause_button", null, -8, 4.5f);
    Sprite(pause, "pause");
    Collider<BoxCollider2D>(pause);
    pause.AddComponent<PauseBtn>();
    SoundButton(-7, 4.5f);
    GameObject menu = Obj("hud_menu_button", null, -6, 4.5f);
    Sprite(menu, "menu");
    Collider<BoxCollider2D>(menu);
    menu.AddComponent<HuDMenuBtn>();
  }
}
