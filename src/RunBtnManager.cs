/*
 * Links an on-screen run button to the player's FPSRigidBodyWalker. Pointer enter turns running on
 * and toggles the button, pointer exit turns running off, and pressing the back or strafe keys
 * un-toggles the button.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ControlFreak2;

public class RunBtnManager : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
{
    [SerializeField]
    private GameObject Player,RunBtn;
    private bool isWalking;
    private bool toggleisOn=false;
    public void OnPointerEnter(PointerEventData eventData)
    {
        Player.GetComponent<FPSRigidBodyWalker>().SetRunBtnValue(true);
        RunBtn.GetComponent<TouchButton>().toggledCur =true;
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        Player.GetComponent<FPSRigidBodyWalker>().SetRunBtnValue(false);
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (CF2Input.GetKey(Player.GetComponent<FPSPlayer>().moveBack)|| CF2Input.GetKey(Player.GetComponent<FPSPlayer>().strafeLeft)|| CF2Input.GetKey(Player.GetComponent<FPSPlayer>().strafeRight))
        {
            RunBtn.GetComponent<TouchButton>().toggledCur = false;
        }
    }

    public void StartWalking()
    {
        // Each call flips the walking state and passes it to the walker, so successive calls
        // alternate between on and off.
        isWalking = !isWalking;
         Player.GetComponent<FPSRigidBodyWalker>().SetWalking(isWalking);
    }
}
