/*
 * Displays an integer as a row of digit sprites under this object. Init supplies the ten sprites
 * and the horizontal spacing, and must run before SetDigit. SetDigit splits the number into
 * digits, reuses or creates one child Image per digit, and lays the digits out left to right.
 * Children persist between calls, so a shorter number leaves the extra ones hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//! @class ImgDigits
//! @brief
//!  数字显示自定义控件
//!  数字转换成image，组合成合理的位置
//------------------------------------------------------------------------------
public class ImgDigits : MonoBehaviour
{
    public void Init(Sprite[] digitImgList, int space)
    {
        m_listImgSprite = digitImgList;
        m_iSpaceLayout = space;
        m_goHadCreate = new List<GameObject>();
    }

    public void SetDigit(int digit)
    {
        //disable the object of imgs;
        for (int index = 0; index < m_goHadCreate.Count; index++)
        {
            GameObject obj = m_goHadCreate[index];
            obj.TrySetActive(false);
        }

        //caculate the sequence of each img to display
        m_iNumOfDigit = 0;
        // Digits come out least significant first, so child k holds the k-th digit from the right;
        // 0 still yields one digit.
        while (digit / 10 != 0)
        {
            int remainder = digit % 10;
            m_iNumOfDigit++;
            GenerateNewDigit(remainder);

            digit = digit / 10;
        }

        m_iNumOfDigit++;
        GenerateNewDigit(digit);

        int index1 = 0;
        // Walks back from the most significant digit so it lands at x 0. Example: 305 with space
        // 20 stores 5, 0, 3 and places 3 at x 0, 0 at 20 and 5 at 40.
        for (int jIndex = m_iNumOfDigit - 1; jIndex >= 0; jIndex--)
        {
            GameObject go = m_goHadCreate[jIndex];

            RectTransform rt = go.AddMissingComponent<RectTransform>();
            rt.anchoredPosition = new Vector2(index1 * m_iSpaceLayout, 0);
            index1++;
            go.TrySetActive(true);
        }                
    }

    private void GenerateNewDigit(int num)
    {
        Sprite loadSprite = m_listImgSprite[num];
        // m_iNumOfDigit is already incremented, so a value above the pool size means this digit
        // has no child yet.
        if (m_iNumOfDigit > (int)m_goHadCreate.Count)
        {
            GameObject goNum = new GameObject("num");
            goNum.transform.SetParent(gameObject.transform);
            goNum.transform.localScale = new Vector3(1, 1, 1);

            Image img = goNum.AddMissingComponent<Image>();
            img.SetSprite(loadSprite);
            img.SetNativeSize();

            goNum.TrySetActive(false);
            m_goHadCreate.Add(goNum);
        }
        else
        {
            GameObject goNum = m_goHadCreate[m_iNumOfDigit - 1];
            Image img = goNum.AddMissingComponent<Image>();
            img.SetSprite(loadSprite);
            img.SetNativeSize();

            // Stays hidden until SetDigit positions it.
            goNum.TrySetActive(false);
        }
    }

    void OnDestroy()
    {

        //destory the objects of imgs
        for (int index = 0; index < m_goHadCreate.Count; index++)
        {
            var item = m_goHadCreate[index];
            item.TrySetActive(false);
            // Destroys the children immediately, then empties the pool.
            DestroyImmediate(item);
        }

        m_goHadCreate.Clear();
    }

    private Sprite[] m_listImgSprite;
    private int m_iSpaceLayout;
    private List<GameObject> m_goHadCreate;
    private int m_iNumOfDigit;
};
