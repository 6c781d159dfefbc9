using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BattleGroup.Helpers;
using BattleGroupModel;
using UnityEngine;

/// <summary>
/// The InGame scene's main object (beside ConversationManager, InGameAudio, AudioHelper and RadioChatter;
/// its collider is the sea). It builds the World for PlayerPrefHelper.LevelName and the chosen ships, runs
/// it in FixedUpdate unless paused, joins the views to the model's add and remove events, takes the
/// player's aim on the sea and fires the selected weapon on release, and shows the pause and end menus.
/// </summary>
public class GameWorldView : MonoBehaviour
{
	public static GameWorldView GameWorldStatic;
	public static RadioChatter RadioChatterStatic;

	// The z of each RenderLayer in enum order; lower is nearer the camera.
	static readonly float[] LayerZ = { 0, 0, -5, -30, -30, -10, -35, -70, -50, -15, -40, -80, -60, -15 };
	const float AimZ = -300;

	public PlayerCraftView PlayerCraftPrefab;
	public EnemyCraftView EnemyCraftPrefab;
	public EnemyMissileView EnemyMissilePrefab;
	public PlayerProjectileView PlayerProjectilePrefab;
	public PlayerProjectileAircraftView AircraftPrefab;
	public PooledObjects PooledObjects;
	public StationaryCreator StationaryCreator;
	public AimLine AimLinePrefab;
	public TargetPointer TargetPointerPrefab;
	public DamageArea DamageAreaPrefab;
	public NoAmmo NoAmmoPrefab;
	public SingleShipTutorial SingleShipTutorialPrefab;
	public SecondaryShipTutorial SecondaryShipTutorialPrefab;
	public GameObject PauseMenu;
	public GameObject EndMenu;
	public List<Star> Stars;

	// Looks by PlayerCraftType, indexed by (int)type - 1; a missing entry is null.
	public List<Material> ShipMaterials, ShipShadowMaterials, ShipDamageMaterials, Turret1Materials, Turret2Materials;
	public List<Material> Layer1Materials, Layer2Materials, Layer1ShadowMaterials, Layer2ShadowMaterials, Layer1DamageMaterials, Layer2DamageMaterials;
	public List<Mesh> Layer0Meshes, Layer1Meshes, Layer2Meshes;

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

	readonly GameObjectHelper<IPlayerCraft, PlayerCraftView> playerCrafts = new GameObjectHelper<IPlayerCraft, PlayerCraftView>();
	readonly GameObjectHelper<IEnemyCraft, EnemyCraftView> enemyCrafts = new GameObjectHelper<IEnemyCraft, EnemyCraftView>();
	readonly GameObjectHelper<IEnemyMissile, EnemyMissileView> enemyMissiles = new GameObjectHelper<IEnemyMissile, EnemyMissileView>();
	readonly GameObjectHelper<IPlayerProjectile, PlayerProjectileView> projectiles = new GameObjectHelper<IPlayerProjectile, PlayerProjectileView>();
	SimplePoolManager pool;
	ConversationManager conversation;
	SecondaryShipTutorial secondaryTutorial;
	bool singleTutorialShown;
	bool talking;
	float lastFixedUpdate;

	public IEnumerable<EnemyCraftView> EnemyCrafts { get { return enemyCrafts.Values; } }
	public IEnumerable<PlayerCraftView> PlayerCrafts { get { return playerCrafts.Values; } }
	public int NumEnemies { get { return WorldObjects.NumEnemies; } }

