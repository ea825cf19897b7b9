/*
 * Cycles an Image through a sprite list at a fixed frame rate, looping back to the first sprite.
 * SetImgList sets the list, the timing and the first frame. Update then counts down and shows the
 * next sprite each time the countdown runs out.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// animation of img sprite 
/// </summary>
public class EasyImgAnimation : MonoBehaviour
{
    public Sprite[] m_listAnimationSprite;

    public int m_limitFrameRate;

    private Image m_imgSpriteContainer;

    private int m_iSpriteIndex;

    private int m_iSpriteCount;

    private float m_fPerFrameTime;

    private float m_fElapsFrameTime;

    void Start()
    {
        m_imgSpriteContainer = gameObject.AddMissingComponent<Image>();
        // Halves the displayed size on start.
        m_imgSpriteContainer.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        if (m_listAnimationSprite != null)
        {
            SetImgList(m_listAnimationSprite, m_limitFrameRate);
        }
    }

    void Update()
    {
        // Example: frameRate 10 gives 0.1 s per sprite; frameRate 0 gives an infinite float
        // interval, so the image never advances.
        m_fElapsFrameTime -= Time.deltaTime;
        if (m_fElapsFrameTime <= 0)
        {
            // The modulo wraps the index, so with 3 sprites the shown indices run 1, 2, 0, 1 and
            // so on.
            int toUse = ++m_iSpriteIndex % m_iSpriteCount;
            m_imgSpriteContainer.SetSprite(m_listAnimationSprite[toUse]);
            m_fElapsFrameTime = m_fPerFrameTime;
        }
    }

    public void SetImgList(Sprite[] listSprite, int frameRate)
    {
        m_limitFrameRate = frameRate;
        m_fPerFrameTime = 1 / (float)frameRate;
        m_fElapsFrameTime = m_fPerFrameTime;
        m_listAnimationSprite = listSprite;

        // An empty list leaves the previous image and sprite count unchanged.
        if (listSprite.Length > 0)
        {
            if (m_imgSpriteContainer == null)
            {
                m_imgSpriteContainer = gameObject.AddMissingComponent<Image>();
            }

            m_imgSpriteContainer.SetSprite(listSprite[0]);
            m_imgSpriteContainer.SetNativeSize();
            m_iSpriteIndex = 0;
            m_iSpriteCount = listSprite.Length;
        }
    }
}
