using Alvavel.ConverterTool.Abstract.Models;
using System.Collections.Generic;

namespace Alvavel.ConverterTool.Abstract
{
    /// <summary>
    /// Client-side mirror of both services, under its own method names.
    /// </summary>
    public interface IWordClient
    {
        List<Word> ListWords();
        Word AddWord(Word word);
        Word SaveWordLink(int wordId, string link);
        void DeleteWord(int wordId);


        /// <summary>
        /// Maps each given word to its picture link, resolving inflected forms through their parent
        /// word.
        /// </summary>
        Dictionary<string, string> GetFormLinks(List<string> words);
        List<WordForm> GetForms(int wordId);
        WordForm AddForm(WordForm wordForm);
        void DeleteForm(int wordFormId);
    }
}
