using UnityEngine;
using System.Collections;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class PreviewMaker : MonoBehaviour
{

    public Camera camera;
    public Light addictionLight;
    public string path = "Sprites/LevelsPreview/";

    void Awake()
    {
        if (addictionLight != null)
        {
            addictionLight.enabled = false;
        }
    }

#if UNITY_EDITOR
    [ContextMenu("Start Bake")]
    void StartBake()
    {
        StartCoroutine(Bake());
    }
#endif

    public IEnumerator Bake()
    {
        Debug.Log("Start Bake!");
        if (addictionLight != null)
        {
            addictionLight.enabled = true;
        }

        for (var i = 0; i < Singleton<BoxesController>.Instance.boxes.Length; i++)
        {
            transform.RemoveAllChild();

            GameObject go = Instantiate(Singleton<BoxesController>.Instance.boxes[i].gameObject);
            go.name = Singleton<BoxesController>.Instance.boxes[i].gameObject.name;
            go.SetActive(true);
            go.transform.SetParent(transform);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;

            yield return new WaitForSeconds(0.1f);
            CreateTexture(go.name);
            yield return new WaitForSeconds(0.2f);

            DestroyImmediate(go);

        }
        if (addictionLight != null)
        {
            addictionLight.enabled = false;
        }
        Debug.Log("Baked!");
    }

    void CreateTexture(string textureName)
    {
        Debug.Log("Baking: " + textureName);
        RenderTexture tmp = RenderTexture.active;
        RenderTexture.active = camera.targetTexture;
        camera.Render();
        var tex = new Texture2D(camera.targetTexture.width, camera.targetTexture.height);
        tex.ReadPixels(new Rect(0, 0, camera.targetTexture.width, camera.targetTexture.height), 0, 0);
        tex.Apply();
        RenderTexture.active = tmp;
        Stylization(tex);
        tex = Trim(tex, 256);
        byte[] bytes = tex.EncodeToPNG();
        DestroyImmediate(tex);
        System.IO.File.WriteAllBytes(Application.dataPath + "/../Assets/"+path + textureName + ".png", bytes);
    }

    void Stylization(Texture2D tex)
    {
        for (int x = 0; x < tex.width; x++)
        {
            for (int y = 0; y < tex.height; y++)
            {
                Color pixelColor = tex.GetPixel(x, y);
                if (pixelColor == camera.backgroundColor)
                {
                    pixelColor = new Color(0f, 0f, 0f, 0f);
                }
                float grey = (0.21f * pixelColor.r + 0.72f * pixelColor.g + 0.07f * pixelColor.b);
                tex.SetPixel(x, y, new Color(grey, grey, grey, pixelColor.a));
            }
        }
        tex.Apply();
    }

    static public Texture2D Trim(Texture2D tex, int targetTextureSize = 256)
    {
        int minX = -1;
        int maxX = -1;
        int minY = -1;
        int maxY = -1;

        Color backColor = tex.GetPixel(0,0);
        for (int x = 0; x < tex.width; x++)
        {
            bool colum = false;
            for (int y = 0; y < tex.height; y++)
            {
                Color collor = tex.GetPixel(x, y);
                colum = collor != backColor;

                if (colum)
                    break;
            }

            if (minX == -1 && colum)
                minX = x;


            if (minX != -1 && !colum)
            {
                maxX = x;
                break;
            }
        }

        for (int y = 0; y < tex.height; y++)
        {
            bool row = false;
            for (int x = 0; x < tex.width; x++)
            {
                Color collor = tex.GetPixel(x, y);
                row = collor != backColor;

                if (row)
                    break;
            }

            if (minY == -1 && row)
                minY = y;


            if (minY != -1 && !row)
            {
                maxY = y;
                break;
            }
        }

        if (minX < 0)
            minX = 0;
        if (minY < 0)
            minY = 0;

        if (maxX == -1 || maxX > tex.width)
            maxX = tex.width - 1;
        if (maxY == -1 || maxY > tex.height)
            maxY = tex.height - 1;

        int frameSize;

        if (maxX - minX > maxY - minY)
        {
            frameSize = maxX - minX;
            int offset = (frameSize - (maxY - minY)) / 2;
            maxY += offset;
            minY = Mathf.Clamp(minY - offset, 0, tex.height - frameSize);
        }
        else
        {
            frameSize = maxY - minY;
            int offset = (frameSize - (maxX - minX)) / 2;
            maxX += offset;
            minX = Mathf.Clamp(minX - offset, 0, tex.width - frameSize);
        }

        Texture2D result = new Texture2D(frameSize, frameSize);
        result.SetPixels(0, 0, frameSize, frameSize, tex.GetPixels(minX, minY, frameSize, frameSize));
        result.Apply();
        TextureScale.Bilinear(result, targetTextureSize, targetTextureSize);
        DestroyImmediate(tex);
        return result;
    }
}
