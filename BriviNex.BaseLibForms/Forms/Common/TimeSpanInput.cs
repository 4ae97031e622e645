using System;
using System.Drawing;
using System.Windows.Forms;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Forms.Common
{
    /// <summary>
    /// A control for input of a time span in milliseconds, entered in days, hours, minutes, seconds and
    /// milliseconds, kept within <see cref="MinValue"/>..<see cref="MaxValue"/>, or a disabled value.
    /// </summary>
    public class TimeSpanInput : UserControl
    {
        /// <summary>
        /// The length of each unit in milliseconds, from the largest to the last unit.
        /// </summary>
        private static readonly decimal[] UnitLengths = { 86400000m, 3600000m, 60000m, 1000m, 1m };

        private static readonly string[] UnitNames = { "days", "hours", "minutes", "seconds", "milliseconds" };

        private static readonly string[] UnitSymbols = { "d", "h", "min", "s", "ms" };

        [NotNull]
        private readonly NumericUpDown[] _unitInputs = new NumericUpDown[UnitLengths.Length];

        [NotNull]
        private readonly CheckBox _disabledCheckBox;

        [NotNull]
        private readonly FlowLayoutPanel _panel = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Location = Point.Empty };

        /// <summary>
        /// The value as loaded or last entered, before clamping; the settings are applied to it whenever they change.
        /// </summary>
        private double _value;

        private double _minValue;
        private double _maxValue = Int32.MaxValue;
        private int _lastUnitDecimalPlaces;
        private bool _allowDisabling;
        private double _disabledValue = -1;

        /// <summary>
        /// Set while the inputs are being filled from <see cref="_value"/>, so that their change events are not taken as the user's.
        /// </summary>
        private bool _showing;


        /// <summary>
        /// Initializes a new <see cref="TimeSpanInput"/> control.
        /// </summary>
        public TimeSpanInput()
        {
            for (int i = 0; i < UnitLengths.Length; i++)
            {
                // The first unit takes any count; each other one stays below one of the unit before it.
                _unitInputs[i] = new NumericUpDown
                {
                    Name = UnitNames[i],
                    Width = i == UnitLengths.Length - 1 ? 72 : 52,
                    Maximum = i == 0 ? 99999 : UnitLengths[i - 1] / UnitLengths[i] - 1,
                };
                _unitInputs[i].ValueChanged += Input_Changed;
                _panel.Controls.Add(_unitInputs[i]);
                _panel.Controls.Add(new Label { Text = UnitSymbols[i], AutoSize = true, Padding = new Padding(0, 4, 0, 0) });
            }
            _disabledCheckBox = new CheckBox { Name = "disabled", Text = "Disabled", AutoSize = true, Visible = false };
            _disabledCheckBox.CheckedChanged += Input_Changed;
            _panel.Controls.Add(_disabledCheckBox);
            Controls.Add(_panel);
            ShowValue();
        }


        /// <summary>
        /// Gets or sets the value in milliseconds. It reads <see cref="DisabledValue"/> when disabled, and
        /// otherwise the entered time span, rounded to <see cref="LastUnitDecimalPlaces"/> and clamped to
        /// <see cref="MinValue"/>..<see cref="MaxValue"/>.
        /// </summary>
        public double Value
        {
            get { return ReadInputs(); }
            set { _value = value; ShowValue(); }
        }

        /// <summary>
        /// Gets or sets the smallest value accepted, in milliseconds.
        /// </summary>
        public double MinValue
        {
            get { return _minValue; }
            set { _minValue = value; ShowValue(); }
        }

        /// <summary>
        /// Gets or sets the largest value accepted, in milliseconds.
        /// </summary>
        public double MaxValue
        {
            get { return _maxValue; }
            set { _maxValue = value; ShowValue(); }
        }

        /// <summary>
        /// Gets or sets the number of decimal places of the last unit (milliseconds).
        /// </summary>
        public int LastUnitDecimalPlaces
        {
            get { return _lastUnitDecimalPlaces; }
            set { _lastUnitDecimalPlaces = value; ShowValue(); }
        }

        /// <summary>
        /// Gets or sets whether the user may pick "disabled" instead of a time span.
        /// </summary>
        public bool AllowDisabling
        {
            get { return _allowDisabling; }
            set { _allowDisabling = value; ShowValue(); }
        }

        /// <summary>
        /// Gets or sets the value that stands for "disabled".
        /// </summary>
        public double DisabledValue
        {
            get { return _disabledValue; }
            set { _disabledValue = value; ShowValue(); }
        }


        private double Clamp(double value)
        {
            return Math.Min(_maxValue, Math.Max(_minValue, Math.Round(value, _lastUnitDecimalPlaces)));
        }

        private double ReadInputs()
        {
            if (_allowDisabling && _disabledCheckBox.Checked)
                return _disabledValue;
            decimal total = 0;
            for (int i = 0; i < UnitLengths.Length; i++)
                total += _unitInputs[i].Value * UnitLengths[i];
            return Clamp((double) total);
        }

        /// <summary>
        /// Fills the inputs from <see cref="_value"/> under the current settings.
        /// </summary>
        private void ShowValue()
        {
            _showing = true;
            try
            {
                bool disabled = _allowDisabling && _value.Equals(_disabledValue);
                _disabledCheckBox.Visible = _allowDisabling;
                Size = _panel.PreferredSize;
                _disabledCheckBox.Checked = disabled;
                // While disabled, the inputs rest at the smallest value, which is taken when the user enables again.
                decimal rest = (decimal) Clamp(disabled ? _minValue : _value);
                int last = UnitLengths.Length - 1;
                for (int i = 0; i < UnitLengths.Length; i++)
                {
                    NumericUpDown input = _unitInputs[i];
                    input.Enabled = !disabled;
                    decimal count = Math.Floor(rest / UnitLengths[i]);
                    if (i == last)
                    {
                        input.DecimalPlaces = _lastUnitDecimalPlaces;
                        input.Maximum = UnitLengths[i - 1] - 1m / (decimal) Math.Pow(10, _lastUnitDecimalPlaces);
                        count = rest;
                    }
                    input.Value = Math.Min(count, input.Maximum);
                    rest -= count * UnitLengths[i];
                }
            }
            finally
            {
                _showing = false;
            }
        }

        private void Input_Changed([NotNull] object sender, [NotNull] EventArgs e)
        {
            if (_showing)
                return;
            // The entry is taken as the new value, and shown again so that a value out of range is seen clamped.
            _value = ReadInputs();
            ShowValue();
        }
    }
}
