namespace protocol.v2;

// No id is named in the code: 1000 shows the notify's text, any other id is localised by its number.
public enum AlertType
{
}
