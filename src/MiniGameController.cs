/*
 * A grid game driven as a receiver. X inputs of 1 or -1 move the player tile sideways, Y inputs
 * move it vertically, and an X of 0 rebuilds the grid from the map. The player moves only onto
 * non-empty cells inside the outer ring, and the cell left behind becomes Solid. The game is
 * complete once no Coin remains, and all input is ignored while isActive is false.
 */
using UnityEngine;

public class MiniGameController : ReceiverElement
{
	public GameObject tilePrefab;
	private MiniGameTile[,] tiles;
    public bool IsComplete { get; private set; }
    public Map map;
    public bool isActive = true;
    public float distance = 0.5f;
    MiniGameTile playerTile;
    void Start()
    {
        Reset(map);
    }

	public override void SetX(int x){
        if (!isActive)
        {
            return;
        }
        // Compared after the move checks to tell whether the player moved.
        var lastPlayerTile = playerTile;
        if (x == 0)
        {
            Reset(map);
            return;
        }
		// Only 1 and -1 move; any other nonzero value ends in the error sound below.
		if(x == 1 && InMap(playerTile.x+1,playerTile.y) && tiles[playerTile.x+1,playerTile.y].TileType != MiniGameTypes.Empty){
			playerTile = tiles[playerTile.x+1,playerTile.y];
		}
		if(x == -1 && InMap(playerTile.x-1,playerTile.y) && tiles[playerTile.x-1,playerTile.y].TileType != MiniGameTypes.Empty){
			playerTile = tiles[playerTile.x-1,playerTile.y];
		}
		if(lastPlayerTile != playerTile){
			// The coin check must come before SetType(Player) overwrites the type.
			if(playerTile.TileType == MiniGameTypes.Coin){
				SoundsController.Play("placing");
			}else{
				SoundsController.Play("mini_game");
			}
			playerTile.SetType (MiniGameTypes.Player);
			// Walked cells become Solid, so they stay walkable.
			lastPlayerTile.SetType (MiniGameTypes.Solid);
		}else{
			SoundsController.Play("error");
		}
        // Every input, even a failed move, checks again for completion.
        StateUpdated();
	}

	public override void SetY(int y){
        if (!isActive)
        {
            return;
        }
        var lastPlayerTile = playerTile;
		if(y == 1 && InMap(playerTile.x,playerTile.y+1) && tiles[playerTile.x,playerTile.y+1].TileType != MiniGameTypes.Empty){
			playerTile = tiles[playerTile.x,playerTile.y+1];
		}
		if(y == -1 && InMap(playerTile.x,playerTile.y-1) && tiles[playerTile.x,playerTile.y-1].TileType != MiniGameTypes.Empty){
			playerTile = tiles[playerTile.x,playerTile.y-1];
		}
		if(lastPlayerTile != playerTile){
			if(playerTile.TileType == MiniGameTypes.Coin){
				SoundsController.Play("placing");
			}else{
				SoundsController.Play("mini_game");
			}
			playerTile.SetType (MiniGameTypes.Player);
			lastPlayerTile.SetType (MiniGameTypes.Solid);
		}else{
			SoundsController.Play("error");
		}
		StateUpdated();
	}

	protected override void StateUpdated ()
	{
		base.StateUpdated();
		for (int i = 0; i < tiles.GetLength(0); i++) {
			for (int j = 0; j < tiles.GetLength(1); j++) {
				if(tiles[i,j].TileType == MiniGameTypes.Coin){
					// While any coin remains, IsComplete is left as it was.
					return;
				}
			}
		}
		Debug.Log("Mini Game Completed!");
        // Stays true until Reset.
        IsComplete = true;
	}

	public void Reset(Map map){
		transform.RemoveAllChild ();
		tiles = new MiniGameTile[map.SecondDimention,map.tiles.Length];
		for (int i = 0; i < map.tiles.Length; i++) {
			for (int j = 0; j < map.SecondDimention; j++) {
				var tile = Instantiate(tilePrefab).GetComponent<MiniGameTile>();
				tile.transform.SetParent(transform);
				// Tiles lie on the local XY plane, indexed [x, y].
				tile.transform.localPosition = new Vector3(j * distance,i * distance ,0);
				tile.transform.localRotation = Quaternion.identity;
				tile.x = j;
				tile.y = i;
				tile.SetType((MiniGameTypes)map.Get(j,i));
				tiles[j,i] = tile;

				// If the map holds several Player cells, the last one scanned is used.
				if(tile.TileType == MiniGameTypes.Player){
					playerTile = tile;
				}
			}
		}
        IsComplete = false;
	}

	private bool InMap (int x, int y)
	{
		// Excludes the border ring: with a width of 7, x must be 1 to 5.
		if (x < 1 || y < 1 || x >= tiles.GetLength (0)-1 || y >= tiles.GetLength (1)-1) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Encodes the grid indexed [x, y] as 1 for Empty, 2 for Player, 3 for Coin and 0 for other
	/// types.
	/// </summary>
	public int[,] GetData ()
	{
		int[,] data = new int[tiles.GetLength(0),tiles.GetLength(1)];
		for (int i = 0; i < data.GetLength(0); i++) {
			for (int j = 0; j < data.GetLength(1); j++) {
				if(tiles[i,j].TileType == MiniGameTypes.Empty){
					data[i,j] = 1;
				}
				if(tiles[i,j].TileType == MiniGameTypes.Player){
					data[i,j] = 2;
				}
				if(tiles[i,j].TileType == MiniGameTypes.Coin){
					data[i,j] = 3;
				}
			}
		}
		return data;
	}
}
