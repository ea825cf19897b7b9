/*
 * Reveals a string on a Text one character per interval: startShow resets the text and index, and
 * Update appends the next character whenever the interval has passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class textOneByOne : MonoBehaviour
{
    //时间间隔  
    public float time = 1.0f;

    public int charOneTime = 1;

    public Text content;

    public string str;

    public bool active = false;
    private char[] chars;
    //last char time  
    private float timelastone;
    //下一个要显示的字符位置  
    private int index = 0;
    // Use this for initialization  
    void Awake()
    {
        content = ExtendFuncHelper.AddMissingComponent<Text>(gameObject);
    }

    void Start()
    {
    }

    public void startShow(string str)
    {
        chars = str.ToCharArray();
        active = true;
        content.text = "";
        index = 0;
    }

    // Update is called once per frame  
    void Update()
    {
        if (chars == null)
        {
            return;
        }

        // Finishing resets index and stops; an empty string stops on the first frame, leaving the
        // text empty.
        if (index >= chars.Length && active)
        {
            active = false;
            index = 0;
        }

        if (active)
        {
            // The first character appears on the first active frame, and the interval is timed
            // from it.
            if (index == 0)
            {
                content.text = chars[0].ToString();
                timelastone = Time.time;
                index += 1;
            }
            else
            {
                if (Time.time - timelastone >= time)
                {

                    timelastone = Time.time;
                    content.text += chars[index].ToString();

                    index += 1;
                }
            }
        }
    }
}
