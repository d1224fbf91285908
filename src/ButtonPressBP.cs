/*
 * While the game runs, one lit lamp steps through the array, wrapping at the end, and each release
 * toggles whether the stepping is paused.
 */
using UnityEngine;

public class ButtonPressBP : ButtonPress {
    public LampSimple[] lamps;
    public bool IsStop { get; private set; }
    /// <summary>
    /// Shared by every instance; the lamp moves once more than 0.5 seconds have built up.
    /// </summary>
    private static float delay = 0.5f;
    private int index;
    private float timeToChange;


    protected override void Start()
    {
        timeToChange = 0;
        // The index starts at 0, so the first lamp is the one lit at start.
        lamps[0].SetPower(1);
    }

    public override void Update()
    {
        base.Update();
        if (Singleton<GameController>.Instance.GameState != GameStates.Game || IsStop)
        {
            return;
        }
        timeToChange += Time.deltaTime;
        if (timeToChange > delay)
        {
            timeToChange = 0;
            lamps[index].SetPower(0);
            index++;
            if (index >= lamps.Length)
            {
                index = 0;
            }
            lamps[index].SetPower(1);
        }
    }

    public override void OnRelease()
    {
        IsStop = !IsStop;
        base.OnRelease();
    }
}
