/*
 * Holds a box tile prefab assigned in the scene, reached through the singleton.
 */
using UnityEngine;

public class PrefabsController : Singleton<PrefabsController>
{

    public GameObject boxTile;
	
}
