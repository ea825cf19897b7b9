/*
 * Shows a countdown as digit sprites: mm:ss on children "min1", "min2", "sec1" and "sec2" when the
 * type is 0, otherwise seconds on "sec1" and "sec2" only. m_fTime holds the seconds left, and each
 * Update draws it and then subtracts the frame time. The ten digit sprites come from
 * SetNumSpriteList or are loaded lazily from the atlas and name prefix set by setNumStyle.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageDownWatch : MonoBehaviour
{
    UnityEngine.UI.Image m_ImageMin1;
    UnityEngine.UI.Image m_ImageMin2;
    UnityEngine.UI.Image m_ImageSec1;
    UnityEngine.UI.Image m_ImageSec2;

    //Sprite array, from 0 ~ 9
    Sprite[] m_arrSprites;
    string _num_style = "watch";
    string _num_atlas = "Common";

    //time , left time
    public float m_fTime = 0f;
    //0:min:sec 1:second

    private int m_type;

	/// <summary>
	/// Only the seconds images are found here; the minute images are found in Update when the type
	/// is 0, so setNumStyle can choose the type after Start.
	/// </summary>
	void Start () {
        m_ImageSec1 = gameObject.transform.Find("sec1").gameObject.GetComponent<UnityEngine.UI.Image>();
        m_ImageSec2 = gameObject.transform.Find("sec2").gameObject.GetComponent<UnityEngine.UI.Image>();
    }

    /// <summary>
    /// init all from 0 ~ 9 imgs of numbers
    /// </summary>
    public void setNumStyle(string atlas, string name, int type = 0)
    {
        if (string.IsNullOrEmpty(atlas) || string.IsNullOrEmpty(name))
        {
            return;
        }

        _num_atlas = atlas;
        _num_style = name;
        m_type = type;
        // Clearing the array makes the next Update load the digits of the new style.
        m_arrSprites = null;
    }

    public void SetNumSpriteList(Sprite[] spriteList)
    {
        // Lists shorter than 10 are ignored, since digits 0 to 9 are indexed directly.
        if (spriteList.Length < 10)
            return;

        m_arrSprites = spriteList;
    }

    void LoadNumSprite()
    {
        m_arrSprites = new Sprite[10];
        for (int index = 0; index < 10; ++index)
        {
            string spriteName = _num_style + index;
            // Copies the loop variable so each callback writes its own slot; a C# for-loop
            // variable is shared across iterations.
            int digit = index;
            // Each sprite is named by the style followed by the digit and is stored when its
            // callback runs.
            ResourceManager.LoadSprite(_num_atlas, spriteName, (sprite) => { m_arrSprites[digit] = sprite; });
        }
    }

    public float SetTime
    {
        get { return m_fTime; }
        set { m_fTime = value; }
    }

    public bool IsFinish
    {
        get { return m_fTime <= 0f; }
    }
    // Update is called once per frame
	void Update () {
        if (m_type == 0)
        {
            if (m_ImageMin1 == null || m_ImageMin2 == null)
            {
                m_ImageMin1 = gameObject.transform.Find("min1").gameObject.GetComponent<UnityEngine.UI.Image>();
                m_ImageMin2 = gameObject.transform.Find("min2").gameObject.GetComponent<UnityEngine.UI.Image>();
            }
        }


        if (m_arrSprites == null)
        {
            LoadNumSprite();
        }

		if (m_fTime >= 0f)
        {
            if (m_fTime > 0f)
            {
                // Example: 125.7 s gives min 2 and sec 5, drawn as the digits 0, 2, 0, 5.
                int min = (int)(m_fTime / 60);
                int sec = (int)(m_fTime % 60);

                int min1 = min / 10;
                int min2 = min % 10;
                int sec1 = sec / 10;
                int sec2 = sec % 10;

                if (m_type == 0)
                {
                    m_ImageMin1.SetSprite(m_arrSprites[min1]);
                    m_ImageMin1.SetNativeSize();
                    m_ImageMin2.SetSprite(m_arrSprites[min2]);
                    m_ImageMin2.SetNativeSize();
                }

                m_ImageSec1.SetSprite(m_arrSprites[sec1]);
                m_ImageSec1.SetNativeSize();
                m_ImageSec2.SetSprite(m_arrSprites[sec2]);
                m_ImageSec2.SetNativeSize();

                // Once the subtraction takes the time below zero, later updates draw nothing and
                // the last drawn digits stay.
                m_fTime -= Time.deltaTime;
            }
            else
			{
				// Reached only when the time is exactly zero: all zeros are drawn once, and -1
				// makes later frames skip drawing.
				m_fTime = -1f;
                if (m_type == 0)
				{
					m_ImageMin1.SetSprite(m_arrSprites[0]);
					m_ImageMin1.SetNativeSize();
					m_ImageMin2.SetSprite(m_arrSprites[0]);
					m_ImageMin2.SetNativeSize();
				}

				m_ImageSec1.SetSprite(m_arrSprites[0]);
				m_ImageSec1.SetNativeSize();
				m_ImageSec2.SetSprite(m_arrSprites[0]);
				m_ImageSec2.SetNativeSize();
            }
        }
	}
}
