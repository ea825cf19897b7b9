/*
 * Makes an Image blink. play shows a sprite on a target object through UIHelper.ShowSprite, and
 * Update then toggles that Image's enabled flag every interval seconds until stop. play activates
 * this component's own GameObject and stop deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// flashing sprite behaviour
/// </summary>
public class FlashingSprite : MonoBehaviour
{
    public bool isPlaying;

    private Image img;

    private float curTime;
    private float interval;
    private bool isDo = true;

    /// <summary>
    /// To add flashing sprite behaviour when necessary ,otherwise there wouldn't add flashing sprite behaviour;
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static FlashingSprite AddFlashingSpriteBehaviour(ref GameObject go)
    {
        // A null reference gets a new GameObject, handed back through ref; an object that already
        // has the component keeps its existing one.
        if (go == null) go = new GameObject();

        FlashingSprite res = go.AddMissingComponent<FlashingSprite>();
        return res;
    }

    public void play(
        ref GameObject go,
        string name,
        string atlas,
        string sprite,
        Vector2 pos,
        float interval = 1f,
        RectTransformProp prop = null,
        Transform parent = null,
        Image.Type spriteType = Image.Type.Simple,
        Image.FillMethod fillMethod = Image.FillMethod.Horizontal)
    {
        Sprite spr = ResourceManager.LoadSprite(atlas, sprite);
        // Loads the sprite by atlas and name, then defers to the Sprite overload.
        play(ref go, name, spr, pos,interval, prop, parent, spriteType, fillMethod);
    }

    public void play(
        ref GameObject go,
        string name,
        Sprite sprite,
        Vector2 pos,
        float interval = 1f,
        RectTransformProp prop = null,
        Transform parent = null,
        Image.Type spriteType = Image.Type.Simple,
        Image.FillMethod fillMethod = Image.FillMethod.Horizontal)
    {
        UIHelper.ShowSprite(ref go, name, sprite, pos, true, prop, parent, true, spriteType, fillMethod);
        // While already playing, the sprite is still updated but the cached Image and interval are
        // kept.
        if (isPlaying) return;

        this.gameObject.TrySetActive(true);
        img = go.GetComponent<Image>();
        this.interval = interval;

        isPlaying = true;
    }

    public void stop()
    {
        isPlaying = false;
        // Resetting the timer makes the next play wait a full interval before its first flip.
        curTime = 0f;
        if(this.gameObject != null)
            this.gameObject.TrySetActive(false);
    }

    void Update()
    {
        if (isPlaying) playProgress();
    }

    private void playProgress()
    {
        if (this.gameObject == null || img == null) return;
        curTime += Time.deltaTime;
        // Example: interval 1 shows the image for 1 s and hides it for 1 s; an interval of 0 or
        // less never flips, leaving it in its current state.
        if (interval > 0f && curTime >= interval)
        {
            isDo = !isDo;
            curTime = 0f;
        }

        if (isDo)
        {
            img.enabled = true;
        }
        else
        {
            img.enabled = false;
        }
    }
}
