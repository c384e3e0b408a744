using UnityEngine;

/// <summary>
/// Adds nothing to Animals; all behaviour comes from the base class.
/// </summary>
public class Spider : Animals
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
