/*
 * Locates peaks in a sampled optical spectrum and turns them into wavelength ranges. The peak
 * overload works on a clone of the spectrum. Each pass takes the highest remaining sample and cuts
 * a window of FbgDeathZoneWidth around it. It tests the window against AutoScanThresholdLevel,
 * narrows an accepted window to the run of samples around its maximum with
 * FindMainGrattingPosition, and reduces that run to one point with ComputeCentroidPoint. The peaks
 * are then sorted by wavelength and optionally capped, and the range overload builds one range per
 * peak, resolving overlaps with the previous range.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq; // Usado nas funções
using System.Reflection;
using System.IO;
using Library.AutoScan.Entities;

namespace Library.AutoScan.Core
{
    /// <summary>
    /// Finds peaks one at a time, always taking the strongest left. Each window, accepted or not,
    /// is then blanked out with negative infinity, and the search repeats until every sample is
    /// blanked.
    /// </summary>
    public class AutoScanEngine
    {

        #region Private Constants

        /// <summary>
        /// Property category
        /// </summary>
        private const string CATEGORY = "Autoscan Engine";

        /// <summary>
        ///     Autoscan default threshold level
        /// </summary>
        private const double DEFAULT_AUTOSCAN_THRESHOLD = 10;

        /// <summary>
        ///     Default width for death zone
        /// </summary>
        private const double DEFAULT_DEATH_ZONE_WIDTH = 2;

        /// <summary>
        ///     Gap between ranges values in search range mode. Unit in nanometers (nm)
        /// </summary>
        private const double DEFAULT_RANGES_GAP = 0.05;

        /// <summary>
        ///     Ranges width values in search range mode. Unit in nanometers (nm)
        /// </summary>
        private const double DEFAULT_RANGES_WIDTH = 1;

        /// <summary>
        ///     Default number of peaks allowedto be found 
        /// </summary>
        private const int DEFAULT_MAXIMUM_PEAKS_NR = 0;

        /// <summary>
        ///     Default assingnment value for death zone
        /// </summary>
        private const double DEFAULT_DEATH_ZONE_VALUE = double.NegativeInfinity;

        /// <summary>
        ///     Default value for obtaining peaks power
        /// </summary>
        private const bool DEFAULT_OPTICAL_POWER_ITERPOLATION = true;

        /// <summary>
        ///     Default setting for debugging 
        /// </summary>
        private const bool DEFAULT_DEBUG_MODE_ACTIVE = false;

        #endregion

        #region Public Properties
        /// <summary>
        /// Width of the zone to be avoided by by the search algorithm once a peak is found
        /// </summary>
        [Browsable(true)]
        [Category(CATEGORY)]
        [Description("Death zone width for the found FBGs")]
        [DisplayName("Death Zone Width")]
        [PasswordPropertyText(false)]
        [ReadOnly(false)]
        public double FbgDeathZoneWidth { get; set; } = DEFAULT_DEATH_ZONE_WIDTH;

        /// <summary>
        /// Threshold used to discard noise spikes
        /// </summary>
        [Browsable(true)]
        [Category(CATEGORY)]
        [Description("Threshold level for the autoscan process")]
        [DisplayName("Threshold Level")]
        [PasswordPropertyText(false)]
        [ReadOnly(false)]
        public double AutoScanThresholdLevel { get; set; } = DEFAULT_AUTOSCAN_THRESHOLD;

        /// <summary>
        /// Flag to control is the optical power in the peaks will be interpolated or not
        /// </summary>
        [Browsable(true)]
        [Category(CATEGORY)]
        [Description("Obtain optical power by line segment interpolation method (Default = TRUE)")]
        [DisplayName("Optical power interpolation")]
        [PasswordPropertyText(false)]
        [ReadOnly(false)]
        public bool InterpolateOpticalPower { get; set; } = DEFAULT_OPTICAL_POWER_ITERPOLATION;
        #endregion

        #region Public Constructors

        /// <summary>
        /// Sets the same values as the property initializers; MaximumPeaksAllowed stays 0, meaning
        /// no cap, and DebugModeActive stays false.
        /// </summary>
        public AutoScanEngine()
        {
            FbgDeathZoneWidth = DEFAULT_DEATH_ZONE_WIDTH;
            AutoScanThresholdLevel = DEFAULT_AUTOSCAN_THRESHOLD;
        }
        /// <summary>
        /// Only the death zone width and the threshold are taken here; interpolation stays on, the
        /// peak cap stays at 0 and debug mode stays off.
        /// </summary>
        public AutoScanEngine(double deathZoneWidth, double autoscanThreshod)
        {
            FbgDeathZoneWidth = deathZoneWidth;
            AutoScanThresholdLevel = autoscanThreshod;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// The maximum peaks allowed to be found
        /// </summary>
        [Browsable(true)]
        [Category(CATEGORY)]
        [Description("Maximum number of peaks allowed to be returned")]
        [DisplayName("Maximum peaks number")]
        [PasswordPropertyText(false)]
        [ReadOnly(false)]
        public int MaximumPeaksAllowed { get; set; }

        /// <summary>
        /// Activate or deactivate the debug mode
        /// </summary>
        [Browsable(true)]
        [Category(CATEGORY)]
        [Description("Activate or deactivate the debug mode (Default = FALSE)")]
        [DisplayName("Debug mode active")]
        [PasswordPropertyText(false)]
        [ReadOnly(false)]
        public bool DebugModeActive { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the peaks sorted by ascending wavelength, or an empty list when the wavelength
        /// and power lists differ in length or are empty. Window sizes come from one average step,
        /// so the samples are treated as evenly spaced.
        /// </summary>
        public List<AutoScanOpticalPoint> ScanSpectrum(AutoScanSpectrumData spectrumData)
        {
            // Works on a copy because the loop overwrites powers with negative infinity; Clone
            // copies both lists, so the caller's data stays as it was and the range overload can
            // still read the original wavelengths.
            AutoScanSpectrumData fullSpectrumData = (AutoScanSpectrumData)spectrumData.Clone();
            List<AutoScanOpticalPoint> localPeaks = new List<AutoScanOpticalPoint>();

            if (fullSpectrumData.Wavelengths.Count == fullSpectrumData.OpticalPowers.Count && fullSpectrumData.OpticalPowers.Count > 0)
            {
                bool peaksScan = false;
                int localAnalysisCounter = 0;

                string logFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ZALTEVEL",
                                     Assembly.GetCallingAssembly().GetName().Name);
                // Removes any existing log folder and everything in it on every call, whatever the
                // debug setting, so trace files written by this call are numbered from 001 in an
                // empty folder.
                if (Directory.Exists(logFolder))
                {
                    Directory.Delete(logFolder, true);
                }

                double minWavelength = fullSpectrumData.Wavelengths.Min();
                // Average spacing between samples. Example: 1001 samples from 1500 to 1600 nm give
                // a step of 0.1 nm.
                double wavelengthStep = (fullSpectrumData.Wavelengths.Max() - minWavelength) / (fullSpectrumData.Wavelengths.Count - 1);
                do
                {
                    peaksScan = false;
                    // Negative infinity ranks below every finite value, so a blanked sample is
                    // never picked while any finite sample remains; IndexOf returns the first of
                    // several equal maxima.
                    double localPeak = fullSpectrumData.OpticalPowers.Max();
                    int localPeakIndex = fullSpectrumData.OpticalPowers.IndexOf(localPeak);
                    // Once the maximum itself is negative infinity, every sample has been blanked,
                    // peaksScan stays false and the loop ends.
                    if (localPeakIndex >= 0 && !double.IsNegativeInfinity(localPeak))
                    {
                        int indexHighLimit;
                        int indexLowLimit;
                        
                        // Half the death zone in samples, truncated by the int cast. Example: a
                        // width of 2 nm, a step of 0.1 nm and a peak at index 500 give indices 490
                        // to 510, which is 21 samples.
                        indexLowLimit = (int)(localPeakIndex - (FbgDeathZoneWidth / 2 / wavelengthStep));
                        indexHighLimit = (int)(localPeakIndex + (FbgDeathZoneWidth / 2 / wavelengthStep));

                        // Clamped so that a peak near either end of the spectrum gets a shorter
                        // window instead of an out-of-range GetRange.
                        if (indexLowLimit < 0)
                        {
                            indexLowLimit = 0;
                        }

                        if (indexHighLimit > fullSpectrumData.OpticalPowers.Count - 1)
                        {
                            indexHighLimit = fullSpectrumData.OpticalPowers.Count - 1;
                        }

                        var localWavelengths = fullSpectrumData.Wavelengths.GetRange(indexLowLimit, indexHighLimit - indexLowLimit + 1);
                        var localPowers = fullSpectrumData.OpticalPowers.GetRange(indexLowLimit, indexHighLimit - indexLowLimit + 1);

                        // Check for infinite numbers
                        // Remove them, if there any in the array
                        if (localPowers.Where(power => double.IsNegativeInfinity(power)).Count() > 0)
                        {
                            // Walks backwards so that a removal does not shift indices still to be
                            // visited. Wavelengths are trimmed before powers because the test
                            // reads localPowers; afterwards both lists stay paired index for
                            // index.
                            for (int index = localPowers.Count - 1; index >= 0; index--)
                            {
                                if (double.IsNegativeInfinity(localPowers[index]))
                                {
                                    localWavelengths.RemoveAt(index);
                                }
                            }
                            localPowers.RemoveAll(power => double.IsNegativeInfinity(power));
                        }

                        // Validation statistics
                        double localLevelMinimmum = localPowers.Min();
                        // The window always keeps the peak sample, so Min and Max have a value,
                        // and its maximum equals the global maximum found above.
                        double localLevelMaximum = localPowers.Max();
                        double localLevelRange = Math.Abs(localLevelMaximum - localLevelMinimmum);
                        // Example: a maximum of -20 dBm with a threshold level of 10 gives a cut
                        // at -30 dBm.
                        double localThreshold = localLevelMaximum - AutoScanThresholdLevel;

                        int pointsAbove = localPowers.Count(n => n > localThreshold);
                        int pointsBelow = localPowers.Count(n => n < localThreshold);

                        // The window is accepted only when every test holds. The first and last
                        // remaining samples must each lie more than the threshold level below the
                        // maximum, and at least one sample must fall under the cut. Example with
                        // -20 dBm and level 10: edges at -35 and -32 dBm pass, while an edge at
                        // -28 dBm rejects the window.
                        bool thresholdPassed = localLevelRange > AutoScanThresholdLevel;
                        bool edgeLowPassed = Math.Abs(localPowers[0] - localLevelMaximum) > AutoScanThresholdLevel;
                        bool edgeHighPassed = Math.Abs(localPowers[localPowers.Count - 1] - localLevelMaximum) > AutoScanThresholdLevel;
                        bool pointsAbovePassed = pointsAbove > 0;
                        bool pointsBelowPassed = pointsBelow > 0;

                        if (thresholdPassed & edgeLowPassed & edgeHighPassed & pointsAbovePassed & pointsBelowPassed)
                        {
                            // Search for flats and drops
                            var localCoordinates = FindMainGrattingPosition(localPowers);
                            if (localCoordinates == null)
                            {
                                localCoordinates = new List<int> { 0, localPowers.Count - 1 };
                            }
                            // These are indices into the finite-only localPowers, not into the
                            // full spectrum.
                            int mainGrattingMinIndex = localCoordinates[0];
                            int mainGrattingMaxIndex = localCoordinates[1];

                            // Saving local traces, if asked for
                            if (DebugModeActive)
                            {
                                // The counter numbers the trace files, so it advances only for
                                // accepted windows while debug mode is on; the trace holds the
                                // whole window before it is narrowed.
                                localAnalysisCounter++;
                                SaveLocalOSAs(logFolder, localAnalysisCounter, localWavelengths, localPowers, mainGrattingMinIndex, mainGrattingMaxIndex);
                            }

                            // Discard fringes
                            localWavelengths = localWavelengths.GetRange(mainGrattingMinIndex, mainGrattingMaxIndex - mainGrattingMinIndex + 1);
                            // Keeps only the run around the maximum, so samples above the cut that
                            // are cut off from it by a dip do not pull the centroid.
                            localPowers = localPowers.GetRange(mainGrattingMinIndex, mainGrattingMaxIndex - mainGrattingMinIndex + 1);

                            // Perform centroid calculation
                            AutoScanOpticalPoint localCentroid = ComputeCentroidPoint(localWavelengths, localPowers, InterpolateOpticalPower);

                            // ComputeCentroidPoint returns null only for empty or mismatched
                            // lists; in that case the raw maximum sample of the full spectrum is
                            // stored.
                            if (localCentroid != null)
                            {
                                localPeaks.Add(localCentroid);
                            }
                            else
                            {
                                localPeaks.Add(new AutoScanOpticalPoint(fullSpectrumData.Wavelengths[localPeakIndex], fullSpectrumData.OpticalPowers[localPeakIndex]));
                            }
                        }

                        // Assign death zone in OSA in order to avoid analysis on the same peak,
                        // whether it was kept or rejected, and go on with the next strongest
                        for (int index = indexLowLimit; index <= indexHighLimit; index++)
                        {
                            // Window indices refer to the full spectrum, so samples already
                            // blanked by an earlier, overlapping window are simply written again.
                            fullSpectrumData.OpticalPowers[index] = DEFAULT_DEATH_ZONE_VALUE;
                        }
                        peaksScan = true;
                    }
                } while (peaksScan);

                if (localPeaks.Count > 0)
                {
                    // Peaks were found strongest first; sorting them puts them in spectrum order,
                    // so the cap below keeps the lowest-wavelength peaks and not the strongest.
                    // Example: 5 peaks with a cap of 3 keep the three shortest wavelengths, while
                    // a cap of zero or less keeps all of them.
                    localPeaks = localPeaks.OrderBy(n => n.Wavelength).ToList();
                    if (MaximumPeaksAllowed > 0 && MaximumPeaksAllowed < localPeaks.Count)
                    {
                        localPeaks = localPeaks.GetRange(0, MaximumPeaksAllowed);
                    }
                }
            }

            return localPeaks;
        }

        /// <summary>
        /// Because C# prefers the candidate that needs no default arguments, a call with only the
        /// spectrum binds to the peak-list overload; at least one more argument is needed to reach
        /// this one. Ranges come back in the wavelength order of the peaks.
        /// </summary>
        public List<AutoScanRangeDefinition> ScanSpectrum(AutoScanSpectrumData spectrumData, double rangesWidth = DEFAULT_RANGES_WIDTH, double gapBetweenRanges = DEFAULT_RANGES_GAP, bool autoAdjustRangesInOverlap = true)
        {
            List<AutoScanRangeDefinition> autoScanRanges = new List<AutoScanRangeDefinition>();

            // Binds to the one-argument overload, so the peaks arrive sorted by wavelength and
            // already capped by MaximumPeaksAllowed.
            List<AutoScanOpticalPoint> localPeaks = ScanSpectrum(spectrumData);
            if (localPeaks?.Count > 0)
            {
                foreach (AutoScanOpticalPoint localPeak in localPeaks)
                {
                    bool isCreationClear = true;
                    AutoScanRangeDefinition range = new AutoScanRangeDefinition();
                    // Example: a peak at 1550 nm with a width of 1 gives a range from 1549.5 to
                    // 1550.5 nm.
                    range.RangeMinimumLimit = localPeak.Wavelength - (rangesWidth / 2);
                    range.RangeMaximumLimit = localPeak.Wavelength + (rangesWidth / 2);
                    // Liberty limits start as the whole spectrum less one gap at each end;
                    // neighbouring ranges narrow them further below.
                    range.LibertyMinimumLimit = spectrumData.Wavelengths.Min() + gapBetweenRanges;
                    range.LibertyMaximumLimit = spectrumData.Wavelengths.Max() - gapBetweenRanges;
                    range.RangeAdjusted = false;
                    range.ReferencePeak = localPeak;

                    if (autoScanRanges.Count > 0)
                    {
                        // Only the last kept range is compared. Ranges that overlap, or that end
                        // less than one gap apart, count as overlapping.
                        int previousRangeIndex = autoScanRanges.Count - 1;

                        // Validate ranges overlap
                        if (range.RangeMinimumLimit < autoScanRanges[previousRangeIndex].RangeMaximumLimit + gapBetweenRanges)
                        {
                            // Without auto-adjust the new range is dropped, and the next peak is
                            // then compared with the last range that was kept.
                            if (!autoAdjustRangesInOverlap)
                            {
                                isCreationClear = false;
                            }
                            else
                            {
                                // Rearrange ranges limits
                                double overlapShiftFactor = Math.Abs(localPeak.Wavelength - localPeaks[previousRangeIndex].Wavelength) / 2;

                                // Both ranges are cut at the midpoint between the two peaks,
                                // leaving exactly one gap between them. Example: peaks at 1550.0
                                // and 1550.6 nm with a gap of 0.05 give a shift of 0.3, a previous
                                // maximum of 1550.275 and a new minimum of 1550.325.
                                double redefinedRangeMaximum = localPeaks[previousRangeIndex].Wavelength +
                                                                overlapShiftFactor -
                                                                (gapBetweenRanges / 2);

                                double redefinedRangeMinimum = localPeak.Wavelength -
                                                                overlapShiftFactor +
                                                                (gapBetweenRanges / 2);

                                // Liberty limits are pinned to the new edges, so an adjusted range
                                // has no room left to grow toward its neighbour.
                                autoScanRanges[previousRangeIndex].RangeMaximumLimit = redefinedRangeMaximum;
                                autoScanRanges[previousRangeIndex].LibertyMaximumLimit = redefinedRangeMaximum;
                                autoScanRanges[previousRangeIndex].RangeAdjusted = true;

                                range.RangeMinimumLimit = redefinedRangeMinimum;
                                range.LibertyMinimumLimit = redefinedRangeMinimum;
                                range.RangeAdjusted = true;
                            }
                        }
                        else
                        {
                            // Redefine original limit values to liberty values
                            autoScanRanges[previousRangeIndex].LibertyMaximumLimit = range.RangeMinimumLimit - gapBetweenRanges;
                            // Without overlap, each range may grow into the free space up to one
                            // gap before its neighbour's range. Example: ranges 1549.5 to 1550.5
                            // and 1551.5 to 1552.5 nm with a gap of 0.05 give liberty limits of
                            // 1551.45 and 1550.55.
                            range.LibertyMinimumLimit = autoScanRanges[previousRangeIndex].RangeMaximumLimit + gapBetweenRanges;
                        }
                    }

                    // A range is skipped only when it overlaps and auto-adjust is off.
                    if (isCreationClear)
                    {
                        autoScanRanges.Add(range);
                    }
                }
            }

            return autoScanRanges;
        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Writes one tab-separated text file, for example local_spectrum_007.txt for index 7. Its
        /// first line holds the low and high lobe indices, counted over the data rows that follow.
        /// Each later row holds a wavelength and a power with three decimals, formatted in the
        /// current culture.
        /// </summary>
        private void SaveLocalOSAs(string folder, int fileIndex, List<double> wls, List<double> pws, int mainGrattingLowIndex, int mainGrattingHighIndex)
        {
            if (!Directory.Exists(folder)) Directory.CreateDirectory(folder);

            using (StreamWriter localOSA = new StreamWriter(Path.Combine(folder, $"local_spectrum_{fileIndex.ToString("000")}.txt")))
            {
                string line = string.Format("{0}\t{1}", mainGrattingLowIndex.ToString(), mainGrattingHighIndex.ToString());
                localOSA.WriteLine(line);
                for (int index = 0; index < wls.Count; index++)
                {
                    line = $"{wls[index].ToString("0.000")}\t{pws[index].ToString("0.000")}";
                    localOSA.WriteLine(line);
                }
            }
        }

        /// <summary>
        /// Walks outward from the maximum one sample per step on both sides until a sample falls
        /// below the maximum minus the threshold level, or the list ends, and returns the inclusive
        /// bounds of that run. Example: powers -40, -25, -22, -20, -35, -21 with level 10 (cut at
        /// -30) give {1, 3}, so the -21 beyond the dip is left out.
        /// </summary>
        private List<int> FindMainGrattingPosition(List<double> localPowers)
        {

            double max = localPowers.Max();
            int maxIndex = localPowers.IndexOf(max);
            double mainGrattingThreshold = max - AutoScanThresholdLevel;

            int i = 0;
            bool below = true;
            int belowIndex = 0;
            bool above = true;
            int aboveIndex = 0;

            // Each side stops on its own; a stopped side keeps its index while the other side
            // carries on.
            while (below | above)
            {
                i++;
                // Check below index
                if (below)
                {
                    belowIndex = maxIndex - i;
                    // Running past the start leaves the bound on index 0, so the run reaches the
                    // edge of the window.
                    if (belowIndex < 0)
                    {
                        belowIndex = 0;
                        below = false;
                    }
                    else
                    {
                        // Stepping back one index leaves the bound on the last sample at or above
                        // the cut; the upper side below mirrors this.
                        if (localPowers[belowIndex] < mainGrattingThreshold)
                        {
                            below = false;
                            belowIndex++;
                        }
                    }
                }

                // Check above index
                if (above)
                {
                    aboveIndex = maxIndex + i;
                    if (aboveIndex >= localPowers.Count)
                    {
                        aboveIndex = localPowers.Count - 1;
                        above = false;
                    }
                    else
                    {
                        if (localPowers[aboveIndex] < mainGrattingThreshold)
                        {
                            above = false;
                            aboveIndex--;
                        }
                    }
                }
            }

            return new List<int> { belowIndex, aboveIndex };
        }

        /// <summary>
        /// The cut uses the run's own maximum, so every sample of a run from
        /// FindMainGrattingPosition takes part in both centroids.
        /// </summary>
        private AutoScanOpticalPoint ComputeCentroidPoint(List<double> localWavelengths, List<double> localPowers,
            bool useLineSegmentInterpolation)
        {
            AutoScanOpticalPoint localCentroid = null;

            if (localPowers.Count > 0 && localPowers.Count == localWavelengths.Count)
            {
                double threshold = localPowers.Max() - AutoScanThresholdLevel;
                double centroidWavelength = ComputeCentroidWavelength(localWavelengths, localPowers,
                    threshold);
                double centroidPower;
                // The interpolated power lies on the measured curve at the centroid wavelength,
                // while the alternative averages the dBm values above the cut.
                if (useLineSegmentInterpolation)
                {
                    centroidPower = ComputeInterpolatedPower(localWavelengths, localPowers,
                        centroidWavelength);
                }
                else
                {
                    centroidPower = ComputeCentroidPower(localWavelengths, localPowers,
                        threshold);
                }

                localCentroid = new AutoScanOpticalPoint(centroidWavelength, centroidPower);
            }
            return localCentroid;
        }

        /// <summary>
        /// A mean weighted by each sample's linear power (mW), so the strongest samples count most
        /// whatever the sign of their dBm values.
        /// </summary>
        private double ComputeCentroidWavelength(List<double> wavelengths, List<double> powers, double thresholdLevel)
        {
            double numerator = 0;
            double denominator = 0;

            for (int index = 0; index < powers.Count; index++)
            {
                if (powers[index] >= thresholdLevel)
                {
                    // Example: -20 and -23 dBm become 0.01 mW and about 0.005 mW, so samples at
                    // 1550.1 and 1550.2 nm give a centroid of about 1550.133 nm.
                    double linearPower = Math.Pow(10, powers[index] / 10);
                    numerator += linearPower * wavelengths[index];
                    denominator += linearPower;
                }
            }
            return numerator / denominator;

        }

        /// <summary>
        /// Averages the dBm values of samples at or above the cut, each weighted by its wavelength,
        /// with no conversion to linear power. Example: -20 dBm at 1550.1 nm and -23 dBm at 1550.2
        /// nm give about -21.5 dBm.
        /// </summary>
        private double ComputeCentroidPower(List<double> wavelengths, List<double> powers, double thresholdLevel)
        {
            double numerator = 0;
            double denominator = 0;

            for (int index = 0; index < powers.Count; index++)
            {
                if (powers[index] >= thresholdLevel)
                {
                    numerator += powers[index] * wavelengths[index];
                    denominator += wavelengths[index];
                }
            }
            return numerator / denominator;
        }

        /// <summary>
        /// Linear interpolation between the nearest samples either side of the centroid. A lobe of a
        /// single point has no such samples, so it keeps that point's power.
        /// </summary>
        private double ComputeInterpolatedPower(List<double> wavelengths, List<double> powers, double centroidWavelength)
        {
            if (wavelengths.Count == 1)
            {
                return powers[0];
            }
            // Encontre a maior wavelength abaixo do valor
            double localLowerWavelength = wavelengths.Last(wl => wl < centroidWavelength);
            // Encontre a menor wavelength acima do valor
            double localHigherWavelength = wavelengths.First(wl => wl > centroidWavelength);

            // Localize a potencia localizada na lowerWavelength
            double lowerPower = powers[wavelengths.IndexOf(localLowerWavelength)];
            // Localize a potencia localizada na higherWavelength
            double higherPower = powers[wavelengths.IndexOf(localHigherWavelength)];


            // A straight line through the two neighbours, evaluated at the centroid. Example:
            // 1550.1 nm at -20 dBm, 1550.2 nm at -23 dBm and a centroid of 1550.13 nm give -20.9
            // dBm. Last and First find the nearest neighbours only when the wavelengths ascend in
            // list order.
            return (centroidWavelength - localLowerWavelength) * (higherPower - lowerPower) / (localHigherWavelength - localLowerWavelength) + lowerPower;
        }
        #endregion
    }
}
