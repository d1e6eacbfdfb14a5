/// <summary>
/// Where a line's speaker stands: alone (the others step back), beside the others, or text only.
/// </summary>
public enum SelectSituation
{
    None,
    Single_Left,
    Single_Right,
    Single_Center,
    Multi_Left,
    Multi_Right,
    Multi_Center,
    TextOnly,
}
