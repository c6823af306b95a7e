/*
 * Adds the swimmer scene to the scene builders. It builds two prefabs, a rig of cameras split by
 * layer mask and by vertical offset, the splash, the game with its player and object pools, the
 * HUD, the app controller and finally the main menu. Helpers make translated labels, enemies,
 * challenge tiers of five inactive bricks and pooled sprites on the character layer. Pools get
 * fixed counts: ten scenery pieces, four background fish, three sidekicks and three fireballs.
 * Objects used by more than one script, such as the player's animator and the sidekick factory,
 * are handed to each of them.
 */
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes {
  /// <summary>
  /// Layer 8 goes to the player, enemies and pooled objects, and the layer cameras' masks are
  /// counted from it.
  /// </summary>
  private const int CharacterLayer = 8;

  /// <summary>
  /// Adds a TextMesh and stores key on an I18NText beside it.
  /// </summary>
  private static GameObject Label(string name, GameObject parent, float x, float y, string key) {
    GameObject label = Obj(name, parent, x, y);
    label.AddComponent<TextMesh>();
    label.AddComponent<I18NText>().i18n_key = key;
    return label;
  }

  private static TextMesh Text(string name, GameObject parent, float x, float y) {
    return Obj(name, parent, x, y).AddComponent<TextMesh>();
  }

  /// <summary>
  /// Each enemy is tagged Tag.enemy, put on layer 8, drawn with the sprite of its own name (eel,
  /// fish or urchin) and given a trigger circle; its death child carries an Animator and
  /// EnemyDeath.
  /// </summary>
  private static GameObject Enemy(string name, GameObject parent, float x, float y) {
    GameObject enemy = Obj(name, parent, x, y, Tag.enemy);
    enemy.layer = CharacterLayer;
    Sprite(enemy, name);
    Collider<CircleCollider2D>(enemy, true);
    GameObject death = Obj("death", enemy);
    death.AddComponent<Animator>();
    death.AddComponent<EnemyDeath>();
    return enemy;
  }

  /// <summary>
  /// A tier is a ChallengeFactory with five inactive bricks, name_brick0 to name_brick4. Dynamic
  /// bricks have width 4 and type DynamicWidth and hold one eel at local (1, i - 2), so y runs from
  /// -2 to 2, moving left at speed 3. Other bricks have width 6 and hold a fish at (2, 2 - i),
  /// moving left at speed 2 with the warning prefab, and an urchin at (-1, i - 3).
  /// </summary>
  private static ChallengeFactory Tier(string name, GameObject parent, float interval, bool dynamic, GameObject warningPrefab) {
    GameObject factoryObj = Obj(name, parent);
    ChallengeFactory factory = factoryObj.AddComponent<ChallengeFactory>();
    factory.interval = interval;
    for (int i = 0; i < 5; i++) {
      GameObject brickObj = Obj(name + "_brick" + i, factoryObj, 0, 0, "Untagged", false);
      ChallengeBrick brick = brickObj.AddComponent<ChallengeBrick>();
      brick.width = dynamic ? 4 : 6;
      if (dynamic) {
        brick.type = ChallengeBrick.BrickTypes.DynamicWidth;
        MovingEnemy eel = Enemy("eel", brickObj, 1, i - 2).AddComponent<MovingEnemy>();
        eel.speed = 3;
        eel.direction = new Vector3(-1, 0, 0);
      } else {
        FishEnemy fish = Enemy("fish", brickObj, 2, 2 - i).AddComponent<FishEnemy>();
        fish.speed = 2;
        fish.direction = new Vector3(-1, 0, 0);
        fish.warningPrefab = warningPrefab;
        Enemy("urchin", brickObj, -1, i - 3);
      }
    }
    return factory;
  }

  /// <summary>
  /// Pooled items share layer 8 and a sprite of their own name, and start inactive unless active is
  /// passed.
  /// </summary>
  private static GameObject Pool(string name, GameObject parent, string tag, bool active = false) {
    GameObject item = Obj(name, parent, 0, 0, tag, active);
    item.layer = CharacterLayer;
    Sprite(item, name);
    return item;
  }

  /// <summary>Scene 3: the loading splash, the main menu and the swimmer game.</summary>
  private static void Swimmer() {
    // Both prefabs are built as scene objects and handed to Player.MakeAsset; the warning is put
    // on layer 5, the only layer the three UI cameras below include.
    GameObject bubbleExplosion = Obj("bubble_explosion");
    bubbleExplosion.AddComponent<ParticleSystem>();
    Player.MakeAsset(bubbleExplosion);
    GameObject warningPrefab = Obj("fish_warning");
    warningPrefab.layer = 5;
    Sprite(warningPrefab, "warning");
    Player.MakeAsset(warningPrefab);

    // Cameras: the main camera stays; its layer cameras scroll with the player.
    GameObject cameras = Obj("cameras");
    GameObject mainCamera = Camera("main_camera", cameras, 0, 0, Tag.main_camera);
    // A mask of 1 includes layer 0 only.
    mainCamera.camera.cullingMask = 1;
    CameraMovement movement = mainCamera.AddComponent<CameraMovement>();
    Camera[] layers = new Camera[6];
    string[] layerNames = { "fg_camera", "character_camera", "bg1_camera", "bg2_camera", "bg3_camera", "bg4_camera" };
    // Each layer camera is a child of the main camera at world (0, 0, -10) with mask 1 << (8 + i -
    // 1): fg_camera gets layer 7, character_camera layer 8, and bg1 to bg4 get layers 9 to 12.
    for (int i = 0; i < 6; i++) {
      layers[i] = Camera(layerNames[i], mainCamera, 0, 0).camera;
      layers[i].cullingMask = 1 << (CharacterLayer + i - 1);
    }
    // Cameras are handed over in layerNames order; ratios are set for fg and bg2 to bg4, and none
    // for the character and bg1 cameras.
    movement.fgCamera = layers[0];
    movement.characterCamera = layers[1];
    movement.bg1Camera = layers[2];
    movement.bg2Camera = layers[3];
    movement.bg3Camera = layers[4];
    movement.bg4Camera = layers[5];
    movement.fgCamRatio = 1.2f;
    movement.bg2CamRatio = 0.5f;
    movement.bg3CamRatio = 0.25f;
    movement.bg4CamRatio = 0.1f;
    movement.cameraDeltaX = 4;
    // The UI cameras are spaced apart on y: in-game UI at 0, HUD at 100 and main menu at 200, the
    // same y as the ingame_ui, hud, loading and main_menu roots.
    Camera("ingame_ui_camera", cameras, 0, 0).camera.cullingMask = 1 << 5;
    Camera("hud_camera", cameras, 0, 100).camera.cullingMask = 1 << 5;
    GameObject menuCamera = Camera("main_menu_ui_camera", cameras, 0, 200);
    menuCamera.camera.cullingMask = 1 << 5;
    menuCamera.AddComponent<CameraShake>();

    // The splash.
    GameObject loading = Obj("loading", null, 0, 200);
    // The logo starts at zero scale, and the loading icon, with the pepper as its child, starts
    // inactive.
    LoadingScene splash = loading.AddComponent<LoadingScene>();
    splash.plugLogo = Obj("logo", loading);
    splash.plugLogo.transform.localScale = Vector3.zero;
    Sprite(splash.plugLogo, "logo");
    splash.loadingIcon = Obj("loading_icon", loading, 0, -3, "Untagged", false);
    Sprite(splash.loadingIcon, "loading");
    splash.pepperIcon = Obj("pepper_icon", splash.loadingIcon);
    Sprite(splash.pepperIcon, "pepper");

    // The game.
    GameObject gameScene = Obj("game_scene");
    Obj("in_game_scene", gameScene).AddComponent<InGameScene>();
    // The player is tagged, put on layer 8 and given a 1.5 by 1 box matching the charWidth and
    // charHeight set below; its one animator is shared by CharacterMovement and CharacterAction.
    GameObject player = Obj("player", gameScene, -4, 0, Tag.player);
    player.layer = CharacterLayer;
    Sprite(player, "chili");
    Collider<BoxCollider2D>(player).size = new Vector2(1.5f, 1);
    player.AddComponent<Rigidbody2D>().drag = 1;
    Animator animator = player.AddComponent<Animator>();
    Audio(player, "swim", 0.5f);
    GameObject bubbles = Obj("bubbles", player);
    bubbles.AddComponent<ParticleSystem>();
    Obj("fx_ChiliPower1Fire", player).AddComponent<ParticleSystem>();
    // The fire child sits 1.5 ahead as a 2 by 1 trigger, and the shield is a trigger circle of
    // radius 1.5. Both, like the fireballs, carry FireHit with the bubble explosion prefab.
    GameObject fire = Obj("fire", player, 1.5f, 0, Tag.fire);
    Collider<BoxCollider2D>(fire, true).size = new Vector2(2, 1);
    fire.AddComponent<FireHit>().bubbleExplosionPrefab = bubbleExplosion.transform;
    GameObject shield = Obj("fireshield", player, 0, 0, Tag.fireshield);
    Collider<CircleCollider2D>(shield, true).radius = 1.5f;
    shield.AddComponent<FireHit>().bubbleExplosionPrefab = bubbleExplosion.transform;
    GameObject bubbleShield = Obj("bubble_shield", player);
    BubbleShield bubbleShieldScript = bubbleShield.AddComponent<BubbleShield>();
    bubbleShieldScript.bubbles = Obj("shield_bubbles", bubbleShield).AddComponent<ParticleSystem>();
    bubbleShieldScript.sprite = Obj("shield_sprite", bubbleShield);
    // The shield sprite starts at zero scale.
    bubbleShieldScript.sprite.transform.localScale = Vector3.zero;
    Sprite(bubbleShieldScript.sprite, "bubble_shield");

    // Height is bounded to -4..4; flappyMovement is on, with flappyVerticalSpeed 30 alongside the
    // plain verticalSpeed 4.
    CharacterMovement characterMovement = player.AddComponent<CharacterMovement>();
    characterMovement.charWidth = 1.5f;
    characterMovement.charHeight = 1;
    characterMovement.verticalSpeed = 4;
    characterMovement.moveSpeed = 5;
    characterMovement.tiltAngle = 20;
    characterMovement.rotationSpeed = 5;
    characterMovement.flappyMovement = true;
    characterMovement.flappyVerticalSpeed = 30;
    characterMovement.maxHeight = 4;
    characterMovement.minHeight = -4;
    characterMovement.characterAnimator = animator;
    characterMovement.bubbles = bubbles.GetComponent<ParticleSystem>();
    characterMovement.swimAudio = new AudioClip("swim", 0.5f);
    CharacterStatus status = player.AddComponent<CharacterStatus>();
    // The 100 here matches the bottle's maxValue below; fire costs 20, the fire shield 25 and a
    // fireball 20.
    status.maxPepperPower = 100;
    CharacterAction action = player.AddComponent<CharacterAction>();
    action.audioChiliPower1 = new AudioClip("chili_power", 0.5f);
    action.fireCost = 20;
    action.fireshieldCost = 25;
    action.fireshieldBoost = 2;
    action.characterAnimator = animator;

    GameObject challenges = Obj("challenges", gameScene, 0, 0, Tag.challengeManager);
    ChallengeManager challengeManager = challenges.AddComponent<ChallengeManager>();
    // The tier interval is 30. The list order puts tier1 (interval 3, fish and urchins) before
    // tier2 (interval 2, eels).
    challengeManager.tierInterval = 30;
    challengeManager.challengeFactories = new List<ChallengeFactory> {
      Tier("tier1", challenges, 3, false, warningPrefab), Tier("tier2", challenges, 2, true, warningPrefab)
    };

    GameObject background = Obj("background", gameScene, 0, 0, Tag.bgFactory);
    BackgroundFactory backgroundFactory = background.AddComponent<BackgroundFactory>();
    backgroundFactory.draw_distance = 15;
    backgroundFactory.recycle_distance = 12;
    backgroundFactory.brick_width = 6;
    backgroundFactory.cam = layers[2];
    // Ten scenery pieces at y -4: the first two start active at x -6 and 0, six apart like
    // brick_width, and the other eight wait inactive at x 0.
    for (int i = 0; i < 10; i++) {
      Pool("scenery" + i, background, "Untagged", i < 2).transform.localPosition = new Vector3(i < 2 ? i * 6 - 6 : 0, -4, 0);
    }

    GameObject bgFish = Obj("bg_fish", gameScene, 0, 0, Tag.bgFishFactory);
    BgFishFactory fishFactory = bgFish.AddComponent<BgFishFactory>();
    fishFactory.min_interval = 2;
    fishFactory.delta_interval = 2;
    fishFactory.min_height = -3;
    fishFactory.max_height = 3;
    // Each factory gets one of the layer cameras: scenery uses bg1, background fish use bg2, and
    // sidekicks and fireballs use the character camera.
    fishFactory.cam = layers[3];
    fishFactory.draw_distance = 12;
    fishFactory.recycle_distance = 12;
    // Four inactive background fish, each with speed -1.
    for (int i = 0; i < 4; i++) Pool("bg_fish" + i, bgFish, "Untagged").AddComponent<BgFishMovement>().speed = -1;

    GameObject sidekicks = Obj("sidekicks", gameScene, 0, 0, Tag.sidekick_factory);
    SidekickFactory sidekickFactory = sidekicks.AddComponent<SidekickFactory>();
    sidekickFactory.minInterval = 6;
    sidekickFactory.deltaInterval = 4;
    sidekickFactory.minHeight = -3;
    sidekickFactory.maxHeight = 3;
    sidekickFactory.cam = layers[1];
    sidekickFactory.drawDistance = 12;
    sidekickFactory.recycleDistance = 12;
    // Three distances for three sidekicks; each sidekick starts inactive with a trigger circle, an
    // animated body and inactive angry eyes.
    sidekickFactory.sidekickDistances = new[] { 1.5f, 2.5f, 3.5f };
    for (int i = 0; i < 3; i++) {
      GameObject sidekick = Obj("pequenito" + i, sidekicks, 0, 0, Tag.sidekick, false);
      sidekick.AddComponent<SidekickMovement>();
      Collider<CircleCollider2D>(sidekick, true);
      Sprite(Obj("body", sidekick), "pequenito").gameObject.AddComponent<Animator>();
      Sprite(Obj("angry_eyes", sidekick, 0, 0, "Untagged", false), "angry_eyes");
    }
    // The same sidekick factory also goes to GameStatus below.
    action.sidekickFactory = sidekickFactory;

    GameObject fireballs = Obj("fireballs", gameScene);
    FireballFactory fireballFactory = fireballs.AddComponent<FireballFactory>();
    fireballFactory.fireballCost = 20;
    fireballFactory.fireballSpeed = 8;
    fireballFactory.cam = layers[1];
    fireballFactory.recycleDistance = 12;
    for (int i = 0; i < 3; i++) {
      // Three fireballs on layer 8, tagged Tag.fireball, each with a trigger circle.
      GameObject fireball = Pool("fireball" + i, fireballs, Tag.fireball);
      Collider<CircleCollider2D>(fireball, true);
      fireball.AddComponent<FireHit>().bubbleExplosionPrefab = bubbleExplosion.transform;
    }
    action.fireballFactory = fireballFactory;

    GameObject missions = Obj("mission_manager", null, 0, 0, Tag.mission_manager);
    missions.AddComponent<MissionManager>();

    // The HUD, with the pause and game-over menus.
    GameObject hud = Obj("hud", null, 0, 100);
    GameObject bottle = Obj("pepper_bottle", hud, -7, 4);
    Sprite(bottle, "bottle");
    PepperBottle pepperBottle = bottle.AddComponent<PepperBottle>();
    pepperBottle.maxValue = 100;
    pepperBottle.fill = Obj("fill", bottle).transform;
    // The fill starts at a y scale of 0.
    pepperBottle.fill.localScale = new Vector3(1, 0, 1);
    Sprite(pepperBottle.fill.gameObject, "bottle_fill");
    status.pepperBottle = bottle;
    // A 17.8 by 10 box collider on the HUD, tagged Tag.clickingBg.
    Collider<BoxCollider2D>(Obj("clicking_bg", hud, 0, 0, Tag.clickingBg)).size = new Vector2(17.8f, 10);
    // Game over gets three texts at y 1, 0 and -1; the pause menu gets a distance text at y 3.
    // ingame_ui is an empty root handed to AppController.
    GameObject gameOver = Obj("game_over_menu", hud, 0, 0, Tag.game_over_menu);
    GameOverMenu gameOverMenu = gameOver.AddComponent<GameOverMenu>();
    gameOverMenu.distance_text = Text("distance_text", gameOver, 0, 1);
    gameOverMenu.peppers_text = Text("peppers_text", gameOver, 0, 0);
    gameOverMenu.total_peppers_text = Text("total_peppers_text", gameOver, 0, -1);
    GameObject pause = Obj("pause_menu", hud, 0, 0, Tag.pause_menu);
    pause.AddComponent<PauseMenu>().distance_text = Text("pause_distance_text", pause, 0, 3);
    Obj("PauseMenu_body", pause);
    GameObject ingameUi = Obj("ingame_ui");

    GameObject controller = Obj("game_controller", null, 0, 0, Tag.game_controller);
    GameStatus gameStatus = controller.AddComponent<GameStatus>();
    gameStatus.acceleration = 0.1f;
    gameStatus.sidekickFactory = sidekickFactory;
    // PauseScript gets the pause and game over menu tags as its two ignore tags.
    PauseScript pauseScript = controller.AddComponent<PauseScript>();
    pauseScript.ignore_tag1 = Tag.pause_menu;
    pauseScript.ignore_tag2 = Tag.game_over_menu;

    // The app controller comes after the game, so the game's scripts start before it turns them off,
    // and before the main menu, whose buttons read the saved audio settings once it has loaded them.
    GameObject appObj = Obj("app_controller", null, 0, 0, Tag.appController);
    // The app object carries an AudioSource with a 120-long song plus both songs for AudioManager;
    // AppController gets the roots built above.
    Audio(appObj, "song", 120);
    AudioManager audioManager = appObj.AddComponent<AudioManager>();
    audioManager.mainMenuSong = new AudioClip("main_menu_song", 120);
    audioManager.gameSong = new AudioClip("game_song", 120);
    AppController app = appObj.AddComponent<AppController>();
    app.cameras = cameras;
    app.mainChar = player;
    app.challenges = challenges;
    app.gameController = controller;
    app.sidekickFactory = sidekicks;
    app.ingameUiScene = ingameUi;
    app.gameScene = gameScene;
    app.hudScene = hud;

    // The main menu.
    GameObject menu = Obj("main_menu", null, 0, 200);
    GameObject title = Obj("main_title", menu, 0, 3);
    Sprite(title, "main_title");
    // The new game button has a 4 by 2 box and holds the play label, which the side menu also
    // gets.
    GameObject newGame = Obj("new_game_button", menu, 0, 0);
    Sprite(newGame, "new_game");
    Collider<BoxCollider2D>(newGame).size = new Vector2(4, 2);
    newGame.AddComponent<NewGameButton>();
    GameObject playLabel = Label("play_label", newGame, 0, 0, "menu.play");
    // Two volume buttons at x 6 and 7.5, y -4: i = 0 makes the music button and i = 1 the effects
    // button. Each starts on its kind_on sprite, with kind_off as mutedTexture.
    for (int i = 0; i < 2; i++) {
      string kind = i == 0 ? "music" : "effects";
      GameObject button = Obj(kind + "_button", menu, 6 + i * 1.5f, -4);
      Sprite(button, kind + "_on");
      Collider<BoxCollider2D>(button);
      VolumeButton volume = button.AddComponent<VolumeButton>();
      volume.type = i == 0 ? AudioManager.AudioType.MusicVolume : AudioManager.AudioType.EffectsVolume;
      volume.mutedTexture = new Sprite(kind + "_off");
    }
    // The next and previous buttons, at x 2 and -2 on the selector's row, both get the same
    // selector.
    GameObject language = Obj("language_selector", menu, 0, -3);
    language.AddComponent<TextMesh>();
    LanguageSelector selector = language.AddComponent<LanguageSelector>();
    GameObject next = Obj("next_language", menu, 2, -3);
    Collider<BoxCollider2D>(next);
    next.AddComponent<NextLanguageBtn>().selector = selector;
    GameObject previous = Obj("previous_language", menu, -2, -3);
    Collider<BoxCollider2D>(previous);
    previous.AddComponent<PreviousLanguageBtn>().selector = selector;

    // The block sits at x 10 of the menu, and its content starts inactive. The content holds the
    // missions, store, clear data and web buttons at y 2, 0, -2 and -4.
    GameObject menuBlock = Obj("menu_block", menu, 10, 0);
    GameObject content = Obj("menu_block_content", menuBlock, 0, 0, "Untagged", false);
    GameObject missionsButton = Obj("missions_button", content, 0, 2);
    missionsButton.AddComponent<MissionsButton>();
    Label("missions_label", missionsButton, 0, 0, "menu.missions");
    GameObject storeButton = Obj("store_button", content, 0, 0);
    storeButton.AddComponent<StoreButton>();
    Label("store_label", storeButton, 0, 0, "menu.store");
    GameObject clear = Obj("clear_data_button", content, 0, -2);
    Collider<BoxCollider2D>(clear);
    clear.AddComponent<ClearPlayerPrefsButton>();
    Label("clear_label", clear, 0, 0, "menu.clear");
    GameObject link = Obj("web_link", content, 0, -4);
    Sprite(link, "web");
    Collider<BoxCollider2D>(link);
    ExternalLinkButton linkButton = link.AddComponent<ExternalLinkButton>();
    linkButton.defaultSprite = new Sprite("web");
    linkButton.mouseOverSprite = new Sprite("web_over");
    linkButton.url = "https://example.com/";
    GameObject side = Obj("side_menu", menu, 8, 3);
    Sprite(side, "open_menu");
    Collider<BoxCollider2D>(side);
    // The side menu starts on the open_menu sprite, the same as openMenu, and gets the play label,
    // title, block and content.
    SideMenu sideMenu = side.AddComponent<SideMenu>();
    sideMenu.playGameLabel = playLabel;
    sideMenu.mainTitle = title;
    sideMenu.menuBlock = menuBlock;
    sideMenu.menuBlockContent = content;
    sideMenu.openMenu = new Sprite("open_menu");
    sideMenu.closeMenu = new Sprite("close_menu");
    // mainMenuScene is set only once the menu is complete.
    app.mainMenuScene = menu;
  }
}
