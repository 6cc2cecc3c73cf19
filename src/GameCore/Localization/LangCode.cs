namespace GameCore.Localization
{
    /// <summary>
    /// The languages with a table. LocalizationSelector maps option index i to (LangCode)i, so the
    /// values run 0, 1 in order.
    /// </summary>
    public enum LangCode
    {
        English,
        Russian
    }
}
