using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The rules and branches that the game's features rest on.</summary>
public class RuleTests : Game {
  [Fact]
  public void AvoidingPeppersCountsFromTheLastPepper() {
    Mission mission = SavedActive(new MAvoidPeppersFor30Seconds());
    NewGame();
    // The mission is read back from the active list, because that instance is the one the game
    // updates.
    mission = MissionManager.ActiveMissions[0];
    Run("wait 20", "send player AddPepper 1", "wait 20");
    // A pepper at 20 s restarts the 30 s count, so 20 s later it is not done and 30.5 s later it
    // is.
    Assert.False(mission.Accomplished);
    Run("wait 10.5");
    Assert.True(mission.Accomplished);
  }

  [Fact]
  public void OnlyFireballKillsCountForFireballMissions() {
    SavedActive(new MFireballKill5Fishes());
    NewGame();
    Mission mission = MissionManager.ActiveMissions[0];
    GameObject target = Player.Objects.First(o => o.tag == Tag.enemy);
    // Full power raises the shield, and kills by the shield must not count.
    Run("send player AddPepperPower 100", "down S", "wait 0.1", "up S");
    for (int i = 0; i < 5; i++) {
      target.SetActive(true);
      Run("send fireshield OnTriggerEnter2D " + target.name);
    }
    Assert.False(mission.Accomplished);
    Run("send player AddPepperPower -100", "wait 0.1");
    Find<CharacterAction>("player").spitFireball = true;
    for (int i = 0; i < 5; i++) {
      target.SetActive(true);
      // Each fireball costs 20, so 20 power spits one without reaching full power.
      Run("send player AddPepperPower 20", "down S", "wait 0.3", "up S");
      Run("send " + Player.Objects.First(o => o.tag == Tag.fireball).name + " OnTriggerEnter2D " + target.name);
    }
    Assert.True(mission.Accomplished);
  }

  [Fact]
  public void FullPowerRaisesTheShieldInsteadOfSpitting() {
    NewGame();
    Find<CharacterAction>("player").spitFireball = true;
    Run("send player AddPepperPower 100", "down S", "wait 0.3");
    Assert.True(Find<CharacterStatus>("player").fireShield);
    Assert.DoesNotContain(Player.Objects, o => o.tag == Tag.fireball);
  }

  [Fact]
  public void BricksAreRecycledInPlacementOrder() {
    NewGame();
    Transform first = Children("tier1").Single(b => b.gameObject.activeSelf);
    MovingEnemy fish = first.FindChild("fish").GetComponent<MovingEnemy>();
    fish.direction = Vector3.right;
    fish.speed = 5;
    Run("wait 6");
    Transform second = Children("tier1").Where(b => b != first && b.gameObject.activeSelf).OrderBy(b => b.position.x).First();
    Run("wait 4");
    // A brick more than 12 behind the camera is still kept while the first-placed brick has not
    // been recycled.
    Assert.True(At("character_camera").x - second.position.x > 12);
    Assert.True(second.gameObject.activeSelf);
    fish.transform.position = At("character_camera") - new Vector3(30, 0, 0);
    Run("wait 0.1");
    Assert.True(!first.gameObject.activeSelf || first.position.x > At("character_camera").x);
    Assert.True(!second.gameObject.activeSelf || second.position.x > At("character_camera").x);
  }

  [Fact]
  public void TooFewMissionsLeaveSlotsEmptyThatListingAndRestartingSkip() {
    // Every mission but MHit15Blowfish is unlocked, and all but MHit10Blowfish are accomplished,
    // so only one can fill a slot.
    foreach (string name in System.Enum.GetNames(typeof(MissionOrder)).Where(n => n != "MHit15Blowfish")) {
      Mission mission = (Mission)System.Activator.CreateInstance(typeof(Mission).Assembly.GetType(name));
      // The fields are private, so they are set by reflection before Save.
      typeof(Mission).GetField("_locked", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mission, false);
      typeof(Mission).GetField("_accomplished", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mission, name != "MHit10Blowfish");
      mission.Save();
    }
    PlayerPrefs.Save();
    Restart();
    NewGame();
    Assert.IsType<MHit10Blowfish>(MissionManager.ActiveMissions[0]);
    Assert.Null(MissionManager.ActiveMissions[1]);
    Assert.Equal(21, MissionManager.GetAllMissions().Count);
    Run("send game_controller RestartGame", "wait 0.1");
    Assert.False(GameStatus.GameOver);
    Assert.True(MissionManager.ActiveMissions[0].Active);
  }

  [Fact]
  public void NoSidekickIsLostBeyondThoseHeld() {
    NewGame();
    Run("send sidekicks LoseSidekick 1");
    // With no sidekick held, losing one leaves 0 and raises no event.
    Assert.Equal(0, Find<SidekickFactory>("sidekicks").GetRemainingLives());
    Assert.DoesNotContain(MonitoredVariables.PequenitoLost, events);
  }

  [Fact]
  public void AnUnknownLanguageFallsBackToEnglish() {
    // A saved name that is no known language.
    PlayerPrefs.SetString(Preferences.language, "Klingon");
    Run("load 3", "wait 0.1");
    Assert.Equal("English", Find<TextMesh>("language_selector").text);
    Assert.Equal("Play", Find<TextMesh>("play_label").text);
  }
}
