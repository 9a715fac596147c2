using UnityEngine;

/// <summary>
/// Chat text with inline "::NN" image codes. The text is shown on this object's Text with the codes
/// left in it as they are.
/// </summary>
public class TuWenHunPai : MonoBehaviour
{
    public void InputText(string text, ChatImageClickInfo clickInfo)
    {
        transform.SetText(text);
    }
}
