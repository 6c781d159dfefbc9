using System.Collections;
using System.Collections.Generic;
using BattleGroupModel;
using JsonFx.Json;
using UnityEngine;
using Vector2 = BattleGroupModel.Vector2;

public class EnemyCraftView : GameObjectView<IEnemyCraft>, IParentWithHeight
{
    static bool dontShootShown = false;
    private const float intoOceanDeathTime = 1f;
    private const float delayedDeathTime = 0.5f;
    private const float defaultHeight = 25f;

    ParticleEmitter fire;
    ParticleEmitter smoke;
    GameObject shadow;
    GameObject image;
    GameObject flash;
    GameObject turret;
    Transform ImageVertical1;
    Transform ImageVertical2;
    Transform imageFuselage;
    float height;
    bool isDead;
    Vector3 deadVelocity;
    Vector3 deathRotation;
    bool deadFlyFoward;
    float realDeathTime;
    float realTimeToDie;
    DeathType deathType;
    Material turretMaterial;
    Material imageLastUpdate;
    Material shadowLastUpdate;

    #region Exported Fields

    public enum DeathType
    {
        None,
        Instant,
        Breakup,
        Delayed,
        OceanCrash
    }

    public List<Material> CraftMaterials;
    public List<Material> CraftDamageMaterials;
    public List<Material> CraftShadowMaterials;
    public List<Material> CraftTurretMaterials;
    public List<Material> CraftBrokenMaterials;
    public List<Material> CraftBrokenShadowMaterials;
    public List<Material> CraftFuselageMaterials;
    public Material FencerSecondaryMaterial;
    public Material FencerSecondaryDamageMaterial;
    public Material FencerSecondaryShadowMaterial;
    public Material Type209SecondaryMaterial;
    public Material BlackjackSecondaryMaterial;
    public Material BlackjackSecondaryShadowMaterial;
    public Material SiloSecondaryMaterial;
    public Material TurretDamageMaterial;
    public List<Material> BuildingDamageMaterials;
    public Material DamageMaterial;
    public ParticleEmitter wake;
    public GameObject WingTipTrail;
    public GameObject Attachment;
    public GameObject MissileWarningPrefab;

    private GameObject missileWarning;
    public Material OilRigFlashMaterial;
    public Material TyphoonFlashMaterial;
    Vector2? lastDamagePosition = null;
    public List<Debris> DebrisPrefabs;
    GameObject smokeTrail;
    public List<Material> AttachmentMaterials;
    float randomRoll = 0;
    float targetRandomRoll = 0;
    public List<Material> BossOilRigMaterials;
    public List<Material> BossTypoonClosedMaterials;
    public List<Material> BossTypoonOpenedMaterials;

    public GameObject DontShootPrefab;
    #endregion
    
    bool hiddenLastFrame = true;
    float? lastInactiveTime = null;

    GameWorldView gameWorld;
    
    #region Unity exposed

    public bool DEBUG_IsInactive;
    public float DEBUG_Height;
    public int DEBUG_HitPoints;
    public UnityEngine.Vector2 DEBUG_Forward;
    public EnemyCraftMode DEBUG_Mode;

    private GameObject leftWingTipTrail;
    private GameObject rightWingTipTrail;

    #endregion

    public override RenderLayer RenderLayer
    {
        get
        {
            if (Model.IsBoss)
                return RenderLayer.EnemyLand;
            if (Model.IsLand)
                return RenderLayer.EnemyLand;
            if (Model.IsShip)
                return RenderLayer.EnemyShips;
            else
                return RenderLayer.EnemyAircraft;
        }
    }

    public float Height
    {
        get
        {
            if (Model == null)
                return 0;

            if (Model.IsShip)
                return height;

            if (Model.IsInactive())
                return 0;

            if (lastInactiveTime != null)
            {
                float timeSince = Time.time - lastInactiveTime.Value;
                float seconds = 2;
                float normalized = Mathf.Min(1, timeSince / seconds);
                return defaultHeight * normalized;
            }
            
            return height;
        }
    }

