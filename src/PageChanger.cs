/*
 * Wraps a pager widget with Prev, Next and a page label. It tracks the current and total page and
 * calls back with the new page number when a button moves it. SetGo must be called first to find
 * the children and wire the clicks; SetPage then sets the numbers, the label and the button
 * visibility.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 页数切换器
/// </summary>
public class PageChanger
{
    private GameObject m_go;
    private Text m_pageTxt;
    private Button m_prevBtn;
    private Button m_nextBtn;
    private Action<int> m_callBack;

    /// <summary>
    /// 设置go, 当点击 前一页或者后一页是执行回调 page表示点击后返回的当前页,totalpage表示总页数可以不返回
    /// </summary>
    public void SetGo(GameObject go, Action<int> action)
    {
        m_go = go;
        Transform tran = go.transform;
        m_prevBtn = tran.Find("Prev").GetComponent<Button>();
        m_nextBtn = tran.Find("Next").GetComponent<Button>();
        m_pageTxt = tran.Find("Text").GetComponent<Text>();
        m_callBack = action;
        // Prev only decrements and calls back while above page 1. The label changes only through
        // SetPage.
        UGUIClickHandler.Get(m_prevBtn.gameObject).onPointerClick += delegate(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
        {
            if (m_page > 1)
            {
                m_callBack(--m_page);
            }
            UpdatePageBtn();
        };
        UGUIClickHandler.Get(m_nextBtn.gameObject).onPointerClick += delegate(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
        {
            if (m_page < m_totalPage)
            {
                m_callBack(++m_page);
            }
            UpdatePageBtn();
        };
    }

    public void SetPage(int page, int totalPage)
    {
        m_page = page;
        m_totalPage = totalPage;
        m_pageTxt.text = page + "/" + totalPage;
        UpdatePageBtn();
    }
    private int m_page = 1;
    private int m_totalPage = 1;


    private void UpdatePageBtn()
    {
        // Buttons are hidden at the ends, so with page 1 of 1 both are hidden.
        m_prevBtn.gameObject.TrySetActive(m_page != 1);
        m_nextBtn.gameObject.TrySetActive(m_page != m_totalPage);
    }

    public void ShowCurrentPage()
    {
        // Re-sends the current page without changing it.
        m_callBack(m_page);
    }

    public void ResetPage()
    {
        // Resets only the counter; the label and buttons stay as they were until SetPage or a
        // click.
        m_page = 1;
    }
}
