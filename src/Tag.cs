/*
 * Gathers tag strings as constants so tag lookups share one spelling; each value must match a tag
 * defined in the project, or the lookup fails. Ground, Stars, Tile and StartLevel pass the literal
 * "GameController" instead of game_controller, so changing that constant does not reach them.
 */
using UnityEngine;

public class Tag : MonoBehaviour {

    public const string appController = "AppController";
    public const string bgFactory = "BGFactory";
    public const string bgFishFactory = "BGFishFactory";
    public const string challengeManager = "ChallengeManager";
    public const string clickingBg = "ClickingBg";
    public const string enemy = "Enemy";
    public const string fire = "PlayerFire";
    public const string fireball = "Fireball";
    public const string fireshield = "PlayerFireball";
    public const string game_controller = "GameController";
    public const string game_over_menu = "GameOverMenu";
    public const string main_camera = "MainCamera";
    public const string mission_manager = "MissionManager";
    public const string pause_menu = "PauseMenu";
    public const string player = "Player";
    public const string power_up = "PowerUp";
    public const string sidekick = "Sidekick";
    public const string sidekick_factory = "SidekickFactory";
}