    public override void Init()
    {
        height = defaultHeight;
        fire = transform.FindChild("DamageSmokeEnemyCraft").FindChild("Fire").GetComponent<ParticleEmitter>();
        smoke = transform.FindChild("DamageSmokeEnemyCraft").Find("Smoke").GetComponent<ParticleEmitter>();
        Transform shadowTransform = transform.FindChild("Shadow");
        if (shadowTransform != null)
            shadow = shadowTransform.gameObject;
        image = transform.FindChild("Image").gameObject;
        flash = transform.FindChild("Flash").gameObject;
        turret = transform.FindChild("Turret").gameObject;
        smokeTrail = transform.FindChild("SmokeTrail").gameObject;
        Attachment = transform.FindChild("Attachment").gameObject;

        ImageVertical1 = transform.FindChild("ImageVertical1");
        ImageVertical2 = transform.FindChild("ImageVertical2");
        imageFuselage = transform.FindChild("ImageFuselage");

        SetMaterialsFromModel();
        SetTurretFromModel();
        SetupWingTips();
        InitPracticeTargetBob();

        SetupAttachment();

        gameWorld = GameWorldView.GameWorldStatic;

        Model.AddGameObjectDamagedListener((g, a, d) => OnDamageTaken(g, a, d));

        isDead = false;

        smokeTrail.SetActive(Model.EnemyType == EnemyType.HeavyHelicopter || Model.EnemyType == EnemyType.IK43Target);

        UpdateTail();
        PlayAudio();
        base.Init();
        UpdateSize();

        UpdateWake();

        CheckNotMoving();

        turretMaterial = GetTurretMaterial(Model.EnemyType);

        if (Model.EnemyType == EnemyType.HeavyHelicopter)
        {
            Model.AddMissileDeflectedLisetner(MissilDeflected);
        }

        SpawnDontShoot();

        SetupFlash();

        if (Model.EnemyType == EnemyType.TyphoonCommandVessel)
        {
            SetRenderQueue queue = image.GetComponent<SetRenderQueue>();
            queue.queue = 5000;
            queue.UpdateRenderQueue();
        }
        else if (Model.IsLand)
        {
            SetRenderQueue queue = image.GetComponent<SetRenderQueue>();
            queue.queue = 3000;
            queue.UpdateRenderQueue();
        }
    }

    private void SetupFlash()
    {
        if (Model.EnemyType == EnemyType.OilRig)
        {
            flash.renderer.material = OilRigFlashMaterial;
        }
        else if (Model.EnemyType == EnemyType.TyphoonCommandVessel)
        {
            flash.renderer.material = TyphoonFlashMaterial;
        }
        
        flash.GetComponent<SetRenderQueue>().UpdateRenderQueue();
    }

    private void SpawnDontShoot()
    {
        if (Model.EnemyType != EnemyType.OilRigTarget)
            return;

        if (dontShootShown)
            return;

        dontShootShown = true;

        GameObject instance = Instantiate(DontShootPrefab, transform.position, Quaternion.identity) as GameObject;
        instance.transform.parent = transform;
    }


    private void MissilDeflected (IEnemyCraft craft)
    {
        deflectedAudioSource = AudioHelper.PlayRocketDeflects(gameObject);
    }

    private void CheckNotMoving()
    {
        if (!NotMoving())
        {
            transform.parent = null;
            return;
        }

        if (transform.parent != null)
            return;

        gameWorld.StationaryParent.AddChild(transform, transform.position);
    }

    void UpdateTail()
    {
        if (ImageVertical1 != null && !Model.IsAirplane)
            ImageVertical1.renderer.enabled = false;

        if (ImageVertical2 != null && !Model.IsAirplane)
            ImageVertical2.renderer.enabled = false;
    }

    private void PlayAudio()
    {
        if (gameWorld.IsPaused)
            return;

        if (Model.EnemyType == EnemyType.IK54TargetSoundless)
            return;

        if (Model.IsAirplane)
        {
            AudioHelper.PlayJetAppears(gameObject);
        }
        else if (Model.EnemyType == EnemyType.HeavyHelicopter || Model.EnemyType == EnemyType.IK43Target)
        {
            AudioHelper.PlayRocketAppears(gameObject);
        }
        else if (Model.EnemyType == EnemyType.Helicopter)
        {
            AudioHelper.PlayEnemyHeliAppears(gameObject);
        }
        else if (Model.EnemyType == EnemyType.SuicideRaft)
        {
            doSuicideBoghammerAudioNextFrame = true;
        }
    }

    AudioSource deflectedAudioSource;
    bool doSuicideBoghammerAudioNextFrame = false;
    int suicideScreamsPlaying;
    private IEnumerator DoSuicideBoghammerAudio()
    {
        if (gameObject == null)
            yield break;

        if (suicideScreamsPlaying > 3)
            yield break;

        float distance = 550;

        int minRange = UnityEngine.Random.Range(350, 500);

        while (distance > minRange)
        {
            if (gameObject == null)
                yield break;

            if (Model.Target != null)
            {
                Vector2? targetPos = Model.Target.GetPosition(gameWorld.WorldObjects);
                if (targetPos != null)
                {
                    distance = (targetPos.Value - Model.Position).Magnitude();
                }
            }

            yield return new WaitForSeconds(0.2f);
        }

        if (gameObject == null)
            yield break;

        suicideScreamsPlaying++;

        AudioSource source = AudioHelper.PlaySuicideRaftScream(gameObject);
        if (source == null)
            yield break;

        yield return new WaitForSeconds(source.clip.length);

        suicideScreamsPlaying--;
    }


    public void Start()
    {
    }

    public void OnDisable()
    {
        if (wake != null)
            wake.ClearParticles();
    }

    void SetupWingTips()
    {
        if (WingTipTrail == null)
            return;

        AddWingTips();
    }

