/*
 * Rewrites a UI Text so inline "#NN" emoticon codes become invisible runs of placeholder
 * characters as wide as the sprite, and "<a=key>label</a>" tags become marked, bracketed labels.
 * It then lays the text out with the Text's TextGenerator and inserts line breaks so no
 * placeholder run is split across lines. It also adds blank lines above lines that hold tall
 * sprites, and places an Image at each placeholder run. Each link gets transparent, clickable
 * Images that cover its label line by line, and a click passes the stored key to the callback.
 * m_motionList and m_link_list keep keys in document order and are paired with regex matches by
 * position, so Create must run after the Text's content is set.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

[RequireComponent(typeof(Text))]
public class MotionText : MonoBehaviour
{
    #region fields
    private const string OCCUPY_CHAR = "_";
    /// <summary>
    /// A fully transparent color tag keeps the placeholder run invisible while it still takes
    /// layout space.
    /// </summary>
    private const string OCCUPY_PRE_STR = "<color='#00000000'>";
    private const string OCCUPY_SUF_STR = "</color>";
    /// <summary>
    /// An empty bold tag draws nothing; it only marks a link label so the regex in Create can tell
    /// it from ordinary brackets.
    /// </summary>
    private const string LINK_MARK_STR = "<b></b>";

    /// <summary>
    /// Matches the placeholder run inside the transparent tag and allows newlines between tag and
    /// run, since the wrapping step inserts them. The lookarounds leave the tags out of the match,
    /// so match.Index is the first placeholder character.
    /// </summary>
    private const string REGEX_MATCH_OCCUPY = "(?<=" + OCCUPY_PRE_STR + @"\n*)" + OCCUPY_CHAR + "+" + @"(?=\n*" + OCCUPY_SUF_STR + ")";
    private const string REGEX_MATCH_LINK = "\\[.*?\\]"; //<a=www.qq.com/>[qq官方网站]</a>  获取[]里面的字符               
    /// <summary>
    /// Static, so the atlas loads once and is shared by every instance.
    /// </summary>
    private static Sprite m_motion_sprite = null;   //纹理图集   
    private static Sprite m_motion_vip_sprite = null;   //纹理图集   

    /// <summary>
    /// Its ValueInt is the count of ordinary emoticon cells; higher indices fall back to cell
    /// (0,0).
    /// </summary>
    private static ConfigMiscLine m_motion_info = null;
    /// <summary>
    /// The i-th placeholder match in the text always uses the i-th key here.
    /// </summary>
    private readonly List<string> m_motionList = new List<string>();
    private readonly List<GameObject> m_imageList = new List<GameObject>();
    /// <summary>
    /// Each entry's position in this list is the number after the last underscore of its hit-area
    /// names, which OnLinkClick parses back.
    /// </summary>
    private readonly List<KeyValue<string, List<GameObject>>> m_link_list = new List<KeyValue<string, List<GameObject>>>();

    private Text m_text;
    /// <summary>
    /// Measured in generator pixels; GetOccupyByWidth divides it by pixelsPerUnit.
    /// </summary>
    private float m_occupyPixelWidth;
    private int m_maxImageSize = 0;

    private Action<string> m_OnLinkCallBack;
    private string m_userName;
    #endregion

    /// <summary>
    /// 0 means no limit. Set it before Create, because GetOccupyByWidth and GetEnterByHeight read
    /// it while Create runs.
    /// </summary>
    public int MaxImageSize
    {
        get { return m_maxImageSize; }
        set { m_maxImageSize = value; }
    }

    public void Create(Action<string> link_callback = null,string userName = null)
    {
        m_userName = userName;
        // ClearLinks nulls m_OnLinkCallBack, so the callback is assigned only after it.
        ClearLinks();
        ClearImages();
        m_motionList.Clear();
        m_OnLinkCallBack = link_callback;

        m_text = GetComponent<Text>();;
        //缓存文字生成器
        TextGenerator cachedTextGeneratoForLayout = m_text.cachedTextGeneratorForLayout;
        // Settings come from the rect's sizeDelta, so the computed lines wrap at the Text's real
        // width.
        TextGenerationSettings setting = m_text.GetGenerationSettings(m_text.rectTransform.sizeDelta);
        //计算一个占位的字符对应的像素尺寸
        m_occupyPixelWidth = cachedTextGeneratoForLayout.GetPreferredWidth(OCCUPY_CHAR, setting);

        string text = m_text.text;
        //匹配表情关键字
        text = Regex.Replace(text, @"(?<!')#(\d\d)", OnMatchMotionKey);
        //匹配超链接关键字
        text = Regex.Replace(text, "<a=?(.*?)>(.*?)</a>", OnMatchLinkKey);
     
        m_text.text = text;
        cachedTextGeneratoForLayout.Populate(m_text.text, setting);
        //匹配所有占位符
        Match match = Regex.Match(m_text.text, REGEX_MATCH_OCCUPY);

        #region 表情换行

        // Match indices come from the text as it was before any insert, and each inserted "\n"
        // shifts later characters by one; enter_count adds those shifts back.
        int enter_count = 0;
        while (match.Success)
        {
            //计算一个字符串相对于整体文本的偏移位置
            int val = match.Index + enter_count;
            IList < UILineInfo > lines = m_text.cachedTextGeneratorForLayout.lines;
            for (int j = 0; j < lines.Count; j++)
            {
                int firstCharIndex = lines[j].startCharIdx;
                // A line starting after the run's first character, up to one past its end, means
                // the run wraps. Example: run at 20 with length 4, a line starting at 22: a
                // newline goes before the opening color tag, so the whole run moves down.
                if (firstCharIndex > val && firstCharIndex <= val + match.Value.Length)
                {
                    m_text.text = m_text.text.Insert(val - OCCUPY_PRE_STR.Length, "\n");
                    enter_count++;
                    // Repopulate so later runs are checked against the new breaks.
                    cachedTextGeneratoForLayout.Populate(m_text.text, setting);
                }
            }

             match = match.NextMatch();
        }
        #endregion

        //通过最后一行的字符数量  插入图片
        Dictionary<int, float> line_enter = new Dictionary<int, float>();
        int motion_iamge = 0;

        match = Regex.Match(m_text.text, REGEX_MATCH_OCCUPY);
        IList<UILineInfo> lines1 = m_text.cachedTextGeneratorForLayout.lines;
        while (match.Success)
        {
            int line_index = GetLineIndex(lines1, match.Index);
            if (!line_enter.ContainsKey(line_index))
            {
                line_enter[line_index] = 0;
            }
            
            Sprite sprite = GetMotionSprite(m_motionList[motion_iamge]);
            if (sprite != null && sprite.rect.height > line_enter[line_index])
            {
                line_enter[line_index] = sprite.rect.height;
            }
            match = match.NextMatch();
            motion_iamge++;
        }

        // Goes from the last line backward, so inserting at a line's start never shifts the
        // startCharIdx of lines still to be handled.
        for (int k = lines1.Count - 1; k >= 0; k--)
        {
            if (line_enter.ContainsKey(k))
            {
                int firstCharIndex = lines1[k].startCharIdx;
                // At the start of the text, or right after a newline, one fewer break is inserted.
                // Example: height 64, fontSize 32 gives 2, so one newline here.
                int offset = (firstCharIndex == 0 || m_text.text[firstCharIndex - 1] == '\n') ? -1 : 0;
                m_text.text = m_text.text.Insert(firstCharIndex, GetEnterByHeight(line_enter[k],offset));
            }
        }

        // Final layout; the character positions below are read from it.
        cachedTextGeneratoForLayout.Populate(m_text.text, setting);

        //表情包创建
        match = Regex.Match(m_text.text, REGEX_MATCH_OCCUPY);
        motion_iamge = 0;
        while (match.Success)
        {
            // Cursor positions are divided by pixelsPerUnit to get local units. x averages the
            // first cursor with the last cursor plus m_occupyPixelWidth, which centers the run. y
            // drops by fontSize, and the image's bottom-center pivot sits there.
            Vector2 charBeginPos = cachedTextGeneratoForLayout.characters[match.Index].cursorPos / m_text.pixelsPerUnit;
            Vector2 charEndPos = cachedTextGeneratoForLayout.characters[match.Index + match.Value.Length - 1].cursorPos / m_text.pixelsPerUnit;
            CreateMotion(m_motionList[motion_iamge],
                new Vector2(0.5f * (charBeginPos.x + charEndPos.x + m_occupyPixelWidth), charBeginPos.y - m_text.fontSize)); //因为是左上角的对齐方式，所以加fontSize
            match = match.NextMatch();
            motion_iamge++;
        }


        //超级链接文字
        if (m_OnLinkCallBack != null)
        {
            // Link matches are paired by position with m_link_list, stopping when either runs out.
            match = Regex.Match(m_text.text, "(?<=" + LINK_MARK_STR + @"\n*)" + REGEX_MATCH_LINK);
            var lines = cachedTextGeneratoForLayout.lines;
            int link_count = 0;
            float rectWidth = m_text.rectTransform.sizeDelta.x;
            // Cursor x is relative to the pivot; adding centerPosX turns it into a distance from
            // the rect's left edge.
            float centerPosX = rectWidth * m_text.rectTransform.pivot.x;
            while (match.Success && link_count < m_link_list.Count)
            {
                KeyValue<string, List<GameObject>> link = m_link_list[link_count];
                // An empty key still uses up its match and index, but gets no hit area.
                if (string.IsNullOrEmpty(link.key))
                {
                    match = match.NextMatch();
                    link_count++;
                    continue;
                }
                int lineFrontIndex = GetLineIndex(lines, match.Index);
                int lineLastIndex = GetLineIndex(lines, match.Index + match.Value.Length - 1);

                Vector2 frontCharPos = cachedTextGeneratoForLayout.characters[match.Index].cursorPos / m_text.pixelsPerUnit;
                Vector2 lastCharPos = cachedTextGeneratoForLayout.characters[match.Index + match.Value.Length - 1].cursorPos / m_text.pixelsPerUnit;

                for (int i = lineFrontIndex; i <= lineLastIndex; i++)  //遍历每一行
                {
                    Image img = new GameObject("link_" + link_count).AddComponent<Image>();
                    link.value.Add(img.gameObject);
                    img.color = new Color(0,0,0,0);
                    RectTransform trans = img.rectTransform;
                    trans.SetParent(transform, false);
                    trans.anchorMin = new Vector2(0.5f, 1);
                    trans.anchorMax = new Vector2(0.5f, 1);
                    trans.pivot = new Vector2(0, 1);

                    // A line spanned in full gets the whole rect width. The first line loses the
                    // part before the label, and the last line loses the part after its last
                    // cursor. Example: width 400, pivot 0.5 gives center 200; a label from -50 to
                    // 30 is 400-150-170 = 80 wide.
                    float defaultWidth = rectWidth;
                    if (i == lineFrontIndex)    //文本的起始位置
                    {
                        defaultWidth -= centerPosX + frontCharPos.x;
                    }
                    if (i == lineLastIndex)     //文本的结束位置
                    {
                        defaultWidth -= rectWidth - (centerPosX + lastCharPos.x);
                    }
                    // At least 38 wide and at least one font size tall, so short labels stay
                    // clickable.
                    trans.sizeDelta = new Vector2(Mathf.Max(defaultWidth, 38), Mathf.Max(lines[i].height, m_text.fontSize));
                    trans.localPosition = frontCharPos;

                    // The object's name, "link_" plus the list index, is what OnLinkClick uses to
                    // find the key.
                    UGUIClickHandler.Get(img.gameObject).onPointerClick += OnLinkClick;
                    // The next covered line starts at the rect's left edge, one line height lower.
                    frontCharPos = new Vector2(-centerPosX, frontCharPos.y - lines[i].height); //newline 
                }
                match = match.NextMatch();
                link_count++;
            }
        }
    }

    void OnLinkClick(GameObject target,UnityEngine.EventSystems.PointerEventData eventData)
    {
        Logger.Log("点击文本超链接：" + target.name);
        if (m_OnLinkCallBack != null)
        {
            // Parses the digits after the last underscore, e.g. "link_3" gives 3.
            int link_index = int.Parse(target.name.Substring(target.name.LastIndexOf("_") + 1));
            if (link_index < m_link_list.Count && !string.IsNullOrEmpty(m_link_list[link_index].key))
            {
                m_OnLinkCallBack(m_link_list[link_index].key);
            }
        }
    }

    private void ClearLinks()
    {
         // Destroys every hit area made for earlier content before the list is emptied.
         foreach (KeyValue<string, List<GameObject>> keyValue in m_link_list)
         {
             foreach (GameObject obj in keyValue.value)
             {
                 Destroy(obj.gameObject);
             }
             keyValue.value.Clear();
         }
         m_link_list.Clear();
         m_OnLinkCallBack = null;
    }

    private string OnMatchLinkKey(Match match)
    {
        string key = match.Groups[1].Value;
        m_link_list.Add(new KeyValue<string, List<GameObject>>(key, new List<GameObject>()));
        // Stores the key in document order. Only the label stays visible, wrapped in brackets so
        // the link regex can find it after layout; the empty tag before it marks it as a link.
        return LINK_MARK_STR + "[" + match.Groups[2].Value + "]";
    }
    
    //根据匹配的关键字来替换文本占位
    private string OnMatchMotionKey(Match match)
    {
        // Always two digits, as the regex in Create requires.
        string motionKey = match.Groups[1].Value;
        Sprite sprite = GetMotionSprite(motionKey);
        if (sprite != null)
        {
            m_motionList.Add(motionKey);
            // The placeholder run is as wide as the sprite, so layout reserves its space; a
            // missing sprite leaves the "#NN" text unchanged.
            return GetOccupyByWidth(sprite.rect.width);
        }
        else
        {
            return match.Groups[0].Value;
        }        
    }

    /// <summary>
    /// Splits the two-digit key into tens n and units m. 98 gives a fixed icon. Tens below 6 cut a
    /// 32x32 cell from the shared atlas; tens 6 to 9 load a named sprite when the user holds the
    /// needed right; all other cases return null.
    /// </summary>
    private Sprite GetMotionSprite(string motionKey)
    {
        if (m_motion_sprite == null)        //加载表情图集
        {
            m_motion_sprite = ResourceManager.LoadSprite("Common", "motion");
        }
        if (m_motion_info == null)
        {
            m_motion_info = ConfigManager.GetConfig<ConfigMisc>().GetLine("chat_motion");
        }

        int key = 0;
        // A failed parse leaves key at 0.
        int.TryParse(motionKey, out key);
        if (key == 98) //喇叭语音图标
        {
            return ResourceManager.LoadSprite("Common", "voice_0");
        }
        // Example: "23" gives n = 2 and m = 3.
        int n = key / 10;
        int m = key % 10;
        //普通表情
        if (n < 6)
        {

            if (m_motion_sprite != null)
            {
                //默认最大小表情ID  不存在，返回一个默认值
                int maxID = m_motion_info.ValueInt;
                // The cell index is n*8+m, so "23" is cell 19; from maxID up, the first cell is
                // used instead.
                if (n * 8 + m >= maxID)
                {
                    n = 0;m = 0;
                }

                // Cells are 32 px squares offset by the sprite's place in its texture; a cell that
                // runs past the atlas's right edge, such as m = 9 ending at 320, gives null.
                Rect rect = new Rect(m * 32, n * 32, 32, 32);
                rect.position = rect.position + m_motion_sprite.textureRect.position;
                if (rect.xMax > m_motion_sprite.textureRect.xMax)
                {
                    return null;
                }

                // Creates a new Sprite on each call, pivoted at its center.
                return Sprite.Create(m_motion_sprite.texture, rect, Vector2.one / 2);
            }
        }
        else//豆瓦表情
        {
            if (!RightManager.Has(m_userName, new string[] { "right_motion_dou_wa" }))
                return null;
            // The name ends with the two digits of the key; the static field is overwritten on
            // every such call.
            m_motion_vip_sprite = ResourceManager.LoadSprite("Common", ("motion_hero_card" + n + m));
            return m_motion_vip_sprite;
        }
        return null;
    }

    /// <summary>
    /// Fetches the sprite again by key and sizes the Image: native size, or scaled so its longer
    /// side equals m_maxImageSize with aspect kept. Example: 64x48 with a limit of 32 gives 32x24.
    /// </summary>
    private void CreateMotion(string motionKey,Vector2 pos)
    {
        GameObject obj = new GameObject("motion"+motionKey);
        RectTransform trans = obj.AddComponent<RectTransform>();
        trans.SetParent(transform, false);
        trans.pivot = new Vector2(0.5f,0);
        trans.localPosition = pos;
        Image image = obj.AddComponent<Image>();
        image.SetSprite(GetMotionSprite(motionKey));
        //表情长宽最大限制
        if (m_maxImageSize > 0)
        {
            float height = image.sprite.rect.height;
            float width = image.sprite.rect.width;
            if(height > width)
            {
                if(height > m_maxImageSize)
                    image.rectTransform.sizeDelta = new Vector2(width * m_maxImageSize / height, m_maxImageSize);
                else
                    image.SetNativeSize();
            }
            else
            {
                if(width > m_maxImageSize)
                    image.rectTransform.sizeDelta = new Vector2(m_maxImageSize, height * m_maxImageSize / width);
                else
                    image.SetNativeSize();
            }
        }
        else
        {
            image.SetNativeSize();
        }
        

        // Kept so ClearImages can destroy it on the next Create.
        m_imageList.Add(obj);
    }
    
    /// <summary>
    /// 获取相对于指定宽度的字符
    /// </summary>
    /// <returns></returns>
    public string GetOccupyByWidth(float spriteWidth)
    {
        //加了图片最大宽度的限制
        if (m_maxImageSize != 0)
        {
            spriteWidth = Mathf.Min(spriteWidth, m_maxImageSize);
        }

        int count = Mathf.CeilToInt(spriteWidth / (m_occupyPixelWidth/m_text.pixelsPerUnit));
        if (count > 0)
        {
            string str = OCCUPY_PRE_STR;
            for (int i = 0; i < count; ++i)
            {
                str += OCCUPY_CHAR;
            }
            str += OCCUPY_SUF_STR;
            return str;
        }
        return "";

    }

    /// <summary>
    /// Newline count is height over fontSize, rounded, plus offset. Example: 40 over 32 rounds to
    /// 1, so with offset -1 nothing is inserted; a count of 0 returns an empty string.
    /// </summary>
    private string GetEnterByHeight(float spriteHeight, int offset)
    {
        //加了图片最大高度的限制
        if (m_maxImageSize != 0)
        {
            spriteHeight = Mathf.Min(spriteHeight, m_maxImageSize);
        }
        
        int count = Mathf.RoundToInt(spriteHeight / m_text.fontSize);
        if (count > 0)
        {
            string str = "";
            for (int i = 0; i < count + offset; ++i)
            {
                str += "\n";
            }
            return str;
        }
        return "";
    }
    
    //根据第一个字符的下标来确定在哪一行
    private int GetLineIndex(IList<UILineInfo> lines, int charIndex)
    {
        if(lines.Count == 0)
        {
            return 0;
        }
        for(int i = 0; i < lines.Count - 1; ++i)
        {
            if(charIndex >= lines[i].startCharIdx && charIndex < lines[i+1].startCharIdx)
            {
                return i;
            }
        }
        return lines.Count - 1;
     }

    private void ClearImages()
    {
        for (int i = 0; i < m_imageList.Count; ++i)
        {
            GameObject.Destroy(m_imageList[i]);
        }
        m_imageList.Clear();
    }
}
