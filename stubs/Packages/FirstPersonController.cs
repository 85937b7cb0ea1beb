// Stand-in for the first-person controller package: the player's hit points, weapons, mouse look
// and slow-motion effect, with only what the game's scripts call. Nothing is aimed or fired.
using System.Collections;
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
    public float hitPoints = 100f;

    public void ApplyDamage(float damage, Transform attacker, bool isMelee)
    {
        hitPoints = Mathf.Clamp(hitPoints - damage, 0f, hitPoints);
    }
}

public class WeaponBehavior : MonoBehaviour
{
    public bool haveWeapon;
    public int bulletsLeft;
    public int ammo;
    public int maxAmmo;
}

public class PlayerWeapons : MonoBehaviour
{
    /// <summary>The weapon objects in slot order, each with a WeaponBehavior.</summary>
    public GameObject[] weaponOrder;
    public int currentWeapon;
    public WeaponBehavior CurrentWeaponBehaviorComponent;
    public WeaponBehavior GrenadeWeaponBehaviorComponent;

    void Awake()
    {
        CurrentWeaponBehaviorComponent = weaponOrder[currentWeapon].GetComponent<WeaponBehavior>();
    }

    /// <summary>Switches to the weapon in that slot if the player has it.</summary>
    public IEnumerator SelectWeapon(int index, bool instant, bool quiet)
    {
        WeaponBehavior weapon = weaponOrder[index].GetComponent<WeaponBehavior>();
        if (weapon.haveWeapon)
        {
            currentWeapon = index;
            CurrentWeaponBehaviorComponent = weapon;
        }
        yield break;
    }
}

public class SmoothMouseLook : MonoBehaviour
{
    public float sensitivity = 3f;

    public void setSens(float sens)
    {
        sensitivity = sens;
    }
}

public class RealisticBulletEffect : MonoBehaviour
{
    public void SpeedUPBoy(float timeScale)
    {
        Time.timeScale = timeScale;
    }
}
