/*
 * These xUnit tests load scene 1 through Host, advance it in fixed 0.125-second frames, then drive
 * game scripts directly and check the UI, state, positions and meshes that result. The scripts are
 * driven by picking guns, pointer events, held keys, trigger messages and a combiner limit. Each
 * test begins with Host.Load, which resets time scale and held keys first, so no input leaks
 * between tests. Host also turns off parallel test runs, because all tests share the static engine
 * state.
 */
using System.Linq;
using ControlFreak2;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerAndWorldTests
{
    /// <summary>
    /// The first five children of a slot are icons, and the shown one has alpha 1. Single throws
    /// unless exactly one is shown, so this helper also checks that.
    /// </summary>
    static GameObject Slot(string button, out int shownIcon)
    {
        Transform slot = GameObject.Find(button).transform;
        shownIcon = Enumerable.Range(0, 5).Single(i => slot.GetChild(i).GetComponent<Image>().color.a == 1);
        return slot.gameObject;
    }

    /// <summary>
    /// The sixth child (index 5) of a slot holds its ammo label.
    /// </summary>
    static string AmmoText(string button) => GameObject.Find(button).transform.GetChild(5).GetComponent<Text>().text;

    /// <summary>
    /// Uses a 0.001 tolerance because movement and matrix math build up float error. The message
    /// prints both vectors.
    /// </summary>
    static void AssertAt(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 1e-3f, expected + " " + actual);

    [Fact]
    public void PickedWeaponsFillTheSlotsAndShowTheirIconsAndAmmo()
    {
        Host.Load(1);
        // One frame lets the scene's scripts start before the UI is read.
        Host.Run(Host.Frame);
        // An empty slot is not interactable, shows icon 4 and has no ammo text.
        Assert.False(Slot("LeftButton", out int icon).GetComponent<Button>().interactable);
        Assert.Equal(4, icon);
        Assert.Equal(string.Empty, AmmoText("LeftButton"));

        // The first gun fills the right slot. Guns 3 and 4 both land in the left slot, and the
        // newer one replaces the icon. Icons follow gun number minus two: 2→0, 3→1, 4→2, 5→3.
        GameManagerScript.instance.callGunPicked(2);
        Assert.True(Slot("RightButton", out icon).GetComponent<Button>().interactable);
        Assert.Equal(0, icon);
        GameManagerScript.instance.callGunPicked(3);
        Slot("LeftButton", out icon);
        Assert.Equal(1, icon);
        GameManagerScript.instance.callGunPicked(4);
        Slot("LeftButton", out icon);
        Assert.Equal(2, icon);
        // Ammo text only refreshes once a frame runs.
        Host.Run(Host.Frame);
        Assert.Equal(@"12\3", AmmoText("LeftButton"));

        Weapons weapons = Host.Find<Weapons>("Weapons");
        PlayerWeapons playerWeapons = Host.Find<PlayerWeapons>("PlayerWeapons");
        // Each side button selects the gun now in that slot: 2 on the right, then 4 on the left
        // after gun 5 replaced the right one. The katana button selects 1.
        weapons.Rightweapon();
        Assert.Equal(2, playerWeapons.selectedWeapon);
        GameManagerScript.instance.callGunPicked(5);
        Slot("RightButton", out icon);
        Assert.Equal(3, icon);
        weapons.LeftWeapon();
        Assert.Equal(4, playerWeapons.selectedWeapon);
        weapons.OnKatanaBtnClick();
        Assert.Equal(1, playerWeapons.selectedWeapon);

        weapons.CallWeaponAmmoIsMaxad(2);
        GameObject info = GameObject.Find("Info"), tip = GameObject.Find("Tip");
        Assert.Equal("Weapon2 has maximum ammo", info.transform.GetChild(0).GetComponent<Text>().text);
        // 4.75 s is 38 frames after the message. The tip hides on frame 39 and the info panel on
        // frame 40.
        Host.Run(4.75f);
        Assert.True(info.activeSelf && tip.activeSelf);
        Host.Run(Host.Frame);
        Assert.True(info.activeSelf);
        Assert.False(tip.activeSelf);
        Host.Run(Host.Frame);
        Assert.False(info.activeSelf);
    }

    [Fact]
    public void RunButtonRunsAndMoveKeysClearItsToggle()
    {
        Host.Load(1);
        Host.Run(Host.Frame);
        RunBtnManager manager = Host.Find<RunBtnManager>("RunBtnManager");
        FPSRigidBodyWalker walker = Host.Find<FPSRigidBodyWalker>("Player");
        TouchButton runBtn = Host.Find<TouchButton>("RunBtn");
        // A null event is enough for the enter and exit handlers tested here.
        manager.OnPointerEnter(null);
        Assert.True(walker.running && runBtn.toggledCur);
        manager.OnPointerExit(null);
        Assert.False(walker.running);
        // The toggle is forced on before each frame. Only W keeps it on, while S, A and D clear
        // it.
        foreach (KeyCode key in new[] { KeyCode.W, KeyCode.S, KeyCode.A, KeyCode.D })
        {
            CF2Input.heldKeys.Clear();
            CF2Input.heldKeys.Add(key);
            runBtn.toggledCur = true;
            Host.Run(Host.Frame);
            Assert.Equal(key == KeyCode.W, runBtn.toggledCur);
        }

        // Calling StartWalking twice shows that it toggles walking.
        manager.StartWalking();
        Assert.True(walker.walking);
        manager.StartWalking();
        Assert.False(walker.walking);
    }

    [Fact]
    public void HeldKeyMovesThePlayerAlongItsOwnAxis()
    {
        Host.Load(1);
        Transform player = GameObject.Find("Player").transform;
        // One second is 8 frames with W held.
        CF2Input.heldKeys.Add(KeyCode.W);
        Host.Run(1);
        AssertAt(new Vector3(100, 0, 110), player.position);
        // After a 90° yaw the player's forward is world +x, so the next second adds 10 to x.
        player.rotation = Quaternion.Euler(0, 90, 0);
        Host.Run(1);
        AssertAt(new Vector3(110, 0, 110), player.position);
    }

    [Fact]
    public void DoorsOpenForWhoMayEnterAndCloseOnLeaving()
    {
        Host.Load(1);
        Host.Run(Host.Frame);
        Collider zombie = Host.All<Zombee>()[0].GetComponent<Collider>(), player = Host.Find<Collider>("Player");
        Doors street = GameObject.Find("Street").transform.GetChild(0).GetComponent<Doors>();
        Doors house = GameObject.Find("PlayerHouseWall").transform.GetChild(0).GetComponent<Doors>();
        // SendMessage calls the trigger handlers directly, with no physics contact.
        street.gameObject.SendMessage("OnTriggerEnter", zombie);
        Assert.True(street.GetComponent<Animation>().IsPlaying("DoorOpen"));
        street.gameObject.SendMessage("OnTriggerExit", zombie);
        Assert.True(street.GetComponent<Animation>().IsPlaying("DoorClose"));

        Animation houseAnimation = house.GetComponent<Animation>();
        // The house door starts with both components disabled. A zombie entering plays nothing,
        // but the player opens it.
        Assert.False(house.enabled || houseAnimation.enabled);
        house.gameObject.SendMessage("OnTriggerEnter", zombie);
        Assert.False(houseAnimation.isPlaying);
        house.gameObject.SendMessage("OnTriggerEnter", player);
        Assert.True(houseAnimation.IsPlaying("DoorOpen"));
    }

    [Fact]
    public void CombinedMeshesStandWhereTheirSourcesStood()
    {
        Host.Load(1);
        // Taken before the combining frame, so the values hold the sources' world-space vertices.
        Vector3[] World(params string[] names) => names.SelectMany(n => GameObject.Find(n).GetComponentsInChildren<MeshFilter>()).SelectMany(f => f.mesh.vertices.Select(f.transform.localToWorldMatrix.MultiplyPoint3x4)).ToArray();
        Vector3[] houses = World("HouseA", "HouseB"), wall = World("Wall"), window = World("Window");
        Transform[] trees = GameObject.Find("Trees").transform.GetComponentsInChildren<TreeData>().Select(t => t.transform).ToArray();
        // With a limit of 9, the counts 8 and 4 and the positions 0, 0, 1 put the first two trees
        // in one wood mesh and the third in a second.
        treecombine.current.vertexLimit = 9;
        Host.Run(Host.Frame);

        Transform combinedHouses = GameObject.Find("CombinedHouses").transform;
        Vector3[] combined = combinedHouses.GetComponent<MeshFilter>().mesh.vertices;
        // The combined vertices, mapped back to world space, match the sources in order.
        Assert.Equal(houses.Length, combined.Length);
        for (int i = 0; i < houses.Length; i++)
        {
            AssertAt(houses[i], combinedHouses.localToWorldMatrix.MultiplyPoint3x4(combined[i]));
        }

        HouseCombiner houseCombiner = HouseCombiner.current;
        // Wall and window each give one combined mesh whose raw vertices equal the sources' world
        // positions.
        Assert.Equal(wall, Assert.Single(houseCombiner.combinedWallList).GetComponent<MeshFilter>().mesh.vertices);
        Assert.Equal(window, Assert.Single(houseCombiner.combinedwindoList).GetComponent<MeshFilter>().mesh.vertices);
        Assert.False(houseCombiner.individualTreeParent.gameObject.activeSelf);

        Assert.Equal(new[] { 8, 4 }, treecombine.current.combinedWoodList.Select(o => o.GetComponent<MeshFilter>().mesh.vertexCount));
        Assert.Equal(new[] { 0, 0, 1 }, trees.Select(t => t.GetComponent<TreeData>().listPos));
        Assert.All(trees, t => Assert.False(t.gameObject.activeSelf));
    }
}
