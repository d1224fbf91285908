/*
 * Shows one digit sprite. SetValue clamps the value to 0–9 before indexing numerals, so 12 shows 9
 * and -3 shows 0.
 */
using UnityEngine;

public class Numeral : MonoBehaviour {
    public int Value { get; private set; }
    public SpriteRenderer spriteRenderer;

    public Sprite[] numerals;

    private void Start()
    {
        if (spriteRenderer == null)
        {
            spriteRenderer = GetComponent<SpriteRenderer>();   
        }
    }

    public void SetValue(int val)
    {
        Value = val;
        Value = Mathf.Clamp(Value, 0, 9);
        spriteRenderer.sprite = numerals[Value];
    }
}
