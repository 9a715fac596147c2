/// <summary>
/// One photo of an album. index is its key in the album and its slot on screen.
/// </summary>
public class UserPhoto
{
    public int index;
    public PhotoState State;
    public string URL;

    public UserPhoto(int index, PhotoState state, string url)
    {
        this.index = index;
        State = state;
        URL = url;
    }
}
