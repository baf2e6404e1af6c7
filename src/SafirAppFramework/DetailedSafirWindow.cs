/*
 * Builds a two-column window from a SafirAppDefinition, with a sidebar list of modules on the left
 * and a scrolling content panel on the right. Selecting a module rebuilds that panel. A module
 * with a custom builder supplies its own panel; any other module gets a generic editor with a
 * field form, New/Save/Delete buttons and a read-only grid. The grid, the form and the button
 * handlers all share the one list that the window's SafirDataStore returns for the module. Edits
 * change that list in place, and each Save or Delete writes the whole store back to its file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

namespace SafirAppFramework
{
    public class DetailedSafirWindow : Window
    {
        /// <summary>
        /// Static dark-theme brushes, so every window and every module view reuse the same
        /// instances.
        /// </summary>
        private static readonly Brush PanelBrush = new SolidColorBrush(Color.FromRgb(30, 41, 59));
        private static readonly Brush ControlBrush = new SolidColorBrush(Color.FromRgb(51, 65, 85));
        private static readonly Brush MutedBrush = new SolidColorBrush(Color.FromRgb(148, 163, 184));

        private readonly SafirAppDefinition definition;
        private readonly SafirDataStore store;
        private readonly Brush accentBrush;
        /// <summary>
        /// The one content panel for all modules; ShowModule clears it and fills it again on each
        /// switch.
        /// </summary>
        private readonly StackPanel modulePanel = new StackPanel { Margin = new Thickness(28, 24, 28, 24) };

        public DetailedSafirWindow(SafirAppDefinition definition)
        {
            this.definition = definition;
            // The store is opened once per window, so every module reads and writes the same file,
            // for example %AppData%\AppName\DataFileName.
            store = new SafirDataStore(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), definition.AppName, definition.DataFileName));
            // AccentColor must be text that ColorConverter can parse, such as "#F59E0B" or "Gold";
            // a value it cannot parse throws here, and the window is not built.
            accentBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(definition.AccentColor));
            // Gives, for example, Brand "X", Title "Y" and AppVersion "2.1" the title "X – Y
            // v2.1".
            Title = definition.Brand + " – " + definition.Title + " v" + definition.AppVersion;
            Width = 1280;
            Height = 820;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Background = new SolidColorBrush(Color.FromRgb(15, 23, 42));

            StackPanel sidebar = new StackPanel { Margin = new Thickness(18) };
            sidebar.Children.Add(new TextBlock { Text = definition.Brand, FontSize = 20, FontWeight = FontWeights.Bold, Foreground = accentBrush, Margin = new Thickness(0, 0, 0, 6) });
            sidebar.Children.Add(new TextBlock { Text = definition.Subtitle, Foreground = MutedBrush, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 20) });
            ListBox menu = new ListBox { Background = Brushes.Transparent, Foreground = Brushes.White, BorderThickness = new Thickness(0) };
            foreach (SafirModuleDefinition module in definition.Modules)
            {
                // Tag carries the module object, so the selection handler gets it back without
                // looking it up by title; WorkflowHint becomes the tooltip.
                menu.Items.Add(new ListBoxItem { Content = module.Title, ToolTip = module.WorkflowHint, Tag = module, Padding = new Thickness(10, 8, 10, 8) });
            }
            // Each selection change rebuilds the content panel from the chosen item's module.
            menu.SelectionChanged += (s, e) => ShowModule((SafirModuleDefinition)((ListBoxItem)menu.SelectedItem).Tag);
            sidebar.Children.Add(menu);

            ScrollViewer scroll = new ScrollViewer { Content = modulePanel, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
            // The scroll viewer goes in column 1; the sidebar Border sets no column and stays in
            // column 0.
            Grid.SetColumn(scroll, 1);
            Grid root = new Grid();
            // The sidebar column is fixed at 270 pixels, and the second column takes all remaining
            // width.
            root.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(270) });
            root.ColumnDefinitions.Add(new ColumnDefinition());
            root.Children.Add(new Border { Background = PanelBrush, Child = sidebar });
            root.Children.Add(scroll);
            Content = root;
            // Setting the index after the handler is attached fires SelectionChanged, so the first
            // module is shown as soon as the window opens.
            menu.SelectedIndex = 0;
        }

        /// <summary>
        /// A custom builder receives the emptied panel and this window and takes over the view
        /// completely. Otherwise the method builds a generic editor over the module's record list.
        /// </summary>
        private void ShowModule(SafirModuleDefinition module)
        {
            modulePanel.Children.Clear();
            if (module.CustomViewBuilder != null)
            {
                module.CustomViewBuilder(modulePanel, this);
                return;
            }

            // This is the store's own list, not a copy, so adding to it or removing from it below
            // changes what store.Save writes.
            List<Dictionary<string, string>> records = store.GetRecords(module.Key);
            modulePanel.Children.Add(new TextBlock { Text = module.Title, FontSize = 22, FontWeight = FontWeights.Bold, Foreground = Brushes.White, Margin = new Thickness(0, 0, 0, 6) });
            modulePanel.Children.Add(new TextBlock { Text = module.Subtitle, Foreground = MutedBrush, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 16) });
            // The text stays empty until refresh sets it to the record count.
            TextBlock metric = new TextBlock { FontSize = 16, FontWeight = FontWeights.Bold, Foreground = accentBrush, Margin = new Thickness(0, 0, 0, 16) };
            modulePanel.Children.Add(metric);

            Style headerStyle = new Style(typeof(DataGridColumnHeader));
            headerStyle.Setters.Add(new Setter(Control.BackgroundProperty, ControlBrush));
            headerStyle.Setters.Add(new Setter(Control.PaddingProperty, new Thickness(8, 6, 8, 6)));
            DataGrid grid = new DataGrid
            {
                ItemsSource = records,
                AutoGenerateColumns = false,
                IsReadOnly = true,
                SelectionMode = DataGridSelectionMode.Single,
                HeadersVisibility = DataGridHeadersVisibility.Column,
                ColumnHeaderStyle = headerStyle,
                Background = PanelBrush,
                RowBackground = PanelBrush,
                Foreground = Brushes.White,
                BorderThickness = new Thickness(0),
                Margin = new Thickness(0, 16, 0, 0)
            };

            WrapPanel form = new WrapPanel();
            // The inputs are keyed by field Key, and Add throws on a repeated key, so field keys
            // must be unique within a module.
            Dictionary<string, Control> inputs = new Dictionary<string, Control>();
            foreach (SafirFieldDefinition field in module.Fields)
            {
                Control input = CreateInput(field);
                StackPanel cell = new StackPanel { Margin = new Thickness(0, 0, 14, 12) };
                // A required field's label gets a trailing star, so "Ad" becomes "Ad *".
                cell.Children.Add(new TextBlock { Text = field.Required ? field.Label + " *" : field.Label, Foreground = MutedBrush, Margin = new Thickness(0, 0, 0, 4) });
                cell.Children.Add(input);
                form.Children.Add(cell);
                inputs.Add(field.Key, input);
                // The indexer path reads the dictionary entry; for Key "Ayar" the binding path is
                // "[Ayar]".
                grid.Columns.Add(new DataGridTextColumn { Header = field.Label, Binding = new Binding("[" + field.Key + "]") });
            }
            modulePanel.Children.Add(form);

            // A plain List raises no change notifications, so the grid only shows rows added or
            // removed by the handlers after Items.Refresh. The metric then reads, for example,
            // "Label: 3".
            Action refresh = () =>
            {
                grid.Items.Refresh();
                metric.Text = module.MetricLabel + ": " + records.Count;
            };
            // Selecting a row copies its values into the form, and clearing the selection empties
            // the form.
            grid.SelectionChanged += (s, e) => FillForm(inputs, grid.SelectedItem as Dictionary<string, string>);

            Button newButton = CreateButton("Yeni " + module.SingularName, ControlBrush);
            // Clearing the selection makes the next Save append a new record instead of
            // overwriting the row that was selected.
            newButton.Click += (s, e) =>
            {
                grid.UnselectAll();
                FillForm(inputs, null);
            };
            Button saveButton = CreateButton("Kaydet", accentBrush);
            // Every field is checked in module order, and the first warning stops the save, so
            // nothing is changed or written. If a row is selected, that record is updated in
            // place; otherwise a new record is appended. Every input is written, so each saved
            // record holds one entry per field key.
            saveButton.Click += (s, e) =>
            {
                foreach (SafirFieldDefinition field in module.Fields)
                {
                    string warning = field.Validate(ReadInput(inputs[field.Key]));
                    if (warning != null)
                    {
                        MessageBox.Show(warning, definition.Brand, MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                }
                Dictionary<string, string> record = grid.SelectedItem as Dictionary<string, string>;
                if (record == null)
                {
                    record = new Dictionary<string, string>();
                    records.Add(record);
                }
                foreach (KeyValuePair<string, Control> input in inputs)
                {
                    record[input.Key] = ReadInput(input.Value);
                }
                // Save writes all modules' records, not just this module's.
                store.Save();
                refresh();
                // Selecting the saved record again makes the next Save edit it instead of adding a
                // duplicate.
                grid.SelectedItem = record;
            };
            Button deleteButton = CreateButton("Sil", ControlBrush);
            deleteButton.Click += (s, e) =>
            {
                // With no row selected, Delete does nothing; otherwise it removes that record
                // object from the shared list, saves and refreshes.
                Dictionary<string, string> record = grid.SelectedItem as Dictionary<string, string>;
                if (record == null)
                {
                    return;
                }
                records.Remove(record);
                store.Save();
                refresh();
            };

            StackPanel buttonsPanel = new StackPanel { Orientation = Orientation.Horizontal };
            buttonsPanel.Children.Add(newButton);
            buttonsPanel.Children.Add(saveButton);
            buttonsPanel.Children.Add(deleteButton);
            modulePanel.Children.Add(buttonsPanel);
            // The grid is added after the buttons, so it appears below them.
            modulePanel.Children.Add(grid);
            // The first refresh shows the count of records already loaded from the file.
            refresh();
        }

        /// <summary>
        /// "select" gives a ComboBox over Options and "date" gives a DatePicker. Every other Type,
        /// including "money", "text" and null, gives a TextBox.
        /// </summary>
        private static Control CreateInput(SafirFieldDefinition field)
        {
            if (field.Type == "select")
            {
                return new ComboBox { ItemsSource = field.Options, Width = field.Width };
            }
            if (field.Type == "date")
            {
                return new DatePicker { Width = field.Width };
            }
            return new TextBox { Width = field.Width, Padding = new Thickness(4) };
        }

        /// <summary>
        /// Handles only the three control types that CreateInput makes; any other control would
        /// fail the TextBox cast. TextBox text is trimmed, and DatePicker text is returned exactly
        /// as the picker shows it.
        /// </summary>
        private static string ReadInput(Control input)
        {
            ComboBox comboBox = input as ComboBox;
            if (comboBox != null)
            {
                // When no option is chosen, this returns an empty string, so a required select
                // fails validation.
                return comboBox.SelectedItem as string ?? string.Empty;
            }
            DatePicker datePicker = input as DatePicker;
            return datePicker != null ? datePicker.Text : ((TextBox)input).Text.Trim();
        }

        /// <summary>
        /// A null record or a missing key puts an empty string into that input, which is how New
        /// clears the form.
        /// </summary>
        private static void FillForm(Dictionary<string, Control> inputs, Dictionary<string, string> record)
        {
            foreach (KeyValuePair<string, Control> input in inputs)
            {
                string value;
                if (record == null || !record.TryGetValue(input.Key, out value))
                {
                    value = string.Empty;
                }
                if (input.Value is ComboBox)
                {
                    ((ComboBox)input.Value).SelectedItem = value;
                }
                else if (input.Value is DatePicker)
                {
                    ((DatePicker)input.Value).Text = value;
                }
                else
                {
                    ((TextBox)input.Value).Text = value;
                }
            }
        }

        /// <summary>
        /// Shared button styling; the right margin spaces the buttons in their row.
        /// </summary>
        private static Button CreateButton(string text, Brush background)
        {
            return new Button { Content = text, Background = background, Foreground = Brushes.White, BorderThickness = new Thickness(0), Padding = new Thickness(16, 8, 16, 8), FontWeight = FontWeights.Bold, Margin = new Thickness(0, 0, 10, 0) };
        }
    }
}
