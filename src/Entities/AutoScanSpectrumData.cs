/*
 * Holds a sampled spectrum as two parallel lists, where index i of each describes the same sample.
 * The engine needs both lists to have the same length and at least one entry. Clone copies both
 * lists, so the engine can overwrite powers in the copy without touching the caller's data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Library.AutoScan.Entities
{
    public class AutoScanSpectrumData : ICloneable
    {

        #region Private Constants

        /// <summary>
        /// Property category
        /// </summary>
        private const string CATEGORY = "Autoscan Spectrum Data";
        #endregion

        #region Public Constructors

        public AutoScanSpectrumData()
        {
            Wavelengths = new List<double>();
            OpticalPowers = new List<double>();
        }
        /// <summary>
        /// Keeps the caller's list objects rather than copying them, so later changes to those
        /// lists show up here.
        /// </summary>
        public AutoScanSpectrumData(List<double> wavelengthValues, List<double> opticalPowerValues)
        {
            Wavelengths = wavelengthValues;
            OpticalPowers = opticalPowerValues;

        }

        #endregion

        #region Public Properties

        /// <summary>
        ///     Spectrum X axis data points 
        /// </summary>
        [Browsable(true)]
        [Category(CATEGORY)]
        [Description("Optical spectrum X axis data points")]
        [DisplayName("X Data")]
        [PasswordPropertyText(false)]
        [ReadOnly(false)]
        public List<double> Wavelengths { get; set; }

        /// <summary>
        ///     Spectrum Y axis data points 
        /// </summary>
        [Browsable(true)]
        [Category(CATEGORY)]
        [Description("Optical spectrum Y axis data points")]
        [DisplayName("Y Data")]
        [PasswordPropertyText(false)]
        [ReadOnly(false)]
        public List<double> OpticalPowers { get; set; }

        #endregion


        public object Clone()
        {
            // Copies the list objects, and since double is a value type the copy shares no data
            // with the original.
            return new AutoScanSpectrumData(new List<double>(this.Wavelengths), new List<double>(this.OpticalPowers));
        }

    }
}
