/// <summary>
/// The sender's part of a chat message, read from the expand JSON that ChatSendUI.Expand writes.
/// </summary>
public class ChatExpand
{
    public ChatChannel chatChannel;
    public int uid;
    public string Name;
    public ChatGameTag chatGameTag;
    public ChatImageClickInfo chatImageClickInfo;
}
