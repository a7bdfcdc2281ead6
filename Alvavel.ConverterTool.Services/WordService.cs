/*
 * Manages the words themselves, each with a Text and a Link, using a new WordContext on every
 * call. AddWord keeps words and forms in step: a new word is also stored as its own first form,
 * and a text already stored as a form is refused, matching the check WordFormsService.Add makes
 * for forms. SaveLink writes only when the link differs, and Delete removes a word together with
 * all its forms. Results are returned as new Abstract.Models.Word objects built from the stored
 * entity values.
 */
using Alvavel.ConverterTool.Abstract;
using System;
using System.Collections.Generic;
using System.Linq;
using Alvavel.ConverterTool.DataAccess.Models;
using System.Data.Entity;
using Alvavel.ConverterTool.Abstract.Exceptions;

namespace Alvavel.ConverterTool.Services
{
    public class WordService : IWordService
    {
        public List<Abstract.Models.Word> List()
        {
            using (WordContext context = new WordContext())
            {
                return context.Set<Word>().Select(w => new Abstract.Models.Word
                {
                    Id = w.Id,
                    Text = w.Text,
                    Link = w.Link
                }).ToList();
            }
        }

        public Abstract.Models.Word AddWord(Abstract.Models.Word word)
        {
            using (WordContext context = new WordContext())
            {
                var words = context.Set<Word>();
                var wordForms = context.Set<WordForm>();               
                // A word with the same text is returned as it is, with no error and without
                // changing its stored Link.
                Word existingWord = words.FirstOrDefault(w => w.Text == word.Text);
                if (existingWord != null)
                {
                    return new Abstract.Models.Word
                    {
                        Id = existingWord.Id,
                        Text = existingWord.Text,
                        Link = existingWord.Link
                    };
                }

                // Only the text of the word owning the matching form is fetched, for use in the
                // exception message.
                string existingForm = wordForms.Where(f => f.Text == word.Text).Select(f => f.Word.Text).FirstOrDefault();
                if (existingForm != null)
                    throw new WordExistsAsFormException("Слово '" + word.Text + "'уже является формой слова '" + existingForm + "'.");
                
                Word toAdd = new Word
                {
                    Text = word.Text,
                    Link = word.Link ?? "0.png"
                };
                words.Add(toAdd);
                // This first save is needed so that toAdd.Id holds the key assigned on insert
                // before the new form uses it as its WordId.
                context.SaveChanges();

                // The base text is stored as a form of its own word, so GetLinks finds it and
                // later adds of that text as a form are refused.
                wordForms.Add(new WordForm
                {
                    WordId = toAdd.Id,
                    Text = toAdd.Text
                });
                context.SaveChanges();

                return new Abstract.Models.Word
                {
                    Id = toAdd.Id,
                    Text = toAdd.Text,
                    Link = toAdd.Link
                };
            }
        }

        public Abstract.Models.Word SaveLink(Abstract.Models.Word word)
        {
            using (WordContext context = new WordContext())
            {
                DataAccess.Models.Word existingWord = context.Set<DataAccess.Models.Word>().FirstOrDefault(w => w.Id == word.Id);
                // When the stored link already equals the given one, no save is made.
                if (existingWord?.Link != word.Link)
                {
                    existingWord.Link = word.Link;
                    context.SaveChanges();
                }

                return new Abstract.Models.Word
                {
                    Id = existingWord.Id,
                    Text = existingWord.Text,
                    Link = existingWord.Link
                };
            }
        }

        public void Delete(int wordId)
        {
            using (WordContext context = new WordContext())
            {
                var words = context.Set<Word>();
                var wordForms = context.Set<WordForm>();

                Word existingWord = words.FirstOrDefault(w => w.Id == wordId);
                if (existingWord == null)
                    throw new ApplicationException($"No word with id: {wordId}");

                // The forms are marked for removal along with the word, and all of them go out in
                // the single SaveChanges below, so no form is left pointing at the deleted word.
                wordForms.RemoveRange(wordForms.Where(f => f.WordId == existingWord.Id));
                words.Remove(existingWord);

                context.SaveChanges();
            }
        }
    }
}
