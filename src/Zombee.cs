/*
 * Controls a NavMeshAgent zombie that wanders between wonderPoints and chases target once it is
 * detected or hit. It attacks on trigger contact with the Player and dies when its health reaches
 * zero. OnEnable resets all per-life state, so the same object can be reactivated after
 * DisableZombie deactivates it ten seconds after death and reports the kill to GameManagerScript.
 * Update picks the destination each frame from playerInRange and PlayerInView, while the trigger
 * callbacks set reach and the Animator bools walking, runing and attack. PlayerDetected,
 * PlayerReferanceOut and TakeDamage are the public entry points that switch between wandering and
 * chasing.
 */
using UnityEngine;
using UnityEngine.AI;

public class Zombee : MonoBehaviour
{
    public float zombieWalkSpeed;
    public float zombieRunSpeed;
    public float zombieAttackTime;
    public int zombieHealth;
    public int zombieDamage = 5;
    public GameObject AttackSound, HurtSound;
    public GameObject[] wonderPoints;
    public GameObject target;
    public bool playerInRange;
    public ZombieType zombietype;
    public GameObject Blood;

    Animator anim;
    bool isZombieDie;
    bool reach;

    float zombieStayTime;

    NavMeshAgent nav;
    bool isZombieStayAtSamePoint;
    int wonderPoint;

    bool isPlayerEnter;
    private float stopingDistance;
    private bool checkForWavePointStay;
    private bool PlayerInView;
    private int startHealth;

    /// <summary>
    /// Keeps the health set on the prefab, so OnEnable can give each life its full health.
    /// </summary>
    private void Awake()
    {
        startHealth = zombieHealth;
    }

    private void OnEnable()
    {
        isZombieDie = false;
        zombieHealth = startHealth;
        playerInRange = false;
        wonderPoint = 0;
        reach = false;
        GetComponent<CapsuleCollider>().enabled = true;
        GetComponent<Rigidbody>().useGravity = false;
        GetComponent<Rigidbody>().useGravity = true;
        // Each life starts by heading to a random wander point. wonderPoints must be non-empty, or
        // indexing with the result goes out of range.
        wonderPoint = UnityEngine.Random.Range(0, wonderPoints.Length);
        nav = GetComponent<NavMeshAgent>();
        nav.enabled = true;
        anim = GetComponent<Animator>();
        nav.speed = zombieWalkSpeed;
        // Caches the agent's configured stopping distance so StopingdistanceForAttack can restore
        // it later.
        stopingDistance = nav.stoppingDistance;
        anim.speed = zombieWalkSpeed;
        anim.Play("Idle");

        if (nav.isActiveAndEnabled)
            nav.SetDestination(wonderPoints[wonderPoint].transform.position);
    }

    private void Start()
    {
    }


    private void Update()
    {
        if (!isZombieDie)
        {
            // While reach is set the zombie is in attack contact, so the chase destination is not
            // refreshed.
            if (!reach && target != null)
                if (playerInRange || PlayerInView)
                    nav.SetDestination(target.transform.position);

            if(!playerInRange && !PlayerInView)
            {
                if (nav.isActiveAndEnabled)
                    nav.SetDestination(wonderPoints[wonderPoint % wonderPoints.Length].transform.position);
                anim.speed = zombieWalkSpeed;
                anim.SetBool("walking", true);
            }
        }
    }

    public void PlayerDetected()
    {
            if (!isZombieDie)
            {
                nav.ResetPath();
                nav.SetDestination(target.transform.position);
                playerInRange = true;
                anim.speed = 1;
                anim.SetBool("walking", false);
                anim.SetBool("runing", true);
            }
        
    }

    public void PlayerReferanceOut()
    {
        if (!isZombieDie)
        {
            playerInRange = false;
            anim.SetBool("runing", false);
            anim.Play("Idle");
            anim.SetBool("walking", true);
        }
    }

    #region Interfces methodes
    public void ApplayDamage()
    {
        AttackSound.transform.localPosition = transform.localPosition;
        AttackSound.GetComponent<AudioSource>().Play();
        // Plays the attack sound at the zombie's position and deals zombieDamage to the FPSPlayer
        // on target.
        target.GetComponent<FPSPlayer>().ApplyDamage(zombieDamage);
    }

