using UnityEngine;

/// <summary>
/// One thing the solved box must show: the element's Voltage, X or Y (a ReceiverElement) or its
/// State (an InteractiveElement) equals value.
/// </summary>
[System.Serializable]
public class BoxCondition
{
    public MonoBehaviour element;
    public ConditionTypes type;
    public int value;

    public bool IsDone()
    {
        if (type == ConditionTypes.State)
        {
            return ((InteractiveElement)element).State == value;
        }

        var receiver = (ReceiverElement)element;
        if (type == ConditionTypes.Voltage)
        {
            return receiver.Voltage == value;
        }
        if (type == ConditionTypes.X)
        {
            return receiver.X == value;
        }
        return receiver.Y == value;
    }
}

/// <summary>
/// Sits at the root of each level's prefab. While the game is in play it checks its puzzle; once
/// solved it unlocks its locks and completes the level.
/// </summary>
public class Box : MonoBehaviour
{
    public BoxCondition[] conditions = new BoxCondition[0];
    private bool isCompleted;

    /// <summary>
    /// Solved when every condition holds.
    /// </summary>
    protected virtual bool IsSolved()
    {
        foreach (var condition in conditions)
        {
            if (!condition.IsDone())
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// A box completes its level once: while a newly chosen level is still loading, the solved box
    /// it replaces must not complete it.
    /// </summary>
    protected virtual void Update()
    {
        if (isCompleted || Singleton<GameController>.Instance.GameState != GameStates.Game || !IsSolved())
        {
            return;
        }
        isCompleted = true;

        foreach (var item in GetComponentsInChildren<Lock>(true))
        {
            item.Unlock();
        }
        Singleton<GameController>.Instance.CompleteLevel();
    }
}
