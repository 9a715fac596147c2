/// <summary>
/// Runs the macros GameBackend queues before switching world servers ("JOINTEAM id", "FOLLOWFRIEND uid", "ENTERROOM id").
/// </summary>
public static class ClientMacro
{
    public static void DoMacro(string macro)
    {
        string[] parts = macro.Split(' ');
        int id = int.Parse(parts[1]);
        switch (parts[0])
        {
            case "JOINTEAM":
                GameBackend.RequestJoinTeam(id);
                break;
            case "FOLLOWFRIEND":
                GameBackend.RequestFollowFriend(id);
                break;
            case "ENTERROOM":
                GameBackend.RequestEnterRoom(id);
                break;
        }
    }
}
