/*
 * Saves the world map's local x position when the map is disabled and restores it on Start. Other
 * axes are kept.
 */
using UnityEngine;

public class WorldmapScrollData : MonoBehaviour {

    private const string saveIdentifier = "worldmapXPos";

    public float xPosAtFirstTimeStartup;

    private void OnDisable() {
        PFSaveData.instance.saveValue(saveIdentifier, transform.localPosition.x);
    }

	void Start () {
        float tmp = PFSaveData.instance.getValue<float>(saveIdentifier);
        
        // A stored x of exactly 0 is treated as unset and replaced by xPosAtFirstTimeStartup.
        if (tmp == 0) {
            tmp = xPosAtFirstTimeStartup;
        }
        
        transform.localPosition = new Vector3(tmp, transform.localPosition.y, transform.localPosition.z);
	}

    
}
