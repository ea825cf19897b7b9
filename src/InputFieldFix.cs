using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on an InputField: when an edit ends, the line breaks that the Enter key leaves in the text
/// are removed (from the field too), and the cleaned text is passed to onEndEdit.
/// </summary>
public class InputFieldFix : MonoBehaviour
{
    public event Action<string> onEndEdit;

    private InputField m_input;

    void Awake()
    {
        m_input = GetComponent<InputField>();
        if (m_input != null)
        {
            m_input.onEndEdit.AddListener(OnInputEndEdit);
        }
    }

    void OnDestroy()
    {
        if (m_input != null)
        {
            m_input.onEndEdit.RemoveListener(OnInputEndEdit);
        }
    }

    private void OnInputEndEdit(string text)
    {
        string cleaned = (text ?? "").Replace("\r", "").Replace("\n", "");
        if (m_input != null && m_input.text != cleaned)
        {
            m_input.text = cleaned;
        }
        if (onEndEdit != null)
        {
            onEndEdit(cleaned);
        }
    }
}
