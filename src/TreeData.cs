/*
 * Stores the index of the combined tree batch this tree belongs to, with -1 meaning none yet.
 */
using UnityEngine;

public class TreeData : MonoBehaviour
{
    public int listPos;

    void Awake()
    {
        listPos = -1;
    }
}
