/*
 * Sets a floating label's text, color and animator State integer; Destroy removes the whole
 * GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoParticleController : MonoBehaviour
{
	[SerializeField]
	private Animator m_Animator;

	[SerializeField]
	private Text m_Text;

	public void Init(string text, int state, Color color)
	{
		m_Animator.SetInteger("State", state);
		m_Text.text = text;
		m_Text.color = color;
	}

	public void Destroy()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
