/*
 * Moves this transform each frame from W, A, S and D read through ControlFreak2's CF2Input, at
 * speed units per second along the object's local axes.
 */
using UnityEngine;
using ControlFreak2;

public class Move : MonoBehaviour
{
    public float speed = 10;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Controles();
    }
    public void Controles()
    {
        // Keys are checked on their own, so two keys add their moves together and opposite keys
        // cancel.
        if (CF2Input.GetKey(KeyCode.W))
        {
            transform.Translate(Vector3.forward*speed*Time.deltaTime);
        }
        if (CF2Input.GetKey(KeyCode.A))
        {
            transform.Translate(Vector3.left*Time.deltaTime*speed);
        }
        if (CF2Input.GetKey(KeyCode.D))
        {
            transform.Translate(Vector3.right*Time.deltaTime*speed);
        }
        if (CF2Input.GetKey(KeyCode.S))
        {
            transform.Translate(Vector3.back*Time.deltaTime*speed);
        }
    }
}
