/*
 * Drives a NavMesh enemy that wanders between wonder points, chases and attacks the target, and
 * dies when its health runs out. OnEnable resets every per-life value, so the object can be
 * deactivated by DisableZombie and enabled again later. Two flags, playerInRange and PlayerInView,
 * are set and cleared by the public detection methods. Update reads them each frame to choose
 * between steering at the target and steering at the current wonder point. Trigger contact with
 * the Player sets reach, which halts re-targeting and starts the attack animation. Contact with
 * WavePoints picks the next wonder point.
 */
using UnityEngine;
using UnityEngine.AI;

public class Animals : MonoBehaviour
{
    public float walkSpeed, runSpeed, attackTime;
    public int damage = 5; //used to check damage in bigger area damage means if player in the center of hit then player have more damage if is far from center then player have lese damage
    public int health;
    public GameObject attackSound, hurtSound; //Sound For zombie attack and zombie hurt
    public GameObject[] wonderPoints; //to keep zombie into small range
    public GameObject target; //keep referance of the player
    public bool playerInRange; // check player is in range or not
    public GameObject Blood; //used for blood effect
    public bool PlayerInView; //check is zombie chacking for walk point

    private Animator anim;
    public bool isDie;
    /// <summary>
    /// True while the Player is inside this enemy's trigger; while it is set, Update stops steering
    /// at the target and the animator's attack takes over.
    /// </summary>
    private bool reach;
    private float stayTime;
    private NavMeshAgent nav;
    private bool isStayAtSamePoint;
    private int wonderPoint;
    private bool isPlayerEnter;
    /// <summary>
    /// Agent stopping distance captured in OnEnable; StopingdistanceForAttack puts it back after
    /// the walking state has set it to zero.
    /// </summary>
    private float stopingDistance;
    private bool checkForWavePointStay;
    private int startHealth;

    /// <summary>
    /// Keeps the health set on the prefab, so OnEnable can give each life its full health.
    /// </summary>
    private void Awake()
    {
        startHealth = health;
    }

    /// <summary>
    /// Runs on every activation, including after DisableZombie, so each field that a previous life
    /// changed is put back here. The wonder point is picked at random, and the walk toward it
    /// starts at once if the agent is active.
    /// </summary>
    private void OnEnable()
    {
        isDie = false;
        health = startHealth;
        playerInRange = false;
        wonderPoint = 0;
        reach = false;
        GetComponent<CapsuleCollider>().enabled = true;
        GetComponent<Rigidbody>().useGravity = false;
        GetComponent<Rigidbody>().useGravity = true;
        wonderPoint = Random.Range(0, wonderPoints.Length);
        nav = GetComponent<NavMeshAgent>();
        nav.enabled = true;
        anim = GetComponent<Animator>();
        nav.speed = walkSpeed;
        stopingDistance = nav.stoppingDistance;
        anim.Play("Idle");
        anim.SetBool("walking", true);
        if (nav.isActiveAndEnabled)
        {
            nav.SetDestination(wonderPoints[wonderPoint].transform.position);
        }
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Dead enemies skip all steering; TakeDamage has already disabled the agent by then.
        if (!isDie)
        {
            if (!reach)
            {
                if ((playerInRange || PlayerInView) && target != null)
                {
                    nav.SetDestination(target.transform.position);
                }
            }
            // With neither detection flag set, the enemy heads back to its wonder point; the
            // modulo keeps the index inside the array.
            if (!playerInRange&& !PlayerInView)
            {
                if (nav.isActiveAndEnabled)
                {
                    nav.SetDestination(wonderPoints[wonderPoint % wonderPoints.Length].transform.position);
                }
                anim.SetBool("walking", true);
            }
        }
    }

    /// <summary>
    /// PlayerDetected does the same work on the other flag, so the enemy keeps running while either
    /// flag remains true.
    /// </summary>
    public void PlayerInViewRange()
    {
        if (!isDie)
        {
            nav.ResetPath();
            nav.SetDestination(target.transform.position);
            PlayerInView = true;
            anim.speed = 1f;
            anim.SetBool("walking", false);
            GetComponent<AudioSource>().pitch = 1.5f;
            anim.SetBool("runing", true);
        }
    }

    public void PlayerInViewOut()
    {
        if (!isDie)
        {
            PlayerInView = false;
            // The enemy returns to idle only when the other detection flag is also clear.
            if (!playerInRange)
            {
                anim.SetBool("runing", false);
                GetComponent<AudioSource>().pitch = 1f;
                anim.Play("Idle");
            }
        }
    }

    public void PlayerDetected()
    {
        if (!isDie)
        {
            nav.ResetPath();
            nav.SetDestination(target.transform.position);
            playerInRange = true;
            anim.speed = 1f;
            anim.SetBool("walking", false);
            GetComponent<AudioSource>().pitch = 1.5f;
            anim.SetBool("runing", true);
        }
    }

   

