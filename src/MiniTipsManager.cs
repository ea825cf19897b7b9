/*
 * Shows a tip panel while a UI object is held down. The static get attaches this component once
 * and wires pointer down and up through UGUIUpDownHandler. A press asks the miniTipsDataFunc
 * callback for the tip data and shows the panel at the touch's world position, and a release hides
 * it. Remove unhooks both handlers before it destroys the component.
 */
using UnityEngine;

public class MiniTipsData
{
    public string name;     //提示文本
    public string dec;      //提示描述
    public object[] props;  //其他属性
}

//小贴士管理
public class MiniTipsManager : MonoBehaviour
{
    /// <summary>
    /// Builds the tip content for the pressed object. Set miniTipsDataFunc after get, because a
    /// press does nothing while it is null.
    /// </summary>
    public delegate MiniTipsData MiniTipsMsg(GameObject go);

    public MiniTipsMsg miniTipsDataFunc;

    //初始化
    public void initEvent()
    {
        // These are += subscriptions, so a second initEvent call on the same object would add the
        // handlers twice; get calls it only right after adding the component.
        UGUIUpDownHandler.Get(this.gameObject).onPointerDown += onPointerDownHandler;
        UGUIUpDownHandler.Get(this.gameObject).onPointerUp += onPointerUpHandler;
    }

    //移除事件
    public void RemoveListener()
    {
        UGUIUpDownHandler.Get(this.gameObject).onPointerDown -= onPointerDownHandler;
        UGUIUpDownHandler.Get(this.gameObject).onPointerUp -= onPointerUpHandler;
    }

    //按下处理
    private void onPointerDownHandler(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (miniTipsDataFunc != null)
        {
            // The screen position is converted with the UI camera at depth 0, so the panel appears
            // where the pointer went down.
            Vector3 wordpos = UIManager.m_uiCamera.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, 0));
            UIManager.ShowMiniTipPanel(miniTipsDataFunc(target), wordpos);
        }
    }

    //抬起处理
    private void onPointerUpHandler(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // A release always calls ShowMiniTipPanel with null data and a zero position, even when no
        // callback was set.
        UIManager.ShowMiniTipPanel(null, Vector2.zero);
    }

    //获取一个MiniTipsManager实例
    public static MiniTipsManager get(GameObject go)
    {
        MiniTipsManager manager = go.GetComponent<MiniTipsManager>();
        if (manager == null)
        {
            manager = go.AddComponent<MiniTipsManager>();
            manager.initEvent();
        }
        return manager;
    }

    /// <summary>
    /// Capitalized alias that forwards to get.
    /// </summary>
    public static MiniTipsManager Get(GameObject go)
    {
        return get(go);
    }

    public static void Remove(GameObject go)
    {
        MiniTipsManager manager = go.GetComponent<MiniTipsManager>();
        if (manager != null)
        {
            manager.RemoveListener();
            Destroy(manager);
        }
    }
}