    void SetupAttachment()
    {
        if (string.IsNullOrEmpty(Model.EnemyData.AttachmentName))
        {
            Attachment.renderer.enabled = false;
            return;
        }

        Material material = GetAttachmentMaterial(Model.EnemyData.AttachmentName);
        if (material == null)
            return;

        Attachment.renderer.sharedMaterial = material;
        Attachment.transform.position = transform.position + Model.EnemyData.AttachmentPosition.ToVector3Pos();
        Attachment.transform.localScale = image.transform.localScale;
        Attachment.animation.Play();
        Attachment.renderer.enabled = true;

        SetRenderQueue queue = Attachment.GetComponent<SetRenderQueue>();
        if (queue != null)
            queue.UpdateRenderQueue();
    }

    Material GetAttachmentMaterial(string name)
    {
        foreach (Material material in AttachmentMaterials)
        {
            if (material.name.ToLower() != name.ToLower())
                continue;

            return material;
        }
        return null;
    }

    void AddWingTips()
    {
        if (QualityHelper.IsMediumQuality())
            return;

        iVector2 pair = Model.EnemyData.WingtipOffset;
        if (pair == null)
            return;

        RemoveWingTips();

        leftWingTipTrail = Instantiate(WingTipTrail) as GameObject;
        rightWingTipTrail = Instantiate(WingTipTrail) as GameObject;

        leftWingTipTrail.transform.parent = transform;
        rightWingTipTrail.transform.parent = transform;

        int top = pair.X;
        int bottom = pair.Y;
        leftWingTipTrail.transform.localPosition = new Vector3(bottom, -top, 0);
        rightWingTipTrail.transform.localPosition = new Vector3(bottom, top, 0);
    }

    void RemoveWingTips()
    {
        if (leftWingTipTrail != null)
        {
            Destroy(leftWingTipTrail.gameObject);
        }

        if (rightWingTipTrail != null)
        {
            Destroy(rightWingTipTrail.gameObject);
        }
    }

    #region from model

    Material GetCraftMaterial(EnemyType type)
    {
        bool oilRig = Model.EnemyType == EnemyType.OilRig;
        bool typhoon = Model.EnemyType == EnemyType.TyphoonCommandVessel;
        int index = ((int) type) - 1;        
        if (oilRig || typhoon)
        {
            var materials = oilRig ? BossOilRigMaterials : (Model.EnemyCraftMode == EnemyCraftMode.Closed ? BossTypoonClosedMaterials : BossTypoonOpenedMaterials);
            int maxIndex = deadBoss ? 2 : (Model.CurrentDamagePhase < 2) ? 0:1;
            index = Mathf.Min(maxIndex, materials.Count-1);
            return materials[index];
        }
        
        if (Model.EnemyCraftMode == EnemyCraftMode.Secondary)
        {
            if (type == EnemyType.BlackHawk)
                return FencerSecondaryMaterial;
            if (type == EnemyType.IK209Sub)
                return Type209SecondaryMaterial;
            if (type == EnemyType.Buccaneer)
                return BlackjackSecondaryMaterial;
            if (type == EnemyType.RocketSilo)
                return SiloSecondaryMaterial;
            return null;
        }

        if (index >= CraftMaterials.Count)
            return null;

        return CraftMaterials[index];
    }

    Material GetCraftFuselageMaterial(EnemyType type)
    {
        int index = ((int)type) - 1;
        if (index >= CraftFuselageMaterials.Count)
            return null;

        return CraftFuselageMaterials[index];
    }

    Material GetTurretMaterial(EnemyType type)
    {
        int index = ((int)type) - 1;
        if (index >= CraftTurretMaterials.Count)
            return null;
        return CraftTurretMaterials[index];
    }

    Material GetBrokenShadowMaterial(EnemyType type)
    {
        int index = ((int)type) - 1;
        if (index >= CraftBrokenShadowMaterials.Count)
            return null;

        Material material = CraftBrokenShadowMaterials[index];
        if (material != null)
            return material;

        return GetShadowCraftMaterial(type);
    }

    Material GetBrokenMaterial(EnemyType type)
    {
        int index = ((int)type) - 1;
        if (index >= CraftBrokenMaterials.Count)
            return null;

        Material material = CraftBrokenMaterials[index];
        if (material != null)
            return material;

        Material damageMaterial = GetDamageCraftMaterial(type);
        if (damageMaterial != null)
            return damageMaterial;

        return GetCraftMaterial(type);
    }

    Material GetDamageCraftMaterial(EnemyType type)
    {
        if (Model.EnemyCraftMode == EnemyCraftMode.Secondary)
        {
            if (type == EnemyType.BlackHawk)
                return FencerSecondaryDamageMaterial;
            if (type == EnemyType.IK209Sub)
                return Type209SecondaryMaterial;
            if (type == EnemyType.Buccaneer)
                return BlackjackSecondaryMaterial;
            if (type == EnemyType.RocketSilo)
                return SiloSecondaryMaterial;
            return null;
        }

        if (Model.EnemyType == EnemyType.IK194)
        {
            return BuildingDamageMaterials[0];
        }
        if (Model.EnemyType == EnemyType.IK195)
        {
            return BuildingDamageMaterials[1];
        }
        if (Model.EnemyType == EnemyType.IK196)
        {
            return BuildingDamageMaterials[2];
        }
        if (Model.EnemyType == EnemyType.IK221)
        {
            return BuildingDamageMaterials[3];
        }
        if (Model.EnemyType == EnemyType.IK222)
        {
            return BuildingDamageMaterials[4];
        }
        int index = ((int)type) - 1;
        if (index >= CraftDamageMaterials.Count)
            return null;

        return CraftDamageMaterials[index];

    }

