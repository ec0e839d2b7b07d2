/// <summary>
/// One saved reading: its time and orientation, two angle strings with their unit, four direction
/// flags and two zero-relative strings.
/// </summary>
[System.Serializable]
public class RecordItem
{
    public string RecordDateTime;
    public string Orientation;
    public string MainAngle;
    public string SecondAngle;
    public string Unit;
    public bool MainRightDir;
    public bool MainLeftDir;
    public bool SecondUpDir;
    public bool SecondDownDir;
    public string MainZeroRelative;
    public string SecondZeroRelative;
}
