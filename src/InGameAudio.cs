/*
 * Catalog of sound clips filled in the Unity inspector and grouped by event: weapon launches and
 * impacts, weapon selection, radio chatter and alarms, voice-over lines, ship deaths, aircraft and
 * helicopter actions, rafts, ability activation and score screen audio. The class has no methods,
 * so other code reads its public fields directly. Events with several variants are stored as
 * lists, and single-sound events as one clip.
 */
using UnityEngine;
using System.Collections.Generic;

public class InGameAudio : MonoBehaviour
{
	/// <summary>
	/// Each list may hold any number of clips, including none; the class itself never picks from
	/// them or checks their count.
	/// </summary>
	public List<AudioClip> Explosions;
	public List<AudioClip> UnderExplosion;
	public List<AudioClip> MissileLaunch;
	public List<AudioClip> BombDrop;
	public List<AudioClip> NoAmmo;
	public List<AudioClip> HitExplosions;
	public List<AudioClip> HitGunImpact;
	public List<AudioClip> ArmidaleNavalGunLaunch;
	public List<AudioClip> TiconderogaNavalGunLaunch;
	public List<AudioClip> IowaNavalGunLaunch;
	public List<AudioClip> RocketLaunch;
	public List<AudioClip> FiftyCalLaunch;
	public List<AudioClip> SeventySixLaunch;
	
	/// <summary>
	/// Single clips for switching between the three weapon types named here.
	/// </summary>
	public AudioClip	CIWSSelect;
	public AudioClip	MissileSelect;
	public AudioClip	GunSelect;
	
	public AudioClip WarningBeep;
	
	public List<AudioClip> RadioChatterFX;
	public List<AudioClip> RadioChatterPhrases;
	public List<AudioClip> Alarms;
	public List<AudioClip> Screams;
	public List<AudioClip> JetAppears;
	
	// VO
	public AudioClip NoAmmunitionVO;
	public AudioClip VORTB;
	public List<AudioClip> VODamageCritical;
	public AudioClip VOContactsDetected;
	public AudioClip VOFinalEnemies;
	public List<AudioClip> VO50Percent;
	public List<AudioClip> JetBreakups;
	public List<AudioClip> JetCrashes;
	public List<AudioClip> EnemyRocketAppears;
	public List<AudioClip> EnemyRocketDeflects;
	
	// ship death
	public List<AudioClip> GenericExplosions;
	public AudioClip ReloadComplete;
	
	public AudioClip CIWSFire;
	
	// haarrier and helis
	public List<AudioClip> HarrierFire;
	public List<AudioClip> HarrierReady;
	public List<AudioClip> LynxDepthCharge;
	public List<AudioClip> TorpedoLaunch;
	public List<AudioClip> HarrierTakeoff;
	public List<AudioClip> HeliTakeoff;
	public List<AudioClip> EnemyHeliAppears;
	
	/// <summary>
	/// Voice-over lists for aircraft, paired with the takeoff sound lists above.
	/// </summary>
	public List<AudioClip> HarrierTakeoffVO;
	public List<AudioClip> HarrierJetSelected;
	public List<AudioClip> HeliAvailableVO;
	public List<AudioClip> HeliSelected;
	public List<AudioClip> HeliTakeoffVO;
	
	// Flagship critical
	public AudioClip VOFlagshipCritical;
	
	// secondary weapon stuff
	public AudioClip VOSecondaryReloading;
	public AudioClip VOProtectFriendlies;
	public AudioClip VOAbandonShip;
	public List<AudioClip> NoAmmoSecondary;
	
	// raft stuff
	public List<AudioClip> SuicideRaftEngine;
	public List<AudioClip> SuicideRaftScream;
	
	public List<AudioClip> MasonryExplosion;
	
	public List<AudioClip> Ping;
	
	public AudioClip ShipSinkingAlarm;
	// ability stuff
	public AudioClip AbilityActivated;
	/// <summary>
	/// One voice clip per ability, alongside the generic AbilityActivated sound above.
	/// </summary>
	public AudioClip VOAutoLoadActivated;
	public AudioClip VODamageControlActivated;
	public AudioClip VODoubleDamageActivated;
	public AudioClip VODualFireActivated;
	public AudioClip VOECMActivated;
	public AudioClip VONoDamageActivated;
	
	
	// score screen stuff
	public AudioClip ScoreScreenMusic;
	/// <summary>
	/// Together with the music clip above, these are the score screen cues: an intro hit, a score
	/// counting loop, cues for the second and third stars, and a lower loop.
	/// </summary>
	public AudioClip ScoreScreenIntroHit;
	public AudioClip ScoreScreenScoreLoop;
	public AudioClip ScoreScreenScoreStar2;
	public AudioClip ScoreScreenScoreStar3;
	public AudioClip SocreScreenScoreLowerLoop;
}
