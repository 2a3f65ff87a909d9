/*
 * Holds one spoken shop line: its kind, expression name, text, target item ID and voice file.
 * These are filled either by a constructor or by parsing one '#'-separated data row, Unity
 * serializes the private fields, and the properties expose them read-only.
 */
using UnityEngine;


[System.Serializable]
public class SerenaResponse
{
    [SerializeField] private SERENA_RESPONSE_TYPES responseType;
    [SerializeField] private string responseExpression;
    [SerializeField] private string responseText;
    [SerializeField] private int targetId;
    [SerializeField] private string vaFile;

    public SERENA_RESPONSE_TYPES ResponseType
    {
        get
        {
            return responseType;
        }
    }

    public string ResponseExpression
    {
        get
        {
            return responseExpression;
        }
    }

    public string ResponseText
    {
        get
        {
            return responseText;
        }
    }

    public int TargetId
    {
        get
        {
            return targetId;
        }
    }

    public string VaFile
    {
        get
        {
            return vaFile;
        }
    }

    public SerenaResponse()
    {
    }

    public SerenaResponse(string exp, string response, string va, int id = 0)
    {
        responseExpression = exp;
        responseText = response;
        vaFile = va;
        targetId = id;
    }

    public void ParseRowNormal(string row)
    {
        // Columns are type number, expression, text and voice file; a row with fewer than four
        // fields throws IndexOutOfRangeException, and a non-numeric first column throws
        // FormatException.
        string[] data = row.Split('#');
        responseType = (SERENA_RESPONSE_TYPES)int.Parse(data[0].Trim());
        responseExpression = data[1];
        responseText = data[2];
        vaFile = data[3];
    }

    public void ParseRowDescription(string row)
    {
        // Description rows put the target item ID in the first column instead of a type, and the
        // type is fixed to DESCRIPTION.
        string[] data = row.Split('#');
        responseType = SERENA_RESPONSE_TYPES.DESCRIPTION;
        targetId = int.Parse(data[0].Trim());
        responseExpression = data[1];
        responseText = data[2];
        vaFile = data[3];
    }
}
