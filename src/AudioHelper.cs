/*
 * A single AudioHelper, set as the shared instance in Awake, exposes the scene's InGameAudio clips
 * through many thin Play methods. Each one chooses a placement and passes either a clip list,
 * which Pick narrows to one random clip, or a single clip to the core Play(clip, position,
 * parent). That core creates a GameObject with its own AudioSource, starts the clip, records the
 * source in the instance's playing list and schedules the object's destruction after the clip's
 * length. Static methods that read Clips need an awake helper, because Clips dereferences the
 * instance without a check.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the clips of the scene's InGameAudio: each Play picks one clip of its list at random and plays it
/// on a short-lived source at a position or on an object, and returns that source, or null when the list is
/// empty. Voice lines for conversations are loaded by file name from Resources (VO/ and VO/Patrol/).
/// </summary>
public class AudioHelper : MonoBehaviour
{
	/// <summary>
	/// Each Awake overwrites this, so the most recently woken helper serves every static call.
	/// </summary>
	private static AudioHelper instance;
	/// <summary>
	/// Read from the InGameAudio on the same GameObject.
	/// </summary>
	private InGameAudio clips;
	/// <summary>
	/// Holds the sources that are still alive; each is added in Play and also handed to
	/// RemoveFromListOnDeath together with this list.
	/// </summary>
	private List<AudioSource> playing = new List<AudioSource>();

	void Awake()
	{
		instance = this;
		clips = GetComponent<InGameAudio>();
	}

	private static AudioClip Pick(List<AudioClip> list)
	{
		// A null or empty list gives a null clip, so nothing plays and null is returned.
		// Random.Range with ints excludes the maximum, so a list of 3 yields index 0, 1 or 2.
		return list == null || list.Count == 0 ? null : list[Random.Range(0, list.Count)];
	}

	private static AudioSource Play(List<AudioClip> list, Vector3 position)
	{
		return Play(Pick(list), position, null);
	}

	private static AudioSource Play(List<AudioClip> list, GameObject parent)
	{
		// The sound starts at the parent's position and, being parented to it, then moves with it.
		return Play(Pick(list), parent.transform.position, parent.transform);
	}

	private static AudioSource Play(List<AudioClip> list)
	{
		return Play(Pick(list));
	}

	private static AudioSource Play(AudioClip clip)
	{
		// Placed at the main camera when there is one, and at the world origin otherwise.
		return Play(clip, Camera.mainCamera != null ? Camera.mainCamera.transform.position : Vector3.zero, null);
	}

	private static AudioSource Play(AudioClip clip, Vector3 position, Transform parent)
	{
		// Returns null without creating anything when no helper is awake or there is no clip.
		if (instance == null || clip == null)
			return null;
		GameObject obj = new GameObject("Audio " + clip.name);
		obj.transform.position = position;
		// The world position is set first; the Transform.parent setter keeps that world position
		// when parenting.
		obj.transform.parent = parent;
		AudioSource source = obj.AddComponent<AudioSource>();
		source.clip = clip;
		source.Play();
		obj.AddComponent<RemoveFromListOnDeath>().SetList(source, instance.playing);
		instance.playing.Add(source);
		// The object is destroyed after the clip's length, so a 2-second clip's source disappears
		// 2 seconds later.
		Destroy(obj, clip.length);
		return source;
	}

	private static InGameAudio Clips
	{
		// Dereferences instance unchecked, so this throws if no AudioHelper has woken yet.
		get { return instance.clips; }
	}

	public static AudioSource PlayExplosion(Vector3 position)
	{
		return Play(Clips.Explosions, position);
	}

	public static AudioSource PlayUnderExplosion(Vector3 position)
	{
		return Play(Clips.UnderExplosion, position);
	}

	public static AudioSource PlayHitExplosion(Vector3 position)
	{
		return Play(Clips.HitExplosions, position);
	}

	public static AudioSource PlayGenericExplosion(Vector3 position)
	{
		return Play(Clips.GenericExplosions, position);
	}

	public static AudioSource PlayMasonryExplosion(Vector3 position)
	{
		return Play(Clips.MasonryExplosion, position);
	}

	public static AudioSource PlayHitGunImpact(Vector3 position)
	{
		return Play(Clips.HitGunImpact, position);
	}

	public static AudioSource PlayIowaGunShot(Vector3 position)
	{
		return Play(Clips.IowaNavalGunLaunch, position);
	}

	public static AudioSource PlayNavalGunShot(Vector3 position)
	{
		return Play(Clips.ArmidaleNavalGunLaunch, position);
	}

	public static AudioSource Play50CalLaunch(Vector3 position)
	{
		return Play(Clips.FiftyCalLaunch, position);
	}

	public static AudioSource PlayWarningBeep(Vector3 position)
	{
		// WarningBeep is a single clip, so no random pick happens and no parent is used.
		return Play(Clips.WarningBeep, position, null);
	}

	public static AudioSource PlayJetBreakup(Vector3 position)
	{
		return Play(Clips.JetBreakups, position);
	}

	public static AudioSource PlayLynxDepthCharge(Vector3 position)
	{
		return Play(Clips.LynxDepthCharge, position);
	}

	public static AudioSource PlayHarrierFire(Vector3 position)
	{
		return Play(Clips.HarrierFire, position);
	}

	public static AudioSource PlayNoAmmo(Vector3 position)
	{
		return Play(Clips.NoAmmo, position);
	}

	public static AudioSource PlayNavalGunShot(GameObject obj, BattleGroupModel.WeaponType weaponType)
	{
		// Gun uses the Armidale launch clips, and every other weapon type uses the SeventySix
		// ones.
		return Play(weaponType == BattleGroupModel.WeaponType.Gun ? Clips.ArmidaleNavalGunLaunch : Clips.SeventySixLaunch, obj);
	}

	public static AudioSource PlayMissileLaunch(GameObject obj)
	{
		return Play(Clips.MissileLaunch, obj);
	}

	public static AudioSource PlayEnemyMissileLaunch(GameObject obj)
	{
		// Enemy launches share the player's MissileLaunch list.
		return Play(Clips.MissileLaunch, obj);
	}

	public static AudioSource PlayBombDrop(GameObject obj)
	{
		return Play(Clips.BombDrop, obj);
	}

	public static AudioSource PlayRocketLaunch(GameObject obj)
	{
		return Play(Clips.RocketLaunch, obj);
	}

	public static AudioSource PlayEnemyTorpedoLaunch(GameObject obj)
	{
		return Play(Clips.TorpedoLaunch, obj);
	}

	public static AudioSource PlayRocketAppears(GameObject obj)
	{
		return Play(Clips.EnemyRocketAppears, obj);
	}

	public static AudioSource PlayRocketDeflects(GameObject obj)
	{
		return Play(Clips.EnemyRocketDeflects, obj);
	}

	public static AudioSource PlayJetAppears(GameObject obj)
	{
		return Play(Clips.JetAppears, obj);
	}

	public static AudioSource PlayEnemyHeliAppears(GameObject obj)
	{
		return Play(Clips.EnemyHeliAppears, obj);
	}

	public static AudioSource PlaySuicideRaftScream(GameObject obj)
	{
		return Play(Clips.SuicideRaftScream, obj);
	}

	public static AudioSource PlayJetCrashes(GameObject obj)
	{
		return Play(Clips.JetCrashes, obj);
	}

	public static AudioSource PlayRadioChatterFX()
	{
		// From here on, the sounds are placed at the camera rather than in the world.
		return Play(Clips.RadioChatterFX);
	}

	public static AudioSource PlayRadioChatterPhrase()
	{
		return Play(Clips.RadioChatterPhrases);
	}

	public static AudioSource PlayPing()
	{
		return Play(Clips.Ping);
	}

	public static AudioSource PlayShipSinkingAlarm()
	{
		return Play(Clips.ShipSinkingAlarm);
	}

	public static AudioSource PlayHarrierReady()
	{
		return Play(Clips.HarrierReady);
	}

	public static AudioSource PlayHeliAvailableVO()
	{
		return Play(Clips.HeliAvailableVO);
	}

	public static AudioSource PlayHarrierTakeoff()
	{
		return Play(Clips.HarrierTakeoff);
	}

	public static AudioSource PlayHarrierTakeoffVO()
	{
		return Play(Clips.HarrierTakeoffVO);
	}

	public static AudioSource PlayHeliTakeoff()
	{
		return Play(Clips.HeliTakeoff);
	}

	public static AudioSource PlayHeliTakeOffVO()
	{
		return Play(Clips.HeliTakeoffVO);
	}

	public static AudioSource PlayAbilityActivated()
	{
		return Play(Clips.AbilityActivated);
	}

	public static AudioSource PlayVOAutoLoad()
	{
		return Play(Clips.VOAutoLoadActivated);
	}

	public static AudioSource PlayVOECM()
	{
		return Play(Clips.VOECMActivated);
	}

	public static AudioSource PlayVODamageControl()
	{
		return Play(Clips.VODamageControlActivated);
	}

	public static AudioSource PlayVODualFire()
	{
		return Play(Clips.VODualFireActivated);
	}

	public static AudioSource PlayVODoubleDamage()
	{
		return Play(Clips.VODoubleDamageActivated);
	}

	public static AudioSource PlayVONoDamage()
	{
		return Play(Clips.VONoDamageActivated);
	}

	public static AudioSource PlayVODialogue(string fileName)
	{
		// The clip is loaded by path under VO/. If nothing there loads as an AudioClip, the cast
		// gives null and null is returned.
		return Play(Resources.Load("VO/" + fileName) as AudioClip);
	}

	public static AudioSource PlayPatrolVODialogue(string fileName)
	{
		return Play(Resources.Load("VO/Patrol/" + fileName) as AudioClip);
	}

	/// <summary>
	/// These instance methods read their own clips field, but the core Play still needs the static
	/// instance and records the source in that instance's list.
	/// </summary>
	public AudioSource PlayVOAbandonShip()
	{
		return Play(clips.VOAbandonShip);
	}

	public AudioSource PlayVOFlaghsipCritical()
	{
		return Play(clips.VOFlagshipCritical);
	}

	public AudioSource PlayVOSecondaryCritical()
	{
		return Play(clips.VODamageCritical);
	}

	public AudioSource PlayNoSecondaryAmmunitionVO()
	{
		return Play(clips.NoAmmoSecondary);
	}

	public AudioSource PlayVOProtectFriendlies()
	{
		return Play(clips.VOProtectFriendlies);
	}

	public AudioSource PlayCIWSFire(Vector3 position)
	{
		// CIWSFire is a single clip, placed at the given position with no parent.
		return Play(clips.CIWSFire, position, null);
	}
}
