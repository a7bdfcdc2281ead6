/*
 * Plain data model of a word: numeric id, text and link.
 */
namespace Alvavel.ConverterTool.Abstract.Models
{
    public class Word
    {
        public int Id { get; set; }
        public string Text { get; set; }
        public string Link { get; set; }
    }
}
