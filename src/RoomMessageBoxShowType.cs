/// <summary>
/// Three room message box kinds with implicit values 0, 1 and 2.
/// </summary>
public enum RoomMessageBoxShowType
{
    Death,
    Polic,
    PingAnYe,
    
}
