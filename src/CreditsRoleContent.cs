using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CreditsRoleContent : MonoBehaviour
{
    public GameObject NameParent;

    public GameObject NameText;

    public Text RoleText;

    [HideInInspector]
    public List<GameObject> roleObjs;

    private void Awake()
    {
        roleObjs = new List<GameObject>();
    }
}
