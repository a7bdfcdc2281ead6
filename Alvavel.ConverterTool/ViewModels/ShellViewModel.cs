using Caliburn.Micro;
using iText.IO.Image;
using iText.Kernel.Font;
using iText.Kernel.Pdf;
using iText.Layout;
using iText.Layout.Element;
using iText.Layout.Properties;
using Microsoft.Win32;
using NLog;
using Alvavel.ConverterTool.Abstract;
using Alvavel.ConverterTool.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Alvavel.ConverterTool.ViewModels
{
    /// <summary>
    /// View model for the main window: loads text, turns it into picture cards and exports them to
    /// PDF. It keeps two parallel lists, lowercase regex matches for the picture lookup and
    /// the original text of each match, with its punctuation, for the card captions.
    /// </summary>
    public class ShellViewModel : Screen
    {
        #region Поля
        private IWindowManager _windowManager;
        private IWordClient _wordClient;
        private string _textArea;
        private bool _isConverted;
        private List<WordItem> _convertedWords;
        private Dictionary<string, string> _links;
        private List<string> _pictureList;
        private List<string> _words;
        private Logger logger = NLog.LogManager.GetCurrentClassLogger();
        #endregion

        #region Конструктор
        public ShellViewModel(IWindowManager windowManager, IWordClient wordClient)
        {
            _windowManager = windowManager;
            _wordClient = wordClient;
        }
        #endregion

        #region Свойства
        public string TextArea
        {
            get { return _textArea; }
            set
            {
                _textArea = value;
                NotifyOfPropertyChange(() => TextArea);
            }
        }

        public List<WordItem> ConvertedWords
        {
            get { return _convertedWords; }
            set
            {
                _convertedWords = value;
                NotifyOfPropertyChange(() => ConvertedWords);
            }
        }

        public bool IsConverted
        {
            get { return _isConverted; }
            set
            {
                _isConverted = value;
                NotifyOfPropertyChange(() => IsConverted);
            }
        }
        #endregion

        #region Методы
        /// <summary>
        /// Выбор файла для перевода
        /// </summary>
        public void OpenText()
        {
            var dialog = new OpenFileDialog();
            dialog.Filter = "Text|*.txt";
            dialog.InitialDirectory = Directory.GetCurrentDirectory() + "\\Texts";
            bool? result = dialog.ShowDialog();

            if (result == true)
            {
                // Text files are read as Windows-1251, so a UTF-8 file will show garbled Cyrillic.
                TextArea = File.ReadAllText(dialog.FileName, System.Text.Encoding.GetEncoding(1251));
            }
        }

        /// <summary>
        /// Открытие диалогового окна для добавления слова в БД
        /// </summary>
        public void AddWord()
        {
            _windowManager.ShowDialog(new AddWordDetailsViewModel(_wordClient));
        }

        /// <summary>
        /// Условия активности компонентов
        /// </summary>
        public bool CanConvert(string textArea)
        {
            // Checks the bound property, not the argument, so the button state follows whatever
            // TextArea holds at the time Caliburn asks.
            return !string.IsNullOrWhiteSpace(TextArea);
        }

        /// <summary>
        /// Конвертирование текста
        /// </summary>
        public void Convert(string textArea)
        {
            // Passes TextArea rather than the action argument, so both always refer to the same
            // text.
            ConvertToCards(TextArea);
        }

        /// <summary>
        /// Добавление слов из текста в список
        /// </summary>
        private void ConvertToCards(string textToConvert)
        {
            //Шаблон регулярного выражения для выражения разрешающего ввод русских символов
            string pattern = @"[А-ЯЁа-яё]\.[А-ЯЁа-яё]\.|\w*[А-ЯЁа-яё0-9-]+\w*|\w*[—–-]\w*";

            //Находим совподающее с шаблоном
            MatchCollection matches = new Regex(pattern).Matches(textToConvert);

            //Добавляем слова в список
            _pictureList = new List<string>();
            //Список нужен для сохранения оригинального текста, чтобы можно было записать его в файл формата .pdf
            _words = new List<string>();
            int start = 0;

            // Matches are lowercased so that the dictionary lookup does not depend on
            // capitalisation.
            foreach (Match match in matches)
            {
                _pictureList.Add(match.Value.ToLowerInvariant());
                //Подпись - совпадение вместе со знаками вокруг него до пробела или соседнего совпадения
                Match next = match.NextMatch();
                int from = match.Index, to = match.Index + match.Length, limit = next.Success ? next.Index : textToConvert.Length;
                while (from > start && !char.IsWhiteSpace(textToConvert[from - 1])) from--;
                while (to < limit && !char.IsWhiteSpace(textToConvert[to])) to++;
                _words.Add(textToConvert.Substring(from, to - from));
                start = to;
            }

            // CreateList reads _pictureList and _words, so both have to be filled before it runs.
            CreateList();
        }

        /// <summary>
        /// Создание списка с изображениями
        /// </summary>
        private void CreateList()
        {
            //Попытка создать список карточек
            try
            {
                //Инициализация списка
                List<WordItem> imageList = new List<WordItem>();

                //Получение директории
                string location = Directory.GetCurrentDirectory();

                //Запрашиваем ссылки по словам
                _links = _wordClient.GetFormLinks(_pictureList);

                //Первоначальное значение
                int i = 0;

                //Проверяем есть ли слова в списке слов, так как это мои карточки
                foreach (string value in _pictureList)
                {
                    // Card captions come from _words through a separate counter i, while the loop
                    // walks the regex matches. ConvertToCards adds one caption per match, so the
                    // two lists line up. For example, "А.С.Пушкин," gives "А.С." and "Пушкин,".
                    if (_links.ContainsKey(value))
                    {
                        //Находим картинку
                        string pictureName = _links[value];
                        // A word that has a link but no file on disk falls back to the placeholder
                        // 0.png, just like a word with no link.
                        imageList.Add(new WordItem()
                        {
                            Text = _words[i++],
                            Image = File.Exists(location + "\\Pictograms\\" + pictureName) ? new BitmapImage(new Uri(location + "\\Pictograms\\" + pictureName)) : new BitmapImage(new Uri(location + "\\Pictograms\\0.png")) //0.png заглушка
                        });
                    }
                    else
                    {
                        //Иначе изображение заглушка
                        imageList.Add(new WordItem()
                        {
                            Text = _words[i++],
                            Image = new BitmapImage(new Uri(location + "\\Pictograms\\0.png")) //0.png заглушка
                        });
                    }
                }

                //Прогружаем на форму список
                ConvertedWords = new List<WordItem>(imageList);
                // Set only after the list has been assigned, so the UI never shows the converted
                // state with the previous list.
                IsConverted = true;
            }
            //Обработка исключений
            catch(Exception ex)
            {
                // Any failure during lookup or image loading is logged, and the card list is left
                // as it was.
                logger.Error(ex);
                MessageBox.Show("Ой! Что-то пошло не так. Отправьте лог файл разработчику.", "Непредвиденная ошибка", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }
        /// <summary>
        /// Сброс сконвертированных слов
        /// </summary>
        public void RemoveConvertedWords()
        {
            // Clearing the list and the flag together puts the view back into its pre-conversion
            // state.
            ConvertedWords = null;
            IsConverted = false;
        }

        /// <summary>
        /// Экспорт в .pdf
        /// </summary>
        public void Export()
        {
            // Export reuses _pictureList, _links and _words from the last conversion, so the view
            // enables the Export button only while IsConverted is true.
            var saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "PDF (*.pdf)|*.pdf";

            bool? result = saveFileDialog.ShowDialog();

            if (result == true)
            {
                // Disposing the writer and the PdfDocument is what writes the file out. Document
                // is not disposed on its own, so the table has to be added inside these blocks.
                using (PdfWriter pdfWriter = new PdfWriter(saveFileDialog.FileName))
                {
                    using (PdfDocument pdfDocument = new PdfDocument(pdfWriter))
                    {
                        //Инициализация документа
                        Document document = new Document(pdfDocument);

                        //Инициализация шрифта
                        PdfFont font = PdfFontFactory.CreateFont("c:/windows/fonts/arial.ttf", "CP1251", true);
                        // Arial is loaded from the fixed Windows fonts path with CP1251 encoding
                        // and embedded in the file, so Cyrillic captions render. The export fails
                        // on a system without that file.
                        document.SetFont(font);

                        //таблица с 5 столбцами
                        Table table = new Table(5);

                        string location = Directory.GetCurrentDirectory();
                        ImageData imageData;

                        // The caption index follows the same pairing with _words as in CreateList,
                        // so the PDF shows the same captions as the preview.
                        int i = 0;
                        foreach (String value in _pictureList)
                        {
                            //Проверка на наличие слов в списке ссылок на картинки
                            if (_links.ContainsKey(value))
                            {
                                //Получение названия картинки
                                string pictureName = _links[value];
                                //Проверка наличия картинки, получение и добавление в документ картинки
                                imageData = File.Exists(location + "\\Pictograms\\" + pictureName) ? ImageDataFactory.Create(new Uri(location + "\\Pictograms\\" + pictureName)) : ImageDataFactory.Create(new Uri(location + "\\Pictograms\\0.png")); //0.png заглушка
                            }
                            else
                            {
                                //Иначе заглушка
                                imageData = ImageDataFactory.Create(new Uri(location + "\\Pictograms\\0.png")); //0.png заглушка
                            }

                            //Создание изображения в документе
                            Image img = new Image(imageData).ScaleAbsolute(100, 100);
                            //Создание текста
                            Paragraph text = new Paragraph(_words[i++]).SetTextAlignment(iText.Layout.Properties.TextAlignment.CENTER);

                            //Вставка в таблицу
                            Cell cell = new Cell();
                            // The image goes above the caption. Cells fill the 5-column table row
                            // by row, so 12 words give three rows with the last one holding 2
                            // cells.
                            cell.Add(img);
                            cell.Add(text);

                            table.AddCell(cell);
                        }
                        //Вставка таблицы в документ
                        document.Add(table);
                    }
                }
            }
        }

        /// <summary>
        /// Открытие информации о программе
        /// </summary>
        public void About()
        {
            _windowManager.ShowDialog(new AboutViewModel());
        }

        /// <summary>
        /// Закрытие приложения
        /// </summary>
        public void CloseWindow()
        {
            TryClose();
        }
        #endregion
    }
}
