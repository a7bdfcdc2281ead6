/*
 * Plain data model of a word form: its id, a WordId and text.
 */
namespace Alvavel.ConverterTool.Abstract.Models
{
    public class WordForm
    {
        public int Id { get; set; }
        public int WordId { get; set; }
        public string Text { get; set; }
    }
}
