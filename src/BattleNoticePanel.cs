/*
 * Shows a timed battle notice made of a background, a main picture, an optional head icon with a
 * role name, a text label, symbol sprites and number icons, then hides itself when the time runs
 * out. play builds or reuses the child objects through UIHelper and starts the timer. Update
 * advances the timer each frame and refreshes countdown numbers. When the time ends, Update either
 * deactivates the panel or, when useQueue is on, starts the next notice from a static queue shared
 * by every instance. NoticePanelProp, SpriteProp and ImgNumProp carry the layout options that play
 * reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class BattleNoticePanel : MonoBehaviour 
{ 
    //是否此面板有主动队列消息
    public bool useQueue = false;
    //队列消息数据集合
    private class QueueItem
    {
        public Sprite sprite;
        public float duration = 3f;
        public Vector2 pos = new Vector2();
        public bool voice = false;
        //UI展示的相关道具
        public NoticePanelProp prop;
    }
    //需要播放的UI队列  
    private static Queue<QueueItem> m_panelQueue = new Queue<QueueItem>();

    private GameObject goBgImg;
    private GameObject goShowImg;
    private GameObject goShowHeadIconImg;
    private GameObject goLabelTxt;
    private GameObject goRoleNameTxt;
    /// <summary>
    /// Pools grown on demand by ShowSymbolIconList and ShowNumIconList; entries are reused across
    /// play calls, and surplus ones are hidden rather than removed.
    /// </summary>
    private List<GameObject> m_goSymbolIcons;
    private List<UIImgNumText> m_numIcons;

    /// <summary>
    /// UI图片是否正在展示
    /// </summary>
    public bool isPlaying = false;

    /// <summary>
    /// Play length in seconds; playProgress ends the notice once curTime exceeds it.
    /// </summary>
    private float duration;
    private bool voice= false;
    private float curTime;
    /// <summary>
    /// True when the current notice has number icons; together with voice it gates the countdown
    /// and end sounds.
    /// </summary>
    private bool isShowNum = false;

    /// <summary>
    /// Layout settings reused across play calls; each one is reset before the new values are
    /// applied.
    /// </summary>
    private RectTransformProp bgProp;
    private RectTransformProp imgProp;
    private RectTransformProp headProp;

    /// <summary>
    /// Loads the sprite from the given atlas and forwards to the sprite overload, so the head icon
    /// and role name stay empty.
    /// </summary>
    public void play(string imgAtlas, string img, float duration = 3f, bool voice = false,
        Vector2 pos = new Vector2(),NoticePanelProp prop = null)
    {
        Sprite sprite= ResourceManager.LoadSprite(imgAtlas, img);
        this.play(sprite, duration, voice, pos, prop);
    }

    /// <summary>
    /// Starts a notice at once, or queues it when useQueue is on and another notice is still
    /// playing. Starting calls stop to reset curTime, so when queuing is off a new notice replaces
    /// a running one.
    /// </summary>
    public void play(Sprite sprite,float duration=3f,bool voice= false,Vector2 pos= new Vector2(),
        NoticePanelProp prop = null,string headIcon="",string roleName="")
    {
        //处理队列逻辑只有在队列开关打开的时候生效
        if(useQueue && this.isPlaying == true)
        {
            QueueItem item = new QueueItem();
            item.sprite = sprite;
            item.duration = duration;
            item.voice = voice;
            item.pos = pos;
            item.prop = prop;
            m_panelQueue.Enqueue(item);
            return;
        }

        stop();
        this.isPlaying = true;
        ExtendFuncHelper.TrySetActive(this.gameObject, true);
        this.duration = duration;
        this.voice = voice;
        //问题图片
        Vector2 imgSize = sprite != null ? new Vector2(sprite.rect.width + 100f, sprite.rect.height + 30f) : Vector2.zero;
        Vector2 imgPos = pos;
        Sprite bgSprite = ResourceManager.LoadSprite("Battle", "blue_bg");
        Sprite headSprite = ResourceManager.LoadIcon(headIcon);
        string label = "";
        Vector2 txtPos = Vector2.zero;
        TextProp textProp = null;
        Vector2 imgScale = Vector2.one;
        Image.Type imgType = Image.Type.Simple;
        Image.Type bgType = Image.Type.Simple;
        List<SpriteProp> symbolIconList = new List<SpriteProp>();
        List<ImgNumProp> numIconList = new List<ImgNumProp>();
        // A prop overrides the defaults, and a zero bgSize or imgPos keeps the computed size or
        // the given pos. The prop's background comes from bgAltas and bgName; if either is empty,
        // no background sprite is loaded.
        if (prop != null)
        {
            bgSprite = string.IsNullOrEmpty(prop.bgAltas) == false && string.IsNullOrEmpty(prop.bgName) == false
                ? ResourceManager.LoadSprite(prop.bgAltas, prop.bgName)
                : null;
            if (prop.bgSize != Vector2.zero)
            {
                imgSize = prop.bgSize;
            }
            if (prop.imgPos != Vector2.zero)
            {
                imgPos = prop.imgPos;
            }
            imgScale = prop.imgScale;
            imgType = prop.imgType;
            bgType = prop.bgType;
            symbolIconList = prop.symbolIconList;
            numIconList = prop.numIconList;
            textProp = prop.textProp;
            txtPos = prop.txtPos;
            label = prop.msg;
        }
        if (bgProp == null)
        {
            bgProp = new RectTransformProp();
        }
        bgProp.reset();
        bgProp.size = imgSize;
        if (imgProp == null)
        {
            imgProp = new RectTransformProp();
        }
        imgProp.reset();
        imgProp.scale = imgScale;
        if (headProp == null)
        {
            headProp = new RectTransformProp();
        }
        headProp.reset();
        headProp.scale = imgScale;
        headProp.max = UIHelper.ZERO_X_ONE_Y_VEC;
        headProp.min = UIHelper.ZERO_X_ONE_Y_VEC;
        // Order matters: the head icon is parented under goBgImg and the role name under
        // goShowHeadIconImg, so both references must be set by the earlier ShowSprite calls first.
        UIHelper.ShowSprite(ref goBgImg, "Bg", bgSprite, pos, true, bgProp, this.transform, true, bgType);
        UIHelper.ShowSprite(ref goShowImg, "Img", sprite, imgPos, true, imgProp, this.transform, true, imgType);
        UIHelper.ShowSprite(ref goShowHeadIconImg, "HeadIcon", headSprite, new Vector2(68,50), true, headProp, goBgImg.transform, true, imgType);
        UIHelper.ShowText(ref goLabelTxt, label, true, txtPos,textProp, this.transform, true);
        UIHelper.ShowText(ref goRoleNameTxt, roleName, true, new Vector2(90, -38), null, goShowHeadIconImg.transform, true);
        this.ShowSymbolIconList(symbolIconList);
        this.ShowNumIconList(numIconList);
    }

    //强制关闭UI
    public void stop()
    {
        // Only ends the timer; the following Update then hides the panel or starts the next queued
        // notice.
        this.isPlaying = false;
        this.curTime = 0f;
    }

    /// <summary>
    /// Each frame either advances the running notice or, when idle, hides the panel or starts one
    /// queued notice, which sets isPlaying again.
    /// </summary>
    void Update() 
    { 
        if(this.isPlaying == true)
        {
            this.playProgress();
        }
        else
        {
            //默认队列模式下需要常驻展示消息UI，设立队列之后进行对队列消息的提取
            if(useQueue == false)
            {
                if (this.gameObject != null)
                {
                    ExtendFuncHelper.TrySetActive(this.gameObject, false);
                }
            }
            else
            {
                //处理队列消息
                if(m_panelQueue.Count > 0)
                {
                    QueueItem item= m_panelQueue.Dequeue();
                    this.play(item.sprite, item.duration,item.voice, item.pos, item.prop);
                }
                else
                {
                    if (this.gameObject != null)
                    {
                        ExtendFuncHelper.TrySetActive(this.gameObject, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Example: with duration 3 and 0.4 s elapsed, 2.6 s is passed to PlayNumIcons, which shows 3.
    /// When the time runs out with voice on and numbers shown, the start voice sound plays.
    /// </summary>
    private void playProgress()
    {
        this.curTime += Time.deltaTime;
        if (this.curTime > this.duration)
        {
            this.stop();

            if (this.voice && this.isShowNum == true)
            {
            	AudioManager.PlayFightUISound("voiceStart", false, 1f, "");
            }
        }
        else
        {
            this.PlayNumIcons(duration - this.curTime);
        }
    }

    private void PlayNumIcons(float leftTime)
    {
        if (this.m_numIcons == null) { return; }
        int count = this.m_numIcons.Count;
        for (int i = 0; i < count; i++)
        {
            // Remaining seconds are rounded up, so 0.3 s left still shows 1.
            int cutTime = Mathf.CeilToInt(leftTime);
            // Only countdown icons change, and only when the whole second changes, so each voice_N
            // sound (N below 10) plays once per second step.
            if(this.m_numIcons[i].isCountDown == true && this.m_numIcons[i].value != cutTime)
            {
                this.m_numIcons[i].value = cutTime;
                if (this.voice == true && this.isShowNum == true && cutTime < 10)
                {
                    AudioManager.PlayFightUISound("voice_" + cutTime, false, 1f, "");
                }
            }
        }
    }

    /// <summary>
    /// Grows the pool to the list length, styles the first entries and hides the rest. A null or
    /// empty list hides every icon and clears isShowNum.
    /// </summary>
    private void ShowNumIconList(List<ImgNumProp> list)
    {
        if(list == null || list.Count <= 0)
        {
            this.isShowNum = false;
            this.HideNumIconList();
            return;
        }
        this.isShowNum = true;
        if (this.m_numIcons == null)
        {
            this.m_numIcons = new List<UIImgNumText>();
        }
        int len = list.Count;
        int realLen = this.m_numIcons.Count;
        for (int i = realLen; i < len; i++)
        {
            this.m_numIcons.Add(new UIImgNumText(base.transform,null,null,0,0,Vector2.zero));
        }
        int totalLen = this.m_numIcons.Count;
        for (int i = 0; i < len; i++)
        {
            this.ShowNumIcon(i, true, list[i]);
        }
        for (int i = len; i < totalLen; i++)
        {
            this.ShowNumIcon(i, false);
        }
    }

    private void ShowNumIcon(int index, bool isShow, ImgNumProp prop = null)
    {
        UIImgNumText icon = this.m_numIcons[index];
        icon.Show(isShow);
        if (isShow == true && prop != null)
        {
            icon.setStyle(prop.preName, prop.atlas, prop.align, prop.gap, prop.pos,prop.fixBit);
            // A value of -1 or lower marks a countdown icon that PlayNumIcons drives; 0 or above
            // is shown as a fixed number.
            bool isCountValue= prop.value > -1;
            icon.isCountDown = !isCountValue;
            if(isCountValue == true)
            {
                icon.value = prop.value;
            }
        }
    }

    private void HideNumIconList()
    {
        if (this.m_numIcons == null) { return; }
        int len = this.m_numIcons.Count;
        for (int i = 0; i < len; i++)
        {
            this.m_numIcons[i].Show(false);
        }
    }

    /// <summary>
    /// Uses the same pooling as the number icons: grow to fit, show the first list entries and hide
    /// the surplus.
    /// </summary>
    private void ShowSymbolIconList(List<SpriteProp> list)
    {
        if (list == null || list.Count <= 0)
        {
            this.HideSymbolIconList();
            return;
        }
        if (this.m_goSymbolIcons == null)
        {
            this.m_goSymbolIcons = new List<GameObject>();
        }
        int len = list.Count;
        int realLen = this.m_goSymbolIcons.Count;
        for (int i = realLen; i < len; i++)
        {
            this.m_goSymbolIcons.Add(new GameObject());
        }
        int totalLen = this.m_goSymbolIcons.Count;
        for (int i = 0; i < len; i++)
        {
            this.ShowSymbolIcon(i, true, list[i]);
        }
        for (int i = len; i < totalLen; i++)
        {
            this.ShowSymbolIcon(i, false);
        }
    }

    private void ShowSymbolIcon(int index, bool isShow, SpriteProp prop = null)
    {
        // Out-of-range indexes are ignored. Hidden slots pass no prop, so a null sprite at zero
        // position goes to ShowSprite with isShow false.
        if (this.m_goSymbolIcons == null || this.m_goSymbolIcons.Count <= index) { return; }
        Vector2 pos = Vector2.zero;
        Sprite sprite = null;
        if (prop != null)
        {
            pos = prop.pos;
            sprite = ResourceManager.LoadSprite(prop.atlas, prop.sprite);
        }
        GameObject icon = this.m_goSymbolIcons[index];
        UIHelper.ShowSprite(ref icon, "Symbol" + index, sprite ,pos, isShow, null, this.transform, true);
    }

    private void HideSymbolIconList()
    {
        if (this.m_goSymbolIcons == null) { return; }
        int len = this.m_goSymbolIcons.Count;
        for (int i = 0; i < len; i++)
        {
            this.ShowSymbolIcon(i, false);
        }
    }
}

/// <summary>
/// Layout options for play. A zero bgSize or imgPos keeps play's computed values; bgType defaults
/// to Sliced here, while a call without a prop draws the background Simple.
/// </summary>
public class NoticePanelProp
{
    public string bgAltas= "Battle";
    public string bgName= "blue_bg";
    public Vector2 bgSize= Vector2.zero;
    public Vector2 imgPos= Vector2.zero;
    public Vector2 imgScale= Vector2.one;
    public Image.Type imgType = Image.Type.Simple;
    public Image.Type bgType = Image.Type.Sliced;
    public string msg = "";
    public Vector2 txtPos = Vector2.zero;
    public TextProp textProp;
    public List<SpriteProp> symbolIconList = new List<SpriteProp>();
    public List<ImgNumProp> numIconList = new List<ImgNumProp>();
}

public class SpriteProp
{
    public string atlas = "";
    public string sprite = "";
    public Vector2 pos = Vector2.zero;
} 

/// <summary>
/// Style of one number icon, passed to UIImgNumText.setStyle; the default value of -1 makes it
/// count down the panel's remaining seconds.
/// </summary>
public class ImgNumProp
{
    public string preName = "";
    public string atlas = "";
    public int align = 0;
    public int gap = 0;
    public int fixBit = 0;
    public int value = -1;
    public Vector2 pos = Vector2.zero;
}
