/*
 * Counts earned and possible stars over all levels under the LevelHandler and shows them as
 * "earned/total". It also stores the earned count in PFGameHandler.currentStars, which the unlock
 * checks compare against.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarAmount : MonoBehaviour {

    public LevelHandler lvlhandler;

    void Start () {
        int star_counter = 0;
        int total_stars = 0;
        Transform[] list = lvlhandler.getLevelList();
        foreach (Transform item in list) {
            LevelInfo info = item.GetComponent<LevelInfo>();
            // Only levels with an ID below 450 count. Legacy levels give at most 1 star and others
            // 3, so 10 regular and 2 legacy levels total 32.
            if (info && info.ID < 450) {
                total_stars += info.isLegacy() ? 1 : 3;                
                star_counter += info.getStars();
            }
        }
        GetComponent<Text>().text = star_counter + "/" + total_stars;  
        PFGameHandler.instance.currentStars = star_counter;
	}
}
