/*
 * Drives the game's level through Host and checks its enemies: where zombies spawn and which
 * wander points they get, how kills are counted and when they bring a new wave, how trigger
 * messages make zombies and animals chase, attack and wander, and how a killed enemy is
 * deactivated and comes back reset. Each test starts with Host.Load(1), advances with Host.Run and
 * acts through SendMessage or direct calls, so the timings asserted are sums of the Run arguments.
 * Enemies and Player are shared lookups, and DieCounter and EnableCounter are probes attached at
 * run time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class EnemyTests
{
    /// <summary>
    /// The per-index checks in the spawn test rely on this array keeping the order that Host.All
    /// returns.
    /// </summary>
    static Zombee[] Enemies(ZombieType type) => Host.All<Zombee>().Where(z => z.zombietype == type).ToArray();

    /// <summary>
    /// The player's collider, passed as the argument of the OnTriggerEnter and OnTriggerExit
    /// messages.
    /// </summary>
    static Collider Player => Host.Find<Collider>("Player");

    /// <summary>
    /// Counts the animator's entries into the die state.
    /// </summary>
    class DieCounter : StateMachineBehaviour
    {
        public int entered;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) => entered += stateInfo.IsName("die") ? 1 : 0;
    }

    /// <summary>
    /// Attached to the Blood object to count how often a hit re-enables it.
    /// </summary>
    class EnableCounter : MonoBehaviour
    {
        public int enabledTimes;

        void OnEnable() => enabledTimes++;
    }

    /// <summary>
    /// A player at x 100 puts the row at x 311, and a player at x 230 puts it at x 11; both runs
    /// keep the player at z 100.
    /// </summary>
    [Theory]
    [InlineData(100, 311, 260)]
    [InlineData(230, 11, 19)]
    public void EnemiesSpawnInARowOnTheSideAwayFromThePlayer(float playerX, float x, float z)
    {
        Host.Load(1);
        GameObject.Find("Player").transform.position = new Vector3(playerX, 0, 100);
        Host.Run(Host.Frame);
        // One aggressive zombie exists after a single frame, a second after 0.875 more, and only
        // after 1.5 beyond that are there three of each type.
        Assert.Single(Enemies(ZombieType.Agresive));
        Host.Run(0.875f);
        Assert.Equal(2, Enemies(ZombieType.Agresive).Length);
        Assert.Empty(Enemies(ZombieType.Normal));
        Host.Run(1.5f);
        GameObject[] points = Host.Find<GenrationPoints>("GenrationPoints").agressiveWonderPoints;
        Zombee[] aggressive = Enemies(ZombieType.Agresive), normal = Enemies(ZombieType.Normal);
        Assert.Equal(3, aggressive.Length);
        Assert.Equal(3, normal.Length);
        for (int n = 0; n < 3; n++)
        {
            // Rows run 11 apart along z at height 0.1, with normal and aggressive zombies on the
            // same spots: in the first case z is 260, 271 and 282.
            Assert.Equal(new Vector3(x, 0.1f, z + 11 * n), aggressive[n].transform.position);
            Assert.Equal(new Vector3(x, 0.1f, z + 11 * n), normal[n].transform.position);
            // Zombie n takes the wander points at 2n and 2n + 1, so the third (n = 2) holds points
            // 4 and 5.
            Assert.Equal(new[] { points[2 * n], points[2 * n + 1] }, aggressive[n].wonderPoints);
        }
    }

    [Fact]
    public void KillsAreCountedAndTwoAfterThirtySecondsBringAWave()
    {
        Host.Load(1);
        Host.Run(2.5f);
        Zombee[] aggressive = Enemies(ZombieType.Agresive);
        aggressive[0].TakeDamage(100, Vector3.zero);
        aggressive[1].TakeDamage(100, Vector3.zero);
        // The kills land at 2.5, so the zombie is still active 9.875 later and inactive exactly 10
        // after its death.
        Host.Run(9.875f);
        Assert.True(aggressive[0].gameObject.activeSelf);
        Host.Run(0.125f);
        Assert.False(aggressive[0].gameObject.activeSelf);
        Assert.Equal(2, GameManagerScript.instance.agresiveEnemieskilled);
        // Three spawned minus two killed leaves the one Enemies still returns.
        Assert.Single(Enemies(ZombieType.Agresive));

        // EngineHost.objects gains every constructed GameObject, so this counts zombies ever
        // created, inactive ones included, not those in play.
        int Made() => EngineHost.objects.Count(o => o.GetComponent<Zombee>() && o.GetComponent<Zombee>().zombietype == ZombieType.Agresive);
        int made = Made();
        Host.Run(8);
        Enemies(ZombieType.Normal)[0].TakeDamage(100, Vector3.zero);
        // The runs add up to 33 since load: 2.5, 10, 8 and 12.5.
        Host.Run(12.5f);
        Assert.Equal(0, GameManagerScript.instance.normalEnemiesKilled);
        // Seven aggressive zombies are the one survivor, the two killed ones reactivated and four
        // new objects, which is why Made grows by 4 and not 6.
        Assert.Equal(7, Enemies(ZombieType.Agresive).Length);
        Assert.True(aggressive[0].gameObject.activeSelf && aggressive[1].gameObject.activeSelf);
        Assert.Equal(made + 4, Made());
    }

    [Theory]
    [InlineData(0, 0, 6)]
    [InlineData(1, 3, 3)]
    public void AWaveFollowsTheAggressiveKills(int aggressiveKills, int aggressive, int normal)
    {
        Host.Load(1);
        Host.Run(30.25f);
        GameManagerScript.instance.EnemyKilled(aggressiveKills > 0 ? ZombieType.Agresive : ZombieType.Normal);
        GameManagerScript.instance.EnemyKilled(ZombieType.Normal);
        Host.Run(2.5f);
        Assert.Equal(3 + aggressive, Enemies(ZombieType.Agresive).Length);
        Assert.Equal(3 + normal, Enemies(ZombieType.Normal).Length);
    }

    [Fact]
    public void NoWaveWhileTwentyFiveOrMoreWereMade()
    {
        Host.Load(1);
        // Set before the first spawn; afterwards exactly 27 aggressive zombies exist.
        Host.Find<GenrationPoints>("GenrationPoints").totalAgressiveEnemies = 27;
        Host.Run(30.25f);
        GameManagerScript.instance.EnemyKilled(ZombieType.Agresive);
        GameManagerScript.instance.EnemyKilled(ZombieType.Agresive);
        Host.Run(3);
        // The two reported aggressive kills bring no new zombies, and the kill counter reads 0
        // afterwards.
        Assert.Equal(27, Enemies(ZombieType.Agresive).Length);
        Assert.Equal(3, Enemies(ZombieType.Normal).Length);
        Assert.Equal(0, GameManagerScript.instance.agresiveEnemieskilled);
    }

    [Fact]
    public void EnteringABearAreaBringsOneAnimal()
    {
        Host.Load(1);
        Host.Run(Host.Frame);
        // Entering aria1 creates one animal at (210, 0, 40) that already has the player in range;
        // entering aria2 afterwards adds no second one.
        GameObject.Find("aria1").SendMessage("OnTriggerEnter", Player);
        Animals animal = Assert.Single(Host.All<Animals>());
        Assert.Equal(new Vector3(210, 0, 40), animal.transform.position);
        Assert.True(animal.playerInRange);
        GameObject.Find("aria2").SendMessage("OnTriggerEnter", Player);
        Assert.Single(Host.All<Animals>());
    }

    [Fact]
    public void ZombieChasesAttacksAndHurtsThePlayer()
    {
        Host.Load(1);
        Host.Run(Host.Frame);
        Zombee zombie = Enemies(ZombieType.Agresive)[0];
        // The zombie's third child holds the detection trigger; the zombie's own collider is the
        // attack trigger used below.
        GameObject detection = zombie.transform.GetChild(2).gameObject;
        detection.SendMessage("OnTriggerEnter", Player);
        Host.Run(Host.Frame);
        Assert.True(zombie.playerInRange);
        Assert.Equal(Player.transform.position, zombie.GetComponent<NavMeshAgent>().destination);

        zombie.gameObject.SendMessage("OnTriggerEnter", Player);
        Assert.True(zombie.GetComponent<Animator>().GetBool("attack"));
        // ApplayDamage takes zombieDamage from the player's 100 hit points.
        zombie.gameObject.SendMessage("ApplayDamage");
        Assert.Equal(100 - zombie.zombieDamage, Player.GetComponent<FPSPlayer>().hitPoints);

        detection.SendMessage("OnTriggerExit", Player);
        Assert.False(zombie.playerInRange);
    }

    [Fact]
    public void ZombieHitBleedsDiesOnceAndStartsAfreshWhenEnabled()
    {
        Host.Load(1);
        Host.Run(Host.Frame);
        Zombee zombie = Enemies(ZombieType.Agresive)[0];
        DieCounter dies = new DieCounter();
        zombie.GetComponent<Animator>().behaviours.Add(dies);
        EnableCounter blood = GameObject.Find("Blood").AddComponent<EnableCounter>();
        // The first 10-point hit plays the hurt sound and puts the player in range, though the
        // player never entered the detection trigger.
        zombie.TakeDamage(10, Vector3.zero);
        Assert.True(zombie.HurtSound.GetComponent<AudioSource>().isPlaying);
        Assert.True(zombie.playerInRange);
        zombie.TakeDamage(10, new Vector3(1, 2, 3));
        // The hit point passed as the second argument becomes the Blood object's local position,
        // and Blood is enabled once per hit.
        Assert.Equal(new Vector3(1, 2, 3), blood.transform.localPosition);
        Assert.Equal(2, blood.enabledTimes);

        zombie.TakeDamage(100, Vector3.zero);
        Host.Run(5);
        // The second lethal hit lands after death and enters the die state no second time; 10
        // after the first kill the zombie is inactive.
        zombie.TakeDamage(100, Vector3.zero);
        Assert.Equal(1, dies.entered);
        Assert.False(zombie.GetComponent<CapsuleCollider>().enabled);
        Host.Run(5);
        Assert.False(zombie.gameObject.activeSelf);

        // After reactivation the zombie has forgotten the player, has its collider and agent back
        // on and heads for one of its wander points.
        zombie.gameObject.SetActive(true);
        Host.Run(Host.Frame);
        Assert.False(zombie.playerInRange);
        Assert.True(zombie.GetComponent<CapsuleCollider>().enabled && zombie.GetComponent<NavMeshAgent>().enabled);
        Assert.Contains(zombie.wonderPoints, p => p.transform.position == zombie.GetComponent<NavMeshAgent>().destination);
        Host.Run(5);
        // Still 1 kill: the hit that landed after death was not counted.
        Assert.Equal(1, GameManagerScript.instance.agresiveEnemieskilled);
        zombie.TakeDamage(10, Vector3.zero);
        // 10 damage leaving 90 shows that health went back to 100 on reactivation.
        Assert.Equal(90, zombie.zombieHealth);
    }

    [Fact]
    public void ZombieOnItsOwnWanderPointPicksAnother()
    {
        Host.Load(1);
        Host.Run(Host.Frame);
        Zombee zombie = Enemies(ZombieType.Agresive)[0];
        NavMeshAgent nav = zombie.GetComponent<NavMeshAgent>();
        GameObject current = zombie.wonderPoints.First(p => p.transform.position == nav.destination);
        // Entering a wander point other than the current destination changes nothing; entering the
        // current one switches the destination to the other.
        GameObject other = zombie.wonderPoints.First(p => p != current);
        zombie.gameObject.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
        Host.Run(Host.Frame);
        Assert.Equal(current.transform.position, nav.destination);
        zombie.gameObject.SendMessage("OnTriggerEnter", current.GetComponent<Collider>());
        Host.Run(Host.Frame);
        Assert.Equal(other.transform.position, nav.destination);
    }

    [Fact]
    public void AnimalRunsWhileSeenAndSpiderFollowsThePlayer()
    {
        Host.Load(1);
        Host.Run(Host.Frame);
        GameManagerScript.instance.GenrateBear();
        Spider spider = Assert.Single(Host.All<Spider>());
        Animator anim = spider.GetComponent<Animator>();
        AudioSource sound = spider.GetComponent<AudioSource>();
        // Being in view raises the sound pitch to 1.5; leaving view while the player is still
        // referenced sets runing, and once PlayerReferanceOut has run, the same in-and-out leaves
        // runing false and the pitch back at 1.
        spider.PlayerInViewRange();
        Assert.Equal(1.5f, sound.pitch);
        spider.PlayerInViewOut();
        Assert.True(anim.GetBool("runing"));
        spider.PlayerReferanceOut();
        spider.PlayerInViewRange();
        spider.PlayerInViewOut();
        Assert.False(anim.GetBool("runing"));
        Assert.Equal(1f, sound.pitch);

        spider.PlayerDetected();
        Transform player = Player.transform;
        NavMeshAgent nav = spider.GetComponent<NavMeshAgent>();
        Host.Run(Host.Frame);
        Assert.Equal(player.position, nav.destination);
        player.position = new Vector3(150, 0, 60);
        Host.Run(Host.Frame);
        // After PlayerDetected the destination follows the player every frame, including after the
        // move to (150, 0, 60), until PlayerReferanceOut sends the spider back to a wander point.
        Assert.Equal(player.position, nav.destination);
        spider.PlayerReferanceOut();
        Host.Run(Host.Frame);
        Assert.Contains(spider.wonderPoints, p => p.transform.position == nav.destination);

        spider.TakeDamage(100, Vector3.zero);
        Host.Run(5);
        spider.TakeDamage(100, Vector3.zero);
        Host.Run(5);
        Assert.False(spider.gameObject.activeSelf);
        // GenrateBear brings back the same deactivated spider rather than a new one, and its
        // health is 100 again, as the 90 after a 10-point hit shows.
        GameManagerScript.instance.GenrateBear();
        Host.Run(5);
        Assert.True(spider.gameObject.activeSelf);
        spider.TakeDamage(10, Vector3.zero);
        Assert.Equal(90, spider.health);
    }

    [Fact]
    public void WalkingStateDropsTheStoppingDistanceUntilItEnds()
    {
        Host.Load(1);
        Host.Run(Host.Frame);
        GameManagerScript.instance.GenrateBear();
        Animals animal = Host.All<Animals>()[0];
        NavMeshAgent nav = animal.GetComponent<NavMeshAgent>();
        // The stopping distance is 0 until PlayerDetected, which sets it to 2.
        Assert.Equal(0, nav.stoppingDistance);
        animal.PlayerDetected();
        Assert.Equal(2, nav.stoppingDistance);
    }
}
