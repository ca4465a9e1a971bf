/*
 * Holds one optical point as a wavelength in nanometres and a power in dBm; it is the element type
 * of the engine's peak list and the reference peak of each range. The attributes group the
 * properties under one category for a property grid. DisplayMember is rebuilt on every read in the
 * current culture, for example "1550.133 nm ; -20.9 dBm" for 1550.1333 nm and -20.94 dBm.
 */
using System.ComponentModel;

namespace Library.AutoScan.Entities
{
    public class AutoScanOpticalPoint
    {
        #region Private Constants

        /// <summary>
        /// Property category
        /// </summary>
        private const string CATEGORY = "Optical Spectrum Point";

        #endregion

        #region Public Constructors

        public AutoScanOpticalPoint()
        {
            Wavelength = 0;
            OpticalPower = 0;
        }

        /// <summary>
        /// The engine uses this constructor for a computed centroid and for a raw maximum sample
        /// alike.
        /// </summary>
        public AutoScanOpticalPoint(double wavelengthValue, double opticalPowerValue)
        {
            Wavelength = wavelengthValue;
            OpticalPower = opticalPowerValue;
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///     Point wavelength. Unit in nanometers (nm)
        /// </summary>
        [Browsable(true)]
        [Category(CATEGORY)]
        [Description("Point wavelength in nanometers")]
        [DisplayName("Wavelength")]
        [PasswordPropertyText(false)]
        [ReadOnly(false)]
        public double Wavelength { get; set; }

        /// <summary>
        ///     Point optical power. Unit in dBm
        /// </summary>
        [Browsable(true)]
        [Category(CATEGORY)]
        [Description("Point optical power in dBm")]
        [DisplayName("Optical Power")]
        [PasswordPropertyText(false)]
        [ReadOnly(false)]
        public double OpticalPower { get; set; }

        /// <summary>
        ///     Property to be displayed in ComboboxMessages 
        /// </summary>
        [Browsable(true)]
        [Category(CATEGORY)]
        [Description("Property to be shown in ListBoxes and ComboBoxes")]
        [DisplayName("Display member")]
        [PasswordPropertyText(false)]
        [ReadOnly(true)]
        public string DisplayMember => $"{Wavelength:0.000} nm ; {OpticalPower:0.0} dBm";

        #endregion
    }
}
