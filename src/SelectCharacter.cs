/// <summary>
/// The speaker of a line. Other and System show no name frame, EMPTY is a blank line, and End
/// marks the line after an event's last one.
/// </summary>
public enum SelectCharacter
{
    Ane,
    Imouto,
    Other,
    System,
    EMPTY,
    End,
}
