/// <summary>
/// One chat message, sent or received.
/// </summary>
public class ChatInformation
{
    public ChatExpand chatExpand;
    public ChatMessageType messageType;
    public string messageBody;
    public int voiceDuration;
    public bool isSelf;
    public bool isRead;
    public string msgID;
}
