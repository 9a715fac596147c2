/// <summary>
/// Called by Launcher once the game config is loaded: sets up the network and shows the first
/// screen.
/// </summary>
public static class Bootstrap
{
    public static void StartGame()
    {
        GameBackend.RegisterAllMessage(NetworkLayer.Instance);
        GameMode.ChangeGameMode<LogonMode>();
        SelectionPlatformUI.ShowUI();
    }
}
