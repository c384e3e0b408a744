/*
 * Plays door clips from doorAnimations when colliders enter and leave its trigger, using index 0
 * to open and index 1 to close.
 */
using UnityEngine;

public class Doors : MonoBehaviour
{
    public AnimationClip[] doorAnimations;

    GameObject player;
    void Start()
    {
        // Doors under PlayerHouseWall have their Animation and this component disabled and are
        // turned 90 degrees about Y.
        if (transform.parent.name == "PlayerHouseWall")
        {
            GetComponent<Animation>().enabled = false;
            transform.localRotation = Quaternion.Euler(0, 90, 0);
            GetComponent<Doors>().enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    private void OnTriggerEnter(Collider other)
    {
        // The house-wall door opens only for the Player; other doors also open for Zombies.
        if (transform.parent.name == "PlayerHouseWall")
        {
            if (other.transform.tag == "Player")
            {
                GetComponent<Animation>().Play(doorAnimations[0].name);
                player = other.gameObject;
            }
        }
        else
        {
            if (other.transform.tag == "Player" || other.transform.tag == "Zombie")
            {
                GetComponent<Animation>().Play(doorAnimations[0].name);
                player = other.gameObject;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        GetComponent<Animation>().Play(doorAnimations[1].name);
    }

    /// <summary>
    /// Checks every two seconds through Invoke until the stored player is more than 10 units away,
    /// then plays the close clip.
    /// </summary>
    void CloseDoor()
    {
        if (Vector3.Distance(transform.position, player.transform.position) > 10f)
        {
            GetComponent<Animation>().Play(doorAnimations[1].name);
        }
        else
        {
            Invoke("CloseDoor", 2);
        }
    }
}
