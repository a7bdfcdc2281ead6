/*
 * Contract for words: list them, add one, delete by id, and save a link, which takes a whole Word.
 */
using Alvavel.ConverterTool.Abstract.Models;
using System.Collections.Generic;

namespace Alvavel.ConverterTool.Abstract
{
    public interface IWordService
    {
        List<Word> List();

        Word AddWord(Word word);

        Word SaveLink(Word word);

        void Delete(int wordId);
    }
}
