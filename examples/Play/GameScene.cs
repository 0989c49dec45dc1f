/*
 * Assembles the whole game level in code: services and prefabs first, then ground, water and
 * props, then the player with its sensors and customization, the cameras, the managers, the HUD,
 * and finally the spawner. The order matters where later objects take earlier ones. The prefabs go
 * into the player, the aliens and GameManager. One textures array goes to both CustomizeController
 * and GameManager. GameHud.Build needs the managers and gm.skinsPrices already set. The helpers at
 * the end give every alien, animal, pickup and sensor the same layout each time they are called.
 */
using System.Collections.Generic;
using UnityEngine;
using static Play.Build;

namespace Play
{
    /// <summary>
    /// The game layout, registered as "Game", "moon" and "mars": the HUD and its panels, the
    /// world, the player, the spawners and the managers, with every inspector field set.
    /// </summary>
    static class GameScene
    {
        public static void Build()
        {
            // Services and prefabs first: the ad and analytics stand-ins, and the objects that the
            // scripts instantiate.
            GameObject services = Obj("Services");
            // The same component goes to GameManager as gb and to PlayerController as lanridor.
            GBNHZshow ads = services.AddComponent<GBNHZshow>();
            services.AddComponent<LANRIDORFlurry>();
            Obj("PerfomanceChecker", services).AddComponent<PerfomanceChecker>();

            // The prefab goes through the same helper as the three oxygen pickups placed in the
            // world below.
            GameObject oxygenPrefab = Oxygen(Prefab("Oxygen"));
            GameObject slamPrefab = Prefab("SlamObject");
            // A trigger sphere of radius 6 around the slam object.
            Box<SphereCollider>(slamPrefab, Vector3.zero, true).radius = 6;
            slamPrefab.AddComponent<SlamObject>();
            Obj("ShockWave", slamPrefab).AddComponent<ParticleSystem>();
            GameObject explosion = Prefab("Explosion");
            explosion.AddComponent<ParticleSystem>();
            GameObject laser = Prefab("Laser");
            Box(laser, Vector3.zero, new Vector3(0.2f, 0.2f, 0.6f), true);
            laser.layer = Scenes.LaserLayer;
            // A trigger needs a rigidbody on one side to report contacts. Kinematic keeps physics
            // from moving the laser, so scripts move it instead.
            laser.AddComponent<Rigidbody>().isKinematic = true;
            laser.AddComponent<Laser>().explosion = explosion;
            GameObject deathParticles = Prefab("DeathParticles");
            deathParticles.AddComponent<ParticleSystem>();
            GameObject alien = Alien("Alien", false, deathParticles, laser);
            GameObject blasterAlien = Alien("BlasterAlien", true, deathParticles, laser);
            GameObject moonbeast = Alien("Moonbeast", false, deathParticles, laser);
            // Alien always sets agressive to true, so the moonbeast is switched back afterwards.
            moonbeast.GetComponent<BotController>().agressive = false;
            GameObject puddle = Prefab("Puddle");
            puddle.tag = "water";
            // The puddle takes the same tag and layer as the water body, so it reads as water.
            puddle.layer = Scenes.WaterLayer;
            Box(puddle, Vector3.zero, new Vector3(3, 1, 3), true);
            GameObject child = Animal(Prefab("Child"));

            // The world: ground on layer 12, water on layer 4, the start points and the props.
            GameObject ground = Obj("Ground");
            ground.tag = "terrain";
            ground.layer = 12;
            // A 400 by 400 box, 2 units thick, centered at y = -1, so its top surface lies at y =
            // 0.
            Box(ground, new Vector3(0, -1, 0), new Vector3(400, 2, 400), false);
            GameObject water = Obj("Water", null, 40, 0, 0);
            water.tag = "water";
            water.layer = Scenes.WaterLayer;
            // The trigger is centered 0.5 units up and is 2 units tall, so it spans y -0.5 to 1.5.
            // The surface below sits at 1.5, the top of that span.
            Box(water, new Vector3(0, 0.5f, 0), new Vector3(20, 2, 20), true);
            GameObject surface = Obj("WaterSurface", water, 0, 1.5f, 0);
            Mesh(surface, "Water");
            // 3000 is Unity's Transparent render queue.
            surface.AddComponent<SetRenderQueue>().queues = new[] { 3000 };
            Obj("startPos");
            Obj("startPosAllys", null, 3, 0, -3);
            Obj("hatsShopCam", null, 0, 3, 4).transform.rotation = Quaternion.Euler(10, 180, 0);
            // The shop cameras face each other across the origin: the hat camera at z = 4 turned
            // 180 degrees, the trail camera at z = -4, both tilted 10 degrees down.
            Obj("trailsShopCam", null, 0, 3, -4).transform.rotation = Quaternion.Euler(10, 0, 0);
            GameObject sun = Obj("Sun", null, 0, 50, 0);
            sun.AddComponent<DayAndNight>();
            // Three pickups at x = -8, 0 and 8, on the line z = 8.
            for (int i = 0; i < 3; i++) Oxygen(Obj("Oxygen", null, -8 + 8 * i, 0.5f, 8));
            GameObject door = Obj("Door", null, 0, 0, -15);
            // The trigger rises with the door, so it reaches high enough to hold whoever opened it.
            Box(door, new Vector3(0, 1, 0), new Vector3(4, 12, 4), true);
            Mesh(Obj("Panel", door), "Door");
            // The opened position is 4 units above the door's closed position at (0, 0, -15).
            door.AddComponent<SuperAdvancedDoorsAnimator>().openedPos = new Vector3(0, 4, -15);
            GameObject geyser = Obj("Geyser", null, -20, 0, 20);
            geyser.AddComponent<ParticleSystem>();
            geyser.AddComponent<REmitter>();
            GameObject beacon = Obj("Beacon", null, 10, 0, 10);
            Mesh(beacon, "Beacon");
            beacon.AddComponent<RenderColor>();
            Obj("Sign", beacon, 0, 3, 0).AddComponent<Billboard>();
            Obj("Arrow", beacon, 0, 5, 0).AddComponent<lookatCam>();
            // The "tree" tag is the one the player's Optimizer is given as gtag below.
            foreach (float z in new[] { 10f, 60f, 100f }) Obj("Tree", null, 5, 0, z).tag = "tree";
            GameObject worldInit = Obj("WorldInit");
            WorldInit world = worldInit.AddComponent<WorldInit>();
            world.prefabs = new[] { Prefab("Rocks"), Prefab("Crater") };
            world.batches = new[] { 1 };
            Init init = services.AddComponent<Init>();
            init.prefs = new[] { Prefab("Sky") };
            GameObject botSpawner = Obj("BotSpawner", null, 0, 0, 40);
            botSpawner.AddComponent<BotSpawner>();
            Obj("Point", botSpawner, 5, 0, 0);

            // The player, built before the managers so that its model applies the default hat
            // before the saved one.
            GameObject player = Obj("Player");
            player.tag = "Player";
            Rigidbody body = player.AddComponent<Rigidbody>();
            // Centered at y = 1 with height 2, the capsule runs from the player's origin up to y =
            // 2.
            CapsuleCollider capsule = Box<CapsuleCollider>(player, new Vector3(0, 1, 0), false);
            capsule.height = 2;
            player.AddComponent<AudioSource>();
            player.AddComponent<Animator>();
            RealPlayerController rpc = player.AddComponent<RealPlayerController>();
            rpc.slamObjectPrefab = slamPrefab;
            rpc.jetpack = Obj("Jetpack", player, 0, 1.2f, -0.4f);
            rpc.followCam = Obj("CamTarget", player, 0, 1, 0).transform;
            rpc.trForward = Obj("Forward", player, 0, 1, 1).transform;
            rpc.trCenter = Obj("Center", player, 0, 1, 0).transform;
            rpc.trJump = Obj("JumpTarget", player, 0, 1, 0.5f).transform;
            Sensor(player, "trforward", new Vector3(0, 1, 1.2f), new Vector3(1.4f, 2, 1.4f), Scenes.PlayerSensorLayer).AddComponent<PlayerTriggerCollider>();
            // The front and back sensors are identical boxes, 1.2 units ahead of and behind the
            // body center.
            Sensor(player, "ptcBack", new Vector3(0, 1, -1.2f), new Vector3(1.4f, 2, 1.4f), Scenes.PlayerSensorLayer).AddComponent<PlayerTriggerCollider>();
            // A thin box at the player's origin, at the base of the capsule.
            Sensor(player, "airChecker", Vector3.zero, new Vector3(0.6f, 0.2f, 0.6f), Scenes.PlayerSensorLayer).AddComponent<airChecker>();
            WaterSensor(player);
            Optimizer optimizer = player.AddComponent<Optimizer>();
            optimizer.on = true;
            // A squared distance: 2500 is 50 units.
            optimizer.sqrDist = 50 * 50;
            optimizer.steps = 2;
            optimizer.gtag = "tree";
            GameObject marker = Obj("MapMarker", player, 0, 40, 0);
            marker.AddComponent<iAmYourAltemex>();
            Obj("MapArrow", marker).AddComponent<Map_ArrowRotator>();
            GameObject model = Obj("Model", player);
            CustomizeController customize = model.AddComponent<CustomizeController>();
            customize.availableHats = new GameObject[3];
            customize.availableTrails = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                customize.availableHats[i] = Obj("Hat" + i, model, 0, 2, 0);
                // Trails hang from the jetpack; the hats sit on the model at y = 2.
                customize.availableTrails[i] = Obj("Trail" + i, rpc.jetpack);
                customize.availableTrails[i].AddComponent<ParticleSystem>();
            }
            // The same array goes to GameManager as gm.textures, so both scripts index the same
            // three skins.
            Texture2D[] textures = { new Texture2D(4, 4) { name = "Skin0" }, new Texture2D(4, 4) { name = "Skin1" }, new Texture2D(4, 4) { name = "Skin2" } };
            customize.textures = textures;
            customize.skinChangeRenderers = new Renderer[] { Mesh(Obj("Body", model, 0, 1, 0), "Fur") };
            GameObject light = Obj("PlayerLight", null, 0, 10, 0);
            light.AddComponent<SmoothFollowTarget>().target = player.transform;

