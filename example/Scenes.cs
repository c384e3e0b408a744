/*
 * Builds the game's two scenes in code for EngineHost. EngineHost runs the builder for the
 * requested build index while waking is held back, then wakes every active root, so components see
 * the whole scene when Awake and OnEnable run. Make creates each object under an optional parent
 * at a local position. Set writes private instance fields by reflection in place of scene
 * serialization. Creatures are built inactive under an inactive Prefabs root and placed in
 * GenrationPoints' arrays, and four-vertex placeholder meshes feed the tree and house combiner
 * components.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using ControlFreak2;

/// <summary>
/// The host's part that the editor's scenes play in the game: builds scene 0 (the main menu) and
/// scene 1 (the game) in code, joined as the game joins them. Meshes are placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The array position is the build index: 0 is the main menu and 1 is the game, which Program
    /// waits for. This must run before the first SceneManager.LoadScene, because EngineHost.scenes
    /// starts empty and scenes[0] would throw IndexOutOfRangeException.
    /// </summary>
    public static void Register() => EngineHost.scenes = new Action[] { BuildMainMenu, BuildGame };

    public static void BuildMainMenu()
    {
        GameObject loadingPanel = Make("LoadingPanel");
        // The clip carries only a name, which the stub Animation records when Play() is called
        // without arguments.
        loadingPanel.AddComponent<Animation>().clip = new AnimationClip { name = "Loading" };
        // Set looks the field up by exact name among non-public instance fields of the component's
        // type. A renamed or public field makes GetField return null, and SetValue then throws
        // NullReferenceException.
        Set(Make("MainMenu").AddComponent<MainMenu>(), "bar", Make("Bar", loadingPanel));
    }

    public static void BuildGame()
    {
        GameObject player = Make("Player", null, 100, 0, 100);
        player.tag = "Player";
        player.AddComponent<CapsuleCollider>();
        player.AddComponent<FPSPlayer>();
        player.AddComponent<FPSRigidBodyWalker>();
        player.AddComponent<Move>();

        GameObject canvas = Make("Canvas");
        GameObject gameOverPanel = Make("GameOverPanel", canvas);
        // The panel is inactive from the start. LoadScene wakes only active roots and Activation
        // skips inactive children, so its components get no Awake or OnEnable until something
        // activates it.
        gameOverPanel.SetActive(false);
        GameObject adText = Make("AdText", canvas);
        adText.AddComponent<Text>();
        GameManagerScript gameManager = Make("GameManager").AddComponent<GameManagerScript>();
        Set(gameManager, "pickUpBtn", Make("PickUpBtn", canvas));
        Set(gameManager, "GameOverPanel", gameOverPanel);
        Set(gameManager, "AdText", adText);

        // Six aggressive points stand at x 150, 170, ..., 250 and z 150, and two others at x 150
        // and 170, z 200. Each is its own root, tagged WavePoints.
        GameObject[] agressiveWonderPoints = new GameObject[6];
        GameObject[] otherWonderPoints = new GameObject[2];
        for (int i = 0; i < agressiveWonderPoints.Length; i++)
        {
            agressiveWonderPoints[i] = WonderPoint(150 + 20 * i, 150);
        }
        for (int i = 0; i < otherWonderPoints.Length; i++)
        {
            otherWonderPoints[i] = WonderPoint(150 + 20 * i, 200);
        }
        GameObject prefabs = Make("Prefabs");
        // Turned off so the creature templates under it are not woken at load. Creature already
        // sets each template inactive, and EngineHost.Clone copies activeSelf, so a copy made from
        // one starts inactive too.
        prefabs.SetActive(false);
        GenrationPoints genrationPoints = Make("GenrationPoints").AddComponent<GenrationPoints>();
        // The aggressive zombie gets only the first two aggressive points, while the spider below
        // gets all six.
        genrationPoints.agrassiveEnemies = new[] { Zombie("AgressiveZombie", ZombieType.Agresive, player, new[] { agressiveWonderPoints[0], agressiveWonderPoints[1] }, prefabs) };
        genrationPoints.otherEnemies = new[] { Zombie("Zombie", ZombieType.Normal, player, otherWonderPoints, prefabs) };
        genrationPoints.Animals = new[] { Spider(player, agressiveWonderPoints, prefabs) };
        genrationPoints.agressiveWonderPoints = agressiveWonderPoints;
        genrationPoints.otherWonderPoints = otherWonderPoints;
        genrationPoints.Player = player;
        genrationPoints.totalAgressiveEnemies = 3;
        genrationPoints.totalNormalEnemies = 3;

        BuildWeapons(canvas);
        RunBtnManager runBtnManager = Make("RunBtnManager", canvas).AddComponent<RunBtnManager>();
        GameObject runBtn = Make("RunBtn", canvas);
        runBtn.AddComponent<TouchButton>();
        Set(runBtnManager, "Player", player);
        Set(runBtnManager, "RunBtn", runBtn);

        GameObject areas = Make("Areas");
        for (int i = 1; i <= 3; i++)
        {
            // Areas aria1 to aria3 sit at x 200 and z 30, 60 and 90, each with a collider and
            // PlayerDetected.
            GameObject area = Make("aria" + i, areas, 200, 0, 30 * i);
            area.AddComponent<CapsuleCollider>();
            area.AddComponent<PlayerDetected>();
        }
        // Each door is a child placed at its wall's local origin, and each door object gets its
        // own collider, Animation and Doors component.
        Door(Make("PlayerHouseWall", null, 100, 0, 110));
        Door(Make("Street", null, 130, 0, 110));
        Make("Blood").AddComponent<Reactivator>();
        BuildHousesAndTrees(prefabs);
    }

    static void BuildWeapons(GameObject canvas)
    {
        GameObject playerWeapons = Make("PlayerWeapons");
        playerWeapons.AddComponent<PlayerWeapons>();
        GameObject[] weapons = new GameObject[4];
        for (int i = 0; i < weapons.Length; i++)
        {
            // With i running from 0 to 3, i + 2 names the weapons Weapon2 to Weapon5.
            weapons[i] = Make("Weapon" + (i + 2), playerWeapons);
            WeaponBehavior weapon = weapons[i].AddComponent<WeaponBehavior>();
            weapon.ammo = 60;
            weapon.bulletsPerClip = 30;
            weapon.bulletsLeft = 12;
        }
        GameObject info = Make("Info", canvas);
        Make("InfoText", info).AddComponent<Text>();
        GameObject panel = Make("Weapons", canvas);
        Weapons slots = panel.AddComponent<Weapons>();
        Set(slots, "playerWeapon", playerWeapons);
        Set(slots, "leftButton", WeaponButton("LeftButton", panel));
        Set(slots, "rightButton", WeaponButton("RightButton", panel));
        Set(slots, "weapons", weapons);
        Set(slots, "Info", info);
        Set(slots, "tip", Make("Tip", canvas));
    }

    /// <summary>
    /// A slot button: icon children 0 to 4, the last for an empty slot, and the ammo text 5.
    /// </summary>
    static GameObject WeaponButton(string name, GameObject panel)
    {
        GameObject button = Make(name, panel);
        button.AddComponent<Button>();
        for (int i = 0; i < 5; i++)
        {
            Make("Icon" + i, button).AddComponent<Image>();
        }
        // Making another child before this text would shift the index 5 that Program reads with
        // GetChild(5).
        Make("Ammo", button).AddComponent<Text>();
        return button;
    }

    static GameObject WonderPoint(float x, float z)
    {
        GameObject point = Make("WonderPoint", null, x, 0, z);
        point.tag = "WavePoints";
        point.AddComponent<CapsuleCollider>();
        return point;
    }

    /// <summary>
    /// The body that zombies and animals share: agent, animator with AnimationStates, physics,
    /// sounds and the player detection child.
    /// </summary>
    static GameObject Creature(string name, GameObject prefabs)
    {
        GameObject creature = Make(name, prefabs);
        creature.SetActive(false);
        creature.tag = "Zombie";
        creature.AddComponent<NavMeshAgent>().stoppingDistance = 2;
        // The stub Animator calls OnStateEnter and OnStateExit on this AnimationStates instance.
        // Animator.Cloned copies the list but not its elements, so every copy of a creature shares
        // this one instance.
        creature.AddComponent<Animator>().behaviours.Add(new AnimationStates());
        creature.AddComponent<Rigidbody>();
        creature.AddComponent<CapsuleCollider>();
        creature.AddComponent<AudioSource>();
        // AttackSound and HurtSound must stay children 0 and 1, because Zombie and Spider read
        // them by GetChild index. Detection comes after them as child 2.
        Make("AttackSound", creature).AddComponent<AudioSource>();
        Make("HurtSound", creature).AddComponent<AudioSource>();
        GameObject detection = Make("Detection", creature);
        detection.AddComponent<CapsuleCollider>();
        detection.AddComponent<PlayerDetected>();
        return creature;
    }

    static GameObject Zombie(string name, ZombieType type, GameObject player, GameObject[] wonderPoints, GameObject prefabs)
    {
        GameObject zombie = Creature(name, prefabs);
        Zombee zombee = zombie.AddComponent<Zombee>();
        zombee.zombietype = type;
        zombee.zombieHealth = 100;
        zombee.zombieWalkSpeed = 1;
        zombee.zombieRunSpeed = 3;
        zombee.zombieAttackTime = 0.5f;
        zombee.AttackSound = zombie.transform.GetChild(0).gameObject;
        zombee.HurtSound = zombie.transform.GetChild(1).gameObject;
        zombee.wonderPoints = wonderPoints;
        zombee.target = player;
        return zombie;
    }

    static GameObject Spider(GameObject player, GameObject[] wonderPoints, GameObject prefabs)
    {
        GameObject animal = Creature("Spider", prefabs);
        Spider spider = animal.AddComponent<Spider>();
        spider.health = 100;
        spider.walkSpeed = 1;
        spider.runSpeed = 4;
        spider.attackTime = 0.5f;
        spider.attackSound = animal.transform.GetChild(0).gameObject;
        spider.hurtSound = animal.transform.GetChild(1).gameObject;
        spider.wonderPoints = wonderPoints;
        spider.target = player;
        return animal;
    }

    static void Door(GameObject wall)
    {
        GameObject door = Make("Door", wall);
        door.AddComponent<CapsuleCollider>();
        door.AddComponent<Animation>();
        // The Animation's own clip stays null, so the stub's Play() without a name records an
        // empty string. The named clips live only on Doors.
        door.AddComponent<Doors>().doorAnimations = new[] { new AnimationClip { name = "DoorOpen" }, new AnimationClip { name = "DoorClose" } };
    }

    static void BuildHousesAndTrees(GameObject prefabs)
    {
        GameObject houses = Make("Houses");
        Piece("HouseA", houses, 10, 0, 10, "No Name");
        Piece("HouseB", houses, 30, 0, 10, "No Name");
        CombineAllHouses combineAllHouses = houses.AddComponent<CombineAllHouses>();
        // CombinedHouses is a separate root at (5, 0, 5) with an empty MeshFilter, whose mesh is
        // null until something assigns one.
        combineAllHouses.combinedObj = Make("CombinedHouses", null, 5, 0, 5);
        combineAllHouses.combinedObj.AddComponent<MeshFilter>();
        combineAllHouses.HousesParent = houses;

        GameObject housePieces = Make("HousePieces");
        housePieces.AddComponent<TreeData>();
        Piece("Wall", housePieces, 50, 0, 10, "Walls_Map_1A");
        // Two material names give the window's renderer two materials, against one for the plain
        // wall.
        Piece("Window", housePieces, 50, 1, 10, "Walls_Map_1A", "Glass");
        HouseCombiner houseCombiner = Make("HouseCombiner").AddComponent<HouseCombiner>();
        houseCombiner.individualTreeParent = housePieces.transform;
        houseCombiner.combinedMeshParent = Make("CombinedHouseMeshes").transform;
        // The mesh holders sit under the inactive Prefabs root, so they are never active in the
        // hierarchy while it stays off.
        houseCombiner.combinedwallObj = MeshHolder("CombinedWall", prefabs);
        houseCombiner.combinedWindowObj = MeshHolder("CombinedWindow", prefabs);

        GameObject trees = Make("Trees");
        for (int i = 0; i < 3; i++)
        {
            // Trees stand at x 0, 10 and 20, z 60. Each has a trunk at its origin and leaves 2
            // units up.
            GameObject tree = Make("Tree" + i, trees, 10 * i, 0, 60);
            tree.AddComponent<TreeData>();
            Piece("Trunk", tree, 0, 0, 0, "fir");
            Piece("Leaves", tree, 0, 2, 0, "leaf");
        }
        treecombine treeCombine = Make("TreeCombine").AddComponent<treecombine>();
        treeCombine.individualTreeParent = trees.transform;
        treeCombine.combinedMeshParent = Make("CombinedTrees").transform;
        treeCombine.combinedWoodObj = MeshHolder("CombinedWood", prefabs);
    }

    /// <summary>
    /// A placeholder piece: a square of four vertices with the named materials.
    /// </summary>
    static void Piece(string name, GameObject parent, float x, float y, float z, params string[] materials)
    {
        GameObject piece = Make(name, parent, x, y, z);
        // The mesh has vertices only, with no triangles: a unit square in the XY plane, which the
        // stub CombineMeshes moves by each instance's matrix.
        piece.AddComponent<MeshFilter>().mesh = new Mesh { vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 1, 0) } };
        // One Material is made per name. Called with no names, this would give an empty array,
        // replacing MeshRenderer's default single slot so that its material property would throw
        // IndexOutOfRangeException; every call here passes at least one.
        piece.AddComponent<MeshRenderer>().materials = Array.ConvertAll(materials, m => new Material { name = m });
    }

    static GameObject MeshHolder(string name, GameObject prefabs)
    {
        GameObject holder = Make(name, prefabs);
        holder.AddComponent<MeshFilter>();
        return holder;
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject gameObject = new GameObject(name);
        if (parent != null)
        {
            gameObject.transform.parent = parent.transform;
        }
        // The position is set after the parent is attached, so x, y and z are an offset from the
        // parent; for a root they are the world position.
        gameObject.transform.localPosition = new Vector3(x, y, z);
        return gameObject;
    }

    /// <summary>
    /// Fills a serialized private field, as the engine does from the scene.
    /// </summary>
    static void Set(object component, string field, object value) => component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
}
