/*
 * Models one cell of a circuit grid. Its type picks which meshes show, and clicks toggle
 * interactive cells to solder and back. Power spreads between neighbouring solder cells, leaves
 * batteries from their rotated front and passes through color cells. Every type change redraws the
 * solder arms of the cell and its four neighbours, then reports to the controller through
 * onTypeChanged. Voltages are indexes into color and material arrays, and a cell reached by two
 * different voltages stores 4.
 */
using UnityEngine;
using System;

public enum ChipTileTypes : int
{
	Empty,
	Solid,
	Interactive,
	Solder,
	SolderLocked,
	Battery,
	Color,
	Lamp,
	Bulb,
	Border
}

/// <summary>
/// Values 0 to 3 run Up, Right, Down, Left, so directions add as quarter turns modulo 4.
/// </summary>
public enum ChipTileRotation : byte
{
	Up,
	Right,
	Down,
	Left
}

public class ChipTile : MonoBehaviour
{
	public Action<ChipTile> onTypeChanged;
	public GameObject solderRoot, sodlerCenter, sodlerUp, sodlerDown, sodlerLeft, sodlerRight;
	public GameObject emptyBase, solidBase, interactiveBase, ltAngle, rtAngle, rbAngle, lbAngle, topBorder, bottomBorder, leftBorder, rightBorder;
	public GameObject batteryRoot, lampRoot, colorRoot;
	/// <summary>
	/// Both arrays are indexed by the target voltage.
	/// </summary>
	public Material[] solderMaterials,lampsMaterial;
	/// <summary>
	/// Indexed by VoltageCurrent, so this needs entries for 0 through 4, where 4 is the conflict
	/// value.
	/// </summary>
	public Color[] solderColors;
	public ReceiverElement[] receicers;
	[HideInInspector]
	public ChipTilesController controller;
	public int x, y;
	/// <summary>
	/// Target voltage: what a battery outputs, what a color cell emits forward, and what a lamp
	/// must receive to count as correct.
	/// </summary>
	public int voltage;
	/// <summary>
	/// 0 means unpowered; Reset sets it back to 0.
	/// </summary>
	public int VoltageCurrent { get; private set; }
	public MeshRenderer batteryRenderer, LampRenderer, colorRenderer;
	public ChipTileTypes Type;
	public ChipTileRotation Rotation;

	public bool IsSolder {
		get {
			return Type == ChipTileTypes.Solder || Type == ChipTileTypes.SolderLocked;
		}
	}

	public bool IsCorrect { 
		get {
			// An unpowered cell is never correct, even when its target is 0.
			return voltage == VoltageCurrent && VoltageCurrent != 0;
		}
	}

	public void SetType (ChipTileTypes type)
	{
		Type = type;
		solidBase.SetActive (Type == ChipTileTypes.Solid || Type == ChipTileTypes.SolderLocked);
		interactiveBase.SetActive (Type == ChipTileTypes.Interactive || Type == ChipTileTypes.Solder);
		solderRoot.SetActive (Type == ChipTileTypes.Solder || Type == ChipTileTypes.SolderLocked);
		// Border pieces depend on which of the four neighbouring coordinates lie inside the grid;
		// for example, a border cell at x=0 with cells at x+1, y+1 and y-1 shows only leftBorder.
		ltAngle.SetActive (controller.InMap(x+1,y) && !controller.InMap(x-1,y) && !controller.InMap(x,y+1) && controller.InMap(x,y-1) && Type == ChipTileTypes.Border);
		rtAngle.SetActive (!controller.InMap(x+1,y) && controller.InMap(x-1,y) && !controller.InMap(x,y+1) && controller.InMap(x,y-1) && Type == ChipTileTypes.Border);
		rbAngle.SetActive (!controller.InMap(x+1,y) && controller.InMap(x-1,y) && controller.InMap(x,y+1) && !controller.InMap(x,y-1) && Type == ChipTileTypes.Border);
		lbAngle.SetActive (controller.InMap(x+1,y) && !controller.InMap(x-1,y) && controller.InMap(x,y+1) && !controller.InMap(x,y-1) && Type == ChipTileTypes.Border);
		topBorder.SetActive (controller.InMap(x+1,y) && controller.InMap(x-1,y) && !controller.InMap(x,y+1) && controller.InMap(x,y-1) && Type == ChipTileTypes.Border);
		bottomBorder.SetActive (controller.InMap(x+1,y) && controller.InMap(x-1,y) && controller.InMap(x,y+1) && !controller.InMap(x,y-1) && Type == ChipTileTypes.Border);
		rightBorder.SetActive (!controller.InMap(x+1,y) && controller.InMap(x-1,y) && controller.InMap(x,y+1) && controller.InMap(x,y-1) && Type == ChipTileTypes.Border);
		leftBorder.SetActive (controller.InMap(x+1,y) && !controller.InMap(x-1,y) && controller.InMap(x,y+1) && controller.InMap(x,y-1) && Type == ChipTileTypes.Border);
		colorRoot.SetActive (Type == ChipTileTypes.Color);
		batteryRoot.SetActive (Type == ChipTileTypes.Battery);
		lampRoot.SetActive (Type == ChipTileTypes.Lamp);
		// During play, the neighbours and this cell redraw their solder arms so that connections
		// match the new type.
		if(Application.isPlaying){

			var cross = controller.GetCross (x, y);
			cross.ForEach (t => {
				if (t != null) {
					t.UpdateSolder ();
				}
			});
			UpdateSolder();
		}
		// The controller subscribes RecalculateAll here in its Start.
		if (onTypeChanged != null) {
			onTypeChanged (this);
		}
	}

