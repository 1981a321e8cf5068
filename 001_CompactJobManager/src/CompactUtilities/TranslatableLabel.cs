namespace CompactUtilities
{
    /// <summary>
    /// Label whose Name is its translation key, so a translation pass writes its Text.
    /// </summary>
    public class TranslatableLabel : System.Windows.Forms.Label
    {
        public string TranslationKey { get { return Name; } set { Name = value; } }
    }
}
