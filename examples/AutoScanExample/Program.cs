/*
 * Loads a two-column wavelength/power text file into one AutoScanSpectrumData, then runs the same
 * AutoScanEngine on it twice: first for the list of peaks, then for 1 nm windows around them. It
 * prints each result to the console. The exit code is 1 when the argument count is wrong and 0
 * after both scans are printed.
 */
using System;
using System.Globalization;
using System.IO;
using Library.AutoScan.Core;
using Library.AutoScan.Entities;

namespace AutoScanExample
{
    /// <summary>
    /// Reads a spectrum file (wavelength in nm and power in dBm a line, separated by a tab or
    /// spaces), then prints its peaks and the 1 nm measuring windows around them.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: AutoScanExample <spectrum file>");
                // A non-zero exit code lets a calling script tell a usage error apart from a
                // finished run.
                return 1;
            }

            AutoScanSpectrumData data = new AutoScanSpectrumData();
            foreach (string line in File.ReadLines(args[0]))
            {
                // Dropping empty entries lets several spaces or mixed tabs separate the columns,
                // and a blank line yields no fields at all.
                string[] fields = line.Split(new[] { '\t', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length < 2)
                {
                    continue;
                }
                // Invariant culture always reads '.' as the decimal point, so "1550.25" parses the
                // same whatever the machine's locale is; both lists grow together and keep the
                // same length.
                data.Wavelengths.Add(double.Parse(fields[0], CultureInfo.InvariantCulture));
                data.OpticalPowers.Add(double.Parse(fields[1], CultureInfo.InvariantCulture));
            }

            AutoScanEngine engine = new AutoScanEngine();
            Console.WriteLine("Peaks:");
            foreach (AutoScanOpticalPoint peak in engine.ScanSpectrum(data))
            {
                Console.WriteLine($"  {peak.DisplayMember}");
            }

            Console.WriteLine("Windows (1 nm):");
            // The overload with a width returns window definitions rather than points, and 1 is
            // the window width in nm.
            foreach (AutoScanRangeDefinition range in engine.ScanSpectrum(data, 1))
            {
                Console.WriteLine($"  range {range.RangeMinimumLimit:0.000} - {range.RangeMaximumLimit:0.000} nm" +
                                  $", liberty {range.LibertyMinimumLimit:0.000} - {range.LibertyMaximumLimit:0.000} nm" +
                                  $", adjusted {range.RangeAdjusted}, peak {range.ReferencePeak.DisplayMember}");
            }
            return 0;
        }
    }
}
