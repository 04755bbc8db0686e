/*
 * Draws a polyline on a UI canvas as one thin Image per segment, each stretched from one point to
 * the next and rotated to match. Points live in anchoredPositions. The Add, Set and Clear methods
 * edit them and call Draw, which reuses the segment objects when the segment count is unchanged
 * and otherwise destroys and recreates them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UILineRenderer : MonoBehaviour
{
    public Vector3[] anchoredPositions = new Vector3[2];
    public GameObject placeForDraw;

    public Color drawColor = Color.white;
    public float width = 10;

    List<GameObject> lines;

    void Start()
    {
        // A single point draws nothing, and Draw still creates an empty segment list.
        if (anchoredPositions.Length > 0)
        {
            Draw();
        }
    }

    /// <summary>
    /// Sets the pivot at the left middle, anchors at pointA, lengthens by the distance and rotates
    /// by atan2. The length is added to sizeDelta, so callers reset width to 0 first. Example: A
    /// (0,0) and B (30,40) give length 50 at about 53.13 degrees.
    /// </summary>
    private void connect(Vector3 pointA, Vector3 pointB, GameObject imageGo)
    {
        Vector3 dif = pointB - pointA;
        RectTransform image = imageGo.GetComponent<Image>().rectTransform;
        image.sizeDelta += new Vector2(dif.magnitude, 0);
        image.pivot = new Vector2(0, 0.5f);
        image.anchoredPosition = pointA;
        float angle = Mathf.Atan2(dif.y, dif.x) * Mathf.Rad2Deg;
        image.rotation = Quaternion.Euler(0, 0, angle);
    }

    public void Clear()
    {
        // With no points, Draw expects -1 segments, destroys any old ones and creates none.
        SetVertexCount(0);
        Draw();
    }

    void Draw()
    {
        // N points need N - 1 segments.
        if (lines != null && anchoredPositions.Length - 1 == lines.Count)
        {
            for (int i = 0; i < anchoredPositions.Length - 1; i++)
            {
                lines[i].GetComponent<RectTransform>().sizeDelta = new Vector2(0, width);
                connect(anchoredPositions[i], anchoredPositions[i + 1], lines[i]);

            }
        }
        else if (lines == null)
        {
            CreateLines();
        }
        else if (lines != null)
        {
            foreach (var line in lines)
            {
                Destroy(line);
            }
            CreateLines();
        }
    }

    private void CreateLines()
    {
        lines = new List<GameObject>();
        for (int i = 0; i < anchoredPositions.Length - 1; i++)
        {
            var go = new GameObject();
            go.name = "line";
            var rt = go.AddComponent<RectTransform>();
            if (placeForDraw != null)
            {
                rt.SetParent(placeForDraw.GetComponent<RectTransform>());
            }
            else
            {
                rt.SetParent(GetComponent<RectTransform>());
            }
            rt.anchoredPosition = Vector3.zero;
            rt.sizeDelta = new Vector2(0, width);
            var im = go.AddComponent<Image>();
            // Color is applied only here, so SetDrawColor affects segments created later, not
            // reused ones.
            im.color = drawColor;

            go.transform.localScale = Vector3.one;

            lines.Add(go);
            connect(anchoredPositions[i], anchoredPositions[i + 1], go);
        }
    }

    public void SetVertexCount(int count)
    {
        // Keeps the first min(count, old length) points, and added slots are zero.
        var pos = new Vector3[anchoredPositions.Length];
        for (int i = 0; i < anchoredPositions.Length; i++)
        {
            pos[i] = anchoredPositions[i];
        }
        anchoredPositions = new Vector3[count];
        if (anchoredPositions.Length < pos.Length)
        {
            for (int i = 0; i < anchoredPositions.Length; i++)
            {
                anchoredPositions[i] = pos[i];
            }
        }
        else
        {
            for (int i = 0; i < pos.Length; i++)
            {
                anchoredPositions[i] = pos[i];
            }
        }
    }

    public void AddPosition(Vector3 position)
    {
        SetVertexCount(anchoredPositions.Length + 1);
        anchoredPositions[anchoredPositions.Length - 1] = position;

        Draw();
    }

    /// <summary>
    /// The Vector2 converts to a Vector3 with z equal to 0.
    /// </summary>
    public void AddPosition(Vector2 position)
    {
        SetVertexCount(anchoredPositions.Length + 1);
        anchoredPositions[anchoredPositions.Length - 1] = position;

        Draw();
    }

    public void SetPosition(int index, Vector3 position)
    {
        // index must be within the current point count. Grow the array with AddPosition or
        // SetVertexCount first.
        anchoredPositions[index] = position;

        Draw();
    }

    public void SetPosition(int index, Vector2 position)
    {
        anchoredPositions[index] = position;

        Draw();
    }

    public void SetDrawColor(Color colour)
    {
        drawColor = colour;
    }

}