    Material GetShadowCraftMaterial(EnemyType type)
    {
        int index = ((int) type) - 1;

        if (Model.EnemyCraftMode == EnemyCraftMode.Secondary)
        {
            if (type == EnemyType.BlackHawk)
                return FencerSecondaryShadowMaterial;

            if (type == EnemyType.Buccaneer)
                return BlackjackSecondaryShadowMaterial;

            return null;
        }

        if (index >= CraftShadowMaterials.Count)
            return null;

        return CraftShadowMaterials[index];
    }

    void SetMaterialsFromModel()
    {
        if (Model == null)
            return;

        if (shadow != null)
            shadow.renderer.enabled = true;

        bool isPlayingAnimation = (image.animation != null && image.animation.isPlaying);
        image.renderer.enabled = (!Model.IsHidden || isPlayingAnimation) && image.renderer.material != null;
        Material cleanMaterial = GetCraftMaterial(Model.EnemyType);
        DamageMaterial = GetDamageCraftMaterial(Model.EnemyType);

        bool MoreThanHalf = Model.HitPoints < 1 || (Model.HitPoints == 1 && Model.EnemyData.HitPoints > 1);
        if (MoreThanHalf)
        {
            if (DamageMaterial != null && imageLastUpdate != DamageMaterial)
            {
                imageLastUpdate = DamageMaterial;
                image.renderer.material = DamageMaterial;
                SetRenderQueue queue = image.GetComponent<SetRenderQueue>(); 
                if (queue != null)
                {
                    queue.UpdateRenderQueue();
                }
            }
            else if (cleanMaterial == null)
            {
                image.renderer.enabled = false;
            }

            if (IsTurret())
            {
                turretMaterial = TurretDamageMaterial;
            }
        }
        else
        {
            if (cleanMaterial != null && imageLastUpdate != cleanMaterial)
            {
                imageLastUpdate = cleanMaterial;
                image.renderer.material = cleanMaterial;
                SetRenderQueue queue = image.GetComponent<SetRenderQueue>();
                if (queue != null)
                {
                    queue.UpdateRenderQueue();
                }
            }
            if (cleanMaterial == null)
            {
                image.renderer.enabled = false;
            }
        }

        Material shadowMaterial = GetShadowCraftMaterial(Model.EnemyType);
        if (shadow != null)
        {
            if (shadowMaterial == null)
            {
                shadow.renderer.enabled = false;
            }
            else
            {
                if (shadowMaterial != shadowLastUpdate)
                {
                    shadowLastUpdate = shadowMaterial;
                    shadow.renderer.material = shadowMaterial;
                }
            }
        }
    }

    private bool IsTurret()
    {
        return Model.EnemyType == EnemyType.RocketSilo || Model.EnemyType == EnemyType.IK213TurretTarget || Model.EnemyType == EnemyType.IK217Turret;
    }

    void SetTurretFromModel()
    {
        Material material = turretMaterial;
        if (material == null)
        {
            turret.renderer.enabled = false;
            return;
        }

        turret.renderer.enabled = !Model.EnemyData.TurretVisibleInSecondaryOnly || Model.EnemyCraftMode == EnemyCraftMode.Secondary;
        turret.renderer.sharedMaterial = material;
        turret.GetComponent<SetRenderQueue>().UpdateRenderQueue();
    }
    #endregion


    public void Update()
    {
        if (isDead)
        {
            if (deathType == DeathType.OceanCrash)
            {
                float timeLeft = realDeathTime - Time.time;
                height = defaultHeight * timeLeft / realTimeToDie;
            }
            
            if (DamageMaterial != null)
            {
                image.renderer.sharedMaterial = DamageMaterial;
            }
            transform.rotation *= Quaternion.Euler(deathRotation * Time.deltaTime);
            if (deadFlyFoward)
            {
                transform.position += transform.right * Time.deltaTime * Model.Speed * UnityEngine.Random.Range(0.5f, 1.5f);
            }
            else
            {
                transform.position += deadVelocity * Time.deltaTime;
            }

            if (Time.time > realDeathTime)
            {
                SpawnSplashExplosion();
                KillInternal();
            }

            // for secondary crashes
            CheckForDamage();
        }
        else
        {
            height = Model.NormalizedHeight * defaultHeight;
            if (doSuicideBoghammerAudioNextFrame)
            {
                doSuicideBoghammerAudioNextFrame = false;
                StartCoroutine(DoSuicideBoghammerAudio());
            }
        }

        if (!Model.IsInactive())
        {
            UpdateWake();
            UpdateTurretRotation();
            SetMaterialsFromModel();

            UpdateWingTip();
            UpdateAnimationForCraftMode();
            UpdateRandomRoll();
        }
        else
        {
            lastInactiveTime = Time.time;
        }
        UpdateSizeForHeight();
        SetTurretFromModel();

        smokeTrail.SetActive(Model.EnemyType == EnemyType.HeavyHelicopter || Model.EnemyType == EnemyType.IK43Target);
        
        DEBUG_UpdateDebugData();
    }

