/*
 * Owns the grid of chip tiles. Build creates the tiles from a map; Start indexes existing child
 * tiles by x,y, gathers the batteries and subscribes to type changes. In each game frame every
 * tile is reset to zero, and then each battery powers the circuit again from scratch. Tiles use
 * GetCross and InMap for neighbour and bounds queries.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChipTilesController : MonoBehaviour
{
	public Map map;
	public ChipTile prefabTile;
	/// <summary>
	/// Indexed [x, y]: the width is map.SecondDimention and the height is map.tiles.Length.
	/// </summary>
	private ChipTile[,] tiles;
	private List<ChipTile> batteries;
	public float distance = 0.5f;

	void Start ()
	{
		tiles = new ChipTile[map.SecondDimention, map.tiles.Length];
		batteries = new List<ChipTile> ();
		List<ChipTile> lTiles = new List<ChipTile> (GetComponentsInChildren<ChipTile> ());
		foreach (var item in lTiles) {
			// Every grid position needs a child with matching x,y, because the loop below calls
			// UpdateSolder on each one.
			tiles [item.x, item.y] = item;
			// Batteries are gathered only here, by the type each tile has at Start.
			if (item.Type == ChipTileTypes.Battery) {
				batteries.Add (item);
			}
			item.onTypeChanged += RecalculateAll;
		}
		for (int i = 0; i < map.tiles.Length; i++) {
			for (int j = 0; j < map.SecondDimention; j++) {
				tiles[j,i].UpdateSolder();
			}
		}
		RecalculateAll (null);
	}

	void Update(){
		if(Singleton<GameController>.Instance.GameState != GameStates.Game){
			return;
		}
		RecalculateAll (null);
		// The reset has to come first, or last frame's voltages would meet the new ones and turn
		// cells into the conflict value 4.
		batteries.ForEach (t => t.Power (t.voltage,null));
	}

	public ChipTile GetTile (int x, int y)
	{
		return tiles [x, y];
	}

	/// <summary>
	/// Always returns four entries in the order x+1, y+1, x-1, y-1, with null for off-grid
	/// positions so the indexes stay fixed.
	/// </summary>
	public List<ChipTile> GetCross (int x, int y)
	{
		var cross = new List<ChipTile> ();
		if (InMap (x + 1, y)) {
			cross.Add (tiles [x + 1, y]);
		} else {
			cross.Add (null);
		}
		if (InMap (x, y + 1)) {
			cross.Add (tiles [x, y + 1]);
		} else {
			cross.Add (null);
		}
		if (InMap (x - 1, y)) {
			cross.Add (tiles [x - 1, y]);
		} else {
			cross.Add (null);
		}
		if (InMap (x, y - 1)) {
			cross.Add (tiles [x, y - 1]);
		} else {
			cross.Add (null);
		}
		return cross;
	}

	public void Build ()
	{
		transform.RemoveAllChild ();
		tiles = new ChipTile[map.SecondDimention, map.tiles.Length];
		for (int y = 0; y < map.tiles.Length; y++) {
			for (int x = 0; x < map.SecondDimention; x++) {
				var newTile = Instantiate (prefabTile).GetComponent<ChipTile> ();
				newTile.transform.SetParent (transform);
				newTile.transform.localRotation = Quaternion.identity;
				// Tiles lie on the local XZ plane, spaced distance apart.
				newTile.transform.localPosition = new Vector3 (x * distance, 0, y * distance);
				newTile.x = x;
				newTile.y = y;
				// The controller must be set before SetType, which queries it for bounds.
				newTile.controller = this;
				// Map numbers follow ChipTileTypes order: 0 is Empty through 9 is Border.
				newTile.SetType ((ChipTileTypes)map.Get (x, y));
				tiles [x, y] = newTile;
			}
		}
	}

	/// <summary>
	/// The tile argument is unused; the signature matches onTypeChanged.
	/// </summary>
	public void RecalculateAll (ChipTile tile)
	{
		for (int y = 0; y < map.tiles.Length; y++) {
			for (int x = 0; x < map.SecondDimention; x++) {
				tiles[x,y].Reset();
			}
		}
	}


	public bool InMap (int x, int y)
	{
		if (x < 0 || y < 0 || x >= tiles.GetLength (0) || y >= tiles.GetLength (1)) {
			return false;
		}
		return true;
	}

}
