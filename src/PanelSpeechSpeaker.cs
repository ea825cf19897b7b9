using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The microphone shown while a voice message is recorded: state 0 listening (with the volume the
/// SDK reports), state 1 recognising once the button is released; closeSpeaker takes it away
/// when the SDK's result or error comes back.
/// </summary>
public class PanelSpeechSpeaker : BasePanel
{
    public const int STATE_SPEAKING = 0;
    public const int STATE_RECOGNIZING = 1;
    const int MAX_VOLUME = 30;

    GameObject m_goSpeaking;
    GameObject m_goRecognizing;
    Image m_imgVolume;

    public PanelSpeechSpeaker()
    {
        SetPanelPrefabPath("UI/Chat/PanelSpeechSpeaker");
        AddPreLoadRes("UI/Chat/PanelSpeechSpeaker", EResType.UI);
    }

    public override void Init()
    {
        m_goSpeaking = m_tran.Find("speaking").gameObject;
        m_goRecognizing = m_tran.Find("recognizing").gameObject;
        m_imgVolume = m_tran.Find("speaking/volume").GetComponent<Image>();
    }

    public override void OnShow()
    {
        int state = HasParams() ? (int)m_params[0] : STATE_SPEAKING;
        m_goSpeaking.TrySetActive(state == STATE_SPEAKING);
        m_goRecognizing.TrySetActive(state == STATE_RECOGNIZING);
        m_imgVolume.fillAmount = 0f;
    }

    public static void showSpeaker(int state)
    {
        UIManager.PopPanel<PanelSpeechSpeaker>(new object[] { state }, false, null, LayerType.Chat, 0f);
    }

    /// <summary>
    /// volume: the SDK's input level, 0 to 30.
    /// </summary>
    public static void UpdateSpeaker(int volume)
    {
        PanelSpeechSpeaker panel = UIManager.GetPanel<PanelSpeechSpeaker>();
        if (panel == null || !panel.IsOpen())
            return;
        panel.m_imgVolume.fillAmount = Mathf.Clamp01((float)volume / MAX_VOLUME);
    }

    public static void closeSpeaker()
    {
        UIManager.HidePanel<PanelSpeechSpeaker>();
    }
}
