/*
 * Keeps an in-memory list of words in front of a word service and passes word-form calls straight
 * to a second service. ListWords fills the cache on its first call and re-sorts it by text on
 * every call. AddWord, SaveWordLink and DeleteWord call the service and mirror each change into
 * that cache, so ListWords must run before them. A missing word service is replaced by a new
 * WordService.
 */
using Alvavel.ConverterTool.Abstract;
using Alvavel.ConverterTool.Abstract.Models;
using Alvavel.ConverterTool.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Alvavel.ConverterTool.Clients
{
    public class WordClient : IWordClient
    {
        private IWordService _wordService;
        private IWordFormsService _wordFormsService;
        private List<Word> _wordCache;

        public WordClient(IWordService wordService, IWordFormsService wordFormsService)
        {
            _wordService = wordService;
            _wordFormsService = wordFormsService;
        }

        public List<Word> ListWords()
        {
            if(_wordCache == null)
            {
                if(_wordService == null)
                    _wordService = new WordService();

                _wordCache = _wordService.List();
            }

            // Sorting builds a new list, so a list returned earlier does not see later adds or
            // deletes.
            _wordCache = _wordCache.OrderBy(w => w.Text).ToList();

            return _wordCache;
        }

        public Word AddWord(Word word)
        {
            if (word == null)
                throw new ArgumentNullException();

            if (_wordService == null)
                _wordService = new WordService();

            Word newWord = _wordService.AddWord(word);

            // The Id check keeps the cache free of duplicates when the service returns a word
            // already cached.
            if (_wordCache.FirstOrDefault(w => w.Id == newWord.Id) == null)
                _wordCache.Add(newWord);

            return newWord;
        }

        public Word SaveWordLink(int wordId, string link)
        {
            //Передаем слово с обновленной ссылкой
            Word changedWord = _wordService.SaveLink(new Word() { Id = wordId, Link = link });

            // Only the link is copied onto the cached word; its other fields keep their cached
            // values.
            _wordCache.First(w => w.Id == changedWord.Id).Link = changedWord.Link;

            return changedWord;
        }

        public void DeleteWord(int wordId)
        {
            _wordService.Delete(wordId);
            _wordCache.RemoveAll(w => w.Id == wordId);
        }

        public Dictionary<string, string> GetFormLinks(List<string> words)
        {
            return _wordFormsService.GetLinks(words);
        }

        public List<WordForm> GetForms(int wordId)
        {
            // Forms reach the caller sorted by text, whatever order the service returned.
            return _wordFormsService.GetForms(wordId).OrderBy(f => f.Text).ToList();
        }

        public WordForm AddForm(WordForm wordForm)
        {
            return _wordFormsService.Add(wordForm);
        }

        public void DeleteForm(int wordFormId)
        {
            _wordFormsService.Delete(wordFormId);
        }
    }
}
