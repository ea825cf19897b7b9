/*
 * Panel that takes a real name and ID card number and sends them, with the SDK user name, as a GET
 * query to SdkManager.gameCMUrl; it then sets SdkManager.cm from the reply. Submit starts a
 * coroutine that shows a mask while waiting, then maps the plain-text reply to a result tip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

class PanelCM : BasePanel
{
    public InputField name_txt;
    public InputField card_txt;

	/// <summary>
	/// Registers the prefab path and preloads it so Init can find the child fields.
	/// </summary>
	public PanelCM()
	{
        SetPanelPrefabPath("UI/PlayerInfo/PanelCM");
        AddPreLoadRes("UI/PlayerInfo/PanelCM", EResType.UI);
	}

    public override void Init()
    {
        name_txt = transform.Find("frame/name_txt").GetComponent<InputField>();
        InputFieldFix ss = name_txt.gameObject.AddComponent<InputFieldFix>();
        card_txt = transform.Find("frame/card_txt").GetComponent<InputField>();
        InputFieldFix ss2 = card_txt.gameObject.AddComponent<InputFieldFix>();
    }

    public override void InitEvent()
    {
        UGUIClickHandler cancel_btn = UGUIClickHandler.Get(transform.Find("frame/cancel_btn"));
        cancel_btn.onPointerClick += (target, evt) =>
        {
            HidePanel();
        };

        UGUIClickHandler submit_btn = UGUIClickHandler.Get(transform.Find("frame/submit_btn"));
        submit_btn.onPointerClick += OnSubmitBtnClick;
    }

    void OnSubmitBtnClick(GameObject target, PointerEventData eventData)
    {
        string name = name_txt.text;
        string card = card_txt.text;
        // Both fields must be non-empty; otherwise a tip is shown and no request goes out.
        if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(card))
        {
              // Started on Driver.singleton, so the coroutine's lifetime follows that object, not
              // this panel.
              Driver.singleton.StartCoroutine(OnSubmitInfo(name,card));
        }
        else
        {
            
            TipsManager.Instance.showTips("Укажите ФИО и номер ID карты");
        }
    }
    IEnumerator OnSubmitInfo(string name,string card)
    {
        UIManager.ShowMask("Проверка...",8f);
        // Each value is URL-escaped before the pairs are joined with '&'.
        string[] urlData = { 
                            "account=" + WWW.EscapeURL(SdkManager.m_userName) 
                            ,"card=" + WWW.EscapeURL(card)
                            ,"truename=" + WWW.EscapeURL(name)
                            ,"sign=key"};
        WWW www = new WWW(SdkManager.gameCMUrl + "?" + string.Join("&", urlData));
        yield return www;
        while (!www.isDone && string.IsNullOrEmpty(www.error))
        {
            yield return null;
        }

        UIManager.HideMask();
        Logger.Log("================================" + www.error);
        if (string.IsNullOrEmpty(www.error))
        {
            Logger.Log("==========平台防沉迷注册信息返回结果：" + www.text);

            int receaiveType = 0;
            // A non-numeric reply leaves receaiveType at 0 and falls through to the invalid-data
            // branch.
            int.TryParse(www.text,out receaiveType);

            // Reply 1 sets cm to 1 and reply 2 sets cm to 0; both hide the panel once the tip
            // closes.
            if (receaiveType == 1)
            {
                SdkManager.cm = 1;
                string str = "Вы прошли систему Антизависимости";

                UIManager.ShowTipPanel(str, () =>
                {
                    HidePanel();
                });
            }
            else if (receaiveType == 2)
            {
                SdkManager.cm = 0;
                string str = "У вас аккаунт несовершеннолетнего, следите за временем игры";

                UIManager.ShowTipPanel(str, () =>
                {
                    HidePanel();
                });
            }
            else
            {
                // Any other reply keeps the panel open so the player can correct the fields.
                UIManager.ShowTipPanel("Введены некоррект. данные,  повторите попытку");
            }

        }
        else
        {
            string str = www.error;
            
            // On a network error the error text itself is shown, and the panel closes after the
            // tip.
            UIManager.ShowTipPanel(str, () =>
            {
                HidePanel();
            });
        }
    }

    public override void OnShow()
    {
        // Fields are cleared each time the panel opens, so earlier input never carries over.
        name_txt.text = "";
        card_txt.text = "";
	}

	public override void OnHide()
	{

	}

	public override void OnBack()
	{

	}

	public override void OnDestroy()
	{
      

	}

	public override void Update()
	{

	}
}
