// The InGame scene: the battle. Its main object comes first, as its Awake builds the World that the others
// read; then the camera (mouse and touch input), the sea, scenery, music, conversation panels, HUD, menus,
// and the prefabs the views and pools are made from. Blank named materials and clips of a length.
using System;
using System.Collections.Generic;
using System.Reflection;
using BattleGroupModel;
using UnityEngine;

public static partial class Scenes
{
    private static void InGame()
    {
        GameObject main = Obj("GameWorld");
        GameWorldView world = main.AddComponent<GameWorldView>();
        // With the camera's orthographic size of 320 the view is 640 units high. This 960 by 640
        // collider therefore spans the whole screen, so a click anywhere lands on the GameWorld
        // object.
        main.AddComponent<BoxCollider>().size = new Vector3(960, 640, 1);
        InGameAudio clips = main.AddComponent<InGameAudio>();
        // Reflection fills every public field of InGameAudio. An AudioClip field gets a clip of
        // length 1 named after the field. Any other field gets a List<AudioClip> holding one such
        // clip. Every public field must therefore accept one of these two values, or
        // FieldInfo.SetValue throws ArgumentException.
        foreach (FieldInfo field in typeof(InGameAudio).GetFields())
            field.SetValue(clips, field.FieldType == typeof(AudioClip) ? (object)new AudioClip(field.Name, 1) : new List<AudioClip> { new AudioClip(field.Name, 1) });
        main.AddComponent<AudioHelper>();
        main.AddComponent<RadioChatter>();
        ConversationManager talk = main.AddComponent<ConversationManager>();
        // Splitting on single spaces gives six voice names. Each is stored in Engine.Assets under
        // a "VO/" key as a clip of length 2, for example "VO/Level3_1".
        foreach (string vo in "Level1_1 Level1_2 Level3_1 Level3_2 Level4_1 Level4_2".Split(' '))
            Engine.Assets["VO/" + vo] = new AudioClip(vo, 2);

        // The camera sits at z -1000. Lower z values are nearer to it, so the sea at z 5 is
        // furthest back and the UI objects at around -400 to -490 are nearest.
        GameObject cam = Obj("Main Camera", null, 0, 0, -1000);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>().orthographicSize = 320;
        cam.AddComponent<CameraSetup>();
        // Both input components get the GameWorld object as MainMenuObject. The menu scene's
        // camera, built in MenuCameraObj, leaves this field unset.
        cam.AddComponent<NewMouseMover>().MainMenuObject = main;
        cam.AddComponent<FingerManager>().MainMenuObject = main;

        // The sea quad has no material of its own. Ocean is handed four materials (two simple, two
        // named for the iPad) to assign itself.
        GameObject sea = SeaQuad("Ocean", null, null, 0, 0, 5, 960, 640);
        sea.AddComponent<MeshFilter>();
        sea.AddComponent<SetRenderQueue>();
        Ocean ocean = sea.AddComponent<Ocean>();
        ocean.SimpleOcean = new Material("SimpleOcean");
        ocean.SimpleOcean2 = new Material("SimpleOcean2");
        ocean.iPadOcean = new Material("Ocean");
        ocean.iPadOcean2 = new Material("Ocean2");
        // Two clouds both drift at -8 on x. Cloud1 sits at (-200, 200) and Cloud2 at (300, -150),
        // and only Cloud2 is flagged IsBelow.
        for (int i = 0; i < 2; i++)
        {
            Cloud cloud = SeaQuad("Cloud" + (i + 1), null, "Cloud", -200 + 500 * i, 200 - 350 * i, -200, 260, 140).AddComponent<Cloud>();
            cloud.Direction = new Vector3(-8, 0, 0);
            cloud.IsBelow = i == 1;
        }

        world.StationaryParent = Obj("StationaryParent").AddComponent<StationaryParent>();
        GameObject moving = Obj("StationaryMovement");
        // RandomMovement is a child of StationaryMovement carrying a six-long looping clip. The
        // world keeps only the transform of the Engine.Prefab result.
        SeaAnim(Obj("RandomMovement", moving), false, new AnimationClip("RandomMovement", 6) { wrapMode = WrapMode.Loop });
        world.StationaryMovementParent = Engine.Prefab(moving).transform;
        // Island and SiloRuins each become a unit-scale quad with a StationaryObjectView. Each has
        // a child shadow at z 0.5, behind the image. The result is stored in Engine.Assets under
        // "Stationary/" plus the name.
        foreach (string name in new[] { "Island", "SiloRuins" })
        {
            GameObject item = SeaQuad(name, null, name, 0, 0, 0, 1, 1);
            item.AddComponent<StationaryObjectView>();
            SeaQuad("Shadow", item, name + "Shadow", 0, 0, 0.5f, 1, 1).AddComponent<StationaryShadow>();
            Engine.Assets["Stationary/" + name] = Engine.Prefab(item);
        }
        world.StationaryCreator = Obj("StationaryCreator").AddComponent<StationaryCreator>();
        // The creator starts with an empty GameObjects list; nothing here adds to it.
        world.StationaryCreator.GameObjects = new List<GameObject>();

        AudioTrack track = Obj("Music").AddComponent<AudioTrack>();
        // The intro track (length 8) plays once and the loop track (length 30) repeats. The
        // conversation manager receives their GameObjects rather than the AudioSources.
        track.audioTrackIntro = SeaMusic("MusicIntro", track.gameObject, 8, false);
        track.audioTrackLoop = SeaMusic("MusicLoop", track.gameObject, 30, true);
        talk.Music = track.audioTrackIntro.gameObject;
        talk.Music2 = track.audioTrackLoop.gameObject;
        // The two talk panels sit 220 above and below the middle, inside the ±320 view.
        talk.ConversationTop = SeaTalkPanel("ConversationTop", 220);
        talk.ConversationBottom = SeaTalkPanel("ConversationBottom", -220);

        SeaText("MissionOverlay", null, 400, 295).AddComponent<MissionOverlay>();
        SeaText("FPS", null, -380, 295).AddComponent<FPS>();
        // At z -490 the cursor has the lowest z of the top-level objects built here, so it is
        // drawn nearest the camera. It swaps between the Regular and Selected materials.
        GameObject cursor = SeaQuad("MouseCursor", null, null, 0, 0, -490, 32, 32);
        cursor.AddComponent<SetRenderQueue>();
        MouseCursor mouse = cursor.AddComponent<MouseCursor>();
        mouse.Regular = new Material("Cursor");
        mouse.Selected = new Material("CursorSelected");
        Obj("DebuggingKeys").AddComponent<DebuggingKeys>();
        // CIWS and 50Cal are bare particle emitters created with emit switched off.
        Obj("CIWS").AddComponent<ParticleEmitter>().emit = false;
        Obj("50Cal").AddComponent<ParticleEmitter>().emit = false;
        // Tagged "Loading" and hidden, like the loading text in the main menu scene.
        GameObject loading = SeaQuad("Loading", null, "Loading", 0, 0, -480, 300, 60);
        loading.tag = "Loading";
        loading.renderer.enabled = false;

        world.PauseMenu = Obj("PauseMenu", null, 0, 0, -450);
        SeaQuad("Background", world.PauseMenu, "PauseBackground", 0, 0, 1, 420, 300);
        // The pause button has no parent, so it stays active while PauseMenu is hidden.
        // Vector3.back is (0, 0, -1), so the added offset moves it from z 0 to z -450.
        ContinueButton pause = SeaButton("ContinueButton", null, -400, 280, "Pause").AddComponent<ContinueButton>();
        pause.transform.position += Vector3.back * 450;
        // The normal material is the "Pause" material that SeaButton already put on the renderer.
        pause.NormalMaterial = pause.renderer.sharedMaterial;
        pause.PressedMaterial = new Material("PausePressed");
        // The pause menu's buttons sit at y -40 and the end menu's at y -60.
        SeaMenuButtons(world.PauseMenu, -40);
        world.PauseMenu.SetActiveRecursively(false);
        world.EndMenu = Obj("EndMenu", null, 0, 0, -450);
        SeaQuad("Background", world.EndMenu, "EndBackground", 0, 0, 1, 420, 300);
        SeaMenuButtons(world.EndMenu, -60);
        world.Stars = new List<Star>();
        // Three stars sit at x -80, 0 and 80, y 60. Each starts with the StarEmpty material and
        // has StarFull ready. World.Stars keeps them in left-to-right order.
        for (int i = 0; i < 3; i++)
        {
            GameObject star = SeaQuad("Star" + (i + 1), world.EndMenu, "StarEmpty", -80 + 80 * i, 60, 0, 64, 64);
            star.AddComponent<SetRenderQueue>();
            SeaAnim(star, false, new AnimationClip("StarGrow", 0.4f));
            Star full = star.AddComponent<Star>();
            full.EmptyStar = star.renderer.sharedMaterial;
            full.FullStar = new Material("StarFull");
            world.Stars.Add(full);
        }
        world.EndMenu.SetActiveRecursively(false);

        // Five parallel lists, one entry per PlayerCraftType name after the first. Each list uses
        // its own suffix, so the same index picks the hull, shadow, damaged and turret images of
        // one ship type.
        world.ShipMaterials = SeaTypeMats(typeof(PlayerCraftType), "");
        world.ShipShadowMaterials = SeaTypeMats(typeof(PlayerCraftType), "Shadow");
        world.ShipDamageMaterials = SeaTypeMats(typeof(PlayerCraftType), "Damaged");
        world.Turret1Materials = SeaTypeMats(typeof(PlayerCraftType), "Turret1");
        world.Turret2Materials = SeaTypeMats(typeof(PlayerCraftType), "Turret2");

        // Pooled effects; each pool holds PooledObjects' default of ten.
        PooledObjects pooled = Obj("PooledObjects").AddComponent<PooledObjects>();
        // Both lists start empty. SeaPool appends to ObjectList, while PoolSize gets no entries
        // here.
        pooled.ObjectList = new List<PoolObject>();
        pooled.PoolSize = new List<int>();
        world.PooledObjects = pooled;
        PoolObject[] booms = { SeaFx(pooled, "Explosion", 1, 60), SeaFx(pooled, "ExplosionDirect", 1, 40), SeaFx(pooled, "SecondaryExplosion", 1.5f, 90), SeaFx(pooled, "ExplosionSplash", 1, 60), null };
        // The explosion bit goes through SeaPool directly, not SeaFx, so it gets no AutoRemove
        // lifetime. It carries smoke and fire emitters as children.
        GameObject bit = SeaQuad("ExplosionBit", null, "ExplosionBit", 0, 0, 0, 10, 10);
        ExplosionBit bits = bit.AddComponent<ExplosionBit>();
        bits.smoke = Obj("Smoke", bit).AddComponent<ParticleEmitter>();
        bits.fire = Obj("Fire", bit).AddComponent<ParticleEmitter>();
        booms[4] = SeaPool(pooled, bit);
        // ExplosionParent and its two machinery children are added to booms[2], the object SeaPool
        // returned. Each part is passed through Engine.Prefab and the emitter goes onto that
        // result.
        ExplosionParent machinery = booms[2].gameObject.AddComponent<ExplosionParent>();
        machinery.MachineryParts = new List<GameObject> { Obj("Machinery1", booms[2].gameObject), Obj("Machinery2", booms[2].gameObject) };
        machinery.MachineryParts.ForEach(part => Engine.Prefab(part).AddComponent<ParticleEmitter>());

        GameObject line = Obj("AimLine");
        line.AddComponent<LineRenderer>().sharedMaterial = new Material("AimLine");
        line.AddComponent<AimLine>();
        // SeaAnim registers clips under their own names, so the view must play "AimLineFade" by
        // that exact string.
        SeaAnim(line, false, new AnimationClip("AimLineFade", 0.3f, "Kill"));
        // The cast succeeds only if the PoolObject that SeaPool found is the AimLine component
        // itself; otherwise it throws InvalidCastException. The same holds for the TargetPointer,
        // DamageArea and NoAmmo casts below.
        world.AimLinePrefab = (AimLine)SeaPool(pooled, line);
        GameObject pointer = SeaQuad("TargetPointer", null, "TargetPointer", 0, 0, 0, 1, 1);
        pointer.AddComponent<TargetPointer>();
        SeaAnim(pointer, false, new AnimationClip("TargetPointerFade", 0.3f, "Kill"));
        world.TargetPointerPrefab = (TargetPointer)SeaPool(pooled, pointer);
        GameObject area = SeaQuad("DamageArea", null, "DamageArea", 0, 0, 0, 1, 1);
        DamageArea damage = area.AddComponent<DamageArea>();
        // The normal material is the "DamageArea" material that SeaQuad created; the no-ammo
        // variant is a separate material.
        damage.NormalMaterial = area.renderer.sharedMaterial;
        damage.NoAmmoMaterial = new Material("DamageAreaNoAmmo");
        SeaAnim(area, false, new AnimationClip("DamageArea", 0.5f, "AnimationFinished"));
        world.DamageAreaPrefab = (DamageArea)SeaPool(pooled, area);
        GameObject noAmmo = SeaQuad("NoAmmo", null, "NoAmmo", 0, 0, 0, 80, 30);
        noAmmo.AddComponent<NoAmmo>();
        // This is the one SeaAnim call in the scene with playAutomatically set to true.
        SeaAnim(noAmmo, true, new AnimationClip("NoAmmo", 1, "Kill"));
        world.NoAmmoPrefab = (NoAmmo)SeaPool(pooled, noAmmo);

        // The help pointer keeps six materials. Its Arrow (y 60) is visible, while ArrowFlipped (y
        // -60) and the HelpCircle are hidden. The object itself, not the Engine.Prefab result,
        // becomes the FingerHelper of the enemy craft and missile.
        GameObject help = Obj("HelpPointer");
        HelpPointer helpPointer = help.AddComponent<HelpPointer>();
        helpPointer.ShootAgainMaterial = new Material("ShootAgain");
        helpPointer.ShootAgainFlippedMaterial = new Material("ShootAgainFlipped");
        helpPointer.ShootPCMaterial = new Material("ShootPC");
        helpPointer.ShootFlippedPCMaterial = new Material("ShootFlippedPC");
        helpPointer.ShootAgainPCMaterial = new Material("ShootAgainPC");
        helpPointer.ShootAgainFlippedPCMaterial = new Material("ShootAgainFlippedPC");
        SeaQuad("Arrow", help, "Shoot", 0, 60, 0, 60, 60);
        SeaQuad("ArrowFlipped", help, "ShootFlipped", 0, -60, 0, 60, 60).renderer.enabled = false;
        SeaQuad("TargetPointer", help, "HelpCircle", 0, 0, 0, 60, 60).renderer.enabled = false;
        Engine.Prefab(help);
        GameObject warning = SeaQuad("MissileWarning", null, "MissileWarning", 0, 0, 0, 50, 50);
        // Two clips are registered: "Warning" (length 0.5) and the looping "WarningLoop".
        // SecondAnimationName must match the second clip's name, because SeaAnim stores clips
        // under clip.name.
        SeaAnim(warning, false, new AnimationClip("Warning", 0.5f), new AnimationClip("WarningLoop", 1) { wrapMode = WrapMode.Loop });
        warning.AddComponent<MissileWarning>().SecondAnimationName = "WarningLoop";
        Engine.Prefab(warning);

        // The enemy craft's children are layered by z: shadow 10 furthest back, image 0, flash and
        // fuselage -1 (both hidden), turret -2, attachment -3.
        GameObject enemy = Obj("EnemyCraft");
        EnemyCraftView craft = enemy.AddComponent<EnemyCraftView>();
        GameObject smoke = Obj("DamageSmokeEnemyCraft", enemy);
        Obj("Fire", smoke).AddComponent<ParticleEmitter>();
        Obj("Smoke", smoke).AddComponent<ParticleEmitter>();
        SeaQuad("Shadow", enemy, null, 0, 0, 10, 1, 1).AddComponent<Shadow>();
        SeaQuad("Image", enemy, "EnemyCraft", 0, 0, 0, 1, 1).AddComponent<SetRenderQueue>();
        GameObject flash = SeaQuad("Flash", enemy, null, 0, 0, -1, 1, 1);
        flash.AddComponent<SetRenderQueue>();
        flash.renderer.enabled = false;
        SeaQuad("Turret", enemy, null, 0, 0, -2, 1, 1).AddComponent<SetRenderQueue>();
        Obj("SmokeTrail", enemy);
        SeaQuad("Attachment", enemy, null, 0, 0, -3, 1, 1);
        SeaQuad("ImageFuselage", enemy, null, 0, 0, -1, 1, 1).renderer.enabled = false;
        craft.wake = Obj("Wake", enemy, -20, 0, 2).AddComponent<ParticleEmitter>();
        // The Engine.Prefab result is stored first, and the TimedTrailRenderer is then added to
        // that stored object.
        craft.WingTipTrail = Engine.Prefab(Obj("WingTipTrail"));
        craft.WingTipTrail.AddComponent<TimedTrailRenderer>();
        SeaHelpFinger(enemy, help).enemyCraft = craft;
        // Each of these lists follows SeaTypeMats: the name at position p of EnemyType sits at
        // index p - 1.
        craft.CraftMaterials = SeaTypeMats(typeof(EnemyType), "");
        craft.CraftDamageMaterials = SeaTypeMats(typeof(EnemyType), "Damaged");
        craft.CraftShadowMaterials = SeaTypeMats(typeof(EnemyType), "Shadow");
        // Creates (int)RocketSilo null slots and fills only the last one. Index RocketSilo - 1
        // follows the same rule as SeaTypeMats: with values numbered from 0, value 5 would land at
        // index 4.
        craft.CraftTurretMaterials = new List<Material>(new Material[(int)EnemyType.RocketSilo]);
        craft.CraftTurretMaterials[(int)EnemyType.RocketSilo - 1] = new Material("RocketSiloTurret");
        craft.TurretDamageMaterial = new Material("RocketSiloTurretDamaged");
        craft.SiloSecondaryMaterial = new Material("RocketSiloOpen");
        craft.Type209SecondaryMaterial = new Material("IK209SubSurfaced");
        craft.AttachmentMaterials = new List<Material>();
        GameObject debris = SeaQuad("Debris", null, null, 0, 0, 0, 40, 40);
        debris.AddComponent<SetRenderQueue>();
        debris.AddComponent<StationaryObjectView>();
        // Debris has a sink clip (length 2) and a hit-water clip (length 1), neither playing
        // automatically. The Debris component is added to the Engine.Prefab result, and that
        // result is what the list holds.
        SeaAnim(debris, false, new AnimationClip("DebrisSink", 2, "Remove"), new AnimationClip("DebrisHitWater", 1));
        SeaQuad("Shadow", debris, null, 0, 0, 10, 1, 1).AddComponent<Shadow>();
        craft.DebrisPrefabs = new List<Debris> { Engine.Prefab(debris).AddComponent<Debris>() };
        craft.CraftBrokenMaterials = SeaTypeMats(typeof(EnemyType), "Broken");
        craft.CraftBrokenShadowMaterials = SeaTypeMats(typeof(EnemyType), "BrokenShadow");
        craft.MissileWarningPrefab = warning;
        SeaBooms(craft, booms);
        world.EnemyCraftPrefab = Engine.Prefab(enemy).GetComponent<EnemyCraftView>();

        GameObject missile = Obj("EnemyMissile");
        EnemyMissileView missileView = missile.AddComponent<EnemyMissileView>();
        // The missile's only clip is TorpedoDive, length 1.
        SeaAnim(missile, false, new AnimationClip("TorpedoDive", 1, "TurnOnTorpedoWake"));
        Obj("SmokeTrail", missile).AddComponent<ReattachToParent>();
        GameObject engineTrail = Obj("EngineTrail", missile);
        engineTrail.AddComponent<ParticleEmitter>();
        engineTrail.AddComponent<ReattachToParent>();
        // The shadow quad is offset 10 right and 10 up and sits behind the image at z 5.
        SeaQuad("Shadow", missile, null, 10, 10, 5, 16, 8);
        Obj("TorpedoWake", missile);
        SeaQuad("Image", missile, null, 0, 0, 0, 20, 8).AddComponent<SetRenderQueue>();
        SeaHelpFinger(missile, help).enemyMissile = missileView;
        missileView.MissileOffMaterial = new Material("MissileOff");
        missileView.MissileOnMaterial = new Material("Missile");
        missileView.BombMaterial = new Material("Bomb");
        missileView.BombExtendedMaterial = new Material("BombExtended");
        missileView.BombShadowMaterial = new Material("BombShadow");
        missileView.BombShadowExtendedMaterial = new Material("BombShadowExtended");
        missileView.TorpedoMaterial = new Material("Torpedo");
        missileView.RocketMaterial = new Material("Brimstone");
        missileView.RPGMaterial = new Material("RPG");
        missileView.MissileWarningPrefab = warning;
        // The view keeps the emitter of the original splash object. The Engine.Prefab result is
        // not stored.
        GameObject splash = Obj("WaterSplash");
        missileView.WaterSplash = splash.AddComponent<ParticleEmitter>();
        Engine.Prefab(splash);
        SeaBooms(missileView, booms);
        world.EnemyMissilePrefab = Engine.Prefab(missile).GetComponent<EnemyMissileView>();

        GameObject shot = SeaQuad("PlayerProjectile", null, "MediumBullet", 0, 0, 0, 12, 6);
        shot.AddComponent<SetRenderQueue>();
        PlayerProjectileView shotView = shot.AddComponent<PlayerProjectileView>();
        GameObject trail = SeaQuad("SmokeTrail", shot, "SmokeTrail", -1, 0, 1, 2, 1);
        trail.AddComponent<ReattachToParent>();
        shotView.smokeTrail = trail.transform;
        // Each name must be a public field of PlayerProjectileView. GetField returns null for a
        // missing name, and the SetValue call then throws NullReferenceException. Each field gets
        // a material of the same name.
        foreach (string name in new[] { "LargeMissile", "LargeBullet", "MediumBullet", "IowaBullet", "Missile", "LargeMissileSpecial", "MissileSpecial" })
            typeof(PlayerProjectileView).GetField(name).SetValue(shotView, new Material(name));
        // Stripping "Prefab" from the name means the FlakPrefab field gets a pooled effect and
        // material named "Flak". The other four keep their names. All five have life 0.5 and size
        // 30.
        foreach (string name in new[] { "GunSmoke", "BigGun", "FlakPrefab", "BackBlast", "ExplosionMissileDouble" })
            typeof(PlayerProjectileView).GetField(name).SetValue(shotView, SeaFx(pooled, name.Replace("Prefab", ""), 0.5f, 30));
        SeaBooms(shotView, booms);
        world.PlayerProjectilePrefab = Engine.Prefab(shot).GetComponent<PlayerProjectileView>();

        GameObject air = Obj("Aircraft");
        PlayerProjectileAircraftView aircraft = air.AddComponent<PlayerProjectileAircraftView>();
        SeaAnim(air, false, new AnimationClip("MuzzleFlash", 0.1f) { wrapMode = WrapMode.Loop });
        GameObject airImage = SeaQuad("Image", air, "Aircraft", 0, 0, 0, 40, 40);
        SeaQuad("DamageArea", air, "AircraftDamageArea", 0, 0, 5, 1, 1);
        // The aircraft shadow follows the Image child through parentGameObject. It is drawn at
        // half the image size (20 against 40) and furthest back at z 10.
        SeaQuad("Shadow", air, "AircraftShadow", 0, 0, 10, 20, 20).AddComponent<ProjectileShadow>().parentGameObject = airImage.transform;
        SeaQuad("MuzzleFlash", air, "MuzzleFlash", 0, 0, -1, 20, 10).renderer.enabled = false;
        // The Lynx attack effect is pooled with life 1 and size 40.
        aircraft.LynxAttackPrefab = SeaFx(pooled, "LynxAttack", 1, 40);
        SeaBooms(aircraft, booms);
        world.AircraftPrefab = Engine.Prefab(air).GetComponent<PlayerProjectileAircraftView>();

        // SeaShip needs the completed booms array for its own SeaBooms call.
        world.PlayerCraftPrefab = SeaShip(booms);
        GameObject single = Obj("SingleShipTutorial");
        SingleShipTutorial singleTip = single.AddComponent<SingleShipTutorial>();
        singleTip.MultipleLaunchesMaterial = new Material("TutorialMultipleLaunches");
        singleTip.ReloadMaterial = new Material("TutorialReload");
        // The hint quad has no material; the tutorial's two materials are held on the component
        // instead.
        SeaQuad("Hint", single, null, 0, 70, -50, 160, 40);
        world.SingleShipTutorialPrefab = Engine.Prefab(single).GetComponent<SingleShipTutorial>();
        GameObject second = Obj("SecondaryShipTutorial");
        SecondaryShipTutorial secondTip = second.AddComponent<SecondaryShipTutorial>();
        secondTip.SecondaryMaterial = new Material("TutorialSecondary");
        secondTip.SecondaryShootMaterial = new Material("TutorialSecondaryShoot");
        SeaQuad("Hint", second, null, 0, -70, -50, 160, 40).AddComponent<SetRenderQueue>();
        world.SecondaryShipTutorialPrefab = Engine.Prefab(second).GetComponent<SecondaryShipTutorial>();
    }

