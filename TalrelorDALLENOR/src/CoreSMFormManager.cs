namespace Talrelor.DALLENOR
{
    /// <summary>
    /// The forms of the sample managers. Further members can be added here or in another part of
    /// this partial class.
    /// </summary>
    public partial class CoreSMFormManager
    {
        /// <summary>
        /// The range of the sample heater/cooler, in °C.
        /// </summary>
        private const float MinSampleTemperature = 4f;
        private const float MaxSampleTemperature = 40f;

        private const string DegreeC = "\u00B0C";

        /// <summary>
        /// The setpoint dialog of the sample temperature: 4 to 40 °C, or the Off text.
        /// </summary>
        public static ParameterForm GetSampleTemperatureForm(string helpFile)
        {
            ParameterForm form = new ParameterForm(helpFile, "Preparing_the_Sample_Manager/setting_the_sample_temperature.htm");
            form.Text = "Sample Temperature";
            form.Prompt = "Sample temperature";
            form.Units = DegreeC;
            form.Minimum = MinSampleTemperature;
            form.Maximum = MaxSampleTemperature;
            form.OffIsZero = true;
            return form;
        }

        /// <summary>
        /// The setpoint dialog of the column temperature, accepting the Off text. The caller sets
        /// Minimum and Maximum from the instrument's column heater.
        /// </summary>
        public static ParameterForm GetColumnTemperatureForm(string helpFile)
        {
            ParameterForm form = new ParameterForm(helpFile, "Preparing_the_System/Column_Considerations/setting_the_column_temperature.htm");
            form.Text = "Column Temperature";
            form.Prompt = "Column temperature";
            form.Units = DegreeC;
            form.OffIsZero = true;
            return form;
        }
    }
}
