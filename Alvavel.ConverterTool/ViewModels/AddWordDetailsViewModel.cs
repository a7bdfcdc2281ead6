/*
 * Backs a window for editing a word list. It loads all words from the word client and filters them
 * with a search box. For the selected word it loads, filters, adds and deletes forms, and it sets
 * the word's pictogram. Each list has a full master copy (allWords, allWordForms) and a bound copy
 * that is rebuilt whenever its search text changes. Adds and deletes change the master copy and
 * then reset the search text to refresh the bound copy. Pressing Enter in a focused search box
 * adds that box's text through the matching add method.
 */
using Caliburn.Micro;
using Alvavel.ConverterTool.Abstract;
using Alvavel.ConverterTool.Abstract.Exceptions;
using Alvavel.ConverterTool.Abstract.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace Alvavel.ConverterTool.ViewModels
{
    public class AddWordDetailsViewModel : Screen
    {
        private IWordClient _wordClient;

        private List<Word> allWords;
        private ObservableCollection<Word> words;

        private List<WordForm> allWordForms;
        private ObservableCollection<WordForm> wordForms;

        private Word selectedWord;
        /// <summary>
        /// Tells which search box Enter applies to. It is null while neither box has focus, and
        /// then Enter does nothing.
        /// </summary>
        public TextBoxes? FocusedTextBox { get; set; } = TextBoxes.Word;

        public AddWordDetailsViewModel(IWordClient wordClient)
        {
            _wordClient = wordClient;
            Initialize();
        }

        public ObservableCollection<Word> Words
        {
            get { return words; }
            set
            {
                words = value;
                NotifyOfPropertyChange(() => Words);
            }
        }

        public ObservableCollection<WordForm> WordForms
        {
            get { return wordForms; }
            set
            {
                wordForms = value;
                NotifyOfPropertyChange(() => WordForms);
            }
        }

        public BitmapImage Image
        {
            get
            {
                // Builds the path from the Pictograms folder under the current directory. An empty
                // Link uses "0.png", and a missing file also falls back to "0.png"; for example,
                // Link "cat.png" with no such file shows 0.png.
                if (selectedWord != null)
                {
                    string path = SelectedWord.Link == null ? "0.png" : SelectedWord.Link;
                    if (!File.Exists(Directory.GetCurrentDirectory() + "/Pictograms/" + path))
                        return new BitmapImage(new System.Uri(Directory.GetCurrentDirectory() + "/Pictograms/0.png"));
                    return new BitmapImage(new System.Uri(Directory.GetCurrentDirectory() + "/Pictograms/" + path));
                }
                else return null;
            }
            set
            {
                Image = value;
                NotifyOfPropertyChange(() => Image);
            }
        }

        /// <summary>
        /// Runs once from the constructor, so allWords is filled before any search or add.
        /// </summary>
        private void Initialize()
        {
            allWords = _wordClient.ListWords();
            Words = new ObservableCollection<Word>(allWords);
        }

        #region SearchTextProperties
        private string searchText;
        public string SearchText
        {
            get { return searchText; }
            set
            {
                searchText = value;
                NotifyOfPropertyChange(() => SearchText);
                if (!string.IsNullOrWhiteSpace(SearchText))
                {
                    // The query is trimmed and lowercased, then matched with an ordinal,
                    // case-sensitive Contains against the stored text. For example, " Cat "
                    // becomes "cat" and matches "cat" and "bobcat". Whitespace-only or empty input
                    // shows all words. Both branches sort by Text.
                    Words = new ObservableCollection<Word>(allWords.Where(w => w.Text.Contains(SearchText.ToLowerInvariant().Trim())).OrderBy(w => w.Text).ToList());
                }
                else
                {
                    Words = new ObservableCollection<Word>(allWords.OrderBy(w => w.Text));
                }
            }
        }

        public Word SelectedWord
        {
            get { return selectedWord; }
            set
            {
                selectedWord = value;
                NotifyOfPropertyChange(() => SelectedWord);
                if (SelectedWord != null)
                {
                    // Forms are fetched from the client on every selection change. Clearing
                    // SearchFormText then rebuilds WordForms as a sorted list.
                    allWordForms = _wordClient.GetForms(SelectedWord.Id);
                    WordForms = new ObservableCollection<WordForm>(allWordForms);
                    SearchFormText = string.Empty;
                }
                else
                {
                    WordForms?.Clear();
                }
                // These properties are derived from SelectedWord and have no backing fields, so
                // the bound controls learn of changes only through these notifications.
                NotifyOfPropertyChange(() => IsSearchFormEnabled);
                NotifyOfPropertyChange(() => CanDeleteWord);
                NotifyOfPropertyChange(() => Image);
            }
        }

        public bool CanDeleteWord
        {
            get { return SelectedWord != null; }
            set
            {
                CanDeleteWord = value;
            }
        }

        /// <summary>
        /// Caliburn guard for AddWord. The query is normalised the same way AddWord will store it,
        /// so " Dog " is refused when "dog" is already listed.
        /// </summary>
        public bool CanAddWord(string searchText)
        {
            return
                !string.IsNullOrWhiteSpace(searchText) &&
                Words.FirstOrDefault(w => w.Text == searchText.Trim().ToLowerInvariant()) == null;
        }

        /// <summary>
        /// The finally block clears the search even when the client throws. The exception still
        /// reaches the caller, and CheckPressedKey catches the duplicate case. On success, the word
        /// returned by the client becomes the selection, which loads its forms.
        /// </summary>
        public void AddWord(string searchText)
        {
            try
            {
                Word newWord = new Word { Text = searchText.Trim().ToLowerInvariant() };
                SelectedWord = _wordClient.AddWord(newWord);
            }
            finally
            {
                SearchText = string.Empty;
            }
        }

        /// <summary>
        /// Needs a selected word; CanDeleteWord is the guard. The master list must be pruned while
        /// SelectedWord still holds the deleted id. Clearing SearchText then rebuilds Words without
        /// that word.
        /// </summary>
        public void DeleteWord()
        {
            _wordClient.DeleteWord(SelectedWord.Id);
            allWords.RemoveAll(w => w.Id == SelectedWord.Id);
            SearchText = string.Empty;
            // Runs while allWordForms still holds the old forms, before both form lists are
            // cleared.
            SearchFormText = string.Empty;
            allWordForms?.Clear();
            WordForms?.Clear();
        }

        /// <summary>
        /// Needs a selected word. The chosen file is copied into the Pictograms folder, overwriting
        /// a file of the same name, unless it was picked from that folder already. Only the bare
        /// file name is saved as the word's link.
        /// </summary>
        public void ChoseImage()
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.Title = "Select a picture";
            dialog.InitialDirectory = Directory.GetCurrentDirectory() + $"\\Pictograms";
            dialog.Filter = "All supported graphics|*.jpg;*.jpeg;*.png|" +
                            "JPEG (*.jpg;*.jpeg)|*.jpg;*.jpeg|" +
                            "Portable Network Graphic (*.png)|*.png";

            bool? result = dialog.ShowDialog();
            if (result == true)
            {
                string filename = dialog.FileName;
                string targetPath = Directory.GetCurrentDirectory() + $"\\Pictograms\\" + dialog.SafeFileName;
                if(filename != targetPath)
                    File.Copy(filename, targetPath, true);
                _wordClient.SaveWordLink(SelectedWord.Id, dialog.SafeFileName);
                // The Image getter rebuilds the bitmap on each read, so this notification is
                // enough to show the new picture.
                NotifyOfPropertyChange(() => Image);
            }
        }
        #endregion

        #region SearchFormTextProperties

        public bool IsSearchFormEnabled
        {
            get => SelectedWord != null;
            set
            {
                IsSearchFormEnabled = value;
            }
        }

        private string searchFormText;

        public string SearchFormText
        {
            get { return searchFormText; }
            set
            {
                searchFormText = value;
                NotifyOfPropertyChange(() => SearchFormText);
                if (!string.IsNullOrWhiteSpace(SearchFormText))
                {
                    // Same rule as SearchText, applied to the selected word's forms. allWordForms
                    // is only filled once a word is selected.
                    WordForms = new ObservableCollection<WordForm>(allWordForms.Where(w => w.Text.Contains(SearchFormText.ToLowerInvariant().Trim())).OrderBy(f => f.Text).ToList());
                }
                else
                {
                    WordForms = new ObservableCollection<WordForm>(allWordForms.OrderBy(f => f.Text));
                }
            }
        }

        private WordForm selectedWordForm;

        public WordForm SelectedWordForm
        {
            get { return selectedWordForm; }
            set
            {
                selectedWordForm = value;
                NotifyOfPropertyChange(() => SelectedWordForm);
                NotifyOfPropertyChange(() => CanDeleteWordForm);
            }
        }

        public bool CanDeleteWordForm
        {
            get { return SelectedWordForm != null; }
            set
            {
                CanDeleteWordForm = value;
            }
        }

        /// <summary>
        /// Guard for AddWordForm; it normalises its input like CanAddWord does.
        /// </summary>
        public bool CanAddWordForm(string searchFormText)
        {
            return
                !string.IsNullOrWhiteSpace(searchFormText) &&
                WordForms.FirstOrDefault(w => w.Text == searchFormText.Trim().ToLowerInvariant()) == null;
        }

        public void AddWordForm(string searchFormText)
        {
            try
            {
                WordForm newWordForm = new WordForm { WordId = SelectedWord.Id, Text = searchFormText.Trim().ToLowerInvariant() };
                // The form is attached to the selected word's id. The saved form from the client
                // goes into the master list, and the finally block then rebuilds WordForms so the
                // form shows.
                allWordForms.Add(_wordClient.AddForm(newWordForm));
            }
            finally
            {
                SearchFormText = string.Empty;
            }
        }

        /// <summary>
        /// Needs a selected form; CanDeleteWordForm is the guard. The master list is pruned before
        /// the search reset rebuilds the view.
        /// </summary>
        public void DeleteWordForm()
        {
            _wordClient.DeleteForm(SelectedWordForm.Id);
            allWordForms.RemoveAll(w => w.Id == SelectedWordForm.Id);
            SearchFormText = string.Empty;
        }
        #endregion

        /// <summary>
        /// Only Return is handled, and only the box with focus is used if its guard passes. The two
        /// duplicate exceptions are shown in a warning box; any other exception propagates.
        /// </summary>
        public void CheckPressedKey(KeyEventArgs keyArgs)
        {
            if (keyArgs.Key == Key.Return)
            {
                if (FocusedTextBox != null && FocusedTextBox == TextBoxes.Word && CanAddWord(SearchText))
                {
                    try
                    {
                        AddWord(SearchText);
                    }
                    catch (WordExistsAsFormException ex)
                    {
                        MessageBox.Show(ex.Message, "Слово уже существует", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                }
                else if (FocusedTextBox != null && FocusedTextBox == TextBoxes.WordForm && CanAddWordForm(SearchFormText))
                {
                    try
                    {
                        AddWordForm(SearchFormText);
                    }
                    catch (WordFormAlreadyExistsException ex)
                    {
                        MessageBox.Show(ex.Message, "Форма уже существует", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                }
            }
        }

        public void GotFocus(TextBox textBox)
        {
            // A box named "SearchText" maps to Word; any other name maps to WordForm.
            FocusedTextBox = textBox.Name == "SearchText" ? TextBoxes.Word : TextBoxes.WordForm;
        }

        public void LostFocus()
        {
            FocusedTextBox = null;
        }
    }
}
