using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

namespace Eco.Xaml
{
    /// <summary>
    /// Keeps a rich text box showing a persisted text: each value the binding brings is loaded
    /// into the box's document (as XAML flow content; a text that is not is shown as plain
    /// text); RichTextToString gives the document back in that form for saving.
    /// </summary>
    public class PersistedStringToRichTextConverter : IValueConverter
    {
        private readonly RichTextBox _richTextBox;

        public PersistedStringToRichTextConverter(RichTextBox richTextBox)
        {
            _richTextBox = richTextBox;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            FlowDocument doc = _richTextBox.Document;
            TextRange all = new TextRange(doc.ContentStart, doc.ContentEnd);
            string text = value as string ?? "";
            try
            {
                using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(text)))
                    all.Load(ms, DataFormats.Xaml);
            }
            catch (Exception)
            {
                all.Text = text;
            }
            return 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return RichTextToString();
        }

        public string RichTextToString()
        {
            FlowDocument doc = _richTextBox.Document;
            using (MemoryStream ms = new MemoryStream())
            {
                new TextRange(doc.ContentStart, doc.ContentEnd).Save(ms, DataFormats.Xaml);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }
    }
}