    /// <summary>
    /// The player ship prefab with every child PlayerCraftView looks up: the hull image and its layers,
    /// turret images, a clickable Turret and a selection ring per weapon, the weapon UIs and the wake.
    /// </summary>
    private static PlayerCraftView SeaShip(PoolObject[] booms)
    {
        // The ship's Sink clip has length 3 and does not play on its own.
        GameObject ship = Obj("PlayerShip");
        PlayerCraftView view = ship.AddComponent<PlayerCraftView>();
        SeaAnim(ship, false, new AnimationClip("Sink", 3));
        // The hull image is 200 by 50 and sits under an ImageParent child. Its layers, turret
        // images and shadow are created as its children.
        GameObject image = SeaQuad("Image", Obj("ImageParent", ship), null, 0, 0, 0, 200, 50);
        image.AddComponent<MeshFilter>();
        image.AddComponent<SetRenderQueue>();
        // Names ending in "Shadow" are offset by (0.05, -0.2) and placed behind the hull at z 1.
        // The other layers sit in front at z -1. For example, "Layer2Shadow" goes to (0.05, -0.2,
        // 1) and "Layer1" to (0, 0, -1).
        foreach (string name in new[] { "Shadow", "Layer1", "Layer2", "Layer1Shadow", "Layer2Shadow" })
        {
            bool shadow = name.EndsWith("Shadow");
            GameObject layer = SeaQuad(name, image, null, shadow ? 0.05f : 0, shadow ? -0.2f : 0, shadow ? 1 : -1, 1, 1);
            layer.AddComponent<MeshFilter>();
            layer.AddComponent<SetRenderQueue>();
        }
        // FindChild matches the exact name "Shadow", which the first loop entry created, not
        // "Layer1Shadow" or "Layer2Shadow".
        ShadowPlayerShip shipShadow = image.transform.FindChild("Shadow").gameObject.AddComponent<ShadowPlayerShip>();
        shipShadow.Height = 10;
        shipShadow.Depth = 1;
        SeaQuad("Turret1Image", image, null, 0, 0, 0, 1, 1);
        SeaQuad("Turret2Image", image, null, 0, 0, 0, 1, 1);
        // DamageSmoke1 to DamageSmoke3 land at x 20, -20 and -60.
        for (int i = 1; i <= 3; i++) Obj("DamageSmoke" + i, ship, 60 - 40 * i, 0, -5);
        SeaQuad("Electricity", ship, "Electricity", 0, 0, -6, 200, 50);

        // Weapon 1 sits at x 50 and weapon 2 at x -50. Each gets a clickable 90 by 60 turret
        // collider, a selection ring and a weapon UI at the same x.
        for (int i = 1; i <= 2; i++)
        {
            float x = i == 1 ? 50 : -50;
            GameObject turret = Obj("Turret" + i, ship, x, 0, -5);
            turret.AddComponent<Turret>();
            turret.AddComponent<BoxCollider>().size = new Vector3(90, 60, 10);
            GameObject selection = SeaQuad("Selection" + i, ship, "Selection", x, 0, -3, 60, 60);
            selection.AddComponent<Selection>();
            // Four clips are registered, of which only "Selected" loops.
            SeaAnim(selection, false, new AnimationClip("Selection", 0.3f, "EndSelection"), new AnimationClip("Selected", 1) { wrapMode = WrapMode.Loop },
                new AnimationClip("SelectionSelected", 0.5f), new AnimationClip("SelectionSelectedLarge", 0.5f));
            GameObject ui = Obj("Weapon" + i + "UI", ship, x, -40, -5);
            WeaponUINew weaponUI = ui.AddComponent<WeaponUINew>();
            weaponUI.parent = view;
            weaponUI.IsWeapon1 = i == 1;
            weaponUI.ReloadNormal = new Material("Reload");
            weaponUI.ReloadNoAmmo = new Material("ReloadNoAmmo");
            SeaQuad("ReloadTime", ui, "Reload", 0, 0, 0, 40, 4);
            weaponUI.ReloadTimeBackground = SeaQuad("ReloadTimeBackground", ui, "ReloadBackground", 0, 0, 1, 40, 4);
            weaponUI.ReloadBackgrounds = new List<GameObject>();
            weaponUI.ReloadForegrounds = new List<GameObject>();
            // Three ammo slots per weapon sit at x 0, 14 and 28. Backgrounds at z 1 lie behind
            // foregrounds at z 0, and the two lists share indexes.
            for (int j = 0; j < 3; j++)
            {
                weaponUI.ReloadBackgrounds.Add(SeaQuad("AmmoBackground" + j, ui, "AmmoBackground", 14 * j, 0, 1, 10, 10));
                weaponUI.ReloadForegrounds.Add(SeaQuad("Ammo" + j, ui, "Ammo", 14 * j, 0, 0, 10, 10));
            }
            // This branch matches IsWeapon1 above, so weapon 1's ring and UI go to selected1 and
            // Weapon1UI.
            if (i == 1)
            {
                view.selected1 = selection;
                view.Weapon1UI = weaponUI;
            }
            else
            {
                view.selected2 = selection;
                view.Weapon2UI = weaponUI;
            }
        }
        // Vector3 is a struct, so both fields get their own copy of 60 by 60 by 1.
        view.selected1Size = view.selected2Size = new Vector3(60, 60, 1);
        view.SelectionMaterials = SeaMats("Selection", "SelectionLoadedSelected", "SelectionEmptySelected", "SelectionLoaded", "SelectionEmpty", "SelectionPowerup", "SelectionDefence");

        // The wake emitter starts 100 behind the hull. Its particles move left at 40 and are
        // pushed further left by a force of -5.
        GameObject wake = Obj("Wake", ship, -100, 0, 2);
        wake.AddComponent<ParticleEmitter>().worldVelocity = new Vector3(-40, 0, 0);
        wake.AddComponent<ParticleAnimator>().force = new Vector3(-5, 0, 0);
        wake.AddComponent<Wake>().Parent = view;
        WakeMovement wakeMovement = SeaQuad("WakeMovement", ship, "Wake", -130, 0, 2, 100, 30).AddComponent<WakeMovement>();
        wakeMovement.parent = view;
        wakeMovement.Speed = 0.01f;

        GameObject damageSmoke = Obj("DamageSmoke");
        damageSmoke.AddComponent<ParticleEmitter>();
        view.DamageSmokePrefab = Engine.Prefab(damageSmoke);
        GameObject tip = Obj("ShipTutorial");
        ShipTutorial tutorial = tip.AddComponent<ShipTutorial>();
        tutorial.NormalMaterials = SeaMats("TutorialGun", "TutorialMissile", "TutorialLaser", "TutorialMissileLarge", "TutorialMissileHeavy");
        // The tutorial's image child starts hidden; the component holds five materials to show on
        // it.
        SeaQuad("NormalChild", tip, null, 0, 0, 0, 140, 40).renderer.enabled = false;
        view.ShipTutorialPrefab = Engine.Prefab(tip).GetComponent<ShipTutorial>();
        GameObject explosions = Obj("PlayerExplosions");
        GameObject explosion = Obj("ShipExplosion");
        explosion.AddComponent<ParticleEmitter>();
        // The ship explosion emitter is passed through Engine.Prefab and stored on
        // PlayerExplosions. PlayerExplosions is in turn passed through Engine.Prefab for the view.
        explosions.AddComponent<PlayerExplosions>().Explosion = Engine.Prefab(explosion);
        view.PlayerExplosionsPrefab = Engine.Prefab(explosions).GetComponent<PlayerExplosions>();
        SeaBooms(view, booms);
        // Returns the PlayerCraftView from the Engine.Prefab result, not from the object built
        // above.
        return Engine.Prefab(ship).GetComponent<PlayerCraftView>();
    }

