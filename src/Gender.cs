/// <summary>
/// Avatar gender; its int value is the gender dropdown's index.
/// </summary>
public enum Gender
{
    Male,
    Female
}
