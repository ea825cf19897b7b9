/*
 * Base for grid items: SetData keeps the data in m_renderData, then lets the subclass draw it
 * through OnSetData.
 */
using UnityEngine;

public abstract class ItemRender : MonoBehaviour
{
    public object m_renderData;
    [HideInInspector]
    public DataGrid m_owner;

    public void SetData(object data)
    {
        m_renderData = data;
        OnSetData(data);
    }

    public abstract void Awake();

    protected abstract void OnSetData(object data);
}