    private float lastFrameHeight = 0;
    private void UpdateSizeForHeight()
    {
        if (Height != lastFrameHeight)
            UpdateSize();
        lastFrameHeight = Height;
    }

    void UpdateRandomRoll()
    {
        if (Model.Velocity.MagnitudeSquared() < 0.1f)
            return;

        float speed = 1f * Time.deltaTime;
        randomRoll = Mathf.MoveTowards(randomRoll, targetRandomRoll, speed);
    }

    int everyFrame = 0;
    bool goingUp;
    bool deadBoss;
    private void UpdateAnimationForCraftMode()
    {
        if (hiddenLastFrame == Model.IsHidden || image.animation == null)
            return;

        if (Model.EnemyType != EnemyType.IK209Sub && Model.EnemyType != EnemyType.TyphoonCommandVessel)
            return;

        if (!Model.IsHidden)
        {
            image.animation.Play("SubFadeIn");
        }
        else
        {
            image.renderer.enabled = image.renderer.material != null;
            image.animation.Play("SubFadeOut");
            if (flash != null)
            {
                flash.animation.Stop();
                flash.renderer.enabled = false;
            }
        }
        hiddenLastFrame = Model.IsHidden;
    }

    private void UpdateWingTip()
    {
        bool shouldEmit = Model.Turning;
        shouldEmit = false;

        if (leftWingTipTrail != null)
        {
            leftWingTipTrail.GetComponent<TimedTrailRenderer>().emit = shouldEmit;
        }

        if (rightWingTipTrail != null)
        {
            rightWingTipTrail.GetComponent<TimedTrailRenderer>().emit = shouldEmit;
        }
    }

    private void DEBUG_UpdateDebugData()
    {
        DEBUG_IsInactive = Model.IsInactive();
        DEBUG_Height = height;
        DEBUG_HitPoints = Model.HitPoints;
        DEBUG_Forward = Model.Forward.ToVector3Pos();
        DEBUG_Mode = Model.EnemyCraftMode;

    }

    void UpdateTurretRotation()
    {
        if (turret == null || !turret.renderer.enabled || Model.Target == null)
            return;

        Vector2? targetPosition = Model.Target.GetPosition(gameWorld.WorldObjects);
        if (targetPosition == null)
            return;

        if (Model.EnemyData.StopAndFireAtFinalDestination && Model.CurrentWaypoint != null)
        {
            turret.transform.right = Model.Forward.ToVector3Pos();
        }
        else
        {
            Vector2 delta = targetPosition.Value - Model.Position;
            Vector2 direction = delta.Normalize();
            turret.transform.right = direction.ToVector3Pos();
        }

        if (Model.EnemyData.TurretPosition == null)
            return;

        Vector3 offset = Model.EnemyData.TurretPosition.ToVector3Pos();
        turret.transform.position = transform.position + transform.right * offset.x + transform.forward * offset.y + Vector3.back;

        turret.transform.localScale = new Vector3(Model.EnemyData.TurretSize, Model.EnemyData.TurretSize, 1);
    }

    private void UpdateWake()
    {
        if (wake == null || gameWorld == null || gameWorld.WorldObjects == null || gameWorld.WorldObjects.WorldMovement == null)
            return;

        wake.emit = Model.IsShip && !Model.IsInactive() && !Model.IsHidden;
    }

    float GetMaxSize()
    {
        if (Model.EnemyData.Size == 0)
        {
            return 64;
        }

        return Model.EnemyData.Size;
    }

    void UpdateSize()
    {
        if (Model.IsInactive())
        {
            lastInactiveTime = Time.time;
        }

        float max = GetMaxSize();
        float shadow = 0.75f * max;
        if (this.shadow != null)
        {
            if (Model.EnemyType == EnemyType.OilRig)
            {
                this.shadow.transform.localScale = new Vector3(max, max, 1);
            }
            else
            {
                this.shadow.transform.localScale = new Vector3(shadow, shadow, 1);
            }
        }

        float min = 0.75f * max;
        float imageScale = Mathf.Lerp(min, max, Height / defaultHeight);
        image.transform.localScale = new Vector3(imageScale, imageScale, 1);
        flash.transform.localScale = new Vector3(imageScale, imageScale, 1);

        Attachment.transform.localScale = new Vector3(imageScale, imageScale, 1);

        imageFuselage.transform.localScale = new Vector3(imageScale, imageScale / 4f, 1);
    }

