/*
 * Attaches decoration prefabs (Widget) to slots on a player model. A Widget loads its prefab for a
 * config id and sex. It parks the prefab out of the way when idle and attaches it to a slot with a
 * position and rotation set per sex. WidgetManager tracks one player's attached widgets by cache
 * id. A static pool shared by all managers keeps detached widgets under the same ids and is used
 * before anything new is loaded, and a static list keeps every widget created so all can be
 * released together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Widget
{
	public int id;
	public GameObject gameObject;
	public Transform transform;
	public ConfigItemDecorationLine config;
    public string model;
    public int sex;
    private string m_slotPath;
    public string SlotPath { get { return m_slotPath; } }
    public GameObject effect;
	/// <summary>
	/// Callbacks added while the prefab is still loading. They run once after the load and are then
	/// cleared.
	/// </summary>
	public List<Action<Widget>> lstCallBack=new List<Action<Widget>>(); 

    public void AddCallBack(Action<Widget> cb)
    {
        lstCallBack.Add(cb);
    }


    public void SetParent(Transform parent)
    {
        if (gameObject != null)
            gameObject.transform.SetParent(parent);
	}


	public void LoadRes(int id, int sex, Action<Widget> funLoaded)
	{
		ConfigItemDecorationLine config = ConfigManager.GetConfig<ConfigItemDecoration>().GetLine (id);
		if(config == null) { return; }
        this.id = id;
		this.config = config;
        this.sex = sex;

        // Sex 1 uses the boy model. Any other value uses the girl model.
        model = (sex == 1) ? config.BoyModel : config.GirlModel;
        if (string.IsNullOrEmpty(model))
            Logger.Error("widgetManager Load Decoration Path Error" + config.ID);
        string path = PathHelper.GetWidgetPath(model);

        ResourceManager.LoadBattlePrefab(path, (go, crc) =>
        {
            if (go == null) { return; }
            gameObject = go;
            transform = go.transform;
            // DecorationEffect names a child of the prefab. ShowFlyEffect switches that child on
            // and off.
            if (config.DecorationEffect != "")
            {
                effect = transform.Find(config.DecorationEffect).gameObject;
            }
            // A newly loaded prefab is parked until Attach places it.
            Deactive();

            // funLoaded runs before the queued callbacks.
            if (funLoaded != null)
                funLoaded(this);
            if (lstCallBack.Count != 0)
            {
                int count = lstCallBack.Count;
                for (int i = 0; i < count; i++)
                {
                    lstCallBack[i](this);
                }
                lstCallBack.Clear();
            }
        });
	}

    public void Attach(Transform root)
	{
		if(gameObject == null || root == null) { return; }

        // The slot is found by searching below the given root. m_slotPath is only updated when it
        // is found, and DetachWidget(string) matches on it.
        Transform slot = GameObjectHelper.FindChildByTraverse(root, config.SlotPath);
        if (slot == null)
        {
            Logger.Error("Attach Player:" + root.root.name+"  SlotPath:"+config.SlotPath+"  Not found!");
			return;
        }
        m_slotPath = config.SlotPath;
        SetParent(slot);
    
        // Sex values other than 1 or 2 leave the local position and rotation as they were.
        if (sex == 1)
        {
            transform.localPosition = config.BoyPos;
            transform.localEulerAngles = config.BoyRot;
        }
        else if (sex == 2)
        {
            transform.localPosition = config.GirlPos;
            transform.localEulerAngles = config.GirlRot;
        }
        transform.localScale = Vector3.one;
    }
	
	public void Deactive()
	{
        if (gameObject != null)
        {
            // Parks the object under the scene's reclaim root. If there is none, the object is
            // unparented and moved to a fixed far-off position.
            if (SceneManager.singleton.reclaimRoot != null)
            {
                SetParent(SceneManager.singleton.reclaimRoot);
                transform.localPosition = Vector3.zero;
            }
            else
            {
                SetParent(null);
                transform.localPosition = new Vector3(4399, 4399);
            }
        }
    }
	
	public void Release()
	{
		// The Widget stays in the static list after this. ReleaseAllRes clears that list.
		ResourceManager.Destroy(gameObject);
		lstCallBack.Clear ();
	}

    public void ShowFlyEffect(bool fly = false)
    {
        if (config.DecorationType == "JETPACK")
        {
            ExtendFuncHelper.TrySetActive(effect, fly);
        }
    }
}
public class WidgetManager
{
    /// <summary>
    /// Idle widgets by cache id, shared by every WidgetManager.
    /// </summary>
    static Dictionary<int, List<Widget>> m_dicWidgetCache = new Dictionary<int, List<Widget>>();
    /// <summary>
    /// Every Widget ever created, whether attached or pooled.
    /// </summary>
    static List<Widget> m_listAllWidget = new List<Widget>();

	BasePlayer m_player;

    /// <summary>
    /// This player's attached or loading widgets by cache id.
    /// </summary>
    private Dictionary<int, Widget> m_kdicWidget = new Dictionary<int, Widget>();

    /// <summary>
    /// Encodes the last list as decimal digits, with the first id in the ones place. For example,
    /// [3, 5, 2] gives 3 + 50 + 200 = 253. Ids above 9 overlap neighbouring digits.
    /// </summary>
    private int m_widgetValue = 0;
    public int widgetVaule
    {
        get { return m_widgetValue; }
    }

    public void ShowAllFlyEffect(bool fly)
    {
        for(int i = 0;i<m_listAllWidget.Count;i++)
        {
            if (m_listAllWidget[i].config.DecorationType == "JETPACK")
            {
                m_listAllWidget[i].ShowFlyEffect(fly);
            }
        }
    }

	public WidgetManager(BasePlayer player)
	{
		m_player = player;
	}

    public void AttachWidget(List<int> widgetList, Action<Widget> callback = null)
	{
        if (widgetList == null || widgetList.Count == 0) { return; }

        int rate = 1;
        m_widgetValue = 0;
        for (int i = 0, imax = widgetList.Count; i < imax; ++i)
        {
            m_widgetValue += widgetList[i] * rate;
            rate *= 10;
            AttachWidget(widgetList[i], callback);
        }
    }

    public void AttachWidget(int id, Action<Widget> callback = null)
    {
        int sex = m_player.configData.ModelSex;
        int cacheId = GetCacheId(id, sex);
        // Already requested for this player. If loaded, it is attached again now. If still
        // loading, the first request's callback will attach it, so only the caller's callback is
        // queued.
        if (m_kdicWidget.ContainsKey(cacheId))
        {
            Widget widget = m_kdicWidget[cacheId];
			
			Action<Widget> fun = (Widget w)=>
			{
				w.Attach(m_player.transform);
				if (callback!=null)
				{
					callback(w);
				}
			};

            if (widget.gameObject != null)
			{
                fun(widget);
			}
			else
			{
                if (callback != null)
                    widget.AddCallBack(callback);
			}
			
			return;
		}
		
        // Takes a widget from the pool or loads a new one. The attach happens in the callback,
        // which runs right away for a pooled widget.
        Widget w2 = GetWidget(id, sex, (Widget widget)=>
        {
            widget.Attach(m_player.transform);
            if (callback != null)
            {
                callback(widget);
            }
        });
        // Stored before loading finishes, so repeated requests take the branch above.
        m_kdicWidget.Add(cacheId, w2);
    }

    public void DetachWidget(int id)
    {
        ConfigItemDecorationLine line = ConfigManager.GetConfig<ConfigItemDecoration>().GetLine(id);
        if (line == null)
        {
            return;
        }
        DetachWidget(line.SlotPath);
    }

    public void DetachWidget(string slotPath)
    {
		// Only the first widget with a matching slot is detached. The break also keeps the foreach
		// from continuing after the dictionary changes.
		foreach(Widget w in m_kdicWidget.Values)
		{
            if(w.SlotPath == slotPath)
			{
                Deactive(w); 
                // The key is rebuilt from the widget's own id and sex, which is how it was stored.
                m_kdicWidget.Remove(GetCacheId(w.id, w.sex));
                break;
            }
        }
    }

    public void DetachAllWidget()
    {
        foreach (Widget w in m_kdicWidget.Values)
        {
            Deactive(w);
        }
        m_kdicWidget.Clear();
        // Reset so widgetVaule no longer describes detached widgets.
        m_widgetValue = 0;
    }
	
	public Widget GetWidget(int id)
	{
		Widget w = null;
        // Looks up using the player's current model sex.
        m_kdicWidget.TryGetValue(GetCacheId(id, m_player.configData.ModelSex), out w);
		return w;
	}

    public List<Widget> GetAllWidget()
    {
        List<Widget> list = m_kdicWidget.Values.ToList<Widget>();
        return list;
    }

    public void Release()
    {
        DetachAllWidget();
    }


    /// <summary>
    /// A pooled widget is taken from the end of the list and its callback runs at once. Otherwise a
    /// new Widget is recorded in the global list and its prefab load starts.
    /// </summary>
    static Widget GetWidget(int id, int sex, Action<Widget> funLoaded)
    {
        List<Widget> list = null;
        int cacheId = GetCacheId(id, sex);
        m_dicWidgetCache.TryGetValue(cacheId, out list);
        if (list == null)
        {
            list = new List<Widget>();
            m_dicWidgetCache.Add(cacheId, list);
        }

        Widget widget = null;
        int count = list.Count - 1;
        if (count != -1)
        {
            widget = list[count];
            list.RemoveAt(count);
			if(funLoaded!=null)
			{
               funLoaded(widget);
            }
        }
        else
        {
            widget = new Widget();
            m_listAllWidget.Add(widget);
            widget.LoadRes(id, sex, funLoaded);
        }

        return widget;
    }

	public static void ReleaseAllRes()
	{
        // Destroys every widget from every manager. Managers' dictionaries are not cleared here.
        foreach(Widget w in m_listAllWidget)
		{
            if (w != null)
            {
                w.Release();
            }
        }
        m_listAllWidget.Clear();
        m_dicWidgetCache.Clear();
    }
        
    static int GetCacheId(int id, int sex)
    {
        // Sex is placed above the id. For example, id 1234 with sex 2 gives 200001234. Keys stay
        // distinct for ids from 0 to 99999999.
        return id+sex* 100000000;
    }
    /// <summary>
    /// Parks the widget and puts it back into the shared pool under its cache id.
    /// </summary>
    static void Deactive(Widget widget)
    {
        if(widget == null)
        {
            return;
        }

        List<Widget> list = null;
        int cacheId = GetCacheId(widget.id, widget.sex);
        m_dicWidgetCache.TryGetValue(cacheId, out list);
        if (list == null)
        {
            list = new List<Widget>();
            m_dicWidgetCache.Add(cacheId, list);
        }

        widget.Deactive();
        list.Add(widget);
    }
}
