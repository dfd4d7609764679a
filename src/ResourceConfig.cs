/*
 * Inspector-filled set of prefab and color references, with no logic of its own: cameras, male and
 * female players, maps, UI objects, lights and per-level colors.
 */
using UnityEngine;

public class ResourceConfig : MonoBehaviour
{
    public GameObject fixedCamera;
    public GameObject moveCamera;
    public GameObject moveAndRotCamera;
    public GameObject anchorCamera;
    public GameObject playerMale;
    public GameObject playerFemale;
    public GameObject[] maps;
    public GameObject gameUI;
    public GameObject maskUI;
    public Color[] levelBgColors;
    public Color[] arrowColors;
    public GameObject[] lights;
}