    Vector3 bobPosition = Vector3.zero;
    float maxBob = 5;
    internal override void UpdateFromModel()
    {
        CheckNotMoving();
        
        base.UpdateFromModel();

        transform.right = Model.Forward.ToVector3(0);
        UpdateRoll();

        CheckIfCloseToPlayer();
        CheckForDamage();
        UpdatePraticeTargetBob();
        PostUpdateFromModel();
    }

    void UpdateRoll()
    {
        if (!Model.IsAirplane)
            return;

        if (QualityHelper.IsMediumQuality())
            return;

        float maxRoll = Model.IsLargePlane ? 5 : 30;
        float timedRoll = 10;
        float totalRoll = timedRoll * randomRoll + maxRoll * Model.NormalizedTurnAmount;
        transform.RotateAround(transform.right, totalRoll * Mathf.Deg2Rad);
    }

    void UpdatePraticeTargetBob()
    {
        if (Model.EnemyType != EnemyType.IK54TargetSoundless)
            return;

        float speed = 5;
        if (goingUp)
        {
            bobPosition.y += speed * Time.deltaTime;
        }
        else
        {
            bobPosition.y -= speed * Time.deltaTime;
        }

        if (goingUp && bobPosition.y > maxBob)
        {
            goingUp = false;
        }
        else if (!goingUp && bobPosition.y < -maxBob)
        {
            goingUp = true;
        }

        transform.position += bobPosition;
    }

    void InitPracticeTargetBob()
    {
        bobPosition.y = UnityEngine.Random.Range(-maxBob, maxBob);
    }

    void CheckIfCloseToPlayer()
    {
        if (!Model.IsCloseToPlayer || missileWarning != null)
            return;

        if (gameWorld.DEBUG_UIDisabled)
            return;

        missileWarning = Instantiate(MissileWarningPrefab, transform.position + Vector3.back * 5, Quaternion.identity) as GameObject;
        missileWarning.transform.parent = transform;
        if (missileWarning.animation != null)
        {
            missileWarning.animation.Play();
        }
        
        AudioHelper.PlayWarningBeep(transform.position);
    }

    void CheckForDamage()
    {
        float hitPointPercent = (float)Model.HitPoints / (float)Model.EnemyData.HitPoints;
        if (hitPointPercent <= 0.8f && !Model.IsHidden)
        {
            // start 80% health
            fire.emit = true;
            smoke.emit = true;

            float modifier = QualityHelper.IsMediumQuality() ? 0.5f : 1.5f;

            float percent = (1 - hitPointPercent);
            fire.minEmission = 100f * percent * modifier;
            fire.maxEmission = 110f * percent * modifier;
            smoke.minEmission = 100f * percent * modifier;
            smoke.maxEmission = 100f * percent * modifier;

            fire.minSize = 15 * percent;
            fire.maxSize = 20 * percent;
            smoke.minSize = 15 * percent;
            smoke.maxSize = 20 * percent;
        }
        else
        {
            fire.emit = false;
            smoke.emit = false;
        }
    }

    public override void Kill()
    {
        if (missileWarning != null)
        {
            Destroy(missileWarning);
        }

        if (deflectedAudioSource != null)
        {
            Destroy(deflectedAudioSource);
        }

        bool isTargetThatCantDie = Model.EnemyType == EnemyType.InfluenceTargetDeletable || Model.EnemyType == EnemyType.InfluenceAntiLandTarget;
        if (!Model.WentOutOfBounds && !isTargetThatCantDie)
        {
            SpawnSecondaryExplosion(HitType.NoSound, false);
            DoDeathBasedOnLastDamage(Model.EnemyType == EnemyType.HeavyHelicopter ? DeathType.Instant : (DeathType?) null);
        }
        else
        {
            KillInternal();
        }
    }

    protected void SpawnInstantDeathExplosion(HitType hit)
    {
        if (Model.WentOutOfBounds)
            return;
        if (SecondaryExplosionPrefabReal == null)
            return;

        SpawnSecondaryExplosion(hit, true);

        if (ExplosionBitPrefabSimple == null)
            return;

        Vector3 vel = Model.Velocity.ToVector3Pos();

        int times = UnityEngine.Random.Range(2, 5);
        for (int i = 0; i < times; i++)
        {

            Vector3 bitVelocity = GameWorldView.Rotate(vel, UnityEngine.Random.Range(-30, 30));
            bitVelocity *= UnityEngine.Random.Range(0.75f, 2.5f);

            Vector3 dir = bitVelocity;
            dir.Normalize();

            if (vel.magnitude < 10)
            {
                bitVelocity = GameWorldView.Rotate(Vector3.right * UnityEngine.Random.Range(50f, 120f), UnityEngine.Random.Range(0, 360));
            }

            ExplosionBit bit = gameWorld.InstantiateFromPool(ExplosionBitPrefabSimple, transform.position + Vector3.back*10 + dir * 20, transform.rotation) as ExplosionBit;
            if (bit == null)
                return;

            bit.SetVelocity(bitVelocity);
        }
    }

