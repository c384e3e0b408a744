/*
 * Keeps three object pools (aggressive enemies, normal enemies and animals) and spawns members
 * from them through coroutines. Start registers this object with GameManagerScript, seeds each
 * pool with one instance of a random prefab, then starts spawning the configured counts of both
 * enemy kinds. GenrateEnemies is called from outside and decides which kind to spawn from the
 * manager's aggressive kill count, then clears both kill counters. Every getter reuses the first
 * inactive pooled object or instantiates a new random prefab and adds it to its pool. Spawned
 * enemies are placed in a line along z, 11 units apart, on a side chosen by the player's x
 * position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class GenrationPoints : MonoBehaviour
{
    /// <summary>
    /// Prefab arrays are indexed with Random.Range(0, Length), which excludes the upper bound; each
    /// array needs at least one entry, because Start indexes all three.
    /// </summary>
    public GameObject[] agrassiveEnemies;
    public GameObject[] otherEnemies;
    /// <summary>
    /// Consumed in consecutive pairs, one pair per aggressive enemy.
    /// </summary>
    public GameObject[] agressiveWonderPoints;
    public GameObject[] otherWonderPoints;
    public GameObject[] Animals;
    

    public GameObject Player;
    public int totalAgressiveEnemies;
    public int totalNormalEnemies;
    /// <summary>
    /// Grows by one per spawned enemy and drops by two per GenrateEnemies call; it gates new waves
    /// at 25.
    /// </summary>
    int totalGenratedEnemies;
    List<GameObject> agressivePooledObjects;
    List<GameObject> normalPoolesObjects;
    List<GameObject> animalsPoolesObjects;


    /// <summary>
    /// Slot index passed to GetEnemyPosition; each spawn coroutine resets its index to -1, so the
    /// first enemy takes slot 0.
    /// </summary>
    private int positionForGenrateEnemy;
    private int positionForGenrateEnemyOthers;

    void Start()
    {
        GameManagerScript.instance.genration = gameObject;
        agressivePooledObjects = new List<GameObject>();
        normalPoolesObjects = new List<GameObject>();
        animalsPoolesObjects = new List<GameObject>();
        // Seeding gives each pool one object before any request arrives.
        animalsPoolesObjects.Add(Instantiate(Animals[Random.Range(0,Animals.Length)]));
        agressivePooledObjects.Add(Instantiate(agrassiveEnemies[Random.Range(0,agrassiveEnemies.Length)]));
        normalPoolesObjects.Add(Instantiate(otherEnemies[Random.Range(0,otherEnemies.Length)]));
        StartCoroutine(GenrateAggresiveEnemies(totalAgressiveEnemies));
        StartCoroutine(GenrateNormalEnemies(totalNormalEnemies));     
    }


    /// <summary>
    /// Activates a pooled animal and marks the player as in range on its Animals component.
    /// </summary>
    public void GenrateAnimal(){
        GameObject animal = GetAnimal();
        animal.SetActive(true);
        animal.GetComponent<Animals>().playerInRange = true;
    }
    /// <summary>
    /// Prefers an animal that is already active and alive, then an inactive one moved to the fixed
    /// spawn point, then a new instance at that same point.
    /// </summary>
    GameObject GetAnimal(){
        foreach(var animal in animalsPoolesObjects){
            if (animal.activeInHierarchy && !animal.GetComponent<Animals>().isDie)
            {
                return animal;
            }
        }
        foreach(var animal in animalsPoolesObjects){
            if(!animal.activeInHierarchy){
                animal.transform.position = new Vector3(210,0,40);
                return animal;
            }
        }
        GameObject newObject = Instantiate(Animals[Random.Range(0,Animals.Length)]);
        animalsPoolesObjects.Add(newObject);
        newObject.transform.position = new Vector3(210,0,40);
        return newObject;
    }


      /// <summary>
      /// Example: at a count of 30 the decrement gives 28, so nothing spawns, but the kill counters
      /// are still reset; with one aggressive kill and number 5, integer division spawns 2 of each
      /// kind.
      /// </summary>
      public void GenrateEnemies(int number){
         totalGenratedEnemies -=2;
        if (totalGenratedEnemies <25)
        {
            if (GameManagerScript.instance.agresiveEnemieskilled==0)
            {
                StartCoroutine(GenrateNormalEnemies(number));
            }
            else if (GameManagerScript.instance.agresiveEnemieskilled == 1)
            {
                StartCoroutine(GenrateAggresiveEnemies(number/2));
                StartCoroutine(GenrateNormalEnemies(number/2));
            }
            else
            {
                StartCoroutine(GenrateAggresiveEnemies(number));           
            }
           
        }
        GameManagerScript.instance.agresiveEnemieskilled = 0;
        GameManagerScript.instance.normalEnemiesKilled = 0;

    }


    /// <summary>
    /// Spawns one aggressive enemy every 0.5 s and gives each a pair of wander points; with 6
    /// points the pairs run (0,1), (2,3), (4,5) and then wrap back to 0.
    /// </summary>
    IEnumerator GenrateAggresiveEnemies(int number)
    {
        positionForGenrateEnemy = -1;
        int wonderPoint = 0;
        for (int i = 0; i < number; i++)
        {

            totalGenratedEnemies++;

            GameObject enemy = GetAggresiveEnemie();
            enemy.GetComponent<Zombee>().wonderPoints[0] = agressiveWonderPoints[wonderPoint];
            enemy.GetComponent<Zombee>().wonderPoints[1] = agressiveWonderPoints[wonderPoint + 1];
            wonderPoint += 2;
            wonderPoint %= agressiveWonderPoints.Length;
            Vector2 pos = Random.insideUnitCircle;
           
            positionForGenrateEnemy++;


            enemy.transform.position = GetEnemyPosition(positionForGenrateEnemy);
            enemy.SetActive(true);
            yield return new WaitForSeconds(0.5f);
        }
        
    }

    /// <summary>
    /// Player x of 220 or more uses the column at x 11 starting at z 19, otherwise the column at x
    /// 311 starting at z 260; n = 2 gives z 41 or z 282.
    /// </summary>
    Vector3 GetEnemyPosition(int n){
        if (Player.transform.position.x >= 220)
        {
            return new Vector3(11,0.1f,(19+ 11 * n));
        }
        else
        {
            return new Vector3(311,0.1f,(260+ 11 * n));
        }
    }

    /// <summary>
    /// Waits 1 s, then activates one normal enemy per frame; these enemies get no wander points.
    /// </summary>
    IEnumerator GenrateNormalEnemies(int number)
    {
        yield return new WaitForSeconds(1);
        positionForGenrateEnemyOthers = -1;
       
        for (int i = 0; i < number; i++)
        {
            totalGenratedEnemies++;
            GameObject enemy = GetNormalEnemie();
            positionForGenrateEnemyOthers++;
            enemy.transform.position = GetEnemyPosition(positionForGenrateEnemyOthers);
           
            
            enemy.SetActive(true);
            yield return new WaitForEndOfFrame();
        }

    }
    /// <summary>
    /// Reuses the first object that is inactive in the hierarchy, otherwise grows the pool with a
    /// random prefab.
    /// </summary>
    GameObject GetAggresiveEnemie()
    {
        foreach (GameObject enemy in agressivePooledObjects)
        {
            if (!enemy.activeInHierarchy)
            {
                return enemy;
            }
        }
        GameObject newObject = Instantiate(agrassiveEnemies[Random.Range(0,agrassiveEnemies.Length)]);
        agressivePooledObjects.Add(newObject);
        return newObject;
    }
    GameObject GetNormalEnemie()
    {
        foreach (GameObject enemy in normalPoolesObjects)
        {
            if (!enemy.activeInHierarchy)
            {
                return enemy;
            }
        }
        GameObject newObject = Instantiate(otherEnemies[Random.Range(0,otherEnemies.Length)]);
        normalPoolesObjects.Add(newObject);
        return newObject;
    }
    void Update()
    {
        
    }
}
