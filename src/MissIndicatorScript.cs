/*
 * Slides missText from its starting position toward endPoint over lerpTime seconds while fading it
 * out, then destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;
public class MissIndicatorScript : MonoBehaviour
{
    public float lerpTime = 5f;
    private float currLerpTime;
    private Vector3 startPoint = Vector3.zero;
    public Transform endPoint;
    public Text missText;
    private void Start()
    {
        currLerpTime = 0;
        startPoint = missText.transform.position;
    }

    void Update()
    {
        currLerpTime += Time.deltaTime;
        missText.transform.position = Vector3.Lerp(startPoint, endPoint.position, currLerpTime / lerpTime);
        if (currLerpTime >= lerpTime)
        {
            Destroy(this.gameObject);
        }
        Color currCol = missText.color;
        // Alpha falls linearly; with lerpTime 5, after 2.5 s the text is halfway along and at
        // alpha 0.5.
        currCol.a = 1 - (currLerpTime / lerpTime);
        missText.color = currCol;
    }
}