            GameObject cam = Obj("Camera", null, 0, 3, -6);
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            cam.AddComponent<AudioSource>();
            SmoothFollow follow = cam.AddComponent<SmoothFollow>();
            // FieldInfo.SetValue needs a value of the field's type, and these are boxed floats.
            Set(follow, "distance", 6f);
            Set(follow, "height", 3f);
            Set(follow, "heightDamping", 2f);
            Set(follow, "rotationDamping", 3f);
            GameObject radarCam = Obj("RadarCamera", null, 0, 60, 0);
            radarCam.AddComponent<Camera>();
            radarCam.AddComponent<RadarCamPos>();

            // Neutral animals that saved allies are taken from, and the child template.
            for (int i = 0; i < 3; i++) Animal(Obj("Horse" + i, null, 10 + 3 * i, 0, -10));

            // The managers: GameManager and the scripts that read it from the same object.
            GameObject managers = Obj("GameManager");
            GameManager gm = managers.AddComponent<GameManager>();
            PlayerController pc = managers.AddComponent<PlayerController>();
            UpgradeManager um = managers.AddComponent<UpgradeManager>();
            MissionManager missions = managers.AddComponent<MissionManager>();
            AllayManager allies = managers.AddComponent<AllayManager>();
            // The purchase that grants the bonus is not made here: the component stays disabled.
            managers.AddComponent<IfYouBuyItIGiveYouMoney>().enabled = false;

