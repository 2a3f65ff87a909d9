/// <summary>
/// Plays an array of sprites on this object's SpriteRenderer and/or UI Image through a coroutine
/// that shows one frame every m_SecondsForNextFrame seconds and raises FrameUpdated after each one.
/// Enabling, restarting or supplying new frames stops any running copy by name and starts a fresh
/// one at frame 0. Disabling stops it and puts back the Image sprite captured on enable. A
/// non-looping run destroys the whole GameObject once the last frame's wait has passed.
/// </summary>
public class FrameByFrameAnimation : global::UnityEngine.MonoBehaviour
{
    public delegate void FrameUpdatedHandler();

    [global::UnityEngine.SerializeField]
    public global::UnityEngine.Sprite[] m_Frames;

    [global::UnityEngine.SerializeField]
    private bool isLooping;

    [global::UnityEngine.SerializeField]
    private float m_SecondsForNextFrame;

    private int m_CurrentFrame;

    private global::UnityEngine.SpriteRenderer m_SpriteRenderer;

    private global::UnityEngine.UI.Image m_Image;

    private global::UnityEngine.Sprite originalSprite;

    public event FrameUpdatedHandler FrameUpdated;

    private void OnEnable()
    {
        // The SpriteRenderer is looked up once and kept, while the Image and its original sprite
        // are fetched again on every enable.
        if (m_SpriteRenderer == null)
        {
            m_SpriteRenderer = base.gameObject.GetComponent<global::UnityEngine.SpriteRenderer>();
        }
        m_Image = base.gameObject.GetComponent<global::UnityEngine.UI.Image>();
        if (m_Image != null)
        {
            originalSprite = m_Image.sprite;
        }
        // Start and stop both use the method name as a string, so the name must match
        // AnimationProcess exactly; stopping first keeps a second copy from running alongside.
        StopCoroutine("AnimationProcess");
        if (m_Frames.Length != 0)
        {
            StartCoroutine("AnimationProcess");
        }
    }

    public void RestartAnimation()
    {
        StopCoroutine("AnimationProcess");
        if (m_Frames.Length != 0)
        {
            StartCoroutine("AnimationProcess");
        }
    }

    public void PlayAnimationWithFrames(global::UnityEngine.Sprite[] sprites)
    {
        // A null array is ignored, and the frames already playing continue.
        if (!(sprites == null))
        {
            m_CurrentFrame = 0;
            m_Frames = sprites;
            RestartAnimation();
        }
    }

    private void OnDisable()
    {
        StopCoroutine("AnimationProcess");
        if (m_Image != null)
        {
            m_Image.sprite = originalSprite;
        }
    }

    /// <summary>
    /// Frame 0 is shown at once, and each wait moves one frame forward; with three frames and
    /// looping on, the order is 0, 1, 2, 0, 1, and so on.
    /// </summary>
    private global::System.Collections.IEnumerator AnimationProcess()
    {
        m_CurrentFrame = 0;
        UpdateFrame(m_CurrentFrame);
        while (true)
        {
            yield return new global::UnityEngine.WaitForSeconds(m_SecondsForNextFrame);
            if (m_CurrentFrame < m_Frames.Length - 1)
            {
                m_CurrentFrame++;
            }
            else if (!isLooping)
            {
                if (m_CurrentFrame == m_Frames.Length - 1)
                {
                    StopCoroutine("AnimationProcess");
                    DestroyMe();
                }
            }
            else
            {
                m_CurrentFrame = 0;
            }
            UpdateFrame(m_CurrentFrame);
        }
    }

    /// <summary>
    /// Every renderer that is present gets the same sprite, so an object that has both a
    /// SpriteRenderer and an Image shows the frame on both.
    /// </summary>
    private void UpdateFrame(int _WhichFrame)
    {
        if (m_SpriteRenderer != null)
        {
            m_SpriteRenderer.sprite = m_Frames[_WhichFrame];
        }
        if (m_Image != null)
        {
            m_Image.sprite = m_Frames[_WhichFrame];
        }
        if (this.FrameUpdated != null)
        {
            this.FrameUpdated();
        }
    }

    public void DestroyMe()
    {
        global::UnityEngine.Object.Destroy(base.gameObject);
    }

    /// <summary>
    /// Only the index changes and no sprite is set; because the coroutine advances after its next
    /// wait, the next frame shown is 1, not 0.
    /// </summary>
    public void ResetFrame()
    {
        m_CurrentFrame = 0;
    }
}
