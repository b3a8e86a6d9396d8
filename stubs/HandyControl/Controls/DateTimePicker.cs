// Stand-in for HandyControl's DateTimePicker (HandyControl is not served by any package registry).
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("https://handyorg.github.io/handycontrol", "HandyControl.Controls")]

namespace HandyControl.Controls
{
    /// <summary>
    /// A date picker and a time box side by side; SelectedDateTime joins the two.
    /// </summary>
    public class DateTimePicker : ContentControl
    {
        public static readonly DependencyProperty SelectedDateTimeProperty = DependencyProperty.Register(
            nameof(SelectedDateTime), typeof(DateTime?), typeof(DateTimePicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((DateTimePicker)d).ShowValue()));

        /// <summary>The culture in which every picker shows its date (set by the program's language switch).</summary>
        public static string LanguageTag { get; set; } = CultureInfo.CurrentCulture.Name;

        private readonly DatePicker datePicker = new DatePicker { MinWidth = 100 };
        private readonly TextBox timeBox = new TextBox { MinWidth = 60, Text = "00:00:00" };
        private bool showing;

        public DateTimePicker()
        {
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(datePicker);
            panel.Children.Add(timeBox);
            Content = panel;
            datePicker.SelectedDateChanged += (s, e) => TakeValue();
            timeBox.LostFocus += (s, e) => TakeValue();
            Loaded += (s, e) => Language = XmlLanguage.GetLanguage(string.IsNullOrEmpty(LanguageTag) ? "en" : LanguageTag);
        }

        public DateTime? SelectedDateTime
        {
            get => (DateTime?)GetValue(SelectedDateTimeProperty);
            set => SetValue(SelectedDateTimeProperty, value);
        }

        private void TakeValue()
        {
            if (showing || datePicker.SelectedDate == null) return;
            TimeSpan.TryParse(timeBox.Text, out var time);
            SelectedDateTime = datePicker.SelectedDate.Value.Date + time;
        }

        private void ShowValue()
        {
            showing = true;
            datePicker.SelectedDate = SelectedDateTime?.Date;
            timeBox.Text = (SelectedDateTime ?? DateTime.MinValue).ToString("HH:mm:ss");
            showing = false;
        }
    }
}
