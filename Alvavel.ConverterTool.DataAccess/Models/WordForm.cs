namespace Alvavel.ConverterTool.DataAccess.Models
{
    /// <summary>
    /// Row of the WordForms table: a form of the word that WordId points to.
    /// </summary>
    public class WordForm
    {
        public int Id { get; set; }
        public int WordId { get; set; }
        public string Text { get; set; }
        public Word Word { get; set; }
    }
}