    /// <summary>
    /// A named object with a renderer of that material (none when null) and scale.
    /// </summary>
    private static GameObject SeaQuad(string name, GameObject parent, string material, float x, float y, float z, float width, float height)
    {
        GameObject go = Obj(name, parent, x, y, z);
        // A null material name leaves the renderer without a material. Otherwise a new blank
        // material is named after the given string.
        go.AddComponent<MeshRenderer>().sharedMaterial = material == null ? null : new Material(material);
        // Width and height go into the local scale; z scale stays 1.
        go.transform.localScale = new Vector3(width, height, 1);
        return go;
    }

    private static GameObject SeaText(string name, GameObject parent, float x, float y)
    {
        // Text objects use the "Font" material at z -400, in front of the sea and game objects.
        GameObject go = SeaQuad(name, parent, "Font", x, y, -400, 1, 1);
        go.AddComponent<TextMesh>();
        return go;
    }

    private static GameObject SeaButton(string name, GameObject parent, float x, float y, string material)
    {
        // Every button is scaled to 160 by 50.
        GameObject button = SeaQuad(name, parent, material, x, y, 0, 160, 50);
        button.AddComponent<BoxCollider>();
        button.AddComponent<SetRenderQueue>();
        return button;
    }

    private static void SeaMenuButtons(GameObject menu, float y)
    {
        MenuButton menuButton = SeaButton("MenuButton", menu, -90, y, "Menu").AddComponent<MenuButton>();
        // The running-state material is the "Menu" material SeaButton created. The other three
        // states get their own materials.
        menuButton.GameRunningMaterial = menuButton.renderer.sharedMaterial;
        menuButton.GameRunningClickedMaterial = new Material("MenuPressed");
        menuButton.GameOverMaterial = new Material("MenuGameOver");
        menuButton.GameOverClickedMaerial = new Material("MenuGameOverPressed");
        ReplayButton replay = SeaButton("ReplayButton", menu, 90, y, "Replay").AddComponent<ReplayButton>();
        replay.NormalMaterial = replay.renderer.sharedMaterial;
        replay.PressedMaterial = new Material("ReplayPressed");
    }