    void DoDeathBasedOnLastDamage(DeathType? forcedDeathType)
    {
        if (lastDamagePosition == null || !string.IsNullOrEmpty(Model.ReplaceWithStationaryOnDeath) || Model.IsLand)
        {
            deathType = DeathType.Instant;
            KillInternal();
            return;
        }

        if (forcedDeathType != null)
        {
            deathType = forcedDeathType.Value;
        }
        else
        {
            float distance = (Model.Position - lastDamagePosition.Value).Magnitude();
            deathType = GetDeathTypeFromDistance(distance);
        }

        DoDeath();
    }

    public DeathType GetDeathTypeFromDistance(float distance)
    {
        if (Model.EnemyType == EnemyType.IK54TargetSoundless)
        {
            bool doBreakup = UnityEngine.Random.Range(0, 100) < 50;
            return doBreakup ? DeathType.Breakup : DeathType.Instant;
        }

        if (!Model.IsAirplane)
            return DeathType.Instant;

        if (Model.EnemyType == EnemyType.Bomber || Model.EnemyType == EnemyType.Buccaneer)
            return DeathType.Instant;

        if (distance < 35)
            return DeathType.Instant;

        if (distance < 55)
            return DeathType.Breakup;

        return DeathType.OceanCrash;
    }

    void KillInternal()
    {
        fire.particleEmitter.ClearParticles();
        smoke.particleEmitter.ClearParticles();

        if (!Model.WentOutOfBounds)
        {
            if (deathType == DeathType.Instant)
            {
                if (Model.IsBuilding)
                {
                    SpawnInstantDeathExplosion(HitType.Masonry);
                }
                else
                {
                    SpawnInstantDeathExplosion(HitType.HitExplsion);
                }
            }

            if (deathType == DeathType.Breakup && string.IsNullOrEmpty(Model.ReplaceWithStationaryOnDeath) && !Model.IsLand && !Model.IsShip && Model.EnemyType != EnemyType.ArmoredTruck)
            {
                CreateDebris();
            }

            if (!string.IsNullOrEmpty(Model.ReplaceWithStationaryOnDeath))
            {
                SpawnStationaryToReplace(Model.ReplaceWithStationaryOnDeath);
            }
        }

        RemoveWingTips();

        if (Model.IsBoss)
        {
            deadBoss = true;
            image.renderer.material = GetCraftMaterial(Model.EnemyType);
            SetRenderQueue queue = image.GetComponent<SetRenderQueue>(); 
            if (queue != null)
            {
                queue.UpdateRenderQueue();
            }
            flash.animation.Stop();
            flash.renderer.enabled = false;
            return; // don't hide the boss
        }

        base.Kill();
    }

    void SpawnStationaryToReplace(string stationaryName)
    {
        gameWorld.SpawnStationary(stationaryName, transform.position, transform.rotation, image.transform.localScale);
    }

    void CreateDebris()
    {
        if (QualityHelper.IsLowQuality())
            return;

        if (Model.IsAirplane)
        {
            AudioHelper.PlayJetBreakup(transform.position);
        }

        int shouldCreateDebris = UnityEngine.Random.Range(0, 100);
        if (shouldCreateDebris < 50)
            return;

        Vector3 offsetAmount = transform.right * image.transform.localScale.x * 0.333f;
        offsetAmount = Quaternion.Euler(0,0,45) * offsetAmount;

        for (int i = 0; i < DebrisPrefabs.Count; i++)
        {
            int pieceShouldBeCreated = UnityEngine.Random.Range(0, 100);
            if (pieceShouldBeCreated < 75)
            {
                SpawnDebrisPiece(offsetAmount, i);
            }
            Quaternion offsetRotation = Quaternion.Euler(0, 0, 90);
            offsetAmount = offsetRotation * offsetAmount;
        }
    }

    void SpawnDebrisPiece(Vector3 offsetAmount, int i)
    {
        Debris piece = Instantiate(DebrisPrefabs[i], transform.position + offsetAmount + Vector3.back * i, transform.rotation) as Debris;
        piece.SetVelocity(GetRandomVelocityForDebris(), GetRandomDeathRotationForDebris(deathRotation));
        piece.SetDeathType(deathType);

        if (shadow != null)
        {
            piece.SetShadowMaterial(GetBrokenShadowMaterial(Model.EnemyType));
            SetRenderQueue queue = piece.GetComponent<SetRenderQueue>();
            if (queue != null)
            {
                queue.UpdateRenderQueue();
            }
        }
        piece.renderer.sharedMaterial = GetBrokenMaterial(Model.EnemyType);
    }

    Vector3 GetRandomDeathRotationForDebris(Vector3 deathRotation)
    {
        int possibleMaxRotation = 60;
        int offsetOfRotation =  UnityEngine.Random.Range(-possibleMaxRotation, possibleMaxRotation);
        return new Vector3(deathRotation.x, deathRotation.y, deathRotation.z + offsetOfRotation);
    }

