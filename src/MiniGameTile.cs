/*
 * One cell of a mini-game grid at position x, y. SetType records the tile type, activates the
 * child object that matches it and deactivates all the others, so the cell shows the visual for
 * its type.
 */
using UnityEngine;

public class MiniGameTile : MonoBehaviour {

    public GameObject solidObject;
    public GameObject emptyObject;
    public GameObject coinObject;
    public GameObject playerObject;
    public GameObject ltAngle;
    public GameObject rtAngle;
    public GameObject rbAngle;
    public GameObject lbAngle;
    public GameObject topBorder;
    public GameObject bottomBorder;
    public GameObject leftBorder;
    public GameObject rightBorder;
    public GameObject noneObject;

    public int x;
    public int y;

    public MiniGameTypes TileType { get; private set; }

    /// <summary>
    /// Every child is set on each call, so changing the type leaves nothing behind from the
    /// previous one. All thirteen object fields must be assigned, because each is used without a
    /// null check.
    /// </summary>
    public void SetType(MiniGameTypes type){
        TileType = type;
        solidObject.SetActive (TileType == MiniGameTypes.Solid);
        emptyObject.SetActive (TileType == MiniGameTypes.Empty);
        coinObject.SetActive (TileType == MiniGameTypes.Coin);
        playerObject.SetActive (TileType == MiniGameTypes.Player);
        ltAngle.SetActive (TileType == MiniGameTypes.LeftTopAngle);
        rtAngle.SetActive (TileType == MiniGameTypes.RightTopAngle);
        lbAngle.SetActive (TileType == MiniGameTypes.LeftBottomAngle);
        rbAngle.SetActive (TileType == MiniGameTypes.RightBottomAngle);
        topBorder.SetActive (TileType == MiniGameTypes.TopBorder);
        bottomBorder.SetActive (TileType == MiniGameTypes.BottomBorder);
        leftBorder.SetActive (TileType == MiniGameTypes.LeftBorder);
        rightBorder.SetActive (TileType == MiniGameTypes.RightBorder);
        noneObject.SetActive (TileType == MiniGameTypes.None);
    }

}
