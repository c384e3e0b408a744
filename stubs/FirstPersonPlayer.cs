// Stand-in for the first-person player asset, which is not here: the player's hit points and
// death, its walker's run and walk state, the weapon selection and a weapon's ammo.
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
    public float hitPoints = 100;
    public KeyCode moveBack = KeyCode.S, strafeLeft = KeyCode.A, strafeRight = KeyCode.D;
    bool dead;

    /// <summary>
    /// The first time the hit points reach 0 the player dies and the game is over.
    /// </summary>
    public void ApplyDamage(float damage)
    {
        hitPoints -= damage;
        if (hitPoints <= 0 && !dead)
        {
            dead = true;
            GameManagerScript.instance.GameOver();
        }
    }
}

public class FPSRigidBodyWalker : MonoBehaviour
{
    public bool running, walking;

    public void SetRunBtnValue(bool value) => running = value;

    public void SetWalking(bool value) => walking = value;
}

public class PlayerWeapons : MonoBehaviour
{
    public int selectedWeapon;

    public void SelectWeaponLocaly(int weapon) => selectedWeapon = weapon;
}

public class WeaponBehavior : MonoBehaviour
{
    public int ammo, bulletsPerClip, bulletsLeft;
}
