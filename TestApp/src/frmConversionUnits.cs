/*
 * Shows a dialog listing metric-to-imperial conversion factors taken from MFireConvert. The
 * constructor builds the whole table as one string of padded rows and puts it in a single
 * auto-sized label. Each factor is shown as a plain decimal, as a fixed-width number, or in the
 * "0.xxxxeN" notation from ConvertToScientificNotation. On load the label switches to a monospaced
 * font so the padded columns line up, and the form is resized around it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MFireDLL;

namespace TestApp
{
    public class frmConversionUnits : Form
    {
        //Conversion, Metric, Factor, Imperial
        private const string CONVERSION_FORMAT_STRING = "\r\n  {0,-55} {1,15}   {2,-12}   {3,15}   ";
        /// <summary>
        /// Keeps at least one integer digit and up to four decimals, and drops trailing zeros:
        /// 12.345678 gives "12.3457" and 2.5 gives "2.5".
        /// </summary>
        private const string UNITS_DECIMAL_FORMAT = "{0:###0.####}";

        private Label lblConversionInfo;
        private Button btnOK;
        private IContainer components = null;

        public frmConversionUnits()
        {
            InitializeComponent();
            // The header and dashed rows use the same format string as the data, so they line up
            // with it. The temperature row shows a formula instead of a factor, and the two values
            // passed in unformatted get default number formatting.
            lblConversionInfo.Text =
                String.Format(CONVERSION_FORMAT_STRING, "Conversion", "   Metric  *", "Factor", "=    Imperial  ") +
                String.Format(CONVERSION_FORMAT_STRING, "----------", "------------", "------", "---------------") +
                String.Format(CONVERSION_FORMAT_STRING, "Thermal Conductivity", "W/m*deg.C",
                        String.Format(UNITS_DECIMAL_FORMAT, MFireConvert.THERMAL_CONDUCTIVITY_CONV_FACTOR), "btu/hr*ft*deg.F") +
                String.Format(CONVERSION_FORMAT_STRING, "Thermal Diffusivity", "m2/sec",
                        (ConvertToScientificNotation(MFireConvert.THERMAL_DIFFUSIVITY_CONV_FACTOR)), "ft2/hr") +
                String.Format(CONVERSION_FORMAT_STRING, "Friction Factor", "kg/m3",
                        (ConvertToScientificNotation(MFireConvert.FRICTION_FACTOR_CONV_FACTOR)), "lbm*min2/ft4") +
                String.Format(CONVERSION_FORMAT_STRING, "Resistance", "N*sec2/m8",
                        (ConvertToScientificNotation(MFireConvert.RESISTANCE_CONV_FACTOR)), "IN. W.G./cfm2") +
                String.Format(CONVERSION_FORMAT_STRING, "Pascals to Inch Water Gauge", "Pa",
                        (ConvertToScientificNotation(MFireConvert.PASCALS_TO_INCH_WATER_GAUGE)), "in. wg") +
                String.Format(CONVERSION_FORMAT_STRING, "Meters to Feet", "m", 
                        String.Format(UNITS_DECIMAL_FORMAT, MFireConvert.METERS_TO_FEET), "ft") +
                String.Format(CONVERSION_FORMAT_STRING, "Kilograms to Pounds", "kg",  
                        String.Format(UNITS_DECIMAL_FORMAT, MFireConvert.KILOGRAMS_TO_POUNDS), "lb, lbs") +
                String.Format(CONVERSION_FORMAT_STRING, "Temperature", "deg.C",  
                    "1.8*deg.C+32", "deg.F") +
                String.Format(CONVERSION_FORMAT_STRING, "Kilograms per Cubic Meter to Pounds per Cubic Foot", "kg/m3",  
                    String.Format("{0:0.####e0}", MFireConvert.KILOGRAMS_PER_CUBIC_METER_TO_POUNDS_PER_CUBIC_FOOT), "lbm/ft3") +
                String.Format(CONVERSION_FORMAT_STRING, "Watts to BTUs per Minute", "W",  
                        (ConvertToScientificNotation(MFireConvert.WATTS_TO_BTU_PER_MINUTE)), "btu/min") +
                String.Format(CONVERSION_FORMAT_STRING, "Cubic Meters per Second to Cubic Feet per Minute", "m3/sec",  
                    String.Format("{0:0000.0000}", MFireConvert.CUBIC_METER_PER_SECOND_TO_CUBIC_FEET_PER_MINUTE), "ft3/min") +
                String.Format(CONVERSION_FORMAT_STRING, "Square Meters per Second to Square Feet per Hour", "m2/sec",  
                        String.Format(UNITS_DECIMAL_FORMAT, MFireConvert.SQUARE_METER_PER_SECOND_TO_SQUARE_FEET_PER_HOUR), "ft2/hr") +
                String.Format(CONVERSION_FORMAT_STRING, "Containment per Cubic Foot of Oxygen", "m3/m3O2",  
                        MFireConvert.CONTAMINENT_PER_CUBIC_FOOT_OF_O2, "ft3/ft3O2") +
                String.Format(CONVERSION_FORMAT_STRING, "CH4 Emission Rate Surface Area", "m3/(sec*m2)",  
                        MFireConvert.EMISSION_RATE_SURFACE_AREA, "ft3/(min*ft2)") +
                String.Format(CONVERSION_FORMAT_STRING, "Heat per Cubic Foot of Oxygen", "kJ/m3O2",  
                        String.Format(UNITS_DECIMAL_FORMAT, MFireConvert.HEAT_PER_CUBIC_FOOT_OF_O2), "Btu/ft3O2") +
                "\r\n\r\n";
        }

        /// <summary>
        /// Writes a factor as "0.", then its digits starting with the first significant one, then
        /// "e" and an exponent. A value whose default text is four characters or fewer is returned
        /// as that text.
        /// </summary>
        private string ConvertToScientificNotation(double value)
        {
            string strValue = value.ToString();
            if (strValue.Length > 4)
            {
                if (value > 1)
                {
                    // The exponent counts the digits before the point: 8.953 gives 0.8953e1 and
                    // 38750 gives 0.3875e5.
                    int point = strValue.Contains(".") ? strValue.IndexOf('.') : strValue.Length;
                    strValue = "0." + strValue.Replace(".", "").TrimEnd(new Char[] { '0' }) + "e" + point.ToString();
                }
                else
                {
                    // For values up to 1 the exponent is negative: 0.000123 formats as "1.23e-4".
                    string strScientific = String.Format("{0:0.####e0}", value);
                    strScientific = strScientific.Replace(".", "");
                    int index = strScientific.IndexOf('-');
                    string strExponent = strScientific.Substring(index, strScientific.Length - index);
                    // With the point removed, cutting from the "e" to the end leaves the mantissa
                    // digits: "123e-4" becomes "123".
                    strScientific = strScientific.Remove(index - 1, strExponent.Length + 1);
                    strScientific = string.Format("{0:####}", strScientific);
                    // The exponent grows by one because the point moves one place to the left:
                    // "123" and -4 give "0.123e-3".
                    strValue = "0." + strScientific + "e" + ((int.Parse(strExponent) + 1).ToString());
                }
            }

            // Echoes every converted factor to the console.
            System.Console.WriteLine("value = " + value.ToString() + ", result = " + strValue);
            return strValue;
        }

        private void frmConversionUnits_Load(object sender, EventArgs e)
        {
            //PURPOSE: In Design Mode, the font is not monospaced.
            //Therefore we dynamically set it to GenericMonospace
            lblConversionInfo.Font = new Font(FontFamily.GenericMonospace, 8F);
            // The label sizes itself to its text, so the form is sized after the font change: 15
            // pixels wider and 80 taller than the label, which leaves room for the bottom-anchored
            // OK button.
            this.Size = new System.Drawing.Size(lblConversionInfo.Width + 15, lblConversionInfo.Height + 80);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // btnOK is also the form's accept and cancel button, so Enter and Escape close the
            // dialog too.
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            // components stays null unless it is assigned, so it is disposed only when set.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The Load handler later replaces the label font and the form size set here.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblConversionInfo = new Label();
            this.btnOK = new Button();
            this.SuspendLayout();
            // 
            // lblConversionInfo
            // 
            this.lblConversionInfo.AutoSize = true;
            this.lblConversionInfo.BackColor = Color.White;
            this.lblConversionInfo.BorderStyle = BorderStyle.FixedSingle;
            this.lblConversionInfo.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblConversionInfo.Location = new Point(5, 5);
            this.lblConversionInfo.Margin = new Padding(0);
            this.lblConversionInfo.Name = "lblConversionInfo";
            this.lblConversionInfo.Size = new Size(45, 18);
            this.lblConversionInfo.TabIndex = 0;
            this.lblConversionInfo.Text = "lblInfo";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom;
            this.btnOK.DialogResult = DialogResult.Cancel;
            this.btnOK.Location = new Point(199, 194);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // frmConversionUnits
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnOK;
            this.ClientSize = new Size(472, 229);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblConversionInfo);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmConversionUnits";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "MFIRE Conversion Units";
            this.Load += new EventHandler(this.frmConversionUnits_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
