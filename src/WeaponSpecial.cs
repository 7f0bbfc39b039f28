using UnityEngine;

//special category, just to have a class for, hoping to have an function that is being used when not firing
public class WeaponSpecial : WeaponBullet
{
}
