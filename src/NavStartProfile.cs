/*
 * Holds one Selectable target for each of the four directions, set through the Inspector or the
 * four-argument constructor.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

[Serializable]
public class NavStartProfile
{
    public Selectable m_SelectUp;
    public Selectable m_SelectDown;
    public Selectable m_SelectLeft;
    public Selectable m_SelectRight;

    /// <summary>
    /// Leaves all four targets null.
    /// </summary>
    public NavStartProfile()
    {

    }

    public NavStartProfile(Selectable up, Selectable down, Selectable left, Selectable right)
    {
        m_SelectUp = up;
        m_SelectDown = down;
        m_SelectLeft = left;
        m_SelectRight = right;
    }
}