	void Awake()
	{
		GameWorldStatic = this;
		RadioChatterStatic = GetComponent<RadioChatter>();
		audioHelper = GetComponent<AudioHelper>();
		conversation = GetComponent<ConversationManager>();

		// The ships that PlayerPrefHelper holds from the last ship select sail (Splash names only the level);
		// with none chosen yet, the first ship sails, and the first level when none is named.
		string level = PlayerPrefHelper.LevelName == "" ? "Level1" : PlayerPrefHelper.LevelName, primary = PlayerPrefHelper.ShipNamePrimary;
		int.TryParse(level.Replace("Level", ""), out CurrentLevel);
		World = new World(name => ((TextAsset)Resources.Load(name)).text, level,
			primary == "" ? PlayerCraftType.vasper.ToString() : primary, PlayerPrefHelper.PrimaryShipAbility1Unlocked, PlayerPrefHelper.PrimaryShipAbility2Unlocked,
			PlayerPrefHelper.ShipNameSecondary, PlayerPrefHelper.SecondaryShipAbility1Unlocked, PlayerPrefHelper.SecondaryShipAbility2Unlocked);
		WorldObjects = World.WorldObjects;
		VerticalMovement = World.Level.WorldMovement.X == 0 && World.Level.WorldMovement.Y != 0;

		pool = new SimplePoolManager();
		for (int i = 0; i < PooledObjects.ObjectList.Count; i++)
		{
			pool.AddPool(PooledObjects.ObjectList[i], PooledObjects.GetCount(i));
		}

		// Player ships are made fresh (their Start runs Init); the others come from pools.
		playerCrafts.Init(WorldObjects.PlayerCraftAdded, WorldObjects.PlayerCraftRemoved, c => PlayerCraftPrefab, 0, null, null);
		enemyCrafts.Init(WorldObjects.EnemyCraftAdded, WorldObjects.EnemyCraftRemoved, e => EnemyCraftPrefab, 10,
			new List<EnemyCraftView> { EnemyCraftPrefab }, new List<int> { 10 });
		enemyMissiles.Init(WorldObjects.EnemyMissileAdded, WorldObjects.EnemyMissileRemoved, m => EnemyMissilePrefab, 10,
			new List<EnemyMissileView> { EnemyMissilePrefab }, new List<int> { 10 });
		projectiles.Init(WorldObjects.PlayerProjectileAdded, WorldObjects.PlayerProjectileRemoved, p => p.WeaponData.IsAircraft() ? AircraftPrefab : PlayerProjectilePrefab, 10,
			new List<PlayerProjectileView> { PlayerProjectilePrefab, AircraftPrefab }, new List<int> { 10, 2 });

		WorldObjects.PlayerCraftAdded.Add(PlayerCraftAdded);
		World.AddConversationListener(conversation.ConversationEvent);
		World.AddStationaryObjectListener(StationaryCreator.AddStationaryObject);
	}

	void FixedUpdate()
	{
		lastFixedUpdate = Time.time;
		if (IsPaused) return;

		World.Update(Time.fixedDeltaTime);
		GameTime = World.GameTime;
		if (World.PlayerWon() || World.DidPlayerLose())
		{
			EndGame();
		}
	}

	void Update()
	{
		// Turret clicks of this frame come after this.
		TurretDirectlyClicked = false;
		timeSinceLastFixedUpdate = Time.time - lastFixedUpdate;
		UpdateViews(playerCrafts);
		UpdateViews(enemyCrafts);
		UpdateViews(enemyMissiles);
		UpdateViews(projectiles);
	}

	static void UpdateViews<IT, T>(GameObjectHelper<IT, T> helper) where IT : IGameObject where T : GameObjectView<IT>
	{
		helper.UpdatePositions();
		helper.Update();
	}

	void PlayerCraftAdded(IPlayerCraft craft)
	{
		if (craft.PlayerCraftPosition == PlayerCraftPosition.Primary)
		{
			WeaponSelected(craft.Weapon1);
		}
		else if (craft.IsSecondaryShip)
		{
			// The secondary ship's hint stays until its first weapon fires or ten seconds pass.
			secondaryTutorial = Instantiate(SecondaryShipTutorialPrefab) as SecondaryShipTutorial;
			secondaryTutorial.Parent = playerCrafts.GetViewObject(craft);
			secondaryTutorial.SetDestroyTime(10);
		}
	}

	void EndGame()
	{
		GameOver = true;
		IsPaused = true;
		foreach (AimInfo aim in currentAimPosition) aim.Finished();
		currentAimPosition.Clear();
		PauseMenu.SetActiveRecursively(false);
		EndMenu.SetActiveRecursively(true);

		// A win earns a star, half the level's points a second, all of them a third.
		float score = GameWorld.Scores.GetPercentage(World.TotalPoints);
		StartCoroutine(ShowStars(World.PlayerWon() ? 1 + (score >= 0.5f ? 1 : 0) + (score >= 1 ? 1 : 0) : 0));
	}

	IEnumerator ShowStars(int count)
	{
		for (int i = 0; i < count && i < Stars.Count; i++)
		{
			// Each star's Start has run by the next frame.
			yield return new WaitForSeconds(0.5f);
			Stars[i].ShowFull();
		}
	}

	/// <summary>
	/// A conversation shows: the game pauses until it hides.
	/// </summary>
	public void Pause()
	{
		talking = IsPaused = true;
	}

	/// <summary>
	/// The conversation has hidden: the game goes on unless the pause menu shows.
	/// </summary>
	public void UnPause()
	{
		talking = false;
		IsPaused = PauseMenu.active;
	}

	/// <summary>
	/// ContinueButton passes true: the menu shows and the game pauses; false closes it and the game goes on
	/// unless a conversation shows. Once the game is over the end menu stays alone.
	/// </summary>
	public void ShowPauseMenu(bool show)
	{
		if (GameOver) return;
		PauseMenu.SetActiveRecursively(show);
		IsPaused = show || talking;
	}

