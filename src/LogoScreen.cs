/*
 * Logo splash form. Show resets the image to full scale and full transparency and records the
 * start time. Update then grows and fades in the logo.
 */
using UnityEngine;
using UnityEngine.UI;

public class LogoScreen : Form
{
    public Image logoImage;

    float alpha;
    float showtime;

    public override void Show()
    {
        base.Show();

        showtime = Time.time;
        alpha = 0;
        logoImage.transform.localScale = Vector3.one;
        logoImage.color = new Color(1, 1, 1, 0);
    }

    void Update()
    {
        Vector3 scale = logoImage.transform.localScale;

        // Grows by 0.05 per second for the first 1.45 s, ending at about scale 1.0725.
        if (Time.time - showtime < 1.45f)
        {
            scale += 0.05f * Time.deltaTime * Vector3.one;
        }
        // alpha starts at 0 in Show and keeps climbing; it passes 1 after 2 s.
        alpha += Time.deltaTime * 0.5f;

        logoImage.color = new Color(1, 1, 1, alpha);
        logoImage.transform.localScale = scale;
    }
}
