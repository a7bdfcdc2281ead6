namespace Alvavel.ConverterTool.DataAccess.Models
{
    /// <summary>
    /// Row of the Words table: a dictionary word and the file name of its picture.
    /// </summary>
    public class Word
    {
        public int Id { get; set; }
        public string Text { get; set; }
        public string Link { get; set; }
    }
}
