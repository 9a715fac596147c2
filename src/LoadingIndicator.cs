using CALVADOR;

/// <summary>
/// The waiting overlay with a text, in the UI's top layer. Show again only changes the text.
/// </summary>
public class LoadingIndicator : UIBase
{
    static LoadingIndicator current;

    public override UIType GetUIType { get { return UIType.TOP; } }

    public static void Show(string text)
    {
        if (current == null)
        {
            GUIManager.Instance.LoadUI<LoadingIndicator>("LoadingIndicator", script => current = script);
        }
        current.transform.Find("Lbl_msg").SetText(text);
    }

    public static void Hide(bool flag = false)
    {
        if (current != null)
        {
            Destroy(current.gameObject);
            current = null;
        }
    }
}
