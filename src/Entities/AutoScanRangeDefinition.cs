/*
 * Describes one wavelength window built around a reference peak. The range limits are the window
 * itself, and the liberty limits are the outer bounds the window may grow within. RangeAdjusted
 * marks a range that was cut back because it overlapped a neighbour. The engine's range overload
 * fills these values and moves liberty limits as later ranges are added, so a range's limits may
 * change after it is created.
 */
using System.ComponentModel;

namespace Library.AutoScan.Entities
{
    public class AutoScanRangeDefinition
    {

        #region Private Constants

        /// <summary>
        /// Property category
        /// </summary>
        private const string CATEGORY = "Autoscan Range Definition";

        #endregion

        #region Public Constructors

        /// <summary>
        /// Starts every limit at 0 with no reference peak; RangeAdjusted, which is not set here, is
        /// false as the default for bool.
        /// </summary>
        public AutoScanRangeDefinition()
        {
            RangeMinimumLimit = 0;
            RangeMaximumLimit = 0;
            LibertyMinimumLimit = 0;
            LibertyMaximumLimit = 0;
            ReferencePeak = null;
        }

        /// <summary>
        /// Chains to the default constructor, so the liberty limits stay 0 and the reference peak
        /// stays null.
        /// </summary>
        public AutoScanRangeDefinition(double rangeMinimum, double rangeMaximum) : this()
        {
            RangeMinimumLimit = rangeMinimum;
            RangeMaximumLimit = rangeMaximum;
        }
        /// <summary>
        /// Chains to the default constructor, so only the liberty limits are left at 0.
        /// </summary>
        public AutoScanRangeDefinition(double rangeMinimum, double rangeMaximum, AutoScanOpticalPoint opticalPoint) : this()
        {
            RangeMinimumLimit = rangeMinimum;
            RangeMaximumLimit = rangeMaximum;
            ReferencePeak = opticalPoint;
        }
        /// <summary>
        /// Does not chain to the default constructor, but it sets every limit and the peak itself,
        /// so only RangeAdjusted keeps its default of false.
        /// </summary>
        public AutoScanRangeDefinition(double rangeMinimum, double rangeMaximum, double libertyMinimum, double libertyMaximum, AutoScanOpticalPoint opticalPoint)
        {
            RangeMinimumLimit = rangeMinimum;
            RangeMaximumLimit = rangeMaximum;
            LibertyMinimumLimit = libertyMinimum;
            LibertyMaximumLimit = libertyMaximum;
            ReferencePeak = opticalPoint;
        }
        #endregion

        #region Public Properties

        /// <summary>
        ///     Map analysis minimum wavelength limit. Unit in nanometers (nm)
        /// </summary>
        [Browsable(true)]
        [Category(CATEGORY)]
        [Description("Minimum limit of the range in nm")]
        [DisplayName("Range minimum limit")]
        [PasswordPropertyText(false)]
        [ReadOnly(false)]
        public double RangeMinimumLimit { get; set; }

        /// <summary>
        ///     Map analysis maximum wavelength limit. Unit in nanometers (nm)
        /// </summary>
        [Browsable(true)]
        [Category(CATEGORY)]
        [Description("Maximum limit of the range in nm")]
        [DisplayName("Range maximum limit")]
        [PasswordPropertyText(false)]
        [ReadOnly(false)]
        public double RangeMaximumLimit { get; set; }

        /// <summary>
        ///     Map analysis minimum wavelength liberty limit. Unit in nanometers (nm)
        /// </summary>
        [Browsable(true)]
        [Category(CATEGORY)]
        [Description("Liberty limit for the range minimum limit in nm")]
        [DisplayName("Liberty minimum limit")]
        [PasswordPropertyText(false)]
        [ReadOnly(false)]
        public double LibertyMinimumLimit { get; set; }

        /// <summary>
        ///     Map analysis maximum wavelength liberty limit. Unit in nanometers (nm)
        /// </summary>
        [Browsable(true)]
        [Category(CATEGORY)]
        [Description("Liberty limit for the range maximum limit in nm")]
        [DisplayName("Liberty maximum limit")]
        [PasswordPropertyText(false)]
        [ReadOnly(false)]
        public double LibertyMaximumLimit { get; set; }

        /// <summary>
        ///     Flag informing if the range had been be adjusted or not 
        /// </summary>
        [Browsable(true)]
        [Category(CATEGORY)]
        [Description("Flag indicating if the range needed to be adjusted or not")]
        [DisplayName("Range Adjusted")]
        [PasswordPropertyText(false)]
        [ReadOnly(false)]
        public bool RangeAdjusted { get; set; }

        /// <summary>
        ///     Reference optical point associated to the range 
        /// </summary>
        [Browsable(true)]
        [Category(CATEGORY)]
        [Description("Optical point that associated to the range")]
        [DisplayName("Reference Optical Point")]
        [PasswordPropertyText(false)]
        [ReadOnly(false)]
        public AutoScanOpticalPoint ReferencePeak { get; set; }

        #endregion
    }
}
