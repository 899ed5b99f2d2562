using UnityEngine;

/// <summary>
/// The game's message window: it shows the last message it was given.
/// </summary>
public class MessageWindow : MonoBehaviour
{
    public static MessageWindow Instance = null;

    public string message = string.Empty;

    void Awake()
    {
        Instance = this;
    }

    public void ShowMessage(string text)
    {
        message = text;
        Debug.Log(text);
    }
}
