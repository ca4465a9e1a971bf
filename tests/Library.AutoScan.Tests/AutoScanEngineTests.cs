/*
 * Builds synthetic Gaussian spectra and checks what AutoScanEngine returns for them: peak
 * wavelengths and powers, the effect of switching off interpolation, the cap on the number of
 * peaks, window and liberty limits, the handling of overlapping windows, the rejection of lobes
 * that do not fall by the threshold, empty input, and the debug trace files. Tolerance compares
 * double sequences element by element within a given slack.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Library.AutoScan.Core;
using Library.AutoScan.Entities;
using Xunit;

namespace Library.AutoScan.Tests
{
    /// <summary>
    /// Every scan deletes the debug folder of its calling assembly, so all scans stay in this one
    /// class, whose tests xunit runs one at a time.
    /// </summary>
    public class AutoScanEngineTests
    {
        /// <summary>
        /// One sample's spacing in nm, also used as the allowed wavelength error of one sample.
        /// </summary>
        private const double Step = 0.01;

        /// <summary>
        /// 1540 to 1560 nm on a -60 dBm floor, with a peak rising to the given top at each centre.
        /// </summary>
        private static AutoScanSpectrumData Spectrum(params (double Centre, double Top)[] peaks)
        {
            var data = new AutoScanSpectrumData();
            // 2001 samples, so both 1540 and 1560 nm are included.
            for (int i = 0; i <= 2000; i++)
            {
                double wl = 1540 + i * Step;
                data.Wavelengths.Add(wl);
                // Each peak is a Gaussian from the -60 dBm floor to its top, e.g. top -20 at 0.1
                // nm off centre gives -60 + 40·e^-0.5 ≈ -35.7 dBm; Max keeps the highest
                // contribution, so each sample follows the upper envelope of all the peaks.
                data.OpticalPowers.Add(peaks.Select(p => -60 + (p.Top + 60) * Math.Exp(-Math.Pow(wl - p.Centre, 2) / 0.02)).Max());
            }
            return data;
        }

        /// <summary>
        /// The tops rise with wavelength, so the strongest peak is the last one.
        /// </summary>
        private static AutoScanSpectrumData ThreePeaks() => Spectrum((1545, -20), (1550, -15), (1555, -10));

        [Fact]
        public void PeakScanFindsEachPeakAtItsCentreInWavelengthOrder()
        {
            var data = ThreePeaks();
            // A copy is taken so the test can later check that the scan left the caller's power
            // list unchanged.
            var powersBefore = data.OpticalPowers.ToList();

            var peaks = new AutoScanEngine().ScanSpectrum(data);

            Assert.Equal(new[] { 1545.0, 1550.0, 1555.0 }, peaks.Select(p => p.Wavelength), new Tolerance(Step));
            // Interpolated between the samples either side of the centre, within a sample's drop of the top.
            Assert.Equal(new[] { -20.0, -15.0, -10.0 }, peaks.Select(p => p.OpticalPower), new Tolerance(0.3));
            Assert.Equal(powersBefore, data.OpticalPowers);

            // A top above 0 dBm, off the sample grid, and a lobe one sample wide at 1550 nm.
            var awkward = Spectrum((1545.004, 3.6));
            // Index 1000 is 1540 + 1000·0.01 = 1550 nm, a single sample 50 dB above the floor.
            awkward.OpticalPowers[1000] = -10;

            peaks = new AutoScanEngine().ScanSpectrum(awkward);

            // Half a sample's tolerance means the reported wavelength must be finer than the 0.01
            // nm grid.
            Assert.Equal(new[] { 1545.004, 1550.0 }, peaks.Select(p => p.Wavelength), new Tolerance(Step / 2));
            Assert.Equal(new[] { 3.6, -10.0 }, peaks.Select(p => p.OpticalPower), new Tolerance(0.3));
        }

        [Fact]
        public void WithoutInterpolationThePowerIsTheCentroidPower()
        {
            var data = Spectrum((1550, -15));
            var engine = new AutoScanEngine { InterpolateOpticalPower = false };

            var peak = Assert.Single(engine.ScanSpectrum(data));

            // The samples within 10 dB of the -15 dBm top run from 1549.93 to 1550.07 nm, which is
            // 15 samples.
            var lobe = Enumerable.Range(0, data.Wavelengths.Count).Where(i => data.OpticalPowers[i] >= -25).ToList();
            // The power weighted by wavelength, divided by the sum of the wavelengths.
            double expected = lobe.Sum(i => data.OpticalPowers[i] * data.Wavelengths[i]) / lobe.Sum(i => data.Wavelengths[i]);
            Assert.Equal(expected, peak.OpticalPower, 9);
            // The lower edge samples pull the average under the top, which interpolation would
            // have reached.
            Assert.True(peak.OpticalPower < -16);
        }

        [Fact]
        public void MaximumPeaksAllowedKeepsTheFirstByWavelength()
        {
            // The strongest peak, at 1555 nm, is cut, which shows that the cap keeps peaks by
            // wavelength and not by power.
            var engine = new AutoScanEngine { MaximumPeaksAllowed = 2 };

            var peaks = engine.ScanSpectrum(ThreePeaks());

            Assert.Equal(new[] { 1545.0, 1550.0 }, peaks.Select(p => p.Wavelength), new Tolerance(Step));
        }

        [Fact]
        public void RangeScanCentresWindowsAndSetsLibertyLimitsBetweenNeighbours()
        {
            // 1 nm windows on peaks 5 nm apart never overlap; 0.05 is the margin used for the
            // liberty limits, e.g. the first window is 1544.5–1545.5, so its liberty maximum is
            // 1549.5 - 0.05 = 1549.45.
            var ranges = new AutoScanEngine().ScanSpectrum(ThreePeaks(), 1, 0.05);

            Assert.Equal(3, ranges.Count);
            Assert.All(ranges, r => Assert.False(r.RangeAdjusted));
            Assert.All(ranges, r => Assert.Equal(r.ReferencePeak.Wavelength, (r.RangeMinimumLimit + r.RangeMaximumLimit) / 2, 9));
            Assert.All(ranges, r => Assert.Equal(1, r.RangeMaximumLimit - r.RangeMinimumLimit, 9));
            Assert.Equal(1540.05, ranges[0].LibertyMinimumLimit, 9);
            Assert.Equal(ranges[1].RangeMinimumLimit - 0.05, ranges[0].LibertyMaximumLimit, 9);
            Assert.Equal(ranges[0].RangeMaximumLimit + 0.05, ranges[1].LibertyMinimumLimit, 9);
            Assert.Equal(ranges[2].RangeMinimumLimit - 0.05, ranges[1].LibertyMaximumLimit, 9);
            Assert.Equal(ranges[1].RangeMaximumLimit + 0.05, ranges[2].LibertyMinimumLimit, 9);
            Assert.Equal(1559.95, ranges[2].LibertyMaximumLimit, 9);
        }

        [Fact]
        public void OverlappingWindowsAreSplitAtTheMidpointOrDropped()
        {
            var engine = new AutoScanEngine();

            // 6 nm windows, e.g. 1542–1548 and 1547–1553, overlap by 1 nm; they are expected to
            // meet at the 1547.5 midpoint, with the margin split evenly, at 1547.475 and 1547.525.
            var adjusted = engine.ScanSpectrum(ThreePeaks(), 6, 0.05);

            Assert.Equal(3, adjusted.Count);
            Assert.All(adjusted, r => Assert.True(r.RangeAdjusted));
            for (int i = 1; i < adjusted.Count; i++)
            {
                double midpoint = (adjusted[i - 1].ReferencePeak.Wavelength + adjusted[i].ReferencePeak.Wavelength) / 2;
                Assert.Equal(midpoint - 0.025, adjusted[i - 1].RangeMaximumLimit, 9);
                Assert.Equal(midpoint + 0.025, adjusted[i].RangeMinimumLimit, 9);
                Assert.Equal(adjusted[i - 1].RangeMaximumLimit, adjusted[i - 1].LibertyMaximumLimit, 9);
                Assert.Equal(adjusted[i].RangeMinimumLimit, adjusted[i].LibertyMinimumLimit, 9);
            }

            // The fourth argument set to false asks for overlapping windows to be dropped instead
            // of split, and only the middle window is expected to go.
            var dropped = engine.ScanSpectrum(ThreePeaks(), 6, 0.05, false);

            Assert.Equal(new[] { 1545.0, 1555.0 }, dropped.Select(r => r.ReferencePeak.Wavelength), new Tolerance(Step));
            Assert.All(dropped, r => Assert.False(r.RangeAdjusted));
        }

        [Fact]
        public void WindowsThatDoNotFallByTheThresholdAtBothEdgesAreNotReported()
        {
            var engine = new AutoScanEngine();

            // Cut off by the spectrum's lower border, and stronger, so the scan must go on past it.
            var cutOff = engine.ScanSpectrum(Spectrum((1540.02, -10), (1550, -20)));
            // Only 8 dB above the floor, below the 10 dB threshold.
            var shallow = engine.ScanSpectrum(Spectrum((1545, -52), (1550, -10)));

            Assert.Equal(1550, Assert.Single(cutOff).Wavelength, Step);
            Assert.Equal(1550, Assert.Single(shallow).Wavelength, Step);
        }

        [Fact]
        public void MismatchedOrEmptySeriesGiveAnEmptyList()
        {
            var engine = new AutoScanEngine();
            // Two wavelengths but only one power.
            var mismatched = new AutoScanSpectrumData(new List<double> { 1550, 1550.01 }, new List<double> { -10 });

            Assert.Empty(engine.ScanSpectrum(mismatched));
            Assert.Empty(engine.ScanSpectrum(new AutoScanSpectrumData()));
        }

        [Fact]
        public void DebugScanWritesOneTracePerPeakInsideItsFolderAndTheNextScanClearsIt()
        {
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string assemblyName = typeof(AutoScanEngineTests).Assembly.GetName().Name;
            var engine = new AutoScanEngine { DebugModeActive = true };

            engine.ScanSpectrum(ThreePeaks());

            // Single fails unless exactly one ApplicationData subfolder holds a folder named after
            // this test assembly.
            string folder = Directory.GetDirectories(appData).Select(d => Path.Combine(d, assemblyName)).Single(Directory.Exists);
            var files = Directory.GetFiles(folder).OrderBy(f => f).ToList();
            // One numbered file for each of the three peaks; the ordinal sort matches the
            // zero-padded numbering.
            Assert.Equal(new[] { "local_spectrum_001.txt", "local_spectrum_002.txt", "local_spectrum_003.txt" },
                         files.Select(Path.GetFileName));
            // Each trace is expected to start with two integers separated by a tab.
            Assert.All(files, f => Assert.Matches(@"^\d+\t\d+$", File.ReadLines(f).First()));

            engine.DebugModeActive = false;
            // Even with debug mode off, the scan is expected to delete the previous folder.
            engine.ScanSpectrum(ThreePeaks());

            Assert.False(Directory.Exists(folder));
        }

        private sealed class Tolerance : IEqualityComparer<double>
        {
            private readonly double _tolerance;
            public Tolerance(double tolerance) => _tolerance = tolerance;
            public bool Equals(double x, double y) => Math.Abs(x - y) <= _tolerance;
            /// <summary>
            /// A constant hash keeps hashing consistent with the tolerant Equals, since any two
            /// values may compare as equal.
            /// </summary>
            public int GetHashCode(double value) => 0;
        }
    }
}
