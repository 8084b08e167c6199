namespace privaLia.Settings
{
    /// <summary>
    /// Declared without an access modifier, so it is internal to this assembly.
    /// </summary>
    interface IReplacer // For classes in this namespace to replace values from external programs.
    {
        string HexReplaceString();

        string HexSearchString();

        string ToString();
    }
}
