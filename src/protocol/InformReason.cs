namespace protocol.v2;

// No reason is named in the code: the report screen sends 0..6 as numbers.
public enum InformReason
{
}