    private static Animation SeaAnim(GameObject go, bool playAutomatically, params AnimationClip[] clips)
    {
        Animation animation = go.AddComponent<Animation>();
        animation.playAutomatically = playAutomatically;
        // Each clip is registered under its own name, so Play calls must use these names.
        foreach (AnimationClip clip in clips) animation.AddClip(clip, clip.name);
        return animation;
    }

    private static AudioSource SeaMusic(string name, GameObject parent, float length, bool loop)
    {
        GameObject go = Obj(name, parent);
        // The low-pass filter starts disabled. The two fade clips, each of length 0.5, are added
        // alongside it.
        go.AddComponent<AudioLowPassFilter>().enabled = false;
        SeaAnim(go, false, new AnimationClip("LowPassFadeIn", 0.5f), new AnimationClip("LowPassFadeOut", 0.5f));
        AudioSource source = go.AddComponent<AudioSource>();
        // The track's clip is named after the object and has the length passed in.
        source.clip = new AudioClip(name, length);
        source.loop = loop;
        return source;
    }

    private static ConversationSection SeaTalkPanel(string name, float y)
    {
        GameObject panel = Obj(name, null, 0, y, -420);
        ConversationSection section = panel.AddComponent<ConversationSection>();
        // Each panel holds three portrait materials, in the order Admiral, Captain, Pilot.
        section.ConversationImages = SeaMats("Admiral", "Captain", "Pilot");
        // Every panel part starts hidden. The text shadow sits 2 right and 2 down from the text.
        SeaQuad("ConversationBackground", panel, "ConversationBackground", 0, 0, 1, 900, 160).renderer.enabled = false;
        GameObject picture = SeaQuad("ConversationPicture", panel, null, -380, 0, 0, 120, 120);
        picture.renderer.enabled = false;
        picture.AddComponent<SetRenderQueue>();
        SeaAnim(picture, false, new AnimationClip("ConversationSlide", 0.3f));
        SeaText("Text", panel, 60, 0).renderer.enabled = false;
        SeaText("TextShadow", panel, 62, -2).renderer.enabled = false;
        return section;
    }

