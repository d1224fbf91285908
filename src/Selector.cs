/*
 * A cycling picker over an array of strings. It shows the selected value in a label. Its previous
 * and next buttons wrap around at the ends of the array. Index is kept inside the array bounds by
 * SetIndex.
 */
using UnityEngine;
using UnityEngine.UI;

public class Selector : MonoBehaviour
{
    public string[] values;
    public Button prevButton;
    public Button nextButton;
    public Text labelText;

    public int Index { get; private set; }
    public string Values
    {
        // The currently selected string.
        get { return values[Index]; }
    }

    void Awake()
    {
        SetIndex(0);
        prevButton.onClick.AddListener(OnPrevClick);
        nextButton.onClick.AddListener(OnNextClick);
    }

    public void SetIndex(int num)
    {
        // Clamp keeps Index on the last value; with no values Index is 0 and the label is left unchanged.
        num = Mathf.Clamp(num, 0, Mathf.Max(0, values.Length - 1));
        Index = num;
        if (Index < values.Length)
        {
            labelText.text = values[Index];
        }           
    }

    /// <summary>
    /// Selects the entry equal to the given string; the last match wins. If there is no match,
    /// Index stays as it was and a warning is logged.
    /// </summary>
    public void SetValues (string value)
    {
        int resIndex = -1;
        for (int i=0;i<values.Length;i++)
        {
            if (values[i] == value) resIndex = i;
        }
        if (resIndex > -1) SetIndex(resIndex);
        else
        {
            Debug.LogWarning("Can't find item: "+value);
        }
    }

    public void SetValues(string[] data)
    {
        // A new list always starts at its first entry.
        values = data;
        SetIndex(0);
    }

    void OnPrevClick()
    {
        int i = Index;
        i--;
        // Wraps around: with 3 values, previous from index 0 goes to 2, and next from 2 goes back
        // to 0.
        if (i < 0) i = values.Length - 1;
        SetIndex(i);
    }

    void OnNextClick()
    {        
        int i = Index;
        i++;
        if (i > values.Length - 1) i = 0;
        SetIndex(i);
    }
}
