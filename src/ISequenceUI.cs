/// <summary>
/// Exposes a show method and a Closed event that implementers raise.
/// </summary>
interface ISequenceUI
{
    event System.Action Closed;
    void ShowSequenceUI();
}
