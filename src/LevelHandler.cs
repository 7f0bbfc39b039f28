using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene singleton for the level map. A duplicate destroys its own GameObject in Awake, so the
/// first instance wins.
/// </summary>
public class LevelHandler : MonoBehaviour {
    
    public static LevelHandler instance;

    public LevelInfoHandler levelInfoHandler;
    public ArenaInfoHandler arenaInfoHandler;

    void Awake()  {
        
        createInstance();
    }

    void createInstance()  {
        //check if instance already exists
        if (instance == null)
            //if not, set instance to this
            instance = this;
        //If instance already exists and it's not this:
        else if (instance != this)
            //Then destroy this.
            Destroy(gameObject);
    }

    /// <summary>
    /// Linear search over every descendant transform, including this one. Returns null when no
    /// LevelInfo has the ID.
    /// </summary>
    public LevelInfo getLevelByID(int id) {
        Transform[] levels = getLevelList();
        foreach (Transform t in levels) {
            LevelInfo temp = t.GetComponent<LevelInfo>();
            if (temp != null && temp.ID == id) {
                return temp;
            }

        }

        return null;
    }

    /// <summary>
    /// Returns this transform too, plus all nested children, not only the level nodes.
    /// </summary>
    public Transform[] getLevelList() {
        return GetComponentsInChildren<Transform>();
    }
}
