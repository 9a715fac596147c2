using System;

/// <summary>
/// Shows an error dialog; its "确定" runs onConfirm (which may be null), e.g. a retry.
/// </summary>
public static class GameError
{
    public static void OnGameError(Action onConfirm, string message)
    {
        MessageBox.Open("GameError", message, isOk =>
        {
            if (onConfirm != null)
            {
                onConfirm();
            }
        }, false);
    }
}
