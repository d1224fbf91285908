/*
 * Shows X as a fill level. StateUpdated clamps X to the range 0 to maxValue, and each frame the
 * displayed value moves toward X at 10 units per second, scaling the height of the progress object
 * to match.
 */
using UnityEngine;

public class TestTube : ReceiverElement
{
    public GameObject progressObject;
    public int maxValue = 10;
    public int defaultValue = 2;

    private float unitScale;

    private static float fillSpeed = 10f;

    private float currentValue = 0f;

    private void Awake()
    {
        // The authored height divided by maxValue, so the starting scale represents a full tube.
        unitScale = progressObject.transform.localScale.y / maxValue;
    }

    private void Start()
    {
        SetX(defaultValue);
        currentValue = X;
    }

    private void Update()
    {

        if (currentValue < X)
        {
            currentValue += fillSpeed * Time.deltaTime;
            if (currentValue > X)
            {
                currentValue = X;
            }
        }
        else if (currentValue > X)
        {
            currentValue -= fillSpeed * Time.deltaTime;
            if (currentValue < X)
            {
                currentValue = X;
            }
        }


        var lp = progressObject.transform.localScale;

        // An empty tube still gets a height of 0.05 units.
        progressObject.transform.localScale = new Vector3(lp.x, Mathf.Max(0.05f, currentValue) * unitScale, lp.z);
    }

    protected override void StateUpdated()
    {
        base.StateUpdated();

        X = Mathf.Clamp(X, 0, maxValue);
    }
}
