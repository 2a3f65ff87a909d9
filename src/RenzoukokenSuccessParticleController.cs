using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// prefab that lerps from bottom to top to show the QTE succeuss of the player
/// </summary>
public class RenzoukokenSuccessParticleController : MonoBehaviour
{
    public Text multiplierText;
    public Transform startPoint;
    public Transform endPoint;
    public float lerpTime = 1;
    private float currLerpTime;

    /// <summary>
    /// sets the multiplier for the text
    /// </summary>
    /// <param name="mult"></param>
    public void SetMultiplier(float mult)
    {
        multiplierText.text = "x" + mult.ToString();
    }

    private void OnEnable()
    {
        multiplierText.transform.position = startPoint.transform.position;
    }

    private void OnDisable()
    {
        Destroy(gameObject);
    }
    void Update()
    {
        //The actual process
        currLerpTime += Time.deltaTime;
        multiplierText.transform.position = Vector3.Lerp(startPoint.position, endPoint.position, currLerpTime / lerpTime);
    }
}