            gm.gb = ads;
            gm.oxygen = oxygenPrefab;
            // Each list has three entries, one per hat, trail and skin made above, and the first
            // item of each costs 0.
            gm.hatsPrices = new[] { 0, 300, 600 };
            gm.trailsPrices = new[] { 0, 400, 800 };
            gm.skinsPrices = new[] { 0, 500, 1000 };
            gm.textures = textures;
            gm.gameURL = MenuScene.GameUrl;
            gm.playerInfo.LevelCurrent = 1;
            gm.horseView = new Material { name = "HorseView" };
            allies.hChild = child;
            pc.lanridor = ads;
            pc.runSpeed = 1;
            pc.speedFocus = 1;
            pc.turnSpeed = 1;
            pc.attackSpeed = 5;
            pc.jumpSpeed = 5;
            pc.Damage = 25;
            pc.maxJetpackAngles = new Vector2(30, 30);
            pc.jetpack = rpc.jetpack.transform;
            pc.stayAnims = new[] { "idle", "eat" };
            pc.availableHats = customize.availableHats;
            // Called after skinsPrices, which sizes the skin buttons, and after the player fields
            // it reads.
            GameHud.Build(gm, pc, um, missions, services);

            // The spawner: points 30 to 120 units from the player spawn, in the forest and the
            // village, and one for a unique creature.
            GameObject spawner = Obj("SpawnBotInit");
            SpawnBotInit spawnInit = spawner.AddComponent<SpawnBotInit>();
            spawnInit.step = 2;
            spawnInit.botsToSpawn = new[]
            {
                new BotToSpawn(alien, 5, false, true, true),
                new BotToSpawn(blasterAlien, 3),
                new BotToSpawn(puddle, 2, true),
            };
            // Two of the six points are flagged as inside the village.
            SpawnPoint(spawner, 0, 35, false, null);
            SpawnPoint(spawner, 35, 10, false, null);
            SpawnPoint(spawner, -40, 20, true, null);
            SpawnPoint(spawner, -30, -40, true, null);
            SpawnPoint(spawner, 20, -60, false, null);
            // Only this point gets unique objects: the moonbeast prefab, listed twice.
            SpawnPoint(spawner, 0, -50, false, new List<GameObject> { moonbeast, moonbeast });
        }