    public void PlayerReferanceOut()
    {
        if (!isDie)
        {
            playerInRange = false;
            if (!PlayerInView)
            {
                anim.SetBool("runing", false);
                anim.Play("Idle");
                GetComponent<AudioSource>().Play();
                GetComponent<AudioSource>().pitch = 1f;
                anim.SetBool("walking", true);
            }
        }
    }


    /// <summary>
    /// Moves the attack sound object to this enemy's local position and plays it, then passes
    /// damage to the target's FPSPlayer. The target must be set and must carry that component.
    /// </summary>
    public void ApplayDamage()
    {
        attackSound.transform.localPosition = transform.localPosition;
        attackSound.GetComponent<AudioSource>().Play();
        target.GetComponent<FPSPlayer>().ApplyDamage(damage);
    }

    public void TakeDamage(int damage,Vector3 point)
    {
        
        // A hit taken outside detection range makes the enemy notice the target and run at it.
        if (!playerInRange)
            PlayerDetected();
        health -= damage;
    
    
        if (Blood != null)
        {
            Blood.transform.localPosition = point;
            Blood.GetComponent<Reactivator>().PlayBloadEffect();
        }
        else
        {
            // With no blood object, this hit shows no effect; the scene object named Blood is
            // looked up so that later hits can use it.
            Blood = GameObject.Find("Blood");
        }
        if (health <= 0)
        {
            anim.SetBool("runing", false);
            anim.SetBool("attack", false);
            anim.SetBool("walking", false);
            // Disabling the agent and the collider stops steering and further trigger contacts.
            nav.enabled = false;
            reach = false;
            playerInRange = false;
            GetComponent<CapsuleCollider>().enabled =false;
            GetComponent<Rigidbody>().useGravity = true; 
            GetComponent<Rigidbody>().useGravity =false;
            // The die trigger fires only on the first lethal hit, so further hits on the body do
            // not replay it or deactivate it again.
            if (!isDie)
            {
                anim.SetTrigger("die");
                Invoke("DisableZombie", 10);
            }
            isDie = true;
        }
        // The hurt sound plays only for hits that leave the enemy alive.
        if (!isDie)
        {
            hurtSound.transform.localPosition = transform.localPosition;
            hurtSound.GetComponent<AudioSource>().Play();
        }
    }
    void DisableZombie()
    {
        gameObject.SetActive(false);
    }
    #region OnTrigger

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" && !isDie && !reach)
        {
            reach = true;
            transform.LookAt(target.transform);
            anim.SetBool("runing", false);
            // The attack animation speed grows with attackTime; for example, attackTime 0.5 plays
            // it at 1.5 times normal speed.
            anim.speed = 1.0f + attackTime;
            GetComponent<AudioSource>().Stop();
            anim.SetBool("attack", true);
            isPlayerEnter = true;
        }
        if (other.tag== "WavePoints" &&!playerInRange && !PlayerInView )
        {                    
            // Picks a new wonder point index, and a roll that matches the current one is shifted
            // by 17. For example, with 4 points and current index 1, a roll giving 1 becomes (1 +
            // 17) % 4 = 2.
            int changeValue =Random.Range(0, 5000)%wonderPoints.Length;
            if (wonderPoint== changeValue)
            {
                wonderPoint = (changeValue + 17)%wonderPoints.Length;
            }
            else
            {
                wonderPoint = changeValue;
            }
            isStayAtSamePoint =false;
            stayTime = Time.time;
        }
    }
    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player" && !isDie)
        {
            reach = true;
            transform.LookAt(target.transform);
            anim.SetBool("runing", false);
            anim.SetBool("attack", true);
        }
        if (other.gameObject.tag == "WavePoints" &&checkForWavePointStay && !playerInRange &&!PlayerInView)
        {
            // Sets PlayerInView for two seconds, so Update does not steer to the wonder point
            // until CheckForWavePointStay clears the flag and re-arms this check.
            checkForWavePointStay = false;
            PlayerInView = true;
            Invoke("CheckForWavePointStay", 2f);

        }
    }

    private void CheckForWavePointStay()
    {
        checkForWavePointStay = true;  
        PlayerInView =  false;
    }

    private void OnTriggerExit(Collider other)
    {
        // Leaving the trigger clears reach, so Update resumes steering at the target, and the
        // animation returns to running at normal speed.
        if (other.gameObject.tag == "Player" && !isDie && reach)
        {
            anim.speed = 1f;
            anim.SetBool("runing", true);
            anim.SetBool("attack", false);
            isPlayerEnter = false;
            reach = false;
        }
    }
    #endregion
    /// <summary>
    /// AnimationStates calls this on entering walking; a zero stopping distance makes the agent
    /// drive fully onto the wave point rather than halting short of it.
    /// </summary>
    public void StopingdistanceForWavePoints()
    {
        nav.stoppingDistance = 0;
    }
    public void StopingdistanceForAttack()
    {
        nav.stoppingDistance =stopingDistance;
    }


}
