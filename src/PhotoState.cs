/// <summary>
/// Photo review status: Reviewing 0, Approval 1, Refused 2.
/// </summary>
public enum PhotoState
{
    Reviewing = 0,
    Approval = 1,
    Refused = 2,
}
