namespace Alvavel.ConverterTool.Models
{
    /// <summary>
    /// Карточка
    /// </summary>
    public class WordItem
    {
        /// <summary>
        /// Текст на карточке
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// Изображение карточки
        /// </summary>
        public System.Windows.Media.Imaging.BitmapImage Image { get; set; }
    }
}
