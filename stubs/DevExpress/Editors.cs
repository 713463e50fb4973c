// Stand-in for DevExpress's WPF editors: each keeps its value in EditValue, and checks and reports
// every change of it through Validate and EditValueChanged. Each shows one plain WPF input, kept in
// step with its value both ways.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using DevExpress.Xpf.Editors.Validation;
using DevExpress.XtraEditors.DXErrorProvider;

namespace DevExpress.Xpf.Editors
{
    public enum MaskType { None, Numeric, DateTimeAdvancingCaret }

    public class EditValueChangedEventArgs : EventArgs
    {
        public EditValueChangedEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; private set; }
        public object NewValue { get; private set; }
    }

    public class BaseEdit : ContentControl
    {
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register("EditValue", typeof(object), typeof(BaseEdit),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((BaseEdit)d).OnEditValueChanged(e.OldValue, e.NewValue)));

        public object EditValue { get { return GetValue(EditValueProperty); } set { SetValue(EditValueProperty, value); } }
        public bool AllowNullInput { get; set; }

        public event EventHandler<ValidationEventArgs> Validate;
        public event EventHandler<EditValueChangedEventArgs> EditValueChanged;

        /// <summary>
        /// Validates the new value, shows a validation error as the tooltip, then reports the change.
        /// </summary>
        protected virtual void OnEditValueChanged(object oldValue, object newValue)
        {
            ValidationEventArgs validation = new ValidationEventArgs(newValue);
            Validate?.Invoke(this, validation);
            ToolTip = validation.ErrorContent;
            EditValueChanged?.Invoke(this, new EditValueChangedEventArgs(oldValue, newValue));
        }
    }

    /// <summary>
    /// A text box that shows Text. What the user types sets Text when the box loses the focus or
    /// takes Enter; text that doesn't read as a value is put back as it was.
    /// </summary>
    public class TextEdit : BaseEdit
    {
        public TextEdit()
        {
            TextBox.LostFocus += (sender, e) => OnTextTyped();
            TextBox.PreviewKeyDown += (sender, e) =>
            {
                if (e.Key == Key.Enter) OnTextTyped();
            };
            Content = new DockPanel { Children = { TextBox } };
        }

        protected TextBox TextBox { get; } = new TextBox();
        public string Mask { get; set; }
        public MaskType MaskType { get; set; }
        public bool MaskUseAsDisplayFormat { get; set; }

        /// <summary>
        /// The value as text; setting it sets the value that the text stands for.
        /// </summary>
        public string Text { get { return Convert.ToString(EditValue); } set { EditValue = ParseText(value); } }

        protected virtual object ParseText(string text)
        {
            return text;
        }

        protected override void OnEditValueChanged(object oldValue, object newValue)
        {
            TextBox.Text = Text;
            base.OnEditValueChanged(oldValue, newValue);
        }

        /// <summary>
        /// The editor passes the focus that it is given on to its text box.
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            if (e.OriginalSource == this) TextBox.Focus();
        }

        /// <summary>
        /// Only text that the user changed is read, so a value that its text doesn't hold whole
        /// stays as it is.
        /// </summary>
        private void OnTextTyped()
        {
            if (TextBox.Text == Text) return;
            try
            {
                Text = TextBox.Text;
            }
            catch (Exception e) when (e is FormatException || e is OverflowException)
            {
                TextBox.Text = Text;
            }
        }
    }

    /// <summary>
    /// Its value is a decimal, a whole one unless IsFloatValue.
    /// </summary>
    public class SpinEdit : TextEdit
    {
        public decimal MinValue { get; set; }
        public bool IsFloatValue { get; set; }

        protected override object ParseText(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return null;
            return decimal.Parse(text, IsFloatValue ? NumberStyles.Number : NumberStyles.Integer);
        }
    }

    public class DateEdit : TextEdit
    {
        public DateTime? MinValue { get; set; }
        public DateTime? MaxValue { get; set; }

        protected override object ParseText(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return null;
            return Convert.ToDateTime(text);
        }
    }

    /// <summary>
    /// One more button of a ButtonEdit.
    /// </summary>
    public class ButtonInfo : Button
    {
    }

    /// <summary>
    /// Its text, then a button that raises DefaultButtonClick, then its Buttons.
    /// </summary>
    public class ButtonEdit : TextEdit
    {
        public ButtonEdit()
        {
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal };
            Button defaultButton = new Button { Content = "..." };
            defaultButton.Click += (sender, e) => DefaultButtonClick?.Invoke(this, new RoutedEventArgs());
            buttons.Children.Add(defaultButton);
            Buttons.CollectionChanged += (sender, e) =>
            {
                foreach (ButtonInfo button in e.NewItems) buttons.Children.Add(button);
            };
            DockPanel.SetDock(buttons, Dock.Right);
            ((DockPanel)Content).Children.Insert(0, buttons);
        }

        public bool ShowEditorButtons { get; set; }
        public bool IsReadOnly { get { return TextBox.IsReadOnly; } set { TextBox.IsReadOnly = value; } }
        public ObservableCollection<ButtonInfo> Buttons { get; } = new ObservableCollection<ButtonInfo>();

        public event RoutedEventHandler DefaultButtonClick;
    }

    /// <summary>
    /// A check box bound to IsChecked, with the editor's Content as its caption.
    /// </summary>
    public class CheckEdit : BaseEdit
    {
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool?), typeof(CheckEdit),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((CheckEdit)d).EditValue = e.NewValue));

        public CheckEdit()
        {
            EditValue = false;
            FrameworkElementFactory checkBox = new FrameworkElementFactory(typeof(CheckBox));
            checkBox.SetBinding(ContentProperty, new Binding("Content") { RelativeSource = RelativeSource.TemplatedParent });
            checkBox.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsChecked") { RelativeSource = RelativeSource.TemplatedParent, Mode = BindingMode.TwoWay });
            Template = new ControlTemplate(typeof(CheckEdit)) { VisualTree = checkBox };
        }

        public bool? IsChecked { get { return (bool?)GetValue(IsCheckedProperty); } set { SetValue(IsCheckedProperty, value); } }
        public bool IsThreeState { get; set; }

        public event RoutedEventHandler Unchecked;

        protected override void OnEditValueChanged(object oldValue, object newValue)
        {
            IsChecked = newValue as bool?;
            base.OnEditValueChanged(oldValue, newValue);
            if (IsChecked == false) Unchecked?.Invoke(this, new RoutedEventArgs());
        }
    }

    /// <summary>
    /// Marks a ComboBoxEdit whose value is the list of its checked items.
    /// </summary>
    public class CheckedComboBoxStyleSettings
    {
    }

    /// <summary>
    /// A drop-down whose choice is SelectedItem; with CheckedComboBoxStyleSettings, a list of check
    /// boxes whose checked items are SelectedItems.
    /// </summary>
    public class ComboBoxEdit : BaseEdit
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(ComboBoxEdit),
            new PropertyMetadata((d, e) => ((ComboBoxEdit)d).ShowItems()));
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeof(ComboBoxEdit),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((ComboBoxEdit)d).OnSelectedItemChanged()));

        private readonly ComboBox ComboBox = new ComboBox();
        private readonly StackPanel CheckList = new StackPanel();
        private object CurrentStyleSettings;

        public ComboBoxEdit()
        {
            SelectedItems.CollectionChanged += (sender, e) =>
            {
                foreach (CheckBox check in CheckList.Children) check.IsChecked = SelectedItems.Contains(check.Tag);
                RefreshData();
            };
            // The drop-down loses its selection when its items change; the editor's choice stays.
            ComboBox.SelectionChanged += (sender, e) =>
            {
                if (ComboBox.SelectedItem != null) SelectedItem = ComboBox.SelectedItem;
            };
            Content = ComboBox;
        }

        public IEnumerable ItemsSource { get { return (IEnumerable)GetValue(ItemsSourceProperty); } set { SetValue(ItemsSourceProperty, value); } }
        public object SelectedItem { get { return GetValue(SelectedItemProperty); } set { SetValue(SelectedItemProperty, value); } }
        public string DisplayMember { get { return ComboBox.DisplayMemberPath; } set { ComboBox.DisplayMemberPath = value; } }
        public bool IsTextEditable { get; set; }

        public object StyleSettings
        {
            get { return CurrentStyleSettings; }
            set
            {
                CurrentStyleSettings = value;
                Content = IsChecked ? (object)CheckList : ComboBox;
            }
        }

        public ObservableCollection<object> SelectedItems { get; } = new ObservableCollection<object>();

        public int SelectedIndex
        {
            get { return ItemsSource == null ? -1 : ItemsSource.Cast<object>().ToList().IndexOf(SelectedItem); }
            set { SelectedItem = ItemsSource == null ? null : ItemsSource.Cast<object>().ElementAtOrDefault(value); }
        }

        public event RoutedEventHandler SelectedIndexChanged;

        private bool IsChecked { get { return StyleSettings is CheckedComboBoxStyleSettings; } }

        /// <summary>
        /// A checked combo's value is the list of its checked items, or null when none is checked.
        /// </summary>
        public void RefreshData()
        {
            if (IsChecked) EditValue = SelectedItems.Count > 0 ? SelectedItems.ToList() : null;
        }

        protected override void OnEditValueChanged(object oldValue, object newValue)
        {
            if (!IsChecked) SelectedItem = newValue;
            base.OnEditValueChanged(oldValue, newValue);
        }

        private void OnSelectedItemChanged()
        {
            ComboBox.SelectedItem = SelectedItem;
            if (!IsChecked) EditValue = SelectedItem;
            SelectedIndexChanged?.Invoke(this, new RoutedEventArgs());
        }

        private void ShowItems()
        {
            ComboBox.ItemsSource = ItemsSource;
            ComboBox.SelectedItem = SelectedItem;
            CheckList.Children.Clear();
            if (ItemsSource == null) return;
            foreach (object item in ItemsSource)
            {
                CheckBox check = new CheckBox { Tag = item, IsChecked = SelectedItems.Contains(item) };
                check.SetBinding(ContentProperty, new Binding(DisplayMember) { Source = item });
                check.Checked += (sender, e) =>
                {
                    if (!SelectedItems.Contains(item)) SelectedItems.Add(item);
                };
                check.Unchecked += (sender, e) => SelectedItems.Remove(item);
                CheckList.Children.Add(check);
            }
        }
    }

    /// <summary>
    /// How a grid column edits and shows its values.
    /// </summary>
    public class TextEditSettings
    {
        public string Mask { get; set; }
        public MaskType MaskType { get; set; }
        public bool MaskUseAsDisplayFormat { get; set; }
    }
}

namespace DevExpress.Xpf.Editors.Validation
{
    public class ValidationEventArgs : EventArgs
    {
        public ValidationEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; private set; }
        public object ErrorContent { get; private set; }
        public ErrorType ErrorType { get; private set; }

        public void SetError(object errorContent, ErrorType errorType)
        {
            ErrorContent = errorContent;
            ErrorType = errorType;
        }
    }
}