    public void TakeDamage(int damage, Vector3 point)
    {
        // Any hit taken while not chasing makes the zombie start chasing.
        if (playerInRange == false)
        {
            PlayerDetected();
        }
        zombieHealth -= damage;

        if (Blood != null )
        {
            Blood.transform.localPosition = point;
            Blood.GetComponent<Reactivator>().PlayBloadEffect();
        }
        else
        {
            // When no Blood effect is assigned, one is looked up by name, so the effect plays from
            // the next hit onward rather than on this one.
            Blood = GameObject.Find("Blood");
        }

        if (zombieHealth <= 0)
        {
            anim.SetBool("runing", false);
            anim.SetBool("attack", false);
            anim.SetBool("walking", false);
            // Once the agent is disabled it no longer moves the transform, so the corpse can be
            // lowered to y = -0.7.
            nav.enabled = false;
            reach = false;
            playerInRange = false;
            GetComponent<CapsuleCollider>().enabled = false;
            GetComponent<Rigidbody>().useGravity = true;
            GetComponent<Rigidbody>().useGravity = false;
            transform.position = new Vector3(transform.position.x, -0.7f, transform.position.z);

            // Guarded so the die trigger fires and the kill is counted only on the first lethal
            // hit.
            if (!isZombieDie)
            {
                anim.SetTrigger("die");
                Invoke("DisableZombie", 10f);
            }
            isZombieDie = true;
        }

        else if (!isZombieDie)
        {
            HurtSound.transform.localPosition = transform.localPosition;
            HurtSound.GetComponent<AudioSource>().Play();
        }
    }
    #endregion

    void DisableZombie()
    {
        // The kill is reported only when the corpse is removed, ten seconds after the die trigger.
        GameManagerScript.instance.EnemyKilled(zombietype);
        gameObject.SetActive(false);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" && isZombieDie == false  && !reach)
        {
            reach = true;
            transform.LookAt(target.transform);
            anim.SetBool("runing", false);
            // The attack animation plays faster as zombieAttackTime rises; a value of 0.5 gives
            // speed 1.5.
            anim.speed = 1.0f + zombieAttackTime;
            anim.SetBool("attack", true);
            isPlayerEnter = true;
        }

        if (other.tag == "WavePoints" && !playerInRange)
        {
            if (wonderPoints[(wonderPoint % wonderPoints.Length)].transform.position == other.transform.position)
            {
                // Picks the next wander point at random, and a roll equal to the current index is
                // shifted by 17. Example: with four points, current index 2 and a roll of 2, the
                // result is (2 + 17) % 4 = 3.
                int randomNumber = Random.Range(0, 5000) % wonderPoints.Length;
                if (wonderPoint == randomNumber)
                    wonderPoint = (randomNumber + 17) % wonderPoints.Length;
                else
                    wonderPoint = randomNumber;

                isZombieStayAtSamePoint = false;
                zombieStayTime = Time.time;

            }
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player" && isZombieDie == false )
        {
            reach = true;
            transform.LookAt(target.transform);
            anim.SetBool("runing", false);
            anim.SetBool("attack", true);
        }

        if (other.gameObject.tag == "WavePoints" && checkForWavePointStay && !playerInRange && !PlayerInView)
        {
            PlayerInView = true;
            Invoke("CheckForWavePointStay", 2f);
        }
    }

    void CheckForWavePointStay()
    {
        checkForWavePointStay = true;
        PlayerInView = false;
    }


    private void OnTriggerExit(Collider other)
    {
        // Leaving contact switches back to running and clears reach, so Update resumes following
        // the target.
        if (other.gameObject.tag == "Player" && isZombieDie == false && reach)
        {
            anim.speed = 1;
            anim.SetBool("runing", true);
            anim.SetBool("attack", false);
            isPlayerEnter = false;
            reach = false;
        }
    }

    public void StopingdistanceForWavePoints()
    {
        // A zero stopping distance lets the agent go all the way to a wave point.
        // StopingdistanceForAttack puts back the value cached in OnEnable.
        nav.stoppingDistance = 0f;
    }

    public void StopingdistanceForAttack()
    {
        nav.stoppingDistance = stopingDistance;
    }
}
