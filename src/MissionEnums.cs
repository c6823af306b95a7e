/*
 * Declares the game quantities that missions can watch and the order of missions. Most mission
 * groups are three steps of a rising target.
 */
using UnityEngine;

#region Key Values
public enum MonitoredVariables{
	/// <summary>
	/// Values count from zero in declaration order.
	/// </summary>
	MoveSpeed, CoinCollected, PepperPower, PepperCollected, Distance, CharacterHit, FireHit, PequenitoCollected, PequenitoLost, FireballUsed, FireShieldUsed, GameStarted, GameEnded, GamePaused, Time, BlowfishHit
}

/// <summary>
/// Inserting a member shifts every later value.
/// </summary>
public enum MissionOrder {
	MGet50Coins, MGet200Coins, MGet500Coins, 
	MSwim1000Meters, MSwim2000Meters, MSwim5000Meters, 
	MFireballKill5Fishes, MFireballKill15Fishes, MFireballKill25Fishes,
	MCollect1Pequenito, MCollect2Pequenitos, MCollect3Pequenitos,
	MGet5Peppers, MGet10Peppers, MGet15Peppers, MAvoidPeppersFor30Seconds, MAvoidPeppersFor60Seconds, MAvoidPeppersFor120Seconds,
	MHit5Blowfish, MHit10Blowfish, MHit15Blowfish
}
#endregion
