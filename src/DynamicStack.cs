/*
 * Drives a weapon picker built from UI images. A main frame shows the selected entry's icon, and
 * clicking it toggles a column of stack items above it, one item per sprite. Sprites come from
 * m_textureArr at Start or from weapon ids given to updateStackItemList. Either path runs Init,
 * refills m_textureContents, rebuilds the item objects with CreateDynamicStack, then redraws the
 * main frame with ShowSelIndex. Clicking a stack item makes it the selection, collapses the column
 * and dispatches "ui_gun_selected" with the new index.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class DynamicStack : MonoBehaviour {

    /// <summary>
    /// Only the starting capacity of both ArrayLists; they grow past it as needed.
    /// </summary>
    private const int INIT_STACK_SIZE = 3;


    /// <summary>
    /// Used as sizeDelta when a stack object is created, and the height also sets the vertical
    /// spacing of the column.
    /// </summary>
    private float m_fFrameWidth;

    private float m_fFrameHeight;

    /// <summary>
    /// True while the column of stack items is shown; set only by ShowStak and read to toggle the
    /// column on main-frame clicks.
    /// </summary>
    private bool m_bShowStackList;

    /// <summary>
    /// Sprites in display order; index i matches index i of m_objStacks and, when set through
    /// updateStackItemList, of m_curWeaponList.
    /// </summary>
    ArrayList m_textureContents;

    //分割背景图片Frame
    public Sprite m_textureFrame;
    //切换武器状态小图片列表，选中按下和选中时会需要
    public int m_iSeledIndex;

    /// <summary>
    /// Copied into m_textureContents at Start; the weapon-list setter overwrites it with the loaded
    /// icons, so a later Start rebuilds the same list.
    /// </summary>
    public Sprite[] m_textureArr;

    /// <summary>
    /// Weapon ids from updateStackItemList; while null, names and broken marks are not refreshed.
    /// </summary>
    private List<int> m_curWeaponList;


    /// <summary>
    /// Stack item GameObjects, brought to the same length as m_textureContents by
    /// CreateDynamicStack.
    /// </summary>
    ArrayList m_objStacks;

    /// <summary>
    /// Selected-entry button, built once by Init and never stored in m_objStacks; clicks on it
    /// toggle the column instead of selecting.
    /// </summary>
    GameObject m_MainFrame;

    /// <summary>
    /// Applied as localScale to each created object and its icon child, and to the column spacing
    /// while it is shown.
    /// </summary>
    public float m_fScale = 1f;
    /// <summary>
    /// Frame drawn behind the selected entry only while the column is shown; when null,
    /// m_textureFrame is used for every entry.
    /// </summary>
    private Sprite m_selFrameSprite;


    // Use this for initialization
    void Awake () {
        // Starts on the first entry, so the ShowSelIndex call in Start shows sprite 0 if any
        // exist.
        m_iSeledIndex = 0;
    }

    void Start()
    {

        // The lists and the main frame must exist before the sprites are copied and the items
        // built.
        Init();

        m_textureContents.Clear();
        if (null != m_textureArr)
        {
            for (int i = 0; i < m_textureArr.Length; ++i)
            {
                m_textureContents.Add(m_textureArr[i]);
            }
        }
        CreateDynamicStack();
        ShowSelIndex();
    }

    /// <summary>
    /// Creates only what is still null, so calls from both Start and updateStackItemList, in either
    /// order, keep the existing lists and main frame.
    /// </summary>
    void Init()
    {
        if (null == m_textureContents)
        {
            m_textureContents = new ArrayList(INIT_STACK_SIZE);
        }

        if (null == m_objStacks)
        {
            m_objStacks = new ArrayList(INIT_STACK_SIZE);
        }
        if (m_MainFrame == null)
        {
            m_MainFrame = CreateSingleStack();
        }
    }

    /// <summary>
    /// Write-only: turns weapon ids into icons and rebuilds the whole picker, keeping the current
    /// selection index. Example: ids {a, b} give two icons and two stack items, and index 0 still
    /// shows icon a; an index past the new count makes ShowSelIndex hide the main frame.
    /// </summary>
    public List<int> updateStackItemList
    {
        set
        {
            m_curWeaponList = value;
            Sprite[] spiArray = new Sprite[m_curWeaponList.Count];
            for (int i = 0; i < m_curWeaponList.Count; i++)
            {
                spiArray[i] = ResourceManager.LoadWeaponIcon(m_curWeaponList[i]);
                // A weapon with no icon gets the icon loaded for id 1001, so every slot has a
                // sprite.
                if (spiArray[i] == null)
                {
                    spiArray[i] = ResourceManager.LoadWeaponIcon(1001);
                }
            }

            m_textureArr = spiArray;

            // Calling Init here lets the setter work even when it runs before Start.
            Init();
            m_textureContents.Clear();
            for (int j = 0; j < m_textureArr.Length; ++j)
            {
                m_textureContents.Add(m_textureArr[j]);
            }
            CreateDynamicStack();
            ShowSelIndex();
        }
    }

    /// <summary>
    /// Builds one clickable entry: a root Image with a Button sized to the frame, and children
    /// named "item" (centred icon), "imgBroken" (hidden mark) and "name" (right-aligned text).
    /// AttachStackResource, ShowSelIndex and ShowStak find these children by those exact names. The
    /// suffix only varies the object name; no lookup uses it.
    /// </summary>
    GameObject CreateSingleStack(string suffix = "")
    {
        GameObject objStackItem = new GameObject("stackitem"+suffix);
        Image itemImage = objStackItem.AddComponent<Image>();
        itemImage.type = Image.Type.Simple;
        RectTransform rt = objStackItem.GetComponent<RectTransform>();
        objStackItem.AddComponent<Button>();
        rt.SetParent(transform);
        rt.anchoredPosition = new Vector2(0f, 0f);
        rt.sizeDelta = new Vector2(m_fFrameWidth, m_fFrameHeight);
        rt.localScale = new Vector3(m_fScale, m_fScale, 1f);

        // Every created object, main frame included, routes clicks to OnClickStackItem, which
        // tells them apart by comparing against m_MainFrame.
        RegisterClickEvent(objStackItem);

        GameObject objStackItemSub = new GameObject("item");

        Image itemSubIamge = objStackItemSub.AddComponent<Image>();
        itemSubIamge.type = Image.Type.Simple;
        RectTransform rtItemSub = objStackItemSub.GetComponent<RectTransform>();
        rtItemSub.anchorMin = new Vector2(0.5f, 0.5f);
        rtItemSub.anchorMax = new Vector2(0.5f, 0.5f);
        rtItemSub.SetParent(rt);
        rtItemSub.anchoredPosition = new Vector2(0f, 0f);
        rtItemSub.localScale = new Vector3(m_fScale, m_fScale, 1f);;

        Image imgDestroyed = new GameObject("imgBroken").AddComponent<Image>();
        imgDestroyed.SetSprite(ResourceManager.LoadSprite("Battle", "broken"));
        imgDestroyed.rectTransform.SetParent(rt);
        imgDestroyed.rectTransform.anchoredPosition = new Vector2(-113, 26);
        imgDestroyed.rectTransform.localScale = new Vector3(0.7f * m_fScale, 0.7f * m_fScale, 1);
        imgDestroyed.SetNativeSize();
        // Hidden until ShowSelIndex or ShowStak finds the weapon broken.
        imgDestroyed.enabled = false;

        Text txtName = new GameObject("name").AddComponent<Text>();
        txtName.rectTransform.SetParent(rt);
        txtName.rectTransform.anchoredPosition = new Vector2(80, -26);
        txtName.rectTransform.sizeDelta = new Vector2(100, 31);
        txtName.rectTransform.localScale = Vector3.one;

        txtName.font = ResourceManager.LoadFont("Normal");
        txtName.alignment = TextAnchor.MiddleRight;
        txtName.horizontalOverflow = HorizontalWrapMode.Overflow;
        txtName.verticalOverflow = VerticalWrapMode.Overflow;
        txtName.fontSize = 24;

        return objStackItem;
    }


    /// <summary>
    /// Puts the frame sprite on the root and the sprite at index on the "item" child; index must
    /// lie within m_textureContents. A null or non-Sprite entry leaves the child's previous icon in
    /// place.
    /// </summary>
    void AttachStackResource(GameObject stackitem ,int index)
    {

        stackitem.GetComponent<Image>().SetSprite(m_textureFrame);

        Transform tcItem = stackitem.transform.Find("item");

        Image itemSubImg = tcItem.GetComponent<Image>();
        
        RectTransform rt = tcItem.GetComponent<RectTransform>();

        Sprite s = m_textureContents[index] as Sprite;
        if (s != null)
        {
            itemSubImg.SetSprite(s);
            itemSubImg.SetNativeSize();
            
        }
    }

    /// <summary>
    /// Only objects created after this call take the new size; the main frame is created in Init
    /// and keeps the size it had then.
    /// </summary>
    public void SetFrameSize(float width,float height)
    {
        m_fFrameWidth = width;
        m_fFrameHeight = height;
    }

    /// <summary>
    /// Reconciles m_objStacks with m_textureContents, then re-attaches every sprite. Example: 4
    /// sprites and 2 objects create objects for indices 2 and 3, named "stackitem1" and
    /// "stackitem2"; 2 sprites and 4 objects destroy objects 3 and 2. Existing objects are reused,
    /// so only the difference is built or destroyed.
    /// </summary>
    void CreateDynamicStack()
    {
        //1,图片数量多 -自己增加
        //自己创建的图片数量 - 图片资源数量 >0 true EX: 4 - 2 = 2
        //2，图片数量少 - 删除
        //自己创建的图片数量 - 图片资源数量 <0 true EX: 2 - 4 = -2
        //3，相等直接赋值就可以了
        if (m_textureContents.Count > m_objStacks.Count) //the sprite frames in the res are more than instances I created.
        {
            int newCreateCount = m_textureContents.Count - m_objStacks.Count;
            int oldCreateCount = m_objStacks.Count;
            // New objects are appended after the oldCreateCount existing ones, so oldCreateCount +
            // index is the sprite each one shows.
            for (int index = 0; index < newCreateCount; index++)
            {
                GameObject objItem = CreateSingleStack((index+1).ToString());
                AttachStackResource(objItem,oldCreateCount + index);
                m_objStacks.Add(objItem);
            }
        }
        else if (m_textureContents.Count < m_objStacks.Count) //instances I created are too many.
        {
            // Walks from the end so RemoveAt never shifts an object that is still to be checked.
            for (int jIndex = m_objStacks.Count - 1; jIndex >= m_textureContents.Count; jIndex--)
            {
                GameObject go = m_objStacks[jIndex] as GameObject;
                GameObject.Destroy(go);
                m_objStacks.RemoveAt(jIndex);
            }
        }

        //重新attachSprite
        for (int i = 0; i < m_textureContents.Count; i++)
        {
            // Every object, reused or new, gets its sprite again, so reused slots show the current
            // list.
            GameObject go = m_objStacks[i] as GameObject;
            AttachStackResource(go,i);
        }
    }


    public void RemoveOne(uint index)
    {

    }

    public void TailAddOne(uint index)
    {

    }



    /// <summary>
    /// Setting the index redraws the main frame and collapses the column but, unlike a click,
    /// dispatches no event; an index past the end hides the main frame.
    /// </summary>
    public int selindex
    {
        get
        {
            return m_iSeledIndex;
        }
        set
        {
            m_iSeledIndex = value;
            ShowSelIndex();
        }
    }

    /// <summary>
    /// Write-only; takes effect the next time ShowStak(true) runs.
    /// </summary>
    public Sprite SetSelFrame
    {
        set
        {
            m_selFrameSprite = value;
        }
    }

    /// <summary>
    /// Hides the main frame when there are no sprites or the index is past the end; otherwise it
    /// shows the selected icon at native size. The broken mark and name refresh only when
    /// m_curWeaponList has an entry for the index and the "imgBroken" child exists, and otherwise
    /// keep their last values. Ends by collapsing the column, so any selection change also closes
    /// it.
    /// </summary>
    void ShowSelIndex() 
    {
        if (m_textureContents.Count <= 0 || m_iSeledIndex >= m_textureContents.Count)
        {
            m_MainFrame.TrySetActive(false);
            return;
        }

        m_MainFrame.TrySetActive(true);

        m_MainFrame.GetComponent<Image>().SetSprite(m_textureFrame);
        
        Transform tcItem = m_MainFrame.transform.Find("item");
        RectTransform rt = tcItem.GetComponent<RectTransform>();

        Sprite s = m_textureContents[m_iSeledIndex] as Sprite;

        Image img = tcItem.GetComponent<Image>();
        img.SetSprite(s);
        img.SetNativeSize();

        List<int> weaponList = m_curWeaponList;
        Transform tcBroken = m_MainFrame.transform.Find("imgBroken");
        Transform tcName = m_MainFrame.transform.Find("name");
        if(weaponList != null && tcBroken != null && weaponList.Count > m_iSeledIndex)
        {
            if (tcBroken != null)
            {
                tcBroken.GetComponent<Image>().enabled = ItemDataManager.IsBroken(weaponList[m_iSeledIndex]);
            }
            if (tcName != null)
            {
                ConfigItemWeaponLine lineWeapon = ItemDataManager.GetItemWeapon(weaponList[m_iSeledIndex]);
                if (lineWeapon != null)
                {
                    tcName.GetComponent<Text>().text = lineWeapon.DispName;
                }
            }
        }

        ShowStak(false);
    }


    public bool isStackShow
    {
        get
        {
            return m_bShowStackList;
        }
    }

    /// <summary>
    /// true places entry i at y = (i + 1) * m_fFrameHeight * m_fScale above the main frame,
    /// activates it, and refreshes its frame, broken mark and name; false repositions every entry
    /// and hides it. Example: height 80 and scale 1 put entries 0, 1, 2 at y 80, 160, 240.
    /// </summary>
    public void ShowStak(bool bShow)
    {
        m_bShowStackList = bShow;
        if(bShow)
        {
            
            for (int i = 0; i < m_objStacks.Count; ++i)
            {
                GameObject m_obj = m_objStacks[i] as GameObject;
                RectTransform rt = m_obj.GetComponent<RectTransform>();
                rt.anchoredPosition = new Vector2(0f, (i + 1) * m_fFrameHeight * m_fScale);
                m_obj.TrySetActive(true);
                Image img = m_obj.AddMissingComponent<Image>();
                // The selected entry gets m_selFrameSprite when one was given; all others, and the
                // selected one without it, use the normal frame.
                if (i == m_iSeledIndex && m_selFrameSprite != null)
                {
                    img.SetSprite(m_selFrameSprite);
                }
                else {
                    img.SetSprite(m_textureFrame);
                }

                List<int> weaponList = m_curWeaponList;
                Transform tcBroken = rt.Find("imgBroken");
                Transform tcName = rt.Find("name");
                // weaponList[i] is read for every stack item, so the list is expected to be at
                // least as long as m_objStacks, as it is when set through updateStackItemList.
                if (weaponList != null)
                {
                    if (tcBroken != null)
                    {
                        tcBroken.GetComponent<Image>().enabled = ItemDataManager.IsBroken(weaponList[i]);
                    }
                    if (tcName != null)
                    {
                        ConfigItemWeaponLine lineWeapon = ItemDataManager.GetItemWeapon(weaponList[i]);
                        if (lineWeapon != null)
                        {
                            tcName.GetComponent<Text>().text = lineWeapon.DispName;
                        }
                    }
                }

            }
            
        }
        else {
            for (int i = 0; i < m_objStacks.Count; ++i)
            {
                GameObject m_obj = m_objStacks[i] as GameObject;
                RectTransform rt = m_obj.GetComponent<RectTransform>();
                rt.anchoredPosition = new Vector2(0f, (i + 1) * m_fFrameHeight);
                m_obj.TrySetActive(false);
            }

        }
        
    }


    void RegisterClickEvent(GameObject eventObj)
    {
        UGUIClickHandler.Get(eventObj).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(OnClickStackItem);
    }
    /// <summary>
    /// Ignores clicks while this component is disabled. A main-frame click toggles the column
    /// unless the world is in view-battle mode, the player view is hidden, the player's server
    /// state is 2, or the player has no weapons. A stack-item click finds the item's position in
    /// m_objStacks, selects it, redraws and collapses, then dispatches "ui_gun_selected".
    /// </summary>
    void OnClickStackItem(GameObject target, PointerEventData data)
    {
        if(!this.enabled)
        {
            return;
        }

        PointerEventData data1 = data as PointerEventData;
        if(data1.pointerPress == m_MainFrame)
        {
            if(WorldManager.singleton.isViewBattleModel || MainPlayer.singleton.IsHideView)
            {
                return;
            }
            //main frame
            if (MainPlayer.singleton == null || MainPlayer.singleton.serverData.state == 2 || MainPlayer.singleton.serverData.weaponList == null || MainPlayer.singleton.serverData.weaponList.Count == 0)
            {
                //player is not alive
                return;
            }

            if (m_bShowStackList)
            {
                ShowStak(false);
            }
            else
            {
                ShowStak(true);
            }

        }
        else
        {
            //one of stack items
            GameObject m_item = data1.pointerPress;
            // Stays -1 when the pressed object is not a stack item, and then nothing changes.
            int find = -1;
            for(int i = 0; i < m_objStacks.Count; i++)
            {
                GameObject obj = m_objStacks[i] as GameObject;
                if(obj == m_item)
                {
                    find = i;
                    break;
                }
            }

            if (find > -1)
            {
                // Written to the field directly and then redrawn, so the event below carries the
                // new index.
                m_iSeledIndex = find;
                ShowSelIndex();
                GameDispatcher.Dispatch<string,int>("ui_gun_selected", "ui_gun_selected", m_iSeledIndex);
            }
        }
    }
}
