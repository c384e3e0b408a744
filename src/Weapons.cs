/*
 * Drives the HUD's two weapon-slot buttons. It tracks which weapon number sits in the left and
 * right slots and which one is selected, and it forwards selections to PlayerWeapons on
 * playerWeapon. Pickups arrive through the static GameManagerScript.gunpicked event, which places
 * the weapon in a slot and redraws the button icons through ChangeIcons. Update rewrites each
 * filled slot's ammo text every frame from the matching WeaponBehavior in weapons. Info and tip
 * are message panels that are shown briefly and hidden again by delayed Invoke calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class Weapons : MonoBehaviour
{
    [SerializeField] GameObject playerWeapon;
    [SerializeField] GameObject leftButton;
    [SerializeField] GameObject rightButton;
    [SerializeField] GameObject[] weapons;
    [SerializeField] GameObject Info;
    [SerializeField] GameObject tip;
    /// <summary>
    /// Slot values are weapon numbers, with 0 meaning empty. A number n maps to weapons[n - 2] and
    /// to button child n - 2.
    /// </summary>
    int leftWeapon = 0;
    int rightWeapon = 0;
    int selectedWeapon;

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps a disabled object from receiving
        // pickups.
        GameManagerScript.gunpicked += PickedWeapon;
    }

    private void OnDisable()
    {
        GameManagerScript.gunpicked -= PickedWeapon;
    }

    public void OnKatanaBtnClick()
    {
        playerWeapon.GetComponent<PlayerWeapons>().SelectWeaponLocaly(1);
        selectedWeapon = 1;
    }

    void Start()
    {
        ChangeIcons();
        // Invoke looks the method up by name, so renaming OnKatanaBtnClick silently stops this
        // delayed selection of weapon 1, which runs one second after Start.
        Invoke("OnKatanaBtnClick", 1);
        HideInfo();
        Tip();
    }

    public void PickedWeapon(int weaponNumber)
    {
        // Fills the right slot first, then the left, and skips a slot if the other slot already
        // holds this weapon. When both slots are filled it replaces the left weapon if that one is
        // selected, otherwise the right. Example: picking 3, then 4, then 5 while 4 is selected
        // gives right 3, then left 4, then left 5.
        if (rightWeapon == 0 && leftWeapon != weaponNumber)
        {
            rightWeapon = weaponNumber;
            selectedWeapon = weaponNumber;
        }

        else if (leftWeapon == 0 && rightWeapon != weaponNumber)
        {
            leftWeapon = weaponNumber;
            selectedWeapon = weaponNumber;
        }

        else if (selectedWeapon == leftWeapon)
        {
            leftWeapon = weaponNumber;
            selectedWeapon = weaponNumber;
        }

        else
        {
            rightWeapon = weaponNumber;
            selectedWeapon = weaponNumber;
        }
        ChangeIcons();
    }

    public void LeftWeapon()
    {
        playerWeapon.GetComponent<PlayerWeapons>().SelectWeaponLocaly(leftWeapon);
        selectedWeapon = leftWeapon;
    }

    public void Rightweapon()
    {
        playerWeapon.GetComponent<PlayerWeapons>().SelectWeaponLocaly(rightWeapon);
        selectedWeapon = rightWeapon;
    }

    void ChangeIcons()
    {
        if(leftWeapon >= 1)
        {
            // Hides every child but the last, then shows only this weapon's icon. Child 5 holds
            // the ammo text.
            for (int i = 0; i < leftButton.transform.childCount - 1; i++)
            {
                leftButton.transform.GetChild(i).GetComponent<Image>().color = new Color(1, 1, 1, 0);
            }
            leftButton.transform.GetChild(leftWeapon - 2).GetComponent<Image>().color = new Color(1, 1, 1, 1);
            leftButton.GetComponent<Button>().interactable = true;
            leftButton.transform.GetChild(5).GetComponent<Text>().text = "" + weapons[leftWeapon - 2].GetComponent<WeaponBehavior>().ammo / weapons[leftWeapon - 2].GetComponent<WeaponBehavior>().bulletsPerClip + @"\" + weapons[leftWeapon - 2].GetComponent<WeaponBehavior>().bulletsLeft;
        }
        else
        {
            for (int i = 0; i < leftButton.transform.childCount - 1; i++)
            {
                leftButton.transform.GetChild(i).GetComponent<Image>().color = new Color(1, 1, 1, 0);
            }

            // Child 4 is the icon shown for an empty slot, and the button is made
            // non-interactable.
            leftButton.transform.GetChild(4).GetComponent<Image>().color = new Color(1, 1, 1, 1);
            leftButton.GetComponent<Button>().interactable = false;
            leftButton.transform.GetChild(5).GetComponent<Text>().text = "";
        }

        if(rightWeapon >= 1)
        {
            for (int i = 0; i < rightButton.transform.childCount - 1; i++)
            {
                rightButton.transform.GetChild(i).GetComponent<Image>().color = new Color(1, 1, 1, 0);
            }
            rightButton.transform.GetChild(rightWeapon - 2).GetComponent<Image>().color = new Color(1, 1, 1, 1);
            rightButton.GetComponent<Button>().interactable = true;
            rightButton.transform.GetChild(5).GetComponent<Text>().text = "" + weapons[rightWeapon - 2].GetComponent<WeaponBehavior>().ammo / weapons[rightWeapon - 2].GetComponent<WeaponBehavior>().bulletsPerClip + @"\" + weapons[rightWeapon - 2].GetComponent<WeaponBehavior>().bulletsLeft;
        }
        else
        {
            for (int i = 0; i < rightButton.transform.childCount - 1; i++)
            {
                rightButton.transform.GetChild(i).GetComponent<Image>().color = new Color(1, 1, 1, 0);
            }

            rightButton.transform.GetChild(4).GetComponent<Image>().color = new Color(1, 1, 1, 1);
            rightButton.GetComponent<Button>().interactable = false;
            rightButton.transform.GetChild(5).GetComponent<Text>().text = "";
        }
    }

    void Update()
    {
        if(leftWeapon != 0 )
        {
            // The text shows bullets left, a backslash, then one more than ammo divided by
            // bulletsPerClip. Example: 12 left with ammo 60 and a clip of 30 gives "12\3".
            leftButton.transform.GetChild(5).GetComponent<Text>().text = ""  + weapons[leftWeapon - 2].GetComponent<WeaponBehavior>().bulletsLeft + @"\" + (1+ weapons[leftWeapon - 2].GetComponent<WeaponBehavior>().ammo / weapons[leftWeapon - 2].GetComponent<WeaponBehavior>().bulletsPerClip);
        }
        if (rightWeapon != 0)
        {
            rightButton.transform.GetChild(5).GetComponent<Text>().text = "" + weapons[rightWeapon - 2].GetComponent<WeaponBehavior>().bulletsLeft + @"\" + (1 + weapons[rightWeapon - 2].GetComponent<WeaponBehavior>().ammo / weapons[rightWeapon - 2].GetComponent<WeaponBehavior>().bulletsPerClip);
        }
    }

    public void CallWeaponAmmoIsMaxad(int weaponNumber)
    {
        Info.transform.GetChild(0).GetComponent<Text>().text = weapons[weaponNumber-2].name + " has maximum ammo";
        Info.SetActive(true);
        // HideInfo runs five seconds later, looked up by name, and each call schedules its own
        // hide.
        Invoke("HideInfo", 5f);
    }

    public void CallWeaponAmmoIsEmpty(int weaponNumber)
    {
        Info.transform.GetChild(0).GetComponent<Text>().text = "Find ammo in the apartments!";
        Info.SetActive(true);
        Invoke("HideInfo", 5f);
    }

    public void Tip()
    {
        tip.SetActive(true);
        Invoke("HideTip",5);
    }

    void HideTip()
    {
        tip.SetActive(false);
    }

    void HideInfo()
    {
        Info.SetActive(false);
    }
}
