/// <summary>
/// Three states by value: None 0, InTheHall 1, InTheRoom 2.
/// </summary>
public enum GameState
{
    None = 0,
    InTheHall = 1,
    InTheRoom = 2,
}
