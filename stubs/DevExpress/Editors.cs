// Stand-in for DevExpress's WPF editors: each keeps its value in EditValue, and checks and reports
// every change of it through Validate and EditValueChanged. Nothing is drawn beyond what the WPF
// base classes draw.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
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

    public class TextEdit : BaseEdit
    {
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
    }

    public class SpinEdit : TextEdit
    {
        public decimal MinValue { get; set; }
        public bool IsFloatValue { get; set; }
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

    public class ButtonEdit : TextEdit
    {
        public bool ShowEditorButtons { get; set; }
        public bool IsReadOnly { get; set; }
        public Collection<ButtonInfo> Buttons { get; } = new Collection<ButtonInfo>();

#pragma warning disable 67 // the default button is a drawn part, and nothing is drawn here
        public event RoutedEventHandler DefaultButtonClick;
#pragma warning restore 67
    }

    public class CheckEdit : BaseEdit
    {
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool?), typeof(CheckEdit),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((CheckEdit)d).EditValue = e.NewValue));

        public CheckEdit()
        {
            EditValue = false;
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

    public class ComboBoxEdit : BaseEdit
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(ComboBoxEdit));
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeof(ComboBoxEdit),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((ComboBoxEdit)d).OnSelectedItemChanged()));

        public ComboBoxEdit()
        {
            SelectedItems.CollectionChanged += (sender, e) => RefreshData();
        }

        public IEnumerable ItemsSource { get { return (IEnumerable)GetValue(ItemsSourceProperty); } set { SetValue(ItemsSourceProperty, value); } }
        public object SelectedItem { get { return GetValue(SelectedItemProperty); } set { SetValue(SelectedItemProperty, value); } }
        public string DisplayMember { get; set; }
        public bool IsTextEditable { get; set; }
        public object StyleSettings { get; set; }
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
            if (!IsChecked) EditValue = SelectedItem;
            SelectedIndexChanged?.Invoke(this, new RoutedEventArgs());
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