        /// <summary>
        /// Places a child at the given offset on the given layer, with a trigger box of the given
        /// size centered on it.
        /// </summary>
        static GameObject Sensor(GameObject parent, string name, Vector3 at, Vector3 size, int layer)
        {
            GameObject s = Obj(name, parent, at.x, at.y, at.z);
            s.layer = layer;
            Box(s, Vector3.zero, size, true);
            return s;
        }

        static void WaterSensor(GameObject parent) =>
            Sensor(parent, "WaterSensor", new Vector3(0, 1, 0), new Vector3(0.4f, 0.4f, 0.4f), Scenes.WaterSensorLayer).AddComponent<WaterExtrusion>();

        /// <summary>
        /// Returns the same object it was given, so it can wrap a new prefab or configure an object
        /// already in the scene.
        /// </summary>
        static GameObject Oxygen(GameObject o)
        {
            Box<SphereCollider>(o, Vector3.zero, true).radius = 1.5f;
            o.AddComponent<OxygenBehaviour>();
            Obj("OxygenIcon", o, 0, 1, 0).AddComponent<IconRotater>();
            return o;
        }

        static void SpawnPoint(GameObject spawner, float x, float z, bool village, List<GameObject> unique)
        {
            GameObject p = Obj("SpawnPoint", spawner, x, 0, z);
            Mesh(p, "Marker");
            SpawnBot s = p.AddComponent<SpawnBot>();
            s.isInsideVillage = village;
            // A null argument becomes an empty list, so SpawnBot never receives null.
            s.uniqueSpawnObjects = unique ?? new List<GameObject>();
        }

        static GameObject Alien(string name, bool blaster, GameObject deathParticles, GameObject laser)
        {
            GameObject a = Prefab(name);
            a.tag = "Animal";
            a.AddComponent<Rigidbody>();
            // The same capsule as the player's: centered at y = 1, height 2.
            Box<CapsuleCollider>(a, new Vector3(0, 1, 0), false).height = 2;
            GameObject bodyPart = Obj("Body", a);
            Animator animator = bodyPart.AddComponent<Animator>();
            GameObject bone = Obj("Bone", bodyPart, 0, 1, 0);
            // The one bone stands for the whole ragdoll: the ragdoll wizard's total mass, and a
            // collider on a layer that meets only the ground.
            bone.layer = Scenes.RagdollLayer;
            bone.AddComponent<Rigidbody>().mass = 20;
            Box(bone, Vector3.zero, new Vector3(0.6f, 0.6f, 1.2f), false);
            GameObject head = Obj("Head", a, 0, 1.2f, 0.6f);
            GameObject bar = Obj("HealthBar", a, 0, 2.5f, 0);
            HealthIndicator indicator = bar.AddComponent<HealthIndicator>();
            indicator.ind = Obj("Fill", bar).transform;
            indicator.indb = Obj("Back", bar).transform;
            WaterSensor(a);
            BotController bot = a.AddComponent<BotController>();
            bot.distToFollow = 25;
            // Blaster aliens attack from 12 units away, the others from 3. All of them follow from
            // 25.
            bot.distToAttack = blaster ? 12 : 3;
            bot.speedAnimal = 1;
            bot.healthMax = 50;
            bot.agressive = true;
            bot.head = head;
            bot.deathParticles = deathParticles;
            if (blaster)
            {
                GameObject gun = Obj("Gun", bodyPart, 0, 1, 1.2f);
                Blaster gunBlaster = gun.AddComponent<Blaster>();
                gunBlaster.laserBeam = laser;
                gunBlaster.directionRandomizer = 0.02f;
                // The controller on the body gets the single gun in an array.
                bodyPart.AddComponent<BlasterController>().blasters = new[] { gunBlaster };
                // The attack clip's event, as the editor would hold it.
                animator.AddEvent("attack", "Blast", 0, 1f);
            }
            return a;
        }

        static GameObject Animal(GameObject a)
        {
            a.tag = "neutral";
            a.AddComponent<Rigidbody>();
            CapsuleCollider capsule = Box<CapsuleCollider>(a, new Vector3(0f, 0.86f, 0.27f), false);
            capsule.radius = 0.8f;
            Box<SphereCollider>(a, Vector3.zero, true).radius = 10;
            // The radius 10 trigger is added and then disabled. GetComponent finds it because it
            // is the object's only SphereCollider.
            a.GetComponent<SphereCollider>().enabled = false;
            Obj("Model", a).AddComponent<Animation>();
            allyScript ally = a.AddComponent<allyScript>();
            ally.turnSpeed = 30;
            ally.damage = 10;
            ally.stayAnims = new[] { "idle", "eat" };
            // The plane is an empty child object, placed at the animal's own origin.
            ally.plane = Obj("plane", a);
            WaterSensor(a);
            return a;
        }
    }
}