	/// <summary>
	/// Escape (NewMouseMover) toggles the pause menu while the game is on.
	/// </summary>
	public void ShowMenu()
	{
		ShowPauseMenu(!PauseMenu.active);
	}

	void OnClick(OnClickInfo info)
	{
		if (TurretDirectlyClicked)
		{
			info.DontSelectAsMover = true;
			return;
		}
		if (conversation.shown)
		{
			conversation.Clicked();
			return;
		}
		if (IsPaused || currentWeapon == null) return;

		AimInfo aim = new AimInfo { inputID = info.inputID };
		aim.AimLine = InstantiateFromPool(AimLinePrefab, Vector3.zero, Quaternion.identity) as AimLine;
		if (currentWeapon2 != null)
		{
			aim.AimLine2 = InstantiateFromPool(AimLinePrefab, Vector3.zero, Quaternion.identity) as AimLine;
		}
		aim.TargetPointer = InstantiateFromPool(TargetPointerPrefab, Vector3.zero, Quaternion.identity) as TargetPointer;
		currentAimPosition.Add(aim);
		MoveAim(aim, info.position);
	}

	void OnMove(OnMoveInfo info)
	{
		AimInfo aim = currentAimPosition.Find(a => a.inputID == info.inputID);
		if (aim != null) MoveAim(aim, info.position);
	}

	void OnUp(OnUpInfo info)
	{
		AimInfo aim = currentAimPosition.Find(a => a.inputID == info.inputID);
		if (aim == null) return;

		currentAimPosition.Remove(aim);
		aim.Finished();
		if (IsPaused) return;

		Fire(currentWeapon, aim.Position);
		if (currentWeapon2 != null) Fire(currentWeapon2, aim.Position);
	}

	void MoveAim(AimInfo aim, Vector3 position)
	{
		aim.Position = new Vector3(position.x, position.y, AimZ);
		float size = currentWeapon.DamageRadius * 2;
		aim.TargetPointer.transform.position = aim.Position;
		aim.TargetPointer.transform.localScale = new Vector3(size, size, 1);
		SetAimLine(aim.AimLine, currentWeapon, aim.Position);
		if (aim.AimLine2 != null) SetAimLine(aim.AimLine2, currentWeapon2, aim.Position);
	}

	static void SetAimLine(AimLine line, IPlayerWeapon weapon, Vector3 target)
	{
		Vector3 from = weapon.Position.ToVector3Pos(target.z);
		line.transform.position = from;
		LineRenderer lineRenderer = line.GetComponent<LineRenderer>();
		lineRenderer.SetPosition(0, from);
		lineRenderer.SetPosition(1, target);
	}

	void Fire(IPlayerWeapon weapon, Vector3 position)
	{
		FireAtPositionResult result = weapon.FireAtPosition(position.ToVector2Pos());
		DamageArea area = InstantiateFromPool(DamageAreaPrefab, position, Quaternion.identity) as DamageArea;
		area.Init(weapon.DamageRadius * 2, result);
		if (result != FireAtPositionResult.Fired)
		{
			PlayNoAmmo(position);
			return;
		}

		if (secondaryTutorial != null && weapon == secondaryTutorial.Parent.GetWeapon1())
		{
			Destroy(secondaryTutorial.gameObject);
		}

		// The first shot of a one-ship fleet shows whether it can fire again or must reload.
		if (!singleTutorialShown && GetSecondaryShip() == null)
		{
			singleTutorialShown = true;
			SingleShipTutorial tutorial = Instantiate(SingleShipTutorialPrefab) as SingleShipTutorial;
			tutorial.Init(GetPrimaryShip(), weapon.NumRounds > 0, 3);
		}
	}

	public void SecondaryTutorialRanOutOfTime()
	{
		secondaryTutorial = null;
	}

	public IPlayerWeapon SelectedWeapon()
	{
		return currentWeapon;
	}

	public void WeaponSelected(IPlayerWeapon weapon, IPlayerWeapon weapon2 = null)
	{
		currentWeapon = weapon;
		// A large ship's second turret selects its second weapon alone.
		currentWeapon2 = weapon2 == weapon ? null : weapon2;
		foreach (PlayerCraftView craft in PlayerCrafts)
		{
			if (craft.GetWeapon1() == weapon) craft.PlaySelection1();
			else craft.StopAnimation1();
			if (craft.GetWeapon2() == weapon || craft.GetWeapon2() == weapon2) craft.PlaySelection2();
			else craft.StopAnimation2();
		}
	}

	public void PlayerCraftDied(PlayerCraftView craft)
	{
		if (currentWeapon != null && currentWeapon.Parent == craft.Model && PlayerCrafts.Any())
		{
			WeaponSelected(PlayerCrafts.First().GetWeapon1());
		}
	}

