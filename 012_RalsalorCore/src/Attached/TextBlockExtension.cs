/*
 * Fills a TextBlock from a string that may hold simple anchor tags and br line-break tags. Each
 * change clears the inlines, turns anchors with an http or https href into blue hyperlinks, and
 * turns everything else into plain runs. Clicking a hyperlink runs RequestNavigate with its
 * address, which starts the address as a process. If that raises Win32Exception, an error dialog
 * is shown through the interaction view model resolved from the Prism container.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Text.RegularExpressions;

using Prism.Commands;
using Prism.Ioc;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Properties;

namespace Ralsalor.Core.Attached
{
    public static class TextBlockExtension
    {
        public static readonly DependencyProperty FormattedTextProperty = DependencyProperty.RegisterAttached(
            "FormattedText",
            typeof(string),
            typeof(TextBlockExtension),
            new PropertyMetadata(string.Empty, TextChanged));

        public static string GetFormattedText(DependencyObject obj)
        {
            return (string)obj.GetValue(FormattedTextProperty);
        }

        public static void SetFormattedText(DependencyObject obj, string value)
        {
            obj.SetValue(FormattedTextProperty, value);
        }

        private static void TextChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // A null value ends here, so the previous inlines stay in place.
            if (!(e.NewValue is string textCandidate))
            {
                return;
            }

            // Attaching the property to anything but a TextBlock throws ArgumentException naming
            // the actual type.
            if (!(sender is TextBlock textBlock))
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture, "Object of type '{0}' does not support {1}", sender.GetType(), "FormattedText"));
            }


            textBlock.Inlines.Clear();

            // The capturing group makes Split keep each whole anchor as its own element. For
            // example, text A, then an anchor, then text C splits into A, the anchor and C. A text
            // that starts with an anchor yields a leading empty part, which is added as an empty
            // run.
            var regex = new Regex($@"(<a href=""https?://[^\s]+"">.*?{"</a>"})", RegexOptions.IgnoreCase);
            var innerTextRegex = new Regex($@"<a href=""(?<link>https?://[^\s]+)"">(?<header>.*?){"</a>"}", RegexOptions.IgnoreCase);
            var newLineRegex = new Regex(@"<br\s?/>", RegexOptions.IgnoreCase);

            foreach (var rawTextPart in regex.Split(textCandidate))
            {
                var innerTextMatch = innerTextRegex.Match(rawTextPart);
                if (!innerTextMatch.Success)
                {
                    // A br tag with or without whitespace before the slash becomes the platform
                    // newline.
                    var raw = newLineRegex.Replace(rawTextPart, Environment.NewLine);

                    textBlock.Inlines.Add(new Run { Text = raw });
                }
                else
                {
                    var link = innerTextMatch.Groups["link"].Value;
                    var hyperlink = new Hyperlink
                    {
                        NavigateUri = new Uri(link),
                        Foreground = new SolidColorBrush(Colors.Blue),
                        Command = new DelegateCommand<string>(RequestNavigate),
                        CommandParameter = link
                    };

                    hyperlink.Inlines.Add(new Run { Text = innerTextMatch.Groups["header"].Value });

                    textBlock.Inlines.Add(hyperlink);
                }
            }
        }

        private static void RequestNavigate(string address)
        {
            try
            {
                Process.Start(new ProcessStartInfo(address));
            }
            catch (Win32Exception)
            {
                var interactionViewModel = ContainerLocator.Current.Resolve<IInteractionViewModel>();
                var cancelable = new CancelableConfirmation
                {
                    Buttons = MessageBoxButton.OK,
                    Icon = MessageBoxImage.Error,
                    Content = Resources.ErrorCannotStartBrowserGeneric + Environment.NewLine + address
                };

                interactionViewModel.ShowConfirmationDialog(cancelable);
            }
        }
    }
}
