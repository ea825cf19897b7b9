/*
 * Shows capture progress for up to five control points and a larger bar for the point the local
 * player stands in. OnShow reads the score target, overtime length and per-map slot layout from
 * config, and Init finds the bars under the panel's transform and creates their effects. Enter,
 * stay and leave events for the local player show or reset the larger bar and set m_pointId.
 * UpdateProgress reads occupy info from the bound behavior to set slot colours, member counts,
 * fight effects and the single-point overtime bar. Update animates slot fills each frame and runs
 * the overtime countdown, so BindBehavior must come before either.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelDaggerOW : BasePanel
{
    /// <summary>
    /// Source of occupy info and resource counts; null until BindBehavior, and both Update and
    /// UpdateProgress dereference it.
    /// </summary>
    private DaggerPointBehavior m_behavior = null;

    private Vector3 m_effectPos = new Vector3(0, -44.0f, 0);
    /// <summary>
    /// One fight effect per slot, created in createEffect; slot i matches entry i of the behavior's
    /// occupy info list.
    /// </summary>
    private UIEffect[] m_fightEffectList = new UIEffect[5];

    /// <summary>
    /// Five slots each, filled in Init from progress_bar0 to progress_bar4; the GameObject lists
    /// are slot backgrounds (gray neutral, red, blue) and the Image lists are the fills animated in
    /// Update.
    /// </summary>
    private GameObject[] m_grayProgressList = new GameObject[5];
    private GameObject[] m_blueProgressList = new GameObject[5];
    private GameObject[] m_redProgressList = new GameObject[5];
    private Image[] m_blueProgressImgList = new Image[5];
    private Image[] m_redProgressImgList = new Image[5];

    /// <summary>
    /// Id of the point the local player is inside, or -1 when outside; ids are 1-based, since
    /// OnEnterPoint reads slot id - 1.
    /// </summary>
    private int m_pointId = -1;

    private GameObject m_redBarGo = null;
    private GameObject m_blueBarGo = null;
    private Image m_redBarImg = null;
    private Image m_blueBarImg = null;
    /// <summary>
    /// Score that means a full slot, read from config in OnShow; Update divides scores by it, so a
    /// score of 300 against 600 targets a half fill.
    /// </summary>
    private int m_totlaScore = 0;

    /// <summary>
    /// Info for m_pointId as of the last UpdateProgress call; OnEnterPoint uses its owner and
    /// member counts to mirror the larger bar.
    /// </summary>
    private p_occupy_info m_curInfo = null;

    private GameObject m_progressBar = null;
    private Text m_numText1 = null;
    private Text m_numText2 = null;
    private ConfigMapListLine m_mapList = null;

    /// <summary>
    /// While true and finish is false, Update advances the overtime countdown.
    /// </summary>
    private bool m_showOTProgress = false;
    private GameObject m_otBarGo = null;
    private Image m_otImg = null;
    /// <summary>
    /// Countdown length in seconds, the map rule's Overtime plus 0.4, set in OnShow; UpdateProgress
    /// skips the overtime logic unless it is above zero.
    /// </summary>
    private float m_cdTime = 0.0f;
    /// <summary>
    /// Fraction of the map's OwTarget that a resource count must reach to enter overtime; an
    /// OwTarget of 100 gives a threshold of (int)(99.0) = 99.
    /// </summary>
    private const float m_OT = 0.99f;

    /// <summary>
    /// Overtime bar width, so the trailing effect moves between x = -54 and x = 54.
    /// </summary>
    private int m_otBarWidth = 108;

    private UIEffect m_otEffect = null;

    /// <summary>
    /// Owner of the single point when last seen at the threshold; a change from a nonzero owner
    /// ends the overtime display.
    /// </summary>
    private int m_lastOwerId = 0;
    private int m_nowOwerId = 0;

    private int m_otTarget = 0;

    public PanelDaggerOW()
    {
        SetPanelPrefabPath("UI/DaggerOW/PanelDaggerOW");

        AddPreLoadRes("UI/DaggerOW/PanelDaggerOW", EResType.UI);
    }

    /// <summary>
    /// Depends on the prefab's child names; createEffect needs the gray slots and m_otImg assigned
    /// above, and ReSetBar needs the larger bar's images.
    /// </summary>
    public override void Init()
    {
       GameObject go = null;

        for (int i = 0; i < 5; i++)
        {
            //灰色进度
            go = m_tran.Find("progress/progress_bar" + i + "/progressBg0").gameObject;
            m_grayProgressList[i] = go;

            //红进度
            go = m_tran.Find("progress/progress_bar" + i + "/progressBg1").gameObject;
            m_redProgressList[i] = go;
            m_redProgressImgList[i] = m_tran.Find("progress/progress_bar" + i + "/progress1").GetComponent<Image>();
            // Slot fills start empty so Update grows them from zero.
            m_redProgressImgList[i].fillAmount = 0.0f;

            //蓝进度
            go = m_tran.Find("progress/progress_bar" + i + "/progressBg2").gameObject;
            m_blueProgressList[i] = go;
            m_blueProgressImgList[i] = m_tran.Find("progress/progress_bar" + i + "/progress2").GetComponent<Image>();
            m_blueProgressImgList[i].fillAmount = 0.0f;
        }

        m_redBarGo = m_tran.Find("progressBar/progressBar1").gameObject;
        m_blueBarGo = m_tran.Find("progressBar/progressBar2").gameObject;
        m_redBarImg = m_redBarGo.GetComponent<Image>();
        m_blueBarImg = m_blueBarGo.GetComponent<Image>();
        m_progressBar = m_tran.Find("progressBar").gameObject;
        m_numText1 = m_tran.Find("progressBar/numText1").GetComponent<Text>();
        m_numText2 = m_tran.Find("progressBar/numText2").GetComponent<Text>();

        m_otBarGo = m_tran.Find("OTprogressBar").gameObject;
        // The overtime bar stays hidden until UpdateProgress decides to show it.
        ExtendFuncHelper.TrySetActive(m_otBarGo, false);
        m_otImg = m_otBarGo.transform.Find("progressBar").GetComponent<Image>();

        createEffect();

        ReSetBar();
    }

    /// <summary>
    /// Each fight effect sits under the slot's progress_bar parent and is hidden at once, to be
    /// played only when a point is contested; the overtime effect starts at the bar's right end.
    /// </summary>
    private void createEffect()
    {
        UIEffect eff = null;
        for (int i = 0; i < 5; i++)
        {
            eff = UIEffect.ShowEffect(m_grayProgressList[i].transform.parent, "UI_daofengzhandian_zhengduozhong", m_effectPos);
            m_fightEffectList[i] = eff;
            eff.Hide();
        }

        //ot提示进度条
        m_otEffect = UIEffect.ShowEffectBefore(m_otImg.transform, "UI_jiashi_tuowei", new Vector3(m_otBarWidth / 2.0f, -9.0f, 0));
    }

    public override void InitEvent()
    {
        // The stay event reuses OnEnterPoint, so the larger bar is re-copied from the slot fills
        // each time the player is reported inside.
        AddEventListener<GameObject, GameObject, string, int>("game_obj_enter_burst_point", OnEnterPoint);
        AddEventListener<GameObject, GameObject, string, int>("game_obj_leave_burst_point", OnLeavePoint);
        AddEventListener<GameObject, GameObject, string, int>("game_obj_stayin_burst_point", OnEnterPoint);
        AddEventListener<string, BasePlayer>("player_revive", OnPlayerRevive);
    }

    #region 事件列表

    /// <summary>
    /// Only the local player leaving a "Dagger_ow" point resets the bar; other objects and point
    /// types are ignored.
    /// </summary>
    void OnLeavePoint(GameObject whichPoint, GameObject go, string type, int id)
    {
        if (MainPlayer.singleton == null)
            return;

        if ((go == MainPlayer.singleton.gameObject) && (type == "Dagger_ow"))
        {
            ReSetBar();
        }
    }

    /// <summary>
    /// Copies slot id - 1's fills onto the larger bar, so id must be 1 to 5. If the point is owned
    /// by side 1, red becomes the complement of blue (blue 0.3 gives red 0.7), and side 2 mirrors
    /// this; m_curInfo may still hold the point from the previous UpdateProgress call.
    /// </summary>
    void OnEnterPoint(GameObject whichPoint, GameObject go, string type, int id)
    {
        if (MainPlayer.singleton == null)
            return;

        if ((go == MainPlayer.singleton.gameObject) && (type == "Dagger_ow"))
        {
            showProgressBar(true);

            m_pointId = id;
            m_redBarImg.fillAmount = m_redProgressImgList[id - 1].fillAmount;
            m_blueBarImg.fillAmount = m_blueProgressImgList[id - 1].fillAmount;

            if (m_curInfo != null && m_curInfo.owner == 1 && m_curInfo.occupyMember2 >= 0)
            {
                m_redBarImg.fillAmount = 1f - m_blueBarImg.fillAmount;
            }
            if (m_curInfo != null && m_curInfo.owner == 2 && m_curInfo.occupyMember1 >= 0)
            {
                m_blueBarImg.fillAmount = 1f - m_redBarImg.fillAmount;
            }
        }
    }

    /// <summary>
    /// Hides the larger bar and clears m_pointId so UpdateProgress stops writing member counts.
    /// updateBar(0, 0) leaves red at 0 and blue at 1 while hidden.
    /// </summary>
    public void ReSetBar()
    {
        showProgressBar(false);
        updateBar(0.0f, 0.0f);
        m_pointId = -1;
    }

    #endregion

    #region 方法列表

    /// <summary>
    /// Resets on every revive event, whichever player it names.
    /// </summary>
    void OnPlayerRevive(string name, BasePlayer player)
    {
        ReSetBar();
    }

    /// <summary>
    /// Disables both fill images as well as toggling the bar's parent object.
    /// </summary>
    private void showProgressBar(bool isShow)
    {
        m_blueBarImg.enabled = isShow;
        m_redBarImg.enabled = isShow;
        ExtendFuncHelper.TrySetActive(m_progressBar, isShow);
    }

    /// <summary>
    /// Zeroes every slot fill; the null checks let it run before Init has filled the lists.
    /// </summary>
    public void ClearProgress()
    {
        for (int i = 0; i < 5; i++)
        {
            if (m_redProgressImgList[i] != null)
            {
                m_redProgressImgList[i].fillAmount = 0.0f;
            }
            if (m_blueProgressImgList[i] != null)
            {
                m_blueProgressImgList[i].fillAmount = 0.0f;
            }
        }
    }

    /// <summary>
    /// Uses infos.Length slots, so the behavior must report at most five points.
    /// </summary>
    public void UpdateProgress()
    {
        // Fetched before the list check, so m_curInfo changes even when the method returns early.
        m_curInfo = m_behavior.GetOccupyInfo(m_pointId);

        p_occupy_info[] infos = m_behavior.GetOccupyInfoList();
        if (infos == null || infos.Length==0)
        {
            Logger.Log("p_occupy_info list is null");
            return;
        }

        //更新进度
        p_occupy_info info = null;
        for (int i = 0; i < infos.Length; ++i)
        {
            info = infos[i];
            // Background objects are made active here and then shown or hidden through their Image
            // component.
            ExtendFuncHelper.TrySetActive(m_blueProgressList[i], true);
            ExtendFuncHelper.TrySetActive(m_redProgressList[i], true);
            // Owner 0 shows gray only, owner 1 shows the red background, and any other owner shows
            // the blue one.
            if (info.owner == 0)   //中立
            {
                ExtendFuncHelper.TrySetActive(m_grayProgressList[i], true);
                m_redProgressList[i].transform.GetComponent<Image>().enabled = false;
                m_blueProgressList[i].transform.GetComponent<Image>().enabled = false;
            }
            else if (info.owner == 1)
            {
                ExtendFuncHelper.TrySetActive(m_grayProgressList[i], false);
                m_grayProgressList[i].transform.GetComponent<Image>().enabled = true;
                m_redProgressList[i].transform.GetComponent<Image>().enabled = true;
                m_blueProgressList[i].transform.GetComponent<Image>().enabled = false;
            }
            else        //右边
            {
                m_redProgressList[i].transform.GetComponent<Image>().enabled = false;
                m_blueProgressList[i].transform.GetComponent<Image>().enabled = true;
                ExtendFuncHelper.TrySetActive(m_grayProgressList[i], false);
            }

            // Member counts are written only for the point the local player stands in.
            if (info.id == m_pointId)
            {
                m_numText1.text = info.occupyMember1.ToString();
                m_numText2.text = info.occupyMember2.ToString();
            }

            // The fight effect plays only while both sides have members on the point.
            showFightEffect(i, info.occupyMember1, info.occupyMember2);
        }

        // The overtime logic runs only on single-point maps and reads that point by id 1 directly.
        if (infos.Length == 1 && m_cdTime>0.0f)   //只有1个复活点
        {
            m_curInfo = m_behavior.GetOccupyInfo(1);
            // In the checks below, list[0] pairs with owner 1 and occupyMember1, and list[1] with
            // owner 2 and occupyMember2.
            int[] list = m_behavior.ResoureList();
            int owTarget = m_mapList.OwTarget;
            if (list != null)
            {
                // The block runs once for each entry at or above the threshold, so both sides at
                // the threshold run it twice.
                for (int a = 0; a < list.Length; a++)
                {
                    m_otTarget = (int)(owTarget * m_OT);
                    if (list[a] >= m_otTarget)
                    {
                        m_nowOwerId = m_curInfo.owner;

                        // A change of owner while some side is at the threshold hides the bar and
                        // stops the countdown if the old owner was nonzero; the first owner seen
                        // is only recorded.
                        if (m_lastOwerId != m_nowOwerId)
                        {
                            if (m_lastOwerId > 0)
                            {
                                Debug.Log("失去资源点");
                                ExtendFuncHelper.TrySetActive(m_otBarGo, false);
                                m_showOTProgress = false;
                                curTime = 0;
                                m_lastOwerId = m_nowOwerId;
                                return;
                            }
                            m_lastOwerId = m_nowOwerId;
                        }

                        // Owner 1: a contested point with side 2 exactly at the threshold and side
                        // 1 below, or side 2 present with side 1 below, hides the bar. With side 2
                        // present and side 1 at the threshold, the bar is shown full and frozen;
                        // with no side 2 members, the countdown runs.
                        if (m_curInfo.owner == 1)
						{
                            if (m_curInfo.occupyMember1 > 0 && m_curInfo.occupyMember2 > 0 
                                && list[1] == m_otTarget && list[0] < m_otTarget)
                            {
                                ExtendFuncHelper.TrySetActive(m_otBarGo, false);
                                curTime = 0;
                                return;
                            }

                            if (m_curInfo.occupyMember2 > 0 && list[0] < m_otTarget)
                            {
                                ExtendFuncHelper.TrySetActive(m_otBarGo, false);
                                curTime = 0;
                                return;
                            }
                            else if (m_curInfo.occupyMember2 > 0)
                            {
                                
                                m_showOTProgress = false;
                                m_otImg.fillAmount = 1;
                                // Puts the trailing effect at the right end, matching a full bar.
                                m_otEffect.m_goEffect.transform.localPosition = new Vector3(m_otBarWidth * 0.5f, -9.0f, 0);

                                // Once the countdown has finished, the bar is not shown again.
                                if (m_otBarGo != null && finish == false)
                                {
                                    ExtendFuncHelper.TrySetActive(m_otBarGo, true);
                                    if (m_otEffect.m_hide == true)
                                    {
                                        m_otEffect.Play(false);
                                    }
                                    // Rebuilds sort order so the newly shown bar and effect render
                                    // in order.
                                    SortingOrderRenderer.RebuildAll();
                                }
                            }
                            else if (m_curInfo.occupyMember2 == 0)
                            {
                                m_showOTProgress = true;
                            }
						}
                        else
						{
                            // Mirror of the owner 1 branch with the sides and list indices
                            // swapped.
                            if (m_curInfo.occupyMember1 > 0 && m_curInfo.occupyMember2 > 0 
                                && list[0] == m_otTarget && list[1] < m_otTarget)
                            {
                                ExtendFuncHelper.TrySetActive(m_otBarGo, false);
                                curTime = 0;
                                return;
                            }

                            if (m_curInfo.occupyMember1 > 0 && list[1] < m_otTarget)
                            {
                                ExtendFuncHelper.TrySetActive(m_otBarGo, false);
                                curTime = 0;
                                return;
                            }
                            else if (m_curInfo.occupyMember1 > 0)
                            {
                                m_showOTProgress = false;
                                m_otImg.fillAmount = 1;
                                m_otEffect.m_goEffect.transform.localPosition = new Vector3(m_otBarWidth * 0.5f, -9.0f, 0);
								
                                if (m_otBarGo != null && finish == false)
                                {
									ExtendFuncHelper.TrySetActive(m_otBarGo, true);
                                    if (m_otEffect.m_hide == true)
                                    {
                                        m_otEffect.Play(false);
                                    }
                                    SortingOrderRenderer.RebuildAll();
                                }
                            }
                            else if (m_curInfo.occupyMember1 == 0)
                            {
                                m_showOTProgress = true;
                            }
						}
                    }
                }
            }
        }
    }


    /// <summary>
    /// Plays the slot's effect only when both sides have members and it is hidden; otherwise it is
    /// hidden, so a running effect is left alone.
    /// </summary>
    private void showFightEffect(int index, int redMember, int blueMember)
    {
        if (redMember > 0 && blueMember > 0)
        {
            if (m_fightEffectList[index].m_hide == true)
            {
                m_fightEffectList[index].Play(false);
                return;
            }
        }
        else
        {
            m_fightEffectList[index].Hide();
        }
    }

    /// <summary>
    /// When both values are non-negative, blue is the complement of red, clamped at 0: (0.3, x)
    /// gives blue 0.7 and (1.2, 0) gives blue 0. A negative value passes value2 through unchanged.
    /// </summary>
    private void updateBar(float value1, float value2)
    {
        m_redBarImg.fillAmount = value1;
        float tempValue = value2;
        if (value1 >= 0 && value2 >= 0)
        {
            tempValue = (1.0f - value1 < 0) ? 0 : 1.0f - value1;
        }
        m_blueBarImg.fillAmount = tempValue;
    }


    public void BindBehavior(DaggerPointBehavior behavior)
    {
        m_behavior = behavior;
    }

    /// <summary>
    /// Runs before slot fills are animated, since Update divides by m_totlaScore set here.
    /// </summary>
    public override void OnShow()
    {
        //初始化控制点得分总数
        m_totlaScore = ConfigMisc.GetInt("ow_score_target");
        ConfigMapRuleLine ruleLine = ConfigManager.GetConfig<ConfigMapRule>().GetRule(SceneManager.singleton.curMapId, WorldManager.singleton.gameRule);
        m_cdTime = ruleLine.Overtime + 0.4f;

        ExtendFuncHelper.TrySetActive(m_progressBar, false);
        m_numText1.text = "";
        m_numText2.text = "";

        // The map's StrongPointEffect is a semicolon list with one entry per slot. Its length sets
        // how many slots are visible, so it can hold at most five entries, and int.Parse throws on
        // an entry that is not a number.
        m_mapList = ConfigManager.GetConfig<ConfigMapList>().GetLine(SceneManager.singleton.curMapId.ToString());
        if (m_mapList != null && m_mapList.StrongPointEffect != "")
        {
            string[] str;
            str = m_mapList.StrongPointEffect.Split(';');
            initPointVisible(str.Length);
            for (int i = 0; i < str.Length; i++)
            {
                // Entry 0 hides both coloured backgrounds, 1 shows red only, and any other value
                // shows blue only.
                if ((int.Parse(str[i]) == 0))
                {
                    ExtendFuncHelper.TrySetActive(m_blueProgressList[i], false);
                    ExtendFuncHelper.TrySetActive(m_redProgressList[i], false);
                }
                else if ((int.Parse(str[i]) == 1))
                {
                    ExtendFuncHelper.TrySetActive(m_blueProgressList[i], false);
                    ExtendFuncHelper.TrySetActive(m_redProgressList[i], true);
                }
                else
                {
                    ExtendFuncHelper.TrySetActive(m_blueProgressList[i], true);
                    ExtendFuncHelper.TrySetActive(m_redProgressList[i], false);
                }
            }
        }
    }

    /// <summary>
    /// 初始化控制点可视状况根据控制点个数
    /// </summary>
    /// <param name="num"></param>
    private void initPointVisible(int num)
    {
        // Shows the first num slot containers and hides the rest.
        for (int i = 0; i < 5; i++)
        {
            if (num > i)
            {
                ExtendFuncHelper.TrySetActive(m_grayProgressList[i].transform.parent.gameObject, true);
            }
            else
            {          
                ExtendFuncHelper.TrySetActive(m_grayProgressList[i].transform.parent.gameObject, false);
            }
        }

    }
    /// <summary>
    /// Countdown state for the overtime bar; finish is set when the countdown completes, and this
    /// class never clears it.
    /// </summary>
    float curTime = 0;
    bool finish = false;
    /// <summary>
    /// 系统的update方法
    /// </summary>
    public override void Update()
    {
        // value falls from 1 to 0 over m_cdTime, and the effect's x is 54 × (2 × value − 1),
        // moving from 54 to -54. With m_cdTime 10.4 and curTime 5.2, value is 0.5 and x is 0.
        if (m_showOTProgress && finish == false)
        {
            curTime += Time.deltaTime;
            if (curTime > m_cdTime)
            {
                finish = true;
                m_otImg.fillAmount = 1;
                ExtendFuncHelper.TrySetActive(m_otBarGo, false);
                m_otEffect.m_goEffect.transform.localPosition = new Vector3(m_otBarWidth * 0.5f, -9.0f, 0);
                curTime = 0;
            }
            else
            {
                float value = 1.0f - curTime / m_cdTime;
                m_otEffect.m_goEffect.transform.localPosition = new Vector3(m_otBarWidth * 0.5f * (2 * value - 1), -9.0f, 0);
                if (m_otImg != null)
                {
                    m_otImg.fillAmount = value;
                }
            }
        }
        else
        {
            // Whenever the countdown is not running, its elapsed time is dropped, so a later start
            // begins from a full bar.
            curTime = 0;
            if (finish)
            {
                ExtendFuncHelper.TrySetActive(m_otBarGo, false);
            }
        }

        p_occupy_info[] infos = m_behavior.GetOccupyInfoList();
        if (infos == null || infos.Length==0)
        {
            Logger.Log("p_occupy_info list is null");
            return;
        }

        p_occupy_info info = null;
        for (int i = 0; i < infos.Length; ++i)
        {
            info = infos[i];
            int tempScore1 = 0;
            int tempScore2 = 0;
            // scores[0] is used if present, but scores[1] only when the array has exactly two
            // entries.
            if (info.scores == null || info.scores.Length == 0)
            {
                tempScore1 = 0;
            }
            else
            {
                tempScore1 = info.scores[0];
            }

            if (info.scores != null && info.scores.Length == 2)
            {
                tempScore2 = info.scores[1];
            }
            // Target fills: 150 of 600 gives 0.25. Targets are not clamped, and fills are not
            // snapped to them.
            float value1 = (float)tempScore1 * 1 / m_totlaScore;
            float value2 = (float)tempScore2 * 1 / m_totlaScore;
            // Each member moves a fill 0.07 per second, so two members give 0.14 per second. A
            // fill rises at its own side's speed and falls at the other side's, so with no members
            // on a side it cannot move that way.
            float speed1 = 0.07f * info.occupyMember1 * 1;
            float speed2 = 0.07f * info.occupyMember2 * 1;

            // On a neutral point both fills move toward their targets. On an owned point only the
            // challenger's fill animates and the owner's is held at zero.
            if (info.owner == 0)    //中立
            {
                if (m_redProgressImgList[i].fillAmount < value1)
                {
                    m_redProgressImgList[i].fillAmount = m_redProgressImgList[i].fillAmount + Time.deltaTime * speed1;
                }
                if (m_redProgressImgList[i].fillAmount > value1)
                {
                    m_redProgressImgList[i].fillAmount = m_redProgressImgList[i].fillAmount - Time.deltaTime * speed2;
                }

                if (m_blueProgressImgList[i].fillAmount < value2)
                {
                    m_blueProgressImgList[i].fillAmount = m_blueProgressImgList[i].fillAmount + Time.deltaTime * speed2;
                }
                if (m_blueProgressImgList[i].fillAmount > value2)
                {
                    m_blueProgressImgList[i].fillAmount = m_blueProgressImgList[i].fillAmount - Time.deltaTime * speed1;
                }
            }
            else if(info.owner == 1)        //左边
            {
                if (m_blueProgressImgList[i].fillAmount < value2)
                {
                    m_blueProgressImgList[i].fillAmount = m_blueProgressImgList[i].fillAmount + Time.deltaTime * speed2;
                }
                if (m_blueProgressImgList[i].fillAmount > value2)
                {
                    m_blueProgressImgList[i].fillAmount = m_blueProgressImgList[i].fillAmount - Time.deltaTime * speed1;
                }

                m_redProgressImgList[i].fillAmount = 0f;
            }
            else
            {
                if (m_redProgressImgList[i].fillAmount < value1)
                {
                    m_redProgressImgList[i].fillAmount = m_redProgressImgList[i].fillAmount + Time.deltaTime * speed1;
                }
                if (m_redProgressImgList[i].fillAmount > value1)
                {
                    m_redProgressImgList[i].fillAmount = m_redProgressImgList[i].fillAmount - Time.deltaTime * speed2;
                }

                m_blueProgressImgList[i].fillAmount = 0f;
            }


        }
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

    #endregion
}
