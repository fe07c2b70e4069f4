using UnityEngine;

public static class Utils
{
    public const int MinNameLength = 3;
    public const int MaxNameLength = 20;
    public const int MinPhoneDigits = 6;
    public const int MaxPhoneDigits = 13;

    /// <summary>
    /// A name is letters, digits and spaces; the underscore would split a saved result apart.
    /// </summary>
    public static NameValidationResult CheckNameLegality(string name)
    {
        if (name.Trim().Length < MinNameLength)
            return NameValidationResult.TooShort;
        if (name.Length > MaxNameLength)
            return NameValidationResult.TooLong;

        foreach (char c in name)
        {
            if (!char.IsLetterOrDigit(c) && c != ' ')
                return NameValidationResult.IllegalCharacters;
        }
        return NameValidationResult.OK;
    }

    /// <summary>
    /// A phone number is digits after an optional +.
    /// </summary>
    public static NameValidationResult CheckPhoneLegality(string phone)
    {
        string digits = phone.StartsWith("+") ? phone.Substring(1) : phone;

        if (digits.Length < MinPhoneDigits)
            return NameValidationResult.TooShort;
        if (digits.Length > MaxPhoneDigits)
            return NameValidationResult.TooLong;

        foreach (char c in digits)
        {
            if (c < '0' || c > '9')
                return NameValidationResult.IllegalCharacters;
        }
        return NameValidationResult.OK;
    }

    /// <summary>
    /// Encloses the renderers of the object and its children; with none, a point at the object.
    /// </summary>
    public static Bounds GetCombinedRendererBounds(Transform root)
    {
        Renderer[] renderers = root.GetComponentsInChildren<Renderer>();
        if (renderers.Length == 0)
            return new Bounds(root.position, Vector3.zero);

        Bounds bounds = renderers[0].bounds;
        foreach (Renderer renderer in renderers)
            bounds.Encapsulate(renderer.bounds);
        return bounds;
    }
}
