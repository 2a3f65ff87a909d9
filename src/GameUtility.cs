/*
 * Static shortcuts to the game state, game data and gallery singletons, plus a parser that splits
 * a condition string such as "hp=5" into a variable name, an operator code and a value text and
 * checks that each part is present.
 */
using UnityEngine;
using ObriTro;

public class GameUtility
{
    public static GamePlayer GetGamePlayer()
    {
        // The cast throws InvalidCastException if the manager's player is not a GamePlayer.
        return (GamePlayer)(GameStateManager.Instance.GamePlayer);
    }

    public static GameData GetGameData()
    {
        // The implicit bool test makes this return null when no manager instance is available.
        if (GameStateManager.Instance)
        {
            return GameStateManager.Instance.GameData;
        }

        return null;
    }

    public static GameStateManager GetGameStateManager()
    {
        return GameStateManager.Instance;
    }

    public static GalleryData GetGalleryData()
    {
        return GameLoader.Instance.GalleryData;
    }


    /// <summary>
    /// Spaces are skipped wherever they appear. Characters go into the name until the first '&gt;',
    /// '&lt;' or '='; that operator is dropped, and every later character, including further
    /// operators, becomes the value. Trace: "gold &gt;= 10" gives name "gold", operator 1 and value
    /// "=10", which then fails int parsing and is logged.
    /// </summary>
    public static bool parseAndCheckCondition(string conditionString)
    {
        char m_currChar;
        string varNameStr = "";
        var operatorInt = -1;
        string varVaLueStr = "";
        var varValueInt = 0;
        var isStillVarName = true;

        for (var i = 0; i < conditionString.Length; i++)
        {
            m_currChar = conditionString[i];

            if (m_currChar != ' ') //Not white space
            {
                if (isStillVarName)
                {
                    // operatorInt is reassigned for each name character, so it holds -1 until an
                    // operator appears and then keeps that operator's code.
                    if ((operatorInt = getCharOperatorValue(m_currChar)) == -1)
                    {
                        varNameStr += m_currChar;
                    }
                    else
                    {
                        isStillVarName = false;
                    }
                }
                else
                {
                    varVaLueStr += m_currChar;
                }
            }
        }

        //Fail Safes
        if (string.IsNullOrEmpty(varNameStr))
        {
            D.Error("NO VARIABLE NAME IN CONDITION!");

            //Exit Here
            return false;
        }

        if (operatorInt == -1)
        {
            D.Error("NO VALID OPERATOR FOUND!");

            //Exit Here
            return false;
        }

        if (string.IsNullOrEmpty(varVaLueStr))
        {
            D.Error("NO OPERATOR VALUE IN CONDITION!");
            //Exit Here
            return false;
        }

        //Try to parse value
        if (!int.TryParse(varVaLueStr, out varValueInt)) //Value not Int
        {
            D.Log("Operator Value not Int, Proceed to checking as variable: " + varVaLueStr);
        }

        return false;
    }

    /// <summary>
    /// Maps '=' to 0, '&gt;' to 1 and '&lt;' to 2; any other character gives -1.
    /// </summary>
    private static int getCharOperatorValue(char currentChar)
    {
        var currInt = -1;
        if (currentChar == '>')
        {
            currInt = 1;
        }
        else if (currentChar == '<')
        {
            currInt = 2;
        }
        else if (currentChar == '=')
        {
            currInt = 0;
        }

        return currInt;
    }

    /// <summary>
    /// Maps '-' to 0, '=' to 1 and '+' to 2; any other character gives -1.
    /// </summary>
    private static int getCharValue(char m_currChar)
    {
        var currInt = -1;
        if (m_currChar == '=')
        {
            currInt = 1;
        }
        else if (m_currChar == '+')
        {
            currInt = 2;
        }
        else if (m_currChar == '-')
        {
            currInt = 0;
        }

        return currInt;
    }
}
