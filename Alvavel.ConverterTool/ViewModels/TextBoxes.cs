namespace Alvavel.ConverterTool.ViewModels
{
    /// <summary>
    /// Текстбоксы
    /// </summary>
    public enum TextBoxes
    {
        /// <summary>
        /// Слово
        /// </summary>
        Word,
        /// <summary>
        /// Форма слова
        /// </summary>
        WordForm
    }
}
