/*
 * Renders one player or NPC craft from its IPlayerCraft model and turns model events into visuals
 * and audio. Start finds the child transforms and the shared GameWorldView, then calls Init, which
 * sets up per-type materials, meshes, attachments, turrets, listeners and the optional sonar ping;
 * Init relies on those fields being found first. Each frame Update recolours the selection rings
 * from weapon state, aims the turrets, sweeps the close-in gun, toggles attachments and sets the
 * highlight and tilt. Damage, EMP and powerup callbacks change this state. Kill starts a sinking
 * coroutine that hides parts and only calls the base Kill after a delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BattleGroupModel;
using UnityEngine;
using Vector2 = BattleGroupModel.Vector2;
using Random = UnityEngine.Random;

public class PlayerCraftView : GameObjectView<IPlayerCraft>
{
    /// <summary>
    /// Copied from the model in UpdateFromModel while alive; ThisDamaged subtracts the incoming
    /// amount from this copied value to get the hit points left.
    /// </summary>
    public int HitPoints;
    private GameWorldView gameWorld;
    public GameObject selected1;
    public GameObject selected2;
    public GameObject DamageSmokePrefab;
    /// <summary>
    /// Every smoke instance created by AddDamageSmoke, kept so TurnOffParticles can stop their
    /// emitters when the ship sinks.
    /// </summary>
    private readonly List<GameObject> damageSmokes = new List<GameObject>();
    /// <summary>
    /// Anchor children for the 75%, 50% and 25% hull smoke; a smoke is only added to an anchor that
    /// has no children, so each anchor gets at most one.
    /// </summary>
    private GameObject DamageSmoke1;
    private GameObject DamageSmoke2;
    private GameObject DamageSmoke3;
    private GameObject turret1;
    private GameObject turret2;
    private Transform imageParent;
    private Transform image;
    private GameObject shadow;
    private Transform layer1;
    private Transform layer2;
    private Transform layer1Shadow;
    private Transform layer2Shadow;
    private Transform LightsLeft;
    private Transform LightsRight;
    private GameObject electricity;
    /// <summary>
    /// Local scales that StopAnimation1 and StopAnimation2 restore after a selection animation has
    /// changed the ring's scale.
    /// </summary>
    public Vector3 selected1Size;
    public Vector3 selected2Size;
    /// <summary>
    /// Indexed by GetSelectionMaterialIndex, which returns values 1 to 6, so the list needs at
    /// least seven entries.
    /// </summary>
    public List<Material> SelectionMaterials;
    /// <summary>
    /// Holds the prefab until ShowEscortPointer replaces it with the spawned instance;
    /// UpdateEscortHelper sets it to null once the pointer is hidden and then does nothing more.
    /// </summary>
    public GameObject EscortPointer;
    private float hideEscortPointerTime;
    /// <summary>
    /// Found with GameObject.Find in Init, which searches the whole scene by name, so these are not
    /// looked up under this craft's own transform.
    /// </summary>
    private GameObject ciws;
    private GameObject fiftyCal;
    public ShipTutorial ShipTutorialPrefab;
    private GameObject thisAttachment;
    private GameObject thisAttachment2;
    private GameObject thisAttachment3;

    /// <summary>
    /// First child of each attachment, cached in Init so UpdateAttachment can show or hide it
    /// together with its parent.
    /// </summary>
    private GameObject thisAttachmentChild;
    private GameObject thisAttachment2Child;
    public bool IsDead;

    /// <summary>
    /// Set by FireCIWS or Fire50Cal for one second; UpdateCIWSFiring only rotates the gun while
    /// this flag is true and a target is set.
    /// </summary>
    private bool ciwsFiring;
    private GameObject ciwsTarget;

    /// <summary>
    /// Direction the close-in gun currently points, taken from the gun's up vector when firing
    /// starts and turned toward ciwsDestinationAngle each frame.
    /// </summary>
    private Vector3 currentCIWSForward;
    private bool firstUpdate = true;
    public WeaponUINew Weapon1UI;
    public WeaponUINew Weapon2UI;
    public PlayerExplosions PlayerExplosionsPrefab;
    /// <summary>
    /// Set when Subradar is deactivated; CheckForPing ends at its next check, and nothing in this
    /// class sets it back.
    /// </summary>
    private bool deactivatePing;
    /// <summary>
    /// Extra tilt in degrees, set to +15 or -15 by ThisDamaged and eased back to 0 at 30 degrees
    /// per second, so a hit tilt fades in half a second.
    /// </summary>
    private float damageTilt;
    private Vector3 ciwsDestinationAngle;
    /// <summary>
    /// Generation counter for EMP hits, so overlapping hits keep the electricity effect on until
    /// five seconds after the latest one.
    /// </summary>
    private int electicityCount;

    public override RenderLayer RenderLayer
    {
        get { return RenderLayer.Ships; }
    }

    public bool Disabled
    {
        get { return Model.Disabled; }
    }


    public override void Init()
    {
        // The electricity effect starts hidden and is only shown by HitByEmpRoutine.
        electricity = transform.FindChild("Electricity").gameObject;
        electricity.active = false;
        if (IsNPC())
        {
            // NPC craft never show the first selection ring.
            selected1.renderer.enabled = false;
        }

        Model.AddGameObjectDamagedListener(ThisDamaged);

        if (image != null)
        {
            image.renderer.material = gameWorld.GetMaterial(Model.PlayerCraftType);
            image.GetComponent<SetRenderQueue>().UpdateRenderQueue();
        }

        if (shadow != null)
        {
            var mat = gameWorld.GetShadowMaterial(Model.PlayerCraftType);
            shadow.renderer.material = mat;
            // A craft type with no shadow material gets its shadow renderer turned off, so nothing
            // is drawn with the null material.
            if (mat == null)
            {
                shadow.renderer.enabled = false;
            }
            shadow.GetComponent<SetRenderQueue>().UpdateRenderQueue();
        }

        InitLayers();
        ShowEscortPointer();
        SetupNavigationLights();
        SetupShipRoll();
        SetupScale();
        ciws = GameObject.Find("CIWS");
        fiftyCal = GameObject.Find("50Cal");

        // Each call leaves its field null when quality is low or the data names no known
        // attachment, which the null checks below and in UpdateAttachment rely on.
        SetupAttachment(Model.PlayerCraftData.AttachmentName, Model.PlayerCraftData.AttachmentPosition, ref thisAttachment);
        SetupAttachment(Model.PlayerCraftData.Attachment2Name, Model.PlayerCraftData.Attachment2Position, ref thisAttachment2);
        SetupAttachment(Model.PlayerCraftData.Attachment3Name, Model.PlayerCraftData.Attachment3Position, ref thisAttachment3);

        if (thisAttachment != null && thisAttachment.transform.GetChildCount() > 0)
        {
            thisAttachmentChild = thisAttachment.transform.GetChild(0).gameObject;
        }

        if (thisAttachment2 != null && thisAttachment2.transform.GetChildCount() > 0)
        {
            thisAttachment2Child = thisAttachment2.transform.GetChild(0).gameObject;
        }

        base.Init();

        gameWorld.WorldObjects.AddPowerupActivatedListener(PowerupActivated);

        // InitTurrets must run before UpdateTurret because it is what assigns turret2 and places
        // both turrets.
        InitTurrets();
        UpdateTurret();

        // With a null aim position SetDefenceGunForward points the turret along the weapon's
        // forward, giving every turret a starting facing whatever its weapon type.
        if (turret1 != null && Model.Weapon1 != null)
        {
            SetDefenceGunForward(null, turret1, Model.Weapon1);
        }

        if (turret2 != null && Model.Weapon2 != null)
        {
            SetDefenceGunForward(null, turret2, Model.Weapon2);
        }

        InitPing();
    }

    private void InitPing()
    {
        bool hasPing = false;
        //make sure any other unlocked specials don't override the ping
        var model = Model;
        // Subradar in either unlocked ability slot is enough to start the ping loop.
        if (model.Ability1Unlocked && model.PlayerCraftData.SpecialAbility1 == SpecialAbility.Subradar)
            hasPing = true;
        if (model.Ability2Unlocked && model.PlayerCraftData.SpecialAbility2 == SpecialAbility.Subradar)
            hasPing = true;


        if (hasPing)
        {
            StartCoroutine(CheckForPing());
        }
    }

    private void PowerupActivated(bool activated,
                                  IPlayerWeapon weapon,
                                  SpecialAbility ability)
    {
        // The powerup listener is registered on the shared world objects, so events for weapons of
        // other craft are ignored here.
        if (weapon != GetWeapon1() &&
            weapon != GetWeapon2())
        {
            return;
        }

        // Activation plays the enlarge animation on the ring of the matching weapon and then plays
        // the ability audio.
        if (activated)
        {
            if (weapon == GetWeapon1())
            {
                StartCoroutine(PlaySelection1Enlarge());
            }
            if(weapon == GetWeapon2())
            {
                StartCoroutine(PlaySelection2Enlarge());
            }

            PlayAbilityAudio(ability);
        }

        // Only a Subradar deactivation for one of this craft's weapons stops the ping; other
        // deactivations change nothing here.
        if (ability == SpecialAbility.Subradar && !activated)
        {
            deactivatePing = true;
        }
    }

    private void PlayAbilityAudio(SpecialAbility ability)
    {
        // same sfx for all
        AudioHelper.PlayAbilityActivated();

        Debug.Log(ability);

        // variable vo 
        switch (ability)
        {
            case SpecialAbility.QuickLoad:
                AudioHelper.PlayVOAutoLoad();
                break;

            case SpecialAbility.ECM:
                AudioHelper.PlayVOECM();
                break;

            case SpecialAbility.DamageControl:
                AudioHelper.PlayVODamageControl();
                break;

            case SpecialAbility.TwinFire:
                AudioHelper.PlayVODualFire();
                break;

            case SpecialAbility.DoubleDamage:
                AudioHelper.PlayVODoubleDamage();
                break;

            case SpecialAbility.NoDamage:
                AudioHelper.PlayVONoDamage();
                break;
        }
    }

    private IEnumerator CheckForPing()
    {
        Debug.Log("Check For Ping");

        // The ping repeats every five seconds while at least one submarine exists; since
        // deactivatePing is checked at the top of each pass, stopping can take up to five seconds.
        while (true)
        {
            if (deactivatePing)
            {
                yield break;
            }

            var numSubmarines = gameWorld.WorldObjects.NumSubs;
            if (numSubmarines > 0)
            {
                AudioHelper.PlayPing();
            }

            yield return new WaitForSeconds(5.0f);
        }
    }

    private void SetupScale()
    {
        // A fraction of 0 means keep the prefab's scale; otherwise height follows width, for
        // example x 2 and fraction 0.5 give y 1.
        if (Model.PlayerCraftData.ImageYFraction == 0)
            return;

        var scale = image.transform.localScale;
        scale.y = scale.x * Model.PlayerCraftData.ImageYFraction;
        image.transform.localScale = scale;
    }

    private void InitTurrets()
    {
        if (Model.Weapon1 != null)
        {
            // The turret sits at the weapon's model position at depth -30.
            turret1.transform.position = Model.Weapon1.Position.ToVector3Pos(-30);
            float scale = Model.Weapon1.GetWeaponScale();
            // turret1 is a child of the image, so the weapon scale is divided by the image's local
            // scale to undo it; for example weapon scale 1 on an image scaled 4 gives local scale
            // 0.25.
            turret1.transform.localScale = new Vector3(scale / image.localScale.x,
                scale / image.localScale.y,
                1);
            Model.Weapon1.AddOnCIWSFiredListener(OnCIWSFired);
            Model.Weapon1.AddOnCIWSAbouttoFireListeners(OnCIWSAboutToFire);

            // The first weapon's help tutorial is only shown when the world has a secondary ship.
            if (gameWorld.GetSecondaryShip() != null)
            {
                CreateShipTutorial(Model.Weapon1.WeaponType, selected1.transform, Model.FlipHelpPointer);
            }
        }
        else
        {
            turret1.renderer.enabled = false;
        }

        // The material is set even when there is no first weapon; a null material also hides the
        // turret.
        var mat = gameWorld.GetTurret1Material(Model.PlayerCraftType);
        turret1.renderer.material = mat;
        if (mat == null)
        {
            turret1.renderer.enabled = false;
        }

        var turret2Transform = image.transform.FindChild("Turret2Image");
        var turret2Mat = gameWorld.GetTurret2Material(Model.PlayerCraftType);
        // turret2 is only used when both the Turret2Image child and a turret-2 material exist;
        // otherwise the child stays hidden and turret2 stays null.
        if (turret2Transform != null && turret2Mat != null)
        {
            turret2 = turret2Transform.gameObject;
            turret2.transform.position = Model.Weapon2.Position.ToVector3Pos(-30);
            // The second turret starts facing opposite to the craft's forward.
            turret2.transform.right = (-Model.Forward).ToVector3(0);
            turret2.renderer.material = turret2Mat;
            float scale = Model.Weapon2.GetWeaponScale();
            turret2.transform.localScale = new Vector3(scale / image.localScale.x,
                scale / image.localScale.y,
                1);
            Model.Weapon2.AddOnCIWSFiredListener(OnCIWSFired);
            Model.Weapon2.AddOnCIWSAbouttoFireListeners(OnCIWSAboutToFire);
        }
        else if (turret2Transform != null)
        {
            turret2Transform.renderer.enabled = false;
        }

        // Unlike the first weapon, the second weapon's tutorial only needs a second selection
        // ring, not a secondary ship.
        if (Model.Weapon2 != null)
        {
            if (selected2 != null)
            {
                CreateShipTutorial(Model.Weapon2.WeaponType, selected2.transform, Model.FlipHelpPointer);
            }
        }
    }

    private void SetupShipRoll()
    {
        if (image.animation == null)
            return;

        if (Model.PlayerCraftType == PlayerCraftType.Olympic)//olympic can't have a rolling animation applied to it
        {
            image.animation.Stop();
            return;
        }
        // The roll clip's start is offset by the craft's horizontal position so ships at different
        // X roll out of step.
        float screenWidth = 960f;//gamewidth

        float stopRoll = 0;

        // Maps X from -480..480 onto 0..1; for example X 0 gives 0.5, so every clip starts halfway
        // through its length, and X -480 gives 0.
        stopRoll = (Model.Position.X + (screenWidth / 2)) / (screenWidth); // create an offset to determine how long till it's at 0, add half of screen width to compensate for the offset in position. divide by total screen width to get percent

        foreach (AnimationState state in image.animation)
        {
            state.time = stopRoll * state.length;
        }

        image.animation.Play();
    }

    private void SetupNavigationLights()
    {
        if (LightsLeft != null)
        {
            // Both light renderers follow the same HasNavigationLights flag.
            LightsLeft.renderer.enabled = Model.PlayerCraftData.HasNavigationLights;
        }


        if (LightsRight != null)
        {
            LightsRight.renderer.enabled = Model.PlayerCraftData.HasNavigationLights;
        }
    }

    private void InitLayers()
    {
        // A layer-0 mesh replaces both the hull and its shadow mesh, and the render queues are
        // refreshed after the change.
        Mesh layer0Mesh = gameWorld.GetLayer0Mesh(Model.PlayerCraftType);
        if (layer0Mesh != null)
        {
            image.GetComponent<MeshFilter>().mesh = layer0Mesh;
            shadow.GetComponent<MeshFilter>().mesh = layer0Mesh;
            image.renderer.GetComponent<SetRenderQueue>().UpdateRenderQueue();
            shadow.renderer.GetComponent<SetRenderQueue>().UpdateRenderQueue();
        }

        Mesh layer1Mesh = gameWorld.GetLayer1Mesh(Model.PlayerCraftType);
        // A layer is only set up when its object, its shadow object and a mesh for this type all
        // exist; if only the mesh is missing, both renderers are hidden.
        if (layer1 != null && layer1Mesh != null && layer1Shadow != null)
        {
            layer1.renderer.material = gameWorld.GetLayer1Material(Model.PlayerCraftType);
            layer1Shadow.renderer.material = gameWorld.GetLayer1ShadowMaterial(Model.PlayerCraftType);
            layer1.GetComponent<MeshFilter>().mesh = layer1Mesh;
            layer1Shadow.GetComponent<MeshFilter>().mesh = layer1Mesh;
            layer1.renderer.GetComponent<SetRenderQueue>().UpdateRenderQueue();
            layer1Shadow.renderer.GetComponent<SetRenderQueue>().UpdateRenderQueue();
        }
        else if (layer1 != null && layer1Shadow != null)
        {
            layer1.renderer.enabled = false;
            layer1Shadow.renderer.enabled = false;
        }

        Mesh layer2Mesh = gameWorld.GetLayer2Mesh(Model.PlayerCraftType);
        if (layer2 != null && layer2Mesh != null && layer2Shadow != null)
        {
            layer2.renderer.material = gameWorld.GetLayer2Material(Model.PlayerCraftType);
            layer2Shadow.renderer.material = gameWorld.GetLayer2ShadowMaterial(Model.PlayerCraftType);

            layer2.GetComponent<MeshFilter>().mesh = layer2Mesh;
            layer2Shadow.renderer.material = gameWorld.GetLayer2ShadowMaterial(Model.PlayerCraftType);
            layer2Shadow.GetComponent<MeshFilter>().mesh = layer2Mesh;
            layer2.renderer.GetComponent<SetRenderQueue>().UpdateRenderQueue();
            layer2Shadow.renderer.GetComponent<SetRenderQueue>().UpdateRenderQueue();
        }
        else if (layer2 != null && layer2Shadow != null)
        {
            layer2.renderer.enabled = false;
            layer2Shadow.renderer.enabled = false;
        }
    }

    public override void Kill()
    {
        // The world is told first; IsDead then switches Update and UpdateFromModel to sinking
        // behaviour while base.Kill waits for KillIt.
        this.gameWorld.PlayerCraftDied(this);
        this.gameWorld.audioHelper.PlayVOAbandonShip();

        var playerExplosions = Instantiate(PlayerExplosionsPrefab, transform.position, Quaternion.identity) as PlayerExplosions;
        playerExplosions.Init(this);
        IsDead = true;
        StartCoroutine(KillIt());
    }

    private IEnumerator KillIt()
    {
        var shipSinking = AudioHelper.PlayShipSinkingAlarm();

        // One random speed from 0.25 to 1 drives every sinking clip, and the wait is 3 / speed, so
        // speed 0.5 waits 6 seconds and speed 1 waits 3.
        var speed = Random.Range(0.25f, 1.0f);
        if (animation != null)
        {
            animation.Play();
            foreach (AnimationState state in animation)
            {
                state.speed = speed;
            }
        }

        HideAttachments();
        HideShadows();
        TurnOffParticles();
        HideTurrets();
        HideUI();
        yield return new WaitForSeconds(3.0f / speed);

        // The alarm is stopped and destroyed before the base Kill runs.
        shipSinking.Stop();
        Destroy(shipSinking);
        DoKill();
    }

    private void HideUI()
    {
        if (selected1 != null)
        {
            selected1.renderer.enabled = false;
        }
        if (selected2 != null)
        {
            selected2.renderer.enabled = false;
        }
        if (Weapon1UI != null)
        {
            Weapon1UI.Hide();
        }
        if (Weapon2UI != null)
        {
            Weapon2UI.Hide();
        }
    }

    private void HideTurrets()
    {
        if (turret1 != null)
        {
            turret1.renderer.enabled = false;
        }
        if (turret2 != null)
        {
            turret2.renderer.enabled = false;
        }
    }

    private void TurnOffParticles()
    {
        foreach (var smoke in damageSmokes)
        {
            // Smoke instances that were already destroyed are skipped.
            if (smoke == null)
                continue;
            // Children without a ParticleEmitter are destroyed; emitters are only told to stop, so
            // particles already in the air fade out on their own. Unity's Destroy takes effect at
            // the end of the frame, so this loop over the children can keep going.
            foreach (Transform child in smoke.transform)
            {
                var childParticle = child.gameObject.GetComponent<ParticleEmitter>();
                if (childParticle == null)
                {
                    Destroy(child.gameObject);
                    continue;
                }
                childParticle.emit = false;
            }

            var smokeParticle = smoke.GetComponent<ParticleEmitter>();
            if (smokeParticle == null)
                continue;

            smokeParticle.emit = false;
        }
    }

    private void HideShadows()
    {
        if (shadow != null)
        {
            shadow.renderer.enabled = false;
        }
        if (layer1Shadow != null)
        {
            layer1Shadow.renderer.enabled = false;
        }
        if (layer2Shadow != null)
        {
            layer2Shadow.renderer.enabled = false;
        }
    }

    private void HideAttachments()
    {
        HideAttachment(thisAttachment);
        HideAttachment(thisAttachment2);
        HideAttachment(thisAttachment3);
    }

    /// <summary>
    /// Only the attachment and its direct children are hidden; deeper descendants keep their
    /// renderers.
    /// </summary>
    private void HideAttachment(GameObject attachment)
    {
        if (attachment == null)
        {
            return;
        }

        if (attachment.renderer != null)
        {
            attachment.renderer.enabled = false;
        }

        for (int i = 0; i < attachment.transform.childCount; ++i)
        {
            var child = attachment.transform.GetChild(i);
            if (child.renderer != null)
            {
                child.renderer.enabled = false;
            }
        }
    }

    /// <summary>
    /// Lets KillIt reach the base Kill after the sinking delay, since this class overrides Kill to
    /// start the sinking instead.
    /// </summary>
    private void DoKill()
    {
        base.Kill();
    }


    private void CreateShipTutorial(WeaponType weaponType, Transform parent, bool flip)
    {
        StartCoroutine(CreateShipTutorialInternal(weaponType, parent, flip));
    }

    private IEnumerator CreateShipTutorialInternal(WeaponType weaponType, Transform parent, bool flip)
    {
        // While the game is paused the tutorial is held back, checked every 0.1 seconds.
        while (gameWorld.IsPaused)
        {
            yield return new WaitForSeconds(0.1f);
        }

        var shipTutorial = Instantiate(ShipTutorialPrefab, parent.position, Quaternion.identity) as ShipTutorial;
        shipTutorial.Init(weaponType, parent, flip, Model.ShipHelpPlacement);
        // Each tutorial is destroyed five seconds after it appears.
        StartCoroutine(HideTutorial(shipTutorial));
    }

    private IEnumerator HideTutorial(ShipTutorial shipTutorial)
    {
        yield return new WaitForSeconds(5);
        Destroy(shipTutorial.gameObject);
    }

    private void SetupAttachment(string attachmentName, iVector2 attachmentPosition, ref GameObject theAttachment)
    {
        // Low quality, an empty name or an unknown name all return early and leave the ref field
        // as it was.
        if (QualityHelper.IsLowQuality())
            return;

        if (string.IsNullOrEmpty(attachmentName))
            return;

        var attach = GetAttachment(attachmentName);
        if (attach == null)
        {
            return;
        }

        var p = attachmentPosition.ToVector3Pos();
        // The stored offset is applied along the image's own right and up axes, so the attachment
        // follows the hull's rotation.
        var pos = image.position + image.right * p.x + image.up * p.y;
        theAttachment = Instantiate(attach, pos, Quaternion.identity) as GameObject;

        theAttachment.transform.parent = image.transform;
        theAttachment.transform.localRotation = Quaternion.identity;

        // After parenting under the image and resetting its rotation, the attachment is put at a
        // fixed local depth of -5.
        var attachmentPos = theAttachment.transform.localPosition;
        attachmentPos.z = -5.0f;
        theAttachment.transform.localPosition = attachmentPos;
    }

    private GameObject GetAttachment(string name)
    {
        // Names match ignoring case, and the first match in the world's list wins; no match gives
        // null.
        foreach (var attachment in gameWorld.Attachments)
        {
            if (attachment.name.ToLower() != name.ToLower())
            {
                continue;
            }
            return attachment;
        }

        return null;
    }

    private void ShowEscortPointer()
    {
        // Only escorts get a pointer; the prefab in the field is replaced by its instance, and it
        // is hidden 20 units of game time later.
        if (Model.PlayerCraftPosition == PlayerCraftPosition.Escort)
        {
            EscortPointer = Instantiate(EscortPointer) as GameObject;
            EscortPointer.transform.parent = transform;
            EscortPointer.transform.localPosition = Vector3.zero;
            EscortPointer.transform.GetChild(0).renderer.enabled = true;
            hideEscortPointerTime = gameWorld.GameTime + 20;
        }
    }

    private void Start()
    {
        // These FindChild lookups expect the children to exist; Init runs last because it uses
        // image, shadow, turret1 and gameWorld found here.
        imageParent = transform.FindChild("ImageParent");
        image = imageParent.FindChild("Image");
        shadow = image.transform.FindChild("Shadow").gameObject;
        gameWorld = GameWorldView.GameWorldStatic;
        DamageSmoke1 = transform.FindChild("DamageSmoke1").gameObject;
        DamageSmoke2 = transform.FindChild("DamageSmoke2").gameObject;
        DamageSmoke3 = transform.FindChild("DamageSmoke3").gameObject;
        turret1 = image.transform.FindChild("Turret1Image").gameObject;
        layer1 = image.FindChild("Layer1");
        layer2 = image.FindChild("Layer2");
        layer1Shadow = image.FindChild("Layer1Shadow");
        layer2Shadow = image.FindChild("Layer2Shadow");
        LightsLeft = image.FindChild("LightsLeft");
        LightsRight = image.FindChild("LightsRight");
        Model.AddHitByEMPListener(HitByEMP);

        Init();
    }

    private void Update()
    {
        // The escort pointer keeps following even for NPCs and dead ships, so it runs before the
        // early return.
        UpdateEscortHelper();

        if (IsNPC() || IsDead)
            return;

        if (selected1 != null && Model.Weapon1 != null)
        {
            // Each ring's material depends on its own weapon and also on the other weapon's
            // abilities.
            SetMaterialFromWeapon(Model.Weapon1, Model.Weapon2, selected1);
        }

        if (selected2 != null && Model.Weapon2 != null)
        {
            SetMaterialFromWeapon(Model.Weapon2, Model.Weapon1, selected2);
        }

        Update_DEBUGUI();

        UpdateTurret();
        UpdateCIWSFiring();
        UpdateAttachment();
        UpdateSpecular();
        UpdateTilt();

        // Once, after the first full update, turrets are placed again at depth -31 instead of the
        // -30 used in Init.
        if (firstUpdate)
        {
            UpdateturretPositions();
            firstUpdate = false;
        }
    }

    private void Update_DEBUGUI()
    {
        // Runs after the ring materials are set, so the debug switch hides the rings every frame.
        if (gameWorld.DEBUG_UIDisabled)
        {
            if (selected1 != null)
                selected1.renderer.enabled = false;
            if (selected2 != null)
                selected2.renderer.enabled = false;
        }
    }

    private void UpdateturretPositions()
    {
        if (Model.Weapon1 != null && turret1 != null)
        {
            turret1.transform.position = Model.Weapon1.Position.ToVector3Pos(-31f);
        }
        if (Model.Weapon2 != null && turret2 != null)
        {
            turret2.transform.position = Model.Weapon2.Position.ToVector3Pos(-31f);
        }
    }

    private void UpdateTilt()
    {
        var maxTiltAmount = 15f;
        // Turning tilt is scaled by -10 and added to the hit tilt, then clamped to ±15; for
        // example TurnTiltAmount 0.5 with damageTilt 15 gives -5 + 15 = 10, and TurnTiltAmount -1
        // with damageTilt 15 gives 25, clamped to 15.
        var tilt = -Model.TurnTiltAmount * 10 + damageTilt;
        tilt = Mathf.Clamp(tilt, -maxTiltAmount, maxTiltAmount);
        imageParent.transform.localRotation = Quaternion.Euler(tilt, 0, 0);
        damageTilt = Mathf.MoveTowards(damageTilt, 0, Time.deltaTime * 30);
    }

    private void UpdateSpecular()
    {
        // A fixed light direction is compared with the hull's facing; the highlight is 1.5 times
        // the cube of the dot product, clamped to 0..1, so a dot of 0.8 gives 0.768 and any
        // negative dot gives 0.
        var lightDirection = new Vector3(-1, -1, -1);
        lightDirection.Normalize();
        var dotProduct = Vector3.Dot(lightDirection, -this.image.transform.forward);
        var blend = Mathf.Clamp(dotProduct * dotProduct * dotProduct * 1.5f, 0, 1);
        // Only materials with a _Blend property get the highlight; the layer materials are assumed
        // to share it whenever the hull material has it, on the layers the ship has.
        if (image.renderer.material.HasProperty("_Blend"))
        {
            image.renderer.material.SetFloat("_Blend", blend);
            if (layer1 != null)
                layer1.renderer.material.SetFloat("_Blend", blend);
            if (layer2 != null)
                layer2.renderer.material.SetFloat("_Blend", blend);
        }
    }

    private void UpdateAttachment()
    {
        if (thisAttachment != null && thisAttachment.renderer != null)
        {
            // An attachment is only hidden when its data asks for hide-on-fire and its weapon is
            // currently firing.
            var show = (!Model.PlayerCraftData.AttachmentHideOnFire || !Model.Weapon1.IsFiring);
            thisAttachment.renderer.enabled = show;
            if (thisAttachmentChild != null)
            {
                thisAttachmentChild.renderer.enabled = show;
            }
        }

        if (thisAttachment2 != null && thisAttachment2.renderer != null)
        {
            var show = (!Model.PlayerCraftData.Attachment2HideOnFire || !Model.Weapon2.IsFiring);
            thisAttachment2.renderer.enabled = show;
            if (thisAttachment2Child != null)
            {
                thisAttachment2Child.renderer.enabled = show;
            }
        }
    }

    private void UpdateCIWSFiring()
    {
        if (!ciwsFiring)
            return;

        if (ciwsTarget == null)
            return;

        // Turns 55 degrees per second toward the destination. The start and end directions are 55
        // degrees apart (±27.5 in OnCIWSAboutToFire), so a sweep takes about one second, the same
        // as the firing window.
        currentCIWSForward = Vector3.RotateTowards(currentCIWSForward, ciwsDestinationAngle, 55f * Mathf.Deg2Rad * Time.deltaTime, 10.0f);

        // The Fletcher destroyer turns the CIWS object; every other craft type turns the 50 cal
        // object.
        if (Model.PlayerCraftType == PlayerCraftType.DestroyerFletcher)
        {
            ciws.transform.up = currentCIWSForward;
        }
        else
        {
            fiftyCal.transform.up = currentCIWSForward;
        }
    }

    private void UpdateEscortHelper()
    {
        if (EscortPointer == null)
            return;

        // The pointer tracks the craft 50 units along Vector3.back.
        EscortPointer.transform.position = transform.position +Vector3.back*50;
        if (gameWorld.GameTime > hideEscortPointerTime)
        {
            // When time is up the pointer's renderer is turned off and the reference dropped; the
            // instance itself is not destroyed.
            EscortPointer.transform.GetChild(0).renderer.enabled = false;
            EscortPointer = null;
        }
    }

    private void SetMaterialFromWeapon(IPlayerWeapon weapon,
                                       IPlayerWeapon otherWeapon,
                                       GameObject selectionObject)
    {
        var index = GetSelectionMaterialIndex(weapon, otherWeapon, selectionObject);
        selectionObject.renderer.material = SelectionMaterials[index];
    }

    private int GetSelectionMaterialIndex(IPlayerWeapon weapon,
                                          IPlayerWeapon otherWeapon,
                                          GameObject selectionObject)
    {
        // Base index: 1 selected and loaded, 2 selected and empty, 3 loaded and not selected, 4
        // empty and not selected.
        var index = 0;
        var reloaded = weapon.NumRounds > 0;
        if (reloaded)
        {
            index = 1;
        }
        else
        {
            index = 2;
        }

        var isSelected = weapon == gameWorld.SelectedWeapon();
        if (!isSelected)
        {
            index += 2;
        }

        // The weapon's own damage, reload, area or enemy-aim boosts override with 5; otherwise a
        // missile-aim or defence ability on either weapon overrides with 6. For example an empty,
        // unselected weapon whose partner has DefenceAbilityActivated gives 4, then 6.
        if (weapon.DoubleDamageActivated ||
            weapon.DoubleReloadActivated ||
            weapon.ExpandedAOEActivated ||
            weapon.AimIndicatorEnemyActivated)
        {
            index = 5;
        }
        else if (weapon.AimIndicatorMissilesActivated ||
                 weapon.DefenceAbilityActivated ||
                 (otherWeapon != null &&
                  (otherWeapon.AimIndicatorMissilesActivated ||
                   otherWeapon.DefenceAbilityActivated)))
        {
            index = 6;
        }

        return index;
    }

    private Color GetColorForWeapon(IPlayerWeapon weapon, GameObject selectionObject)
    {
        var selection = selectionObject.GetComponent<Selection>();

        // White while the ring's selection animation plays; otherwise green when loaded and red
        // when empty, at full alpha only when selected.
        if (selection != null && selection.PlayingSelectionAnimation)
        {
            return Color.white;
        }

        var isSelected = weapon == gameWorld.SelectedWeapon();
        var isReloaded = weapon.NumRounds > 0;
        var alpha = isSelected ? 1f : 0.5f;

        if (isReloaded)
            return new Color(0.2f, 0.9f, 0.2f, alpha);

        return new Color(0.9f, 0.2f, 0.2f, alpha);
    }

    bool IsNPC()
    {
        // A view with no model yet counts as a player craft.
        if (Model == null)
            return false;

        return Model.IsNPC();
    }

    private void UpdateTurret()
    {
        // Only the first entry of the world's aim list is used; an empty list means no aim
        // position.
        Vector3? aimPosition = gameWorld.currentAimPosition.Count > 0 ? gameWorld.currentAimPosition[0].Position : (Vector3?) null;

        if (turret1 != null)
        {
            // The first turret only follows the aim while it is the world's current weapon and not
            // firing.
            if (gameWorld.currentWeapon == Model.Weapon1 && !Model.Weapon1.IsFiring)
            {
                if (Model.Weapon1.WeaponData.IsDefenceGun())
                {
                    SetDefenceGunForward(aimPosition, turret1, Model.Weapon1);
                }
                else
                {
                    // Non-defence turrets only turn toward aim points the weapon reports it can
                    // fire at; the aim's z is reused for the turret position so the direction has
                    // no depth part.
                    if (aimPosition != null &&
                        Model.Weapon1.CanFire(aimPosition.Value.ToVector2Pos()) == FireAtPositionResult.Success)
                    {
                        var turretPos = Model.Weapon1.Position.ToVector3Pos(aimPosition.Value.z);
                        Vector3 toVec = aimPosition.Value - turretPos;
                        toVec.Normalize();
                        turret1.transform.right = toVec;

                        // If setting right leaves the turret turned 180 degrees about Y, a half
                        // turn about its own right axis (the radians overload) keeps it aimed but
                        // flips it back to face the same way.
                        if (turret1.transform.rotation.eulerAngles.y == 180)
                        {
                            turret1.transform.RotateAround(turret1.transform.right, Mathf.PI);
                        }
                    }
                }
            }

            // While firing, the turret points along the weapon's model forward whatever the aim.
            if (Model.Weapon1 != null && Model.Weapon1.IsFiring)
            {
                turret1.transform.right = Model.Weapon1.Forward.ToVector3Pos();
            }
        }

        if (turret2 != null)
        {
            // The second turret also follows the aim when it is the world's second current weapon.
            if (gameWorld.currentWeapon == Model.Weapon2 ||
                gameWorld.currentWeapon2 == Model.Weapon2)
            {
                if (!Model.Weapon2.IsFiring)
                {
                    if (Model.Weapon2.WeaponData.IsDefenceGun())
                    {
                        SetDefenceGunForward(aimPosition, turret2, Model.Weapon2);
                    }
                    else if (!Model.Weapon2.IsFiring)
                    {
                        if (gameWorld.currentWeapon == Model.Weapon2 ||
                            gameWorld.currentWeapon2 == Model.Weapon2)
                        {
                            if (aimPosition != null &&
                                Model.Weapon2.CanFire(aimPosition.Value.ToVector2Pos()) == FireAtPositionResult.Success)
                            {
                                Vector3 turretPos = Model.Weapon2.Position.ToVector3Pos(aimPosition.Value.z);
                                Vector3 toVec = aimPosition.Value - turretPos;
                                toVec.Normalize();
                                turret2.transform.right = toVec;
                                if (turret2.transform.rotation.eulerAngles.y == 180)
                                {
                                    turret2.transform.RotateAround(turret2.transform.right, Mathf.PI);
                                }
                            }
                        }
                    }
                }
            }

            if (Model.Weapon2 != null && Model.Weapon2.IsFiring)
            {
                turret2.transform.right = Model.Weapon2.Forward.ToVector3Pos();
            }
        }
    }

    private void SetDefenceGunForward(Vector3? aimPosition,
                                      GameObject turret,
                                      IPlayerWeapon weapon)
    {
        // The aim position only picks the branch; the direction comes from the world's
        // GetTurretDirection for this weapon.
        if (aimPosition != null)
        {
            var aimDir = gameWorld.GetTurretDirection(weapon);
            aimDir.Normalize();
            turret.transform.right = aimDir.ToVector3();
        }
        else
        {
            turret.transform.right = weapon.Forward.ToVector3Pos();
        }

        if (turret.transform.rotation.eulerAngles.y == 180)
        {
            turret.transform.RotateAround(turret.transform.right, Mathf.PI);
        }
    }

    internal override void UpdateFromModel()
    {
        if (IsDead)
        {
            // A sinking ship moves opposite to the player ship's velocity each frame and skips the
            // base update, so it falls behind the moving fleet.
            transform.position -= (gameWorld.GetPlayerShipVelocity() * Time.deltaTime);
            return;
        }

        HitPoints = Model.HitPoints;

        base.UpdateFromModel();
    }

    private void UpdateDamageSmokeFromModel()
    {
        if (QualityHelper.IsLowQuality())
            return;

        // The float casts keep the ratio from becoming integer division; for example 40 of 100
        // hull gives 0.4, which adds smoke to the first and second anchors.
        var damagePercent = (float)Model.HitPoints / (float)Model.PlayerCraftData.HullStrength;
        if (damagePercent < .75 && DamageSmoke1.transform.childCount == 0)
        {
            AddDamageSmoke(DamageSmoke1);
        }
        if (damagePercent < .5 && DamageSmoke2.transform.childCount == 0)
        {
            AddDamageSmoke(DamageSmoke2);
        }
        if (damagePercent < .25 && DamageSmoke3.transform.childCount == 0)
        {
            AddDamageSmoke(DamageSmoke3);
        }

        if (gameWorld != null)
        {
            var mat = gameWorld.GetDamageMaterial(Model.PlayerCraftType);
            // At one hit point or less the hull and any layers switch to this type's damage
            // materials.
            if (Model.HitPoints <= 1 && image != null && mat != null)
            {
                image.renderer.material = mat;
                image.renderer.GetComponent<SetRenderQueue>().UpdateRenderQueue();
                if (layer1 != null)
                {
                    layer1.renderer.material = gameWorld.GetLayer1DamageMaterial(Model.PlayerCraftType);
                    layer1.renderer.GetComponent<SetRenderQueue>().UpdateRenderQueue();
                }
                if (layer2 != null)
                {
                    layer2.renderer.material = gameWorld.GetLayer2DamageMaterial(Model.PlayerCraftType);
                    layer2.renderer.GetComponent<SetRenderQueue>().UpdateRenderQueue();
                }
            }
        }
    }

    private void AddDamageSmoke(GameObject parent)
    {
        var damage = Instantiate(DamageSmokePrefab) as GameObject;
        damage.transform.parent = parent.transform;
        damage.transform.localPosition = Vector3.zero;
        damageSmokes.Add(damage);
    }

    private void ThisDamaged(IGameObject gameObject,
                             int amount,
                             Vector2? damageOrigin)
    {
        // The world gets the hit points left, worked out from the last copied HitPoints, and
        // whether this craft is an escort.
        gameWorld.FriendlyDamaged(base.gameObject, HitPoints - amount, Model.PlayerCraftPosition == PlayerCraftPosition.Escort);

        // Hits with no origin stop after the notification: no explosion, smoke, tilt or critical
        // voice.
        if (damageOrigin == null)
            return;

        var damageDirection = Model.Position - damageOrigin.Value;
        var damagePosition = damageOrigin.Value.ToVector3Pos(-30);
        SpawnExplosion(HitType.HitExplsion, damagePosition, true);
        UpdateDamageSmokeFromModel();

        // Hits from more than 10 units away along Y tilt the hull; the sign of the offset picks
        // +15 or -15 degrees.
        if (damageDirection.Y > 10)
        {
            damageTilt = 15;
        }
        else if (damageDirection.Y < -10)
        {
            damageTilt = -15;
        }

        // crit hit
        var hitPointsLeft = HitPoints - amount;
        // The critical voice plays only when exactly one hit point is left, for example 3 hit
        // points and a hit of 2.
        if (hitPointsLeft == 1)
        {
            if (gameWorld.GetPrimaryShip() == this)
            {
                gameWorld.audioHelper.PlayVOFlaghsipCritical();
            }
            else
            {
                gameWorld.audioHelper.PlayVOSecondaryCritical();
            }
        }
    }

    internal bool SelectWeapon(Turret turret)
    {
        // NPC craft and a paused game report success without selecting anything; a dead craft
        // reports failure.
        if (IsNPC() || gameWorld.IsPaused)
        {
            return true;
        }
        if (IsDead)
        {
            return false;
        }

        // Any turret not named Turret1 selects the second weapon.
        var weapon = turret.name == "Turret1" ? Model.Weapon1 : Model.Weapon2;

        if (gameWorld.SelectedWeapon() == weapon)
        {
            return true;
        }
        var isFlagship = this == gameWorld.GetPrimaryShip();

        // A reload partly done (strictly between 0 and 1) blocks a non-flagship weapon, and firing
        // blocks any weapon. A blocked weapon that is not the flagship's first weapon plays the
        // no-ammo cue and fails; the flagship's first weapon returns true without being selected.
        if ((weapon.NormalizedReloadTime > 0 &&
             weapon.NormalizedReloadTime != 1 &&
             !isFlagship) ||
            weapon.IsFiring)
        {
            if (weapon != gameWorld.GetPrimaryShip().GetWeapon1())
            {
                gameWorld.audioHelper.PlayNoSecondaryAmmunitionVO();
                gameWorld.PlayNoAmmo(transform.position);
                return false;
            }

            return true;
        }

        // Large ships pass their second weapon along so both are selected together.
        if (Model.PlayerCraftData.ShipLengthType == ShipLengthType.Large)
        {
            gameWorld.WeaponSelected(weapon, Model.Weapon2);
        }
        else
        {
            gameWorld.WeaponSelected(weapon);
        }
        return true;
    }

    public IEnumerator PlaySelection1Enlarge()
    {
        if (selected1 == null || selected1.animation == null)
        {
            yield break;
        }

        // Large ships use their own clip; the coroutine waits the clip's length and then stops it,
        // without restoring the ring's scale.
        var animationName = Model.PlayerCraftData.ShipLengthType == ShipLengthType.Large ? "SelectionSelectedLarge" : "SelectionSelected";
        selected1.animation.Play(animationName);
        yield return new WaitForSeconds(selected1.animation[animationName].length);
        selected1.animation.Stop();
    }

    public IEnumerator PlaySelection2Enlarge()
    {
        if (selected2 == null || selected2.animation == null)
        {
            yield break;
        }

        var animationName = Model.PlayerCraftData.ShipLengthType == ShipLengthType.Large ? "SelectionSelectedLarge" : "SelectionSelected";
        selected2.animation.Play(animationName);
        yield return new WaitForSeconds(selected2.animation[animationName].length);
        selected2.animation.Stop();
    }

    public void PlaySelection1()
    {
        if (selected1 == null || selected1.animation == null)
        {
            return;
        }

        selected1.animation.Play();
    }

    public void PlaySelection2()
    {
        if (selected2 == null || selected2.animation == null)
        {
            return;
        }

        selected2.animation.Play();
    }

    public void StopAnimation1()
    {
        if (selected1 != null && selected1.animation != null)
        {
            selected1.animation.Stop();
            // Stopping also restores the scale stored in the inspector field, undoing any scaling
            // the animation left.
            selected1.transform.localScale = selected1Size;
        }
    }

    public void StopAnimation2()
    {
        if (selected2 != null && selected2.animation != null)
        {
            selected2.animation.Stop();
            selected2.transform.localScale = selected2Size;
        }
    }

    private void OnCIWSAboutToFire(IPlayerWeapon weapon, IEnemy enemy)
    {
        // The turret is picked by which model weapon fired; the gun object is picked by weapon
        // type, and either missing ends the call.
        var turret = (weapon == this.Model.Weapon1) ? turret1 : turret2;
        if (turret == null)
            return;

        var ciws = (weapon.WeaponType == WeaponType.DefenseCIWS) ? this.ciws : this.fiftyCal;
        if (ciws == null)
            return;

        var rotationOffset = 27.5f;

        var toEnemy = (enemy.Position - weapon.Position).ToVector3();
        // The gun object is moved onto the turret before the sweep is set up.
        ciws.transform.position = turret.transform.position;

        //determine which manor the turret should turn, clockwise, or counter clockwise
        var ciwsRotation1 = Quaternion.Euler(0, 0, -rotationOffset);
        // Two directions 27.5 degrees either side of the turret's facing are built; the gun starts
        // on the one nearer the enemy and sweeps to the other. For example, an enemy 20 degrees to
        // the left is 7.5 degrees from the left direction and 47.5 from the right, so the sweep
        // runs left to right.
        var rightCiwsDir = ciwsRotation1 * turret.transform.right;
        var ciwsRotation2 = Quaternion.Euler(0, 0, rotationOffset);
        var leftCiwsDir = ciwsRotation2 * turret.transform.right;

        var angle1 = Vector3.Angle(toEnemy, rightCiwsDir);
        var angle2 = Vector3.Angle(toEnemy, leftCiwsDir);

        if (angle1 < angle2)
        {
            ciws.transform.up = rightCiwsDir;
            ciwsDestinationAngle = leftCiwsDir;
        }
        else
        {
            ciws.transform.up = leftCiwsDir;
            ciwsDestinationAngle = rightCiwsDir;
        }

        if (weapon.WeaponType == WeaponType.DefenseCIWS)
        {
            StartCoroutine(FireCIWS(ciws, enemy));
        }
        else
        {
            StartCoroutine(Fire50Cal(ciws, enemy));
        }
    }

    private void OnCIWSFired(IPlayerWeapon weapon, List<IEnemy> enemiesDamaged)
    {
    }

    private IEnumerator Fire50Cal(GameObject ciws, IEnemy enemy)
    {
        // The sound plays at once, but the sweep and particles start 0.346 seconds later and then
        // run for one second.
        AudioHelper.Play50CalLaunch(ciws.transform.position);
        var particle = ciws.particleEmitter;

        if (particle == null)
        {
            yield break;
        }

        const float waitTime = 0.346f;

        yield return new WaitForSeconds(waitTime);

        ciwsTarget = gameWorld.GetEnemy(enemy);

        ciwsFiring = true;
        currentCIWSForward = ciws.transform.up;

        particle.emit = true;

        yield return new WaitForSeconds(1.0f);

        ciwsTarget = null;

        ciwsFiring = false;
        particle.emit = false;
    }

    private IEnumerator FireCIWS(GameObject ciws, IEnemy enemy)
    {
        // Unlike the 50 cal, the CIWS sweep and particles start at once and run for one second.
        gameWorld.audioHelper.PlayCIWSFire(ciws.transform.position);
        var particle = ciws.particleEmitter;
        if (particle == null)
        {
            yield break;
        }

        ciwsTarget = gameWorld.GetEnemy(enemy);
        ciwsFiring = true;
        particle.emit = true;
        currentCIWSForward = ciws.transform.up;
        yield return new WaitForSeconds(1.0f);

        ciwsTarget = null;

        ciwsFiring = false;
        particle.emit = false;
    }

    internal IPlayerWeapon GetWeapon1()
    {
        return Model.Weapon1;
    }

    internal IPlayerWeapon GetWeapon2()
    {
        return Model.Weapon2;
    }

    private void HitByEMP()
    {
        StartCoroutine(HitByEmpRoutine());
    }

    private IEnumerator HitByEmpRoutine()
    {
        electricity.active = true;
        // Each hit takes a new number; after five seconds only the routine holding the latest
        // number hides the effect. For example hits at 0 and 3 seconds: the first wakes at 5, sees
        // a newer number and leaves, and the second hides it at 8.
        var currentCount = ++electicityCount;
        yield return new WaitForSeconds(5);

        if (currentCount != electicityCount)
            yield break;

        electricity.active = false;

    }

    protected override Vector2 GetLerpedPosition(Vector2 lastFrame, Vector2 thisFrame)
    {
        // No interpolation: the craft is drawn at this frame's model position.
        return thisFrame;
    }

    private void DrawDebug()
    {
        // Box corners are the model position minus and plus half its bounds.
        var min = (this.Model.Position - ((Vector2)this.Model.Bounds) * 0.5f).ToVector3Pos();
        var max = (this.Model.Position + ((Vector2) this.Model.Bounds) * 0.5f).ToVector3Pos();
        DebugRender.DrawAABB(min, max);
    }

    void OnDrawGizmos()
    {
        if (this.Model == null)
            return;

        Gizmos.color = Color.red;
        // Editor gizmo drawing the model bounds as a red wire cube centred on the model position.
        Gizmos.DrawWireCube(this.Model.Position.ToVector3Pos(),
                            this.Model.Bounds.ToVector3());
    }
}
