using UnityEngine;

public class WeaponSniper : WeaponBullet
{
    public float zoomOutAmmount;

    //adds to gamehandler, zoom = 1 is standard zoom
    public void OnEnable()
    {
        // The zoom-out is added on enable and removed on disable, so both must stay paired to
        // avoid a drift in ZoomAmount.
        PFGameHandler.instance.ZoomAmount += zoomOutAmmount;
    }
    //removes from gamehandler
    public void OnDisable()
    {
        PFGameHandler.instance.ZoomAmount -= zoomOutAmmount;
    }
}
