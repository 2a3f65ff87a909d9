using UnityEngine;

public class AnimationCurveData : MonoBehaviour
{
    [SerializeField]
    private string m_Key;

    [SerializeField]
    private AnimationCurve m_AnimationCurve;

    public string Key => m_Key;

    public AnimationCurve AnimationCurve => m_AnimationCurve;


    // Start is called before the first frame update
    private void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {

    }
}