    private static ShowHelpFinger SeaHelpFinger(GameObject parent, GameObject helpPointer)
    {
        ShowHelpFinger finger = Obj("ShowHelpFinger", parent).AddComponent<ShowHelpFinger>();
        finger.FingerHelper = helpPointer;
        return finger;
    }

    private static List<Material> SeaMats(params string[] names)
    {
        // One new Material per name, kept in the same order as the names.
        return new List<Material>(Array.ConvertAll(names, name => new Material(name)));
    }

    /// <summary>
    /// One material per value of the enum but its first (none) value, named after the value.
    /// </summary>
    private static List<Material> SeaTypeMats(Type type, string suffix)
    {
        // Enum.GetNames orders the names by value, and the first name is then dropped. For an enum
        // with names A, B, C and suffix "Shadow", the result is BShadow, CShadow. An enum with no
        // names makes RemoveAt throw ArgumentOutOfRangeException.
        List<Material> materials = SeaMats(Enum.GetNames(type));
        materials.RemoveAt(0);
        materials.ForEach(m => m.name += suffix);
        return materials;
    }

    /// <summary>
    /// A pooled effect that returns to its pool after its lifetime.
    /// </summary>
    private static PoolObject SeaFx(PooledObjects pooled, string name, float lifeTime, float size)
    {
        GameObject fx = SeaQuad(name, null, name, 0, 0, 0, size, size);
        // AutoRemove receives the effect's lifetime. The effect is then pooled like any other
        // prefab.
        fx.AddComponent<AutoRemove>().LifeTime = lifeTime;
        return SeaPool(pooled, fx);
    }

    private static PoolObject SeaPool(PooledObjects pooled, GameObject prefab)
    {
        // GetComponent returns null when the Engine.Prefab result has no PoolObject. The null is
        // still added to ObjectList and returned.
        PoolObject item = Engine.Prefab(prefab).GetComponent<PoolObject>();
        pooled.ObjectList.Add(item);
        return item;
    }

    /// <summary>
    /// Explosion, direct, secondary, splash and bit effects of a view.
    /// </summary>
    private static void SeaBooms<T>(GameObjectView<T> view, PoolObject[] booms) where T : IGameObject
    {
        view.ExplosionPrefab = booms[0];
        view.ExplosionDirectPrefab = booms[1];
        view.SecondaryExplosionPrefab = booms[2];
        view.SecondaryExplosionSplashPrefab = booms[3];
        view.ExplosionBitPrefab = view.ExplosionBitPrefabSimple = booms[4];
    }
}