    Vector3 GetRandomVelocityForDebris()
    {
        int offsetRange = 40;

        if (Model.IsShip)
            return new Vector3(UnityEngine.Random.Range(-offsetRange, offsetRange), UnityEngine.Random.Range(-offsetRange, offsetRange), 0);

        return new Vector3(Model.Velocity.X + UnityEngine.Random.Range(-offsetRange, offsetRange), Model.Velocity.Y + UnityEngine.Random.Range(-offsetRange, offsetRange), 0);
    }

    void DoDeath()
    {
        switch (deathType)
        {
            case DeathType.Instant:
                KillInternal();
                break;
            case DeathType.Breakup:
                KillInternal();
                break;
            case DeathType.Delayed:
                DoSpecialDeath();
                break;
            case DeathType.OceanCrash:
                DoSpecialDeath();
                break;
        }
    }

    void DoSpecialDeath()
    {
        isDead = true;
        deadVelocity = new Vector3(Model.Velocity.X, Model.Velocity.Y, 0);
        deadFlyFoward = false;

        float rot = deadFlyFoward ? 45 : 90;
        float dir = UnityEngine.Random.Range(-rot, rot);
        if (dir > 0)
        {
            dir = Mathf.Max(20, dir);
        }
        else if (dir < 0)
        {
            dir = Mathf.Min(-20, dir);
        }

        deathRotation = new Vector3(0, 0, dir);

        float length = (deathType == DeathType.OceanCrash ? intoOceanDeathTime : delayedDeathTime);

        realDeathTime = Time.time + length;
        realTimeToDie = length;

        if ((deathType == DeathType.OceanCrash || deathType == DeathType.Delayed) && Model.IsAirplane)
        {
            AudioSource crashSource = AudioHelper.PlayJetCrashes(gameObject);
            if (crashSource != null)
            {
                realDeathTime = Time.time + crashSource.clip.length;
                realTimeToDie = crashSource.clip.length;
            }
        }
        else
        {
            AudioHelper.PlayExplosion(transform.position);
        }
    }

    void OnDamageTaken(IGameObject gameObject, int amount, Vector2? damageOrigin)
    {
        if (amount == 0)
        {
            DoFlash();
            return;
        }
        if (Model.EnemyType == EnemyType.OilRigTarget)
        {
            gameWorld.FriendlyDamaged(this.gameObject, null, true);
        }

        if (damageOrigin != null)
        {
            lastDamagePosition = damageOrigin;
            bool isFacingAway = (damageOrigin.Value - Model.Position).Dot(Model.Right) < 0;
            if (isFacingAway)
            {
                randomRoll = -1;
            }
            else
            {
                randomRoll = 1;
            }
        }

        if (Model.HitPoints != 0)
        {
            if (Model.IsBuilding)
            {
                SpawnSecondaryExplosion(HitType.Masonry, true);
            }
            else
            {
                SpawnSecondaryExplosion(HitType.HitExplsion, true);
            }
        }

        DoFlash();
    }

    void DoFlash()
    {
        if (Model.EnemyType != EnemyType.OilRig && Model.EnemyType != EnemyType.TyphoonCommandVessel)
            return;

        if (flash == null || flash.animation == null)
            return;

        if (!flash.animation.isPlaying)
        {
            flash.renderer.enabled = true;
            flash.animation.Play();
            SetMaterialsFromModel();
        }

        if (Model.HitPoints <= 0)
        {
            SpawnBossDeathExplosions();
        }
    }

    public GameObject BossDeathExplosionsPrefab;
    private void SpawnBossDeathExplosions()
    {
        if (BossDeathExplosionsPrefab == null)
            return;

        Debug.Log("SpawnBossDeathExplosions");
        GameObject instance = Instantiate(BossDeathExplosionsPrefab, transform.position + Vector3.back * 100, Quaternion.identity) as GameObject;
    }

    protected override Vector2 GetLerpedPosition(Vector2 lastFrame, Vector2 thisFrame)
    {
        if (Model.Velocity.MagnitudeSquared() == 0 || Model.IsInactive())
        {
            return thisFrame;
        }
        else
        {
            return base.GetLerpedPosition(lastFrame, thisFrame);
        }
    }

    protected override bool NotMoving()
    {
        if (Model.EnemyType == EnemyType.TyphoonCommandVessel)
        {
            return false;
        }

        return (Model.Velocity.MagnitudeSquared() == 0 || Model.IsInactive()) &&
               (Model.Category == Category.AntiLand || Model.Category == Category.AntiShip);
    }
#if UNITY_EDITOR
    void OnDrawGizmos()
    {
        if (Model == null)
            return;
        Gizmos.color = Color.yellow;

        Vector2 position = Model.Position;
        Gizmos.DrawWireCube(position.ToVector3Pos(), new Vector3(Model.DamageRadius, Model.DamageRadius, 1));
    }
#endif
}
