using UnityEngine;

/// <summary>
/// The arena info window on the level map; the map's LevelHandler holds it. Holds no members.
/// </summary>
public class ArenaInfoHandler : MonoBehaviour {
}
