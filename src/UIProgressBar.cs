/*
 * Animates a bar that fills from one percentage to another over a set time and then fires a
 * callback. play loads or takes the sprites, stops any earlier run, builds or reuses the
 * background, filled bar, optional tool icon and outlined label through UIHelper, and applies any
 * ProgressBarProp overrides. Update then advances the fill each frame. When the time runs out, the
 * prop's OnTimeOut callback runs and stop hides every part and clears that callback.
 * ProgressBarProp carries the per-call start and end values, positions, layout properties and
 * callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///  游戏进度条
/// </summary>
public class UIProgressBar : MonoBehaviour
{
    public bool isPlaying = false;

    /// <summary>
    /// Both values are percentages from 0 to 100. stop does not reset them, so a play call without
    /// a prop reuses the range from the last prop.
    /// </summary>
    private float to = 100f;                   //一般用于奖励进度条开启
    private float from = 0f;
    private float duration;                 //总共时间

    private float curTime = 0;			    //已走进度

    GameObject goToolImg;
    GameObject goBgImg;
    GameObject goProgressImg;
    GameObject goLabelTxt;

    Image imgProgress;
    Text txtLabel;

    /// <summary>
    /// Each accessor reads the delegate, builds the combined or reduced delegate, and stores it
    /// only if the field still holds what was read. If another thread changed it in between, the
    /// loop retries.
    /// </summary>
    event Action timerOverHandler
    {
        add
        {
            System.Delegate d = cbp;             //获取回调的函数
                                                 //异步多线程安全机制
            Action tmp;
            Action t;
            do
            {
                tmp = (Action)d;
                t = (Action)System.Delegate.Combine(tmp, value);  //将自己的方法和原来的合并
                d = System.Threading.Interlocked.CompareExchange(ref cbp, t, tmp);
            } while (d != tmp);
        }

        remove
        {
            System.Delegate d = cbp;
            Action tmp;
            Action t;
            do
            {
                tmp = (Action)d;
                t = (Action)System.Delegate.Remove(tmp, value);
                d = System.Threading.Interlocked.CompareExchange(ref cbp, t, tmp);
            } while (d != tmp);
        }
    }
    private Action cbp;

    public void play(string bgAtlas, string bg
        , string progressAtlas, string progress
        , string msg = ""
        , float duration = 1, ProgressBarProp prop = null
        , string tool = "")
    {
        Sprite spriteBg = ResourceManager.LoadSprite(bgAtlas, bg);
        Sprite spriteProgress = ResourceManager.LoadSprite(progressAtlas, progress);
        // The tool sprite always comes from the "Battle" atlas, whatever atlases the bar sprites
        // use.
        Sprite toolImg = ResourceManager.LoadSprite("Battle", tool);
        play(spriteBg, spriteProgress, msg, duration, prop, toolImg);
    }

    /// <summary>
    /// 播放进度条
    /// </summary>
    /// <param name="duration">耗时</param>
    /// <param name="prop">属性集合</param>
    /// <param name="tool">称zl草工具图标</param>
    public void play(
          Sprite bg, Sprite progress
        , string msg = ""
        , float duration = 1, ProgressBarProp prop = null
        , Sprite tool = null)
    {
        // stop resets the elapsed time and callback and also deactivates this object, which is why
        // it is reactivated on the next line.
        stop();

        gameObject.TrySetActive(true);

        this.duration = duration;
        Vector2 bgPos = Vector2.zero;
        Vector2 txtPos = Vector2.zero;
        Vector2 progressPos = Vector2.zero;
        Vector2 toolPos = Vector2.zero;

        TextProp txtProp = null;
        RectTransformProp bgProp = null;
        RectTransformProp progressProp = null;
        RectTransformProp toolProp = null;

        //传入属性集合修正单进度条属性
        if (prop != null)
        {
            from = prop.from;
            to = prop.to;

            bgPos = prop.bgPos;
            txtPos = prop.txtPos;
            progressPos = prop.progressPos;
            toolPos = prop.toolPos;

            toolProp = prop.toolProp;
            txtProp = prop.textProp;
            bgProp = prop.bgProp;
            progressProp = prop.progressProp;
            // The callback is set only from a prop, since the stop above cleared it. Without a
            // prop, nothing is called at the end.
            cbp = prop.OnTimeOut;
        }

        UIHelper.ShowSprite(ref goBgImg, "ProgressBarBg", bg,
            bgPos, true, bgProp, transform, true, Image.Type.Simple, Image.FillMethod.Horizontal);
        UIHelper.ShowSprite(ref goProgressImg, "ProgressBarImg", progress,
         progressPos, true, progressProp, transform, true, Image.Type.Filled, Image.FillMethod.Horizontal);
        // The tool icon is parented under the progress image and shown only when a sprite is
        // given.
        UIHelper.ShowSprite(ref goToolImg, "gongjuqian", tool,
        toolPos, true, toolProp, goProgressImg.transform, tool != null);
        UIHelper.ShowText(ref goLabelTxt, msg, true, txtPos, txtProp, transform, true);
        goLabelTxt.AddMissingComponent<Outline>().effectColor = Color.black;

        // These components are fetched once. Later runs rely on UIHelper handing back the same
        // objects through the ref parameters.
        if (imgProgress == null)
            imgProgress = goProgressImg.GetComponent<Image>();

        if (txtLabel == null)
            txtLabel = goLabelTxt.GetComponent<Text>();

        isPlaying = true;
    }

    /// <summary>
    /// 外部强制停止播放
    /// </summary>
    public void stop()
    {
        isPlaying = false;
        curTime = 0;
        cbp = null;

        if (goBgImg != null)
            goBgImg.TrySetActive(false);

        if (goLabelTxt != null)
            goLabelTxt.TrySetActive(false);

        if (goProgressImg != null)
            goProgressImg.TrySetActive(false);

        if (gameObject != null)
            gameObject.TrySetActive(false);
    }

    void Update()
    {
        if (isPlaying)
        {
            playProgress();
        }
    }

    /// <summary>
    /// 播放进度条，内部会自动控制时间，只需外部调这个函数就行。
    /// </summary>
    void playProgress()
    {
        float formValue = from / 100;
        float toValue = to / 100;
        curTime += Time.deltaTime;
        // For example, from 20 to 80 over 3 seconds, at 1.5 seconds this gives (20 + 0.5 * 60) /
        // 100 = 0.5.
        formValue = (from + curTime / duration * (to - from)) / 100;

        if (imgProgress != null)
            imgProgress.fillAmount = Math.Min(formValue, toValue);

        // The callback runs before stop, and stop then clears it.
        if (curTime > duration || formValue > toValue)
        {
            if (cbp != null)
            {
                cbp();
            }
            stop();
        }
    }
}

/// <summary>
/// 进度条属性节集合
/// </summary>
public class ProgressBarProp
{
    public float from = 0f;                 //从哪开始
    public float to = 100f;                 //从哪结束
    public Vector2 bgPos = new Vector2();   //背景图坐标
    public Vector2 txtPos = new Vector2();  //文本坐标
    public Vector2 progressPos = new Vector2();//进度条坐标
    public Vector2 toolPos = new Vector2(); //工具图标坐标
    public TextProp textProp;               //文本属性
    public RectTransformProp bgProp;        //背景图属性
    public RectTransformProp progressProp;  //进度条图标属性
    public RectTransformProp toolProp;      //工具图标属性
    /// <summary>
    /// Called once when the bar finishes on its own; calling stop directly does not invoke it.
    /// </summary>
    public Action OnTimeOut = null;
}
