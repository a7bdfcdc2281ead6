/*
 * Tests WordClient's dictionary operations end to end against a real SQLite Words.db, in a fresh
 * temporary folder for each test. The constructor points DataDirectory at that folder before
 * building the client, and Dispose deletes the folder with everything in it. The AddWord helper
 * stores a word first and then each of its forms under the returned Id. Several tests build a
 * second client with NewClient to show that a change lives in the database file and not only in
 * one client instance.
 */
using Alvavel.ConverterTool.Abstract.Exceptions;
using Alvavel.ConverterTool.Abstract.Models;
using Alvavel.ConverterTool.Clients;
using Alvavel.ConverterTool.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Alvavel.ConverterTool.Tests
{
    /// <summary>
    /// The dictionary jobs through WordClient over the two services, as the Bootstrapper joins
    /// them, on a real Words.db in a folder of each test's own.
    /// </summary>
    public class WordClientTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly WordClient _client;

        public WordClientTests()
        {
            Directory.CreateDirectory(_folder);
            // Must come before the client's first query, so that |DataDirectory|Words.db resolves
            // to this test's folder and not the program's folder.
            AppDomain.CurrentDomain.SetData("DataDirectory", _folder);
            _client = NewClient();
            _client.ListWords();
        }

        public void Dispose() => Directory.Delete(_folder, true);

        private static WordClient NewClient() => new WordClient(new WordService(), new WordFormsService());

        private Word AddWord(string text, params string[] forms)
        {
            // Forms use the Id of the returned word, which the test below shows is the stored
            // word's Id.
            Word word = _client.AddWord(new Word { Text = text });
            foreach (string form in forms)
                _client.AddForm(new WordForm { WordId = word.Id, Text = form });
            return word;
        }

        [Fact]
        public void GetFormLinksMapsAWordAndItsFormsToTheWordsLink()
        {
            Word cat = AddWord("кот", "кота");
            _client.SaveWordLink(cat.Id, "cat.png");

            // "python" matches no word or form, so it is missing from the result rather than
            // mapped to null.
            var links = _client.GetFormLinks(new List<string> { "кот", "кота", "python" });

            Assert.Equal(new Dictionary<string, string> { ["кот"] = "cat.png", ["кота"] = "cat.png" }, links);
        }

        [Fact]
        public void ListWordsIsSortedByText()
        {
            AddWord("яблоко");
            AddWord("арбуз");

            // "яблоко" was added first yet comes last, so the order is made by ListWords and not
            // by insertion.
            Assert.Equal(new[] { "арбуз", "яблоко" }, NewClient().ListWords().Select(w => w.Text));
        }

        [Fact]
        public void AddWordMakesItsOwnFormReturnsTheStoredWordAndRefusesAnotherWordsForm()
        {
            Word cat = AddWord("кот", "кота");

            // "кот" is listed though only "кота" was added, because adding a word also stores its
            // own text as a form.
            Assert.Equal(new[] { "кот", "кота" }, _client.GetForms(cat.Id).Select(f => f.Text));
            // Adding an existing word returns the stored word with the same Id instead of a second
            // row.
            Assert.Equal(cat.Id, _client.AddWord(new Word { Text = "кот" }).Id);
            Assert.Throws<WordExistsAsFormException>(() => _client.AddWord(new Word { Text = "кота" }));
            Assert.Single(_client.ListWords());
        }

        [Fact]
        public void SaveWordLinkIsSeenByANewClient()
        {
            Word cat = AddWord("кот");

            _client.SaveWordLink(cat.Id, "cat.png");

            Assert.Equal("cat.png", NewClient().ListWords().Single().Link);
        }

        [Fact]
        public void GetFormsIsSortedAndRefusesAnUnknownWord()
        {
            Word cat = AddWord("кот", "коту", "кота");

            Assert.Equal(new[] { "кот", "кота", "коту" }, _client.GetForms(cat.Id).Select(f => f.Text));
            // Only one word exists, so cat.Id + 1 matches none.
            Assert.Throws<ApplicationException>(() => _client.GetForms(cat.Id + 1));
        }

        [Fact]
        public void AddFormRefusesAFormOfAnotherWord()
        {
            AddWord("кот", "кота");
            Word dog = AddWord("пёс");

            Assert.Throws<WordFormAlreadyExistsException>(() => _client.AddForm(new WordForm { WordId = dog.Id, Text = "кота" }));
            Assert.Equal(new[] { "пёс" }, _client.GetForms(dog.Id).Select(f => f.Text));
        }

        [Fact]
        public void DeleteFormAndDeleteWordWithItsForms()
        {
            Word cat = AddWord("кот", "кота", "коту");

            _client.DeleteForm(_client.GetForms(cat.Id).Single(f => f.Text == "коту").Id);
            Assert.Equal(new[] { "кот", "кота" }, _client.GetForms(cat.Id).Select(f => f.Text));

            _client.DeleteWord(cat.Id);
            Assert.Empty(NewClient().ListWords());
            // Deleting the word also removes its remaining forms, so neither text maps to a link.
            Assert.Empty(_client.GetFormLinks(new List<string> { "кот", "кота" }));
        }
    }
}