	void OnMouseDown ()
	{
		if (Singleton<GameController>.Instance.GameState != GameStates.Game) {
			return;
		}
		// Only interactive and solder cells respond to clicks; every other type ignores them.
		if (Type == ChipTileTypes.Interactive) {
			SetType (ChipTileTypes.Solder);
			SoundsController.Play ("placing");
		} else if (Type == ChipTileTypes.Solder) {
			SetType (ChipTileTypes.Interactive);
			SoundsController.Play ("placing");
		}
	}


	/// <summary>
	/// Clears the voltage and turns the battery, lamp and color meshes by a quarter turn per
	/// Rotation step.
	/// </summary>
	public void Reset(){
		SetVoltage (0);
		colorRoot.transform.localRotation = Quaternion.Euler (90, (byte)Rotation * 90, 0);
		batteryRoot.transform.localRotation = Quaternion.Euler (90, (byte)Rotation * 90, 0);
		lampRoot.transform.localRotation = Quaternion.Euler (90, (byte)Rotation * 90, 0);
	}

	public void Power (int volt, ChipTile sourceTile)
	{
		// A repeated voltage stops here, which ends the back-and-forth passing between
		// neighbouring solder cells.
		if (volt == VoltageCurrent) {
			return;
		}
		// Lamp and color cells take a voltage only from their input side, further below.
		if (Type != ChipTileTypes.Lamp && Type != ChipTileTypes.Color) {
			if (VoltageCurrent == 0) {
				SetVoltage(volt);
			} else {
				// A second, different voltage marks a conflict: 1 followed by 2 stores 4, and 4
				// then spreads through the connected solder.
				SetVoltage (4);
			}
		}

		foreach (var item in receicers) {
			item.SetPower (VoltageCurrent);
		}

		// Solder passes its voltage to all four neighbours, skipping null off-grid entries.
		if (VoltageCurrent != 0 && IsSolder) {
			controller.GetCross (x, y).ForEach (t => {
				if (t != null) {
					t.Power (VoltageCurrent,this);
				}
			});
		}

		// A battery sends its target voltage, not the incoming one, to the cell one step in its
		// rotated Up direction.
		if (Type == ChipTileTypes.Battery) {
			var offset = GetRotationOffset(ChipTileRotation.Up);
			controller.GetTile(offset.x,offset.y).Power(voltage,this);
		} 
		if (Type == ChipTileTypes.Lamp) {
			var offset = GetRotationOffset(ChipTileRotation.Up);
			// A lamp accepts power only from the cell in front of it.
			if(offset.x == sourceTile.x && offset.y == sourceTile.y){
				SetVoltage(volt);
			}
		} 

		if (Type == ChipTileTypes.Color) {
			// A color cell takes input from behind it and sends its own target voltage forward, so
			// it converts one voltage into another.
			var offset = GetRotationOffset(ChipTileRotation.Down);
			if(offset.x == sourceTile.x && offset.y == sourceTile.y){
				SetVoltage(volt);
				offset = GetRotationOffset(ChipTileRotation.Up);
				controller.GetTile(offset.x,offset.y).Power(voltage,this);
			}
		} 
	}

	/// <summary>
	/// Solder arms take their color from the current voltage, while battery, lamp and color meshes
	/// use the target voltage's material; the lamp switches to its lit material only when the
	/// current voltage equals the target.
	/// </summary>
	public void SetVoltage(int volt){
		VoltageCurrent = volt;
		sodlerCenter.GetComponent<SpriteRenderer> ().color = solderColors [VoltageCurrent];
		sodlerUp.GetComponent<SpriteRenderer> ().color = solderColors [VoltageCurrent];
		sodlerDown.GetComponent<SpriteRenderer> ().color = solderColors [VoltageCurrent];
		sodlerLeft.GetComponent<SpriteRenderer> ().color = solderColors [VoltageCurrent];
		sodlerRight.GetComponent<SpriteRenderer> ().color = solderColors [VoltageCurrent];

		batteryRenderer.sharedMaterial = solderMaterials[voltage];
		LampRenderer.sharedMaterial = solderMaterials[voltage];
		if(VoltageCurrent == voltage){
			LampRenderer.sharedMaterial = lampsMaterial[voltage];
		}
		colorRenderer.sharedMaterial = solderMaterials[voltage];
	}

	public void UpdateSolder ()
	{
		// Arms show toward each solder neighbour in GetCross order: index 0 is x+1, 1 is y+1, 2 is
		// x-1 and 3 is y-1.
		var cross = controller.GetCross (x, y);
		sodlerCenter.gameObject.SetActive (true);
		sodlerUp.gameObject.SetActive (cross [0] != null && cross [0].IsSolder);
		sodlerRight.gameObject.SetActive (cross [1] != null && cross [1].IsSolder);
		sodlerDown.gameObject.SetActive (cross [2] != null && cross [2].IsSolder);
		sodlerLeft.gameObject.SetActive (cross [3] != null && cross [3].IsSolder);
	}

	/// <summary>
	/// Adds the asked direction to the tile's rotation modulo 4 and steps one cell that way; for
	/// example, Rotation Right (1) plus Down (2) gives Left (3), so the result is x-1.
	/// </summary>
	Vector2I GetRotationOffset (ChipTileRotation rot)
	{
		var vector = new Vector2I (x, y);
		int angle = (byte)Rotation;
		angle += (byte)rot;
		if (angle >= 4) {
			angle -= 4;
		}
		var newRot = (ChipTileRotation)angle;
		if (newRot == ChipTileRotation.Up) {
			vector.y = y + 1;
		}
		if (newRot == ChipTileRotation.Down) {
			vector.y = y - 1;
		}
		if (newRot == ChipTileRotation.Right) {
			vector.x = x + 1;
		}
		if (newRot == ChipTileRotation.Left) {
			vector.x = x - 1;
		}
		return vector;
	}
}
