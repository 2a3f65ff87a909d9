/*
 * Reports whether a location's intro event is pending: this is true only while the VN flag vnVar
 * is unset and the checked time is not evening.
 */
using UnityEngine;

public class IntroLocationHandler : MonoBehaviour
{
    public string vnScene;
    public string vnSceneRoot = "";
    public string vnVar = "";

    public bool HasEvent(MedivalDateTime timeToCheck)
    {
        bool boolFlag = DataContainerBase<VNDataManager>.Instance.GetBool(vnVar);
        bool endFlag = timeToCheck.DayStatus == DayStatuses.EVENING;
        return !boolFlag && !endFlag;
    }
}
