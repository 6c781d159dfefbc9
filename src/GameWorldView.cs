using System.Collections.Generic;
using BattleGroupModel;
using UnityEngine;

public class GameWorldView : MonoBehaviour
{
	public static GameWorldView GameWorldStatic;
	public static RadioChatter RadioChatterStatic;

	public World World;
	public WorldObjects WorldObjects;
	public AudioHelper audioHelper;
	public StationaryParent StationaryParent;
	public Transform StationaryMovementParent;
	public List<GameObject> Attachments = new List<GameObject>();
	public List<HelpPointer> HelpPointers = new List<HelpPointer>();
	public List<AimInfo> currentAimPosition = new List<AimInfo>();
	public IPlayerWeapon currentWeapon;
	public IPlayerWeapon currentWeapon2;
	public bool IsPaused;
	public bool GameOver;
	public bool DEBUG_UIDisabled;
	public bool TurretDirectlyClicked;
	public bool VerticalMovement;
	public float GameTime;
	public float timeSinceLastFixedUpdate;
	public int CurrentLevel;
	public int NumEnemies;
	public List<EnemyCraftView> EnemyCrafts = new List<EnemyCraftView>();
	public List<PlayerCraftView> PlayerCrafts = new List<PlayerCraftView>();

	public static float GetZFromLayer(RenderLayer layer) { throw new System.NotImplementedException(); }
	public static Vector3 Rotate(Vector3 v, float degrees) { throw new System.NotImplementedException(); }

	public PoolObject InstantiateFromPool(PoolObject prefab, Vector3 position, Quaternion rotation) { throw new System.NotImplementedException(); }
	public void DestroyPooled(PoolObject obj) { throw new System.NotImplementedException(); }
	public Vector3 GetPlayerShipVelocity() { throw new System.NotImplementedException(); }
	public PlayerCraftView GetPrimaryShip() { throw new System.NotImplementedException(); }
	public PlayerCraftView GetSecondaryShip() { throw new System.NotImplementedException(); }
	public GameObject GetEnemy(IEnemy enemy) { throw new System.NotImplementedException(); }
	public IPlayerWeapon SelectedWeapon() { throw new System.NotImplementedException(); }
	public void WeaponSelected(IPlayerWeapon weapon, IPlayerWeapon weapon2 = null) { throw new System.NotImplementedException(); }
	public BattleGroupModel.Vector2 GetTurretDirection(IPlayerWeapon weapon) { throw new System.NotImplementedException(); }
	public bool AlwaysShowAimHelper(GameObjectType type) { throw new System.NotImplementedException(); }
	public bool ShowSelectionCursor() { throw new System.NotImplementedException(); }
	public void FriendlyDamaged(GameObject obj, float? hitPointsLeft, bool escort) { throw new System.NotImplementedException(); }
	public void PlayerCraftDied(PlayerCraftView craft) { throw new System.NotImplementedException(); }
	public void PlayNoAmmo(Vector3 position) { throw new System.NotImplementedException(); }
	public void SpawnStationary(string name, Vector3 position, Quaternion rotation, Vector3 scale) { throw new System.NotImplementedException(); }
	public void SecondaryTutorialRanOutOfTime() { throw new System.NotImplementedException(); }
	public void Pause() { throw new System.NotImplementedException(); }
	public void UnPause() { throw new System.NotImplementedException(); }
	public void ShowPauseMenu(bool show) { throw new System.NotImplementedException(); }
	public void ShowMenu() { throw new System.NotImplementedException(); }
	public Material GetMaterial(PlayerCraftType type) { throw new System.NotImplementedException(); }
	public Material GetShadowMaterial(PlayerCraftType type) { throw new System.NotImplementedException(); }
	public Material GetDamageMaterial(PlayerCraftType type) { throw new System.NotImplementedException(); }
	public Material GetTurret1Material(PlayerCraftType type) { throw new System.NotImplementedException(); }
	public Material GetTurret2Material(PlayerCraftType type) { throw new System.NotImplementedException(); }
	public Mesh GetLayer0Mesh(PlayerCraftType type) { throw new System.NotImplementedException(); }
	public Mesh GetLayer1Mesh(PlayerCraftType type) { throw new System.NotImplementedException(); }
	public Mesh GetLayer2Mesh(PlayerCraftType type) { throw new System.NotImplementedException(); }
	public Material GetLayer1Material(PlayerCraftType type) { throw new System.NotImplementedException(); }
	public Material GetLayer2Material(PlayerCraftType type) { throw new System.NotImplementedException(); }
	public Material GetLayer1ShadowMaterial(PlayerCraftType type) { throw new System.NotImplementedException(); }
	public Material GetLayer2ShadowMaterial(PlayerCraftType type) { throw new System.NotImplementedException(); }
	public Material GetLayer1DamageMaterial(PlayerCraftType type) { throw new System.NotImplementedException(); }
	public Material GetLayer2DamageMaterial(PlayerCraftType type) { throw new System.NotImplementedException(); }
}
