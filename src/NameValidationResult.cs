/// <summary>
/// The outcome of a name or phone check in Utils; OK means the check passed.
/// </summary>
public enum NameValidationResult
{
    OK,
    TooShort,
    TooLong,
    IllegalCharacters
}
