/*
 * Reads and edits word forms through WordContext, where each form is a text tied to one word by
 * WordId. Every method opens its own short-lived context, so calls share no state and each change
 * is saved before the method returns. GetLinks maps form texts to the Link of their word, while
 * GetForms and Delete work by id. Add refuses any text that is already a form of some word.
 */
using Alvavel.ConverterTool.Abstract;
using System;
using System.Collections.Generic;
using System.Linq;
using Alvavel.ConverterTool.DataAccess.Models;
using System.Data.Entity;

namespace Alvavel.ConverterTool.Services
{
    public class WordFormsService : IWordFormsService
    {
        public Dictionary<string, string> GetLinks(List<string> words)
        {
            using (WordContext context = new WordContext())
            {
                // The query is deferred, and words.Contains becomes an IN over the given texts, so
                // a text with no stored form is left out of the result.
                var forms = context.Set<WordForm>().Where(f => words.Contains(f.Text));

                // Distinct drops repeated (Text, Link) pairs before ToDictionary, so a text stored
                // twice with the same link gives one key; e.g. forms "cats" and "cat" of a word
                // linked "cat.png" give {"cats": "cat.png", "cat": "cat.png"}.
                return forms.Select(f => new { f.Text, f.Word.Link }).Distinct().ToList().ToDictionary(w => w.Text, w => w.Link);
            }
        }

        public List<Abstract.Models.WordForm> GetForms(int wordId)
        {
            using (WordContext context = new WordContext())
            {
                var words = context.Set<Word>();
                var wordForms = context.Set<WordForm>();

                // The word is looked up first so that an unknown id throws, while a known word
                // with no forms returns an empty list.
                Word word = words.FirstOrDefault(w => w.Id == wordId);
                if (word == null)
                    throw new ApplicationException("No such word in the DB.");

                return wordForms.Where(f => f.WordId == wordId).Select(f => new Abstract.Models.WordForm
                {
                    Id = f.Id,
                    WordId = f.WordId,
                    Text = f.Text
                }).ToList();
            }
        }

        public Abstract.Models.WordForm Add(Abstract.Models.WordForm wordForm)
        {
            using (WordContext context = new WordContext())
            {
                var words = context.Set<Word>();
                var wordForms = context.Set<WordForm>();

                Word word = words.FirstOrDefault(w => w.Id == wordForm.WordId);
                if (word == null)
                    throw new ApplicationException($"No word with id: {wordForm.WordId}");

                // The text is matched against the forms of every word, not only the target word,
                // and only the owning word's text is read, for the message.
                var existingWordForm = wordForms.Where(f => f.Text == wordForm.Text).Select(f => new { f.Word.Text }).FirstOrDefault();
                if (existingWordForm != null)
                    throw new Abstract.Exceptions.WordFormAlreadyExistsException("Форма '" + wordForm.Text + "' уже относится к слову '" +  existingWordForm.Text + "'");

                WordForm toAdd = new WordForm
                {
                    WordId = wordForm.WordId,
                    Text = wordForm.Text
                };

                wordForms.Add(toAdd);
                // Saving makes the store assign toAdd.Id, which is copied into the caller's
                // object; the instance passed in is the one returned.
                context.SaveChanges();

                wordForm.Id = toAdd.Id;

                return wordForm;
            }
        }

        public void Delete(int wordFormId)
        {
            using (WordContext context = new WordContext())
            {
                var wordForms = context.Set<WordForm>();

                WordForm existingForm = wordForms.FirstOrDefault(f => f.Id == wordFormId);
                if (existingForm == null)
                    throw new ApplicationException($"No word form with id: {wordFormId}");

                wordForms.Remove(existingForm);
                context.SaveChanges();
            }
        }
    }
}
