/// <summary>
/// Gender codes, with UNKNOW as the default zero value.
/// </summary>
public enum Gender
{
    UNKNOW = 0,
    MALE = 1,
    FEMALE = 2
}
