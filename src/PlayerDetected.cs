/*
 * Relays trigger events from a child collider to its parent. When the Player enters or leaves, it
 * calls Zombee or Animals on the parent, except on objects named PlayerDetection or
 * AttackDetection. Objects named aria1 to aria3 ask the game manager for a bear whenever any
 * collider enters them.
 */
using UnityEngine;

public class PlayerDetected : MonoBehaviour
{

    private void OnTriggerExit(Collider other)
    {
        // Both component checks run, so a parent holding Zombee and Animals notifies both.
        if (other.tag == "Player" && transform.name!="PlayerDetection" && transform.name != "AttackDetection")
        {
            if (transform.parent.GetComponent<Zombee>())
            {
                transform.parent.GetComponent<Zombee>().PlayerReferanceOut();
            }
            if (transform.parent.GetComponent<Animals>())
            {
                transform.parent.GetComponent<Animals>().PlayerReferanceOut();
            }
               
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && transform.name != "PlayerDetection" && transform.name != "AttackDetection" )
        {
            if (transform.parent.GetComponent<Zombee>())
            {
                transform.parent.GetComponent<Zombee>().PlayerDetected();
            }
            if (transform.parent.GetComponent<Animals>())
            {
                transform.parent.GetComponent<Animals>().PlayerDetected();
            }
                

        }
        // These area checks do not test the tag, so any entering collider triggers a bear.
        if(transform.name == "aria1")
        {
            
            GameManagerScript.instance.GenrateBear();
        }
        if(transform.name == "aria2")
        {
           
            GameManagerScript.instance.GenrateBear();
        }
        if(transform.name == "aria3")
        {
          
            GameManagerScript.instance.GenrateBear();
        }
    }

}
