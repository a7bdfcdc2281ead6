/*
 * Contract for word forms: map a list of words to links, list one word's forms, add one, delete by
 * id.
 */
using Alvavel.ConverterTool.Abstract.Models;
using System.Collections.Generic;

namespace Alvavel.ConverterTool.Abstract
{
    public interface IWordFormsService
    {
        Dictionary<string, string> GetLinks(List<string> words);
        List<WordForm> GetForms(int wordId);
        WordForm Add(WordForm wordForm);
        void Delete(int wordFormId);
    }
}