	public void FriendlyDamaged(GameObject obj, float? hitPointsLeft, bool escort)
	{
		if (escort) audioHelper.PlayVOProtectFriendlies();
	}

	public void PlayNoAmmo(Vector3 position)
	{
		InstantiateFromPool(NoAmmoPrefab, new Vector3(position.x, position.y, AimZ), Quaternion.identity);
		AudioHelper.PlayNoAmmo(position);
	}

	public PoolObject InstantiateFromPool(PoolObject prefab, Vector3 position, Quaternion rotation)
	{
		return pool.InstantiateFromPool(prefab, position, rotation);
	}

	public void DestroyPooled(PoolObject obj)
	{
		pool.DestroyFromPool(obj);
	}

	public void SpawnStationary(string name, Vector3 position, Quaternion rotation, Vector3 scale)
	{
		StationaryCreator.AddStationaryObject(name, position, rotation, scale);
	}

	public Vector3 GetPlayerShipVelocity()
	{
		return WorldObjects.WorldMovement.GetValueOrDefault().ToVector3();
	}

	public PlayerCraftView GetPrimaryShip()
	{
		return PlayerCrafts.FirstOrDefault(c => c.Model.PlayerCraftPosition == PlayerCraftPosition.Primary);
	}

	public PlayerCraftView GetSecondaryShip()
	{
		return PlayerCrafts.FirstOrDefault(c => c.Model.IsSecondaryShip);
	}

	public GameObject GetEnemy(IEnemy enemy)
	{
		Component view = enemy is IEnemyCraft ? (Component)enemyCrafts.GetViewObject((IEnemyCraft)enemy) : enemyMissiles.GetViewObject(enemy as IEnemyMissile);
		return view == null ? null : view.gameObject;
	}

	/// <summary>
	/// From the weapon to the aim under way, else the weapon's own heading.
	/// </summary>
	public BattleGroupModel.Vector2 GetTurretDirection(IPlayerWeapon weapon)
	{
		return currentAimPosition.Count > 0 ? currentAimPosition[0].Position.ToVector2Pos() - weapon.Position : weapon.Forward;
	}

	public bool AlwaysShowAimHelper(GameObjectType type)
	{
		return WorldObjects.AimIndicatorActivated(type);
	}

	/// <summary>
	/// The mouse is over a turret, which a click would select.
	/// </summary>
	public bool ShowSelectionCursor()
	{
		return Physics.RaycastAll(Camera.mainCamera.ScreenPointToRay(Input.mousePosition)).Any(hit => hit.collider.GetComponent<Turret>() != null);
	}

	public static float GetZFromLayer(RenderLayer layer)
	{
		return LayerZ[(int)layer];
	}

	public static Vector3 Rotate(Vector3 v, float degrees)
	{
		return Quaternion.Euler(0, 0, degrees) * v;
	}

	static T ForType<T>(List<T> list, PlayerCraftType type) where T : class
	{
		int index = (int)type - 1;
		return list != null && index >= 0 && index < list.Count ? list[index] : null;
	}

	public Material GetMaterial(PlayerCraftType type)
	{
		return ForType(ShipMaterials, type);
	}

	public Material GetShadowMaterial(PlayerCraftType type)
	{
		return ForType(ShipShadowMaterials, type);
	}

	public Material GetDamageMaterial(PlayerCraftType type)
	{
		return ForType(ShipDamageMaterials, type);
	}

	public Material GetTurret1Material(PlayerCraftType type)
	{
		return ForType(Turret1Materials, type);
	}

	public Material GetTurret2Material(PlayerCraftType type)
	{
		return ForType(Turret2Materials, type);
	}

	public Mesh GetLayer0Mesh(PlayerCraftType type)
	{
		return ForType(Layer0Meshes, type);
	}

	public Mesh GetLayer1Mesh(PlayerCraftType type)
	{
		return ForType(Layer1Meshes, type);
	}

	public Mesh GetLayer2Mesh(PlayerCraftType type)
	{
		return ForType(Layer2Meshes, type);
	}

	public Material GetLayer1Material(PlayerCraftType type)
	{
		return ForType(Layer1Materials, type);
	}

	public Material GetLayer2Material(PlayerCraftType type)
	{
		return ForType(Layer2Materials, type);
	}

	public Material GetLayer1ShadowMaterial(PlayerCraftType type)
	{
		return ForType(Layer1ShadowMaterials, type);
	}

	public Material GetLayer2ShadowMaterial(PlayerCraftType type)
	{
		return ForType(Layer2ShadowMaterials, type);
	}

	public Material GetLayer1DamageMaterial(PlayerCraftType type)
	{
		return ForType(Layer1DamageMaterials, type);
	}

	public Material GetLayer2DamageMaterial(PlayerCraftType type)
	{
		return ForType(Layer2DamageMaterials, type);
	}
}
