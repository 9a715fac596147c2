/*
 * Keeps a growing text log in a scroll view, which any code can append to through the static
 * AddHistory. Awake stores the instance in messageHistory. A call made before that, or when no
 * instance exists, only writes a red debug line, and the message is dropped. Each append rebuilds
 * the whole text from the StringBuilder, which is never trimmed.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using CALVADOR;

public class MessageHistory : MonoBehaviour
{
    /// <summary>
    /// 文本
    /// </summary>
    private Transform message;

	private ScrollRect scrollRect;

    private StringBuilder stringBuilder = new StringBuilder();


    /// <summary>
    /// The most recently awakened instance wins, so a second MessageHistory replaces the first as
    /// the AddHistory target.
    /// </summary>
    public static MessageHistory messageHistory;

    void Awake()
    {
        messageHistory = this;
		scrollRect = transform.GetOrAdd<ScrollRect>();
        message = transform.Find("Viewport/Content/Text");
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public static void AddHistory(string text)
    {
        if(messageHistory != null)
        {
            messageHistory.AddMessage(text);
        }
        else
        {
            Debug.Log("<color=#FF0000> messageHistory is null</color>");
        }
    }

    private void AddMessage(string text)
    {
		// A value of 0 scrolls the view to the bottom, so the newest line is in view.
		scrollRect.verticalNormalizedPosition = 0;
        stringBuilder.AppendLine(text);
        message.SetText(stringBuilder.ToString());
    }
}
