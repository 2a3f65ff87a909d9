using UnityEngine;

/// <summary>
/// This just flips the icon horizontally by the direction it moves along local x
/// </summary>
public class TownMapPlayerIconScript : MonoBehaviour
{
    private float prevX;

    void Start()
    {
        prevX = transform.localPosition.x;
    }

    private void Update()
    {
        float newX = transform.localPosition.x;
        Vector3 newScale = Vector3.one;
        if (prevX == newX) { return; }
        if (newX - prevX < 0)
        {
            newScale.x = -1;
        }
        else
        {
            newScale.x = 1;
        }
        transform.localScale = newScale;
        prevX = newX;
    }
}
