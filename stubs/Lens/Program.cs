// Stand-in for the cine lens, a device that these machines lack. It opens the far end of a
// virtual serial line (stubs/with-lens.sh makes the line) and answers every command that
// src/CookeILens.cs sends. Each reply is built from the lens state below, in the layout that
// CookeILens checks and decodes, and ends with "\n\r". Commands that set something change the
// state; C, Kc, Zc and Zc1 stream a frame every 100 ms until H.
//
// Options, each with a default: --port PATH (the line's far end), --serial (9 characters),
// --owner, --lens-type (P or Z), --focal (mm), --units (start-up unit: I, M, B or b),
// --transmission (2 characters), --firmware (4 characters), --type-name, --manufacturer,
// --focus (mm, or INF), --tstop (full stop x 10), --tenths, --ep (entrance pupil, mm),
// --temperature (degrees C).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace LensStandIn
{
    internal static class Program
    {
        private static readonly string[] CirclesOfConfusion =
            { "0.0250", "0.0200", "0.0150", "0.0125", "0.0100", "0.0300", "0.0330", "0.0350", "0.0400", "0.0500" };

        // The image heights (mm x 10) that Zd1 reports; Zd's six are fixed by the protocol.
        private static readonly int[] ImageHeights = { 0, 50, 100, 150, 180, 214, 250 };
        private static readonly int[] ZdImageHeights = { 0, 50, 100, 150, 180, 214 };

        private static readonly object writeLock = new object();
        private static Stream output;
        private static Func<byte[]> streamedFrame;

        // Lens state. The identity record is what F writes and N reports between its first
        // letter and the firmware: "S" serial "O" owner "L" type "N" focal "M" max "U" unit "T" transmission.
        private static string record;
        private static string firmware;
        private static string typeName;
        private static string manufacturer;
        private static int focal;
        private static int focusMm;           // -1 stands for infinity
        private static int tStopFull;
        private static int tStopTenths;
        private static int entrancePupil;
        private static int temperature;
        private static char displayUnit;
        private static int baudFigure = 3;
        private static int circleOfConfusion = 2;
        private static bool unlocked;

        private static int Main(string[] args)
        {
            var options = new Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                options[args[i].TrimStart('-')] = args[i + 1];
            }
            string Option(string name, string fallback) => options.TryGetValue(name, out string v) ? v : fallback;

            string units = Option("units", "M");
            focal = int.Parse(Option("focal", "50"));
            record = "S" + Fit(Option("serial", "BT0012345"), 9) + "O" + Fit(Option("owner", "Demo owner"), 31) +
                     "L" + Fit(Option("lens-type", "P"), 1) + "N" + focal.ToString("000") + "M000" +
                     "U" + Fit(units, 1) + "T" + Fit(Option("transmission", "95"), 2) + "  ";
            firmware = Fit(Option("firmware", "1.05"), 4);
            typeName = Option("type-name", "DemoPrime50");
            manufacturer = Option("manufacturer", "Demo Optics");
            string focus = Option("focus", "3000");
            focusMm = focus == "INF" ? -1 : int.Parse(focus);
            tStopFull = int.Parse(Option("tstop", "28"));
            tStopTenths = int.Parse(Option("tenths", "5"));
            entrancePupil = int.Parse(Option("ep", "120"));
            temperature = int.Parse(Option("temperature", "23"));
            displayUnit = "IB".Contains(units) ? 'I' : 'M';

            string port = Option("port", "/tmp/lens-end");
            var input = new FileStream(port, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
            output = new FileStream(port, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
            new Thread(Stream) { IsBackground = true }.Start();
            Console.WriteLine("ready");

            var command = new StringBuilder();
            int b;
            while ((b = input.ReadByte()) >= 0)
            {
                if (b == '\r')
                {
                    Answer(command.ToString());
                    command.Clear();
                }
                else if (b != '\n')
                {
                    command.Append((char)b);
                }
            }
            return 0;
        }

        private static string Fit(string text, int width) => text.PadRight(width).Substring(0, width);

        private static void Answer(string command)
        {
            switch (command)
            {
                case "N": Reply("N" + record + "B" + firmware); return;
                case "D": Reply(StatusRecord()); return;
                case "C": StartStream("C!", () => Ascii(StatusRecord())); return;
                case "H": lock (writeLock) { streamedFrame = null; } Reply("!"); return;
                case "Kd": Write(KdFrame()); return;
                case "Kc": StartStream("Kc!", KdFrame); return;
                case "Zd": Write(ZdFrame()); return;
                case "Zc": StartStream("Zc!", ZdFrame); return;
                case "Zd1": Write(Zd1Frame()); return;
                case "Zc1": StartStream("Zc1!", Zd1Frame); return;
                case "K4": Reply("K4" + typeName.PadRight(30)); return;
                case "K3": Reply("K3" + Fit(manufacturer, 16)); return;
                case "P": Reply("P" + temperature.ToString("00")); return;
                case "B": Reply("B V" + firmware); return;
                case "OS":
                    Reply("Or" + ("IB".Contains(record[53]) ? 'I' : 'M') + "d" + displayUnit + "C" + CirclesOfConfusion[circleOfConfusion] +
                          "W" + circleOfConfusion.ToString("00") + "i15" + record.Substring(0, 10) + "B" + firmware);
                    return;
                case "OT": Reply("OtB" + baudFigure + "FAU" + displayUnit); return;
                case "Uf": unlocked = true; Reply("!"); return;
                case "UX": unlocked = false; Reply("!"); return;
                case "X": displayUnit = 'I'; Reply("X"); return;
                case "Y": displayUnit = 'M'; Reply("Y"); return;
                case "V": Reply("V" + CirclesOfConfusion[0]); return;
                case "W": Reply("W" + CirclesOfConfusion[circleOfConfusion]); return;
                case "OX": SetStartupUnit("Bb".Contains(record[53]) ? 'B' : 'I'); return;
                case "OY": SetStartupUnit("Bb".Contains(record[53]) ? 'b' : 'M'); return;
                case "OC": SetOwner(""); return;
                case "Ka":
                case "G":
                case "OH": Reply("!"); return;
            }

            if (command.StartsWith("OD"))
            {
                SetOwner(record.Substring(11, 31).TrimEnd() + command.Substring(2));
            }
            else if (command.Length == 3 && command.StartsWith("Kb") && command[2] >= '0' && command[2] <= '7')
            {
                baudFigure = command[2] - '0';
                Reply(command + "!");
            }
            else if (command.Length == 3 && command[0] == 'W' && int.TryParse(command.Substring(1), out int n) && n < CirclesOfConfusion.Length)
            {
                circleOfConfusion = n;
                Reply("W" + CirclesOfConfusion[n]);
            }
            else if (command.Length == 61 && command[0] == 'F' && command[60] == 'B' && unlocked)
            {
                record = command.Substring(1, 59);
                Reply(command);
            }
            else
            {
                Reply("?");
            }
        }

        private static void SetOwner(string owner)
        {
            record = record.Substring(0, 11) + Fit(owner, 31) + record.Substring(42);
            Reply("!");
        }

        private static void SetStartupUnit(char unit)
        {
            record = record.Substring(0, 53) + unit + record.Substring(54);
            Reply("!");
        }

        // ---- Replies ------------------------------------------------------------------------

        private static byte[] Ascii(string text) => Encoding.ASCII.GetBytes(text + "\n\r");

        private static void Reply(string text) => Write(Ascii(text));

        private static void Write(byte[] bytes)
        {
            lock (writeLock)
            {
                output.Write(bytes, 0, bytes.Length);
                output.Flush();
            }
        }

        private static void StartStream(string acknowledgement, Func<byte[]> frame)
        {
            lock (writeLock)
            {
                Reply(acknowledgement);
                streamedFrame = frame;
            }
        }

        private static void Stream()
        {
            while (true)
            {
                Thread.Sleep(100);
                lock (writeLock)
                {
                    if (streamedFrame != null)
                    {
                        Write(streamedFrame());
                    }
                }
            }
        }

        // ---- Optics of the stand-in lens ----------------------------------------------------

        // T-stop from full stop x 10 and tenths of a stop: full stops are powers of the root of two.
        private static double TStop =>
            Math.Pow(2, (Math.Round(2 * Math.Log(tStopFull / 10.0, 2)) + tStopTenths / 10.0) / 2);

        private static double Hyperfocal =>
            focal * focal / (TStop * double.Parse(CirclesOfConfusion[circleOfConfusion], CultureInfo.InvariantCulture)) + focal;

        private static int NearMm => (int)(focusMm < 0 ? Hyperfocal - focal : focusMm * (Hyperfocal - focal) / (Hyperfocal + focusMm - 2 * focal));

        private static int FarMm => focusMm < 0 || focusMm >= Hyperfocal ? -1 : (int)(focusMm * (Hyperfocal - focal) / (Hyperfocal - focusMm));

        // Horizontal field of view on a 24.89 mm wide image, in tenths of a degree.
        private static int FieldOfView => (int)Math.Round(20 * Math.Atan(24.89 / (2 * focal)) * 180 / Math.PI);

        // Distance in the display unit: mm when metric, tenths of an inch when imperial; 9999999 is infinity.
        private static int Distance(int mm) => mm < 0 ? 9999999 : displayUnit == 'M' ? mm : (int)Math.Round(mm / 2.54);

        // Relative illumination in tenths of a percent: less fall-off when stopped down.
        private static int Shading(int heightTenths) =>
            (int)Math.Round(1000 * (1 - Math.Min(0.6, 1.07 / TStop) * Math.Pow(heightTenths / 214.0, 2)));

        // Barrel distortion in tenths of a per mille, a little stronger at close focus.
        private static int Distortion(int heightTenths) =>
            -(int)Math.Round((150 + (focusMm < 0 ? 0 : 100000.0 / focusMm)) * Math.Pow(heightTenths / 214.0, 2));

        private static string StatusRecord()
        {
            double t = TStop;
            return "D" + Distance(focusMm).ToString("0000000") + "T" + ((int)Math.Round(t * 100)).ToString("0000") +
                   "t" + Fit((tStopFull / 10.0).ToString("0.0", CultureInfo.InvariantCulture) + "+" + tStopTenths, 5) +
                   "Z0000" + "H" + Distance((int)Hyperfocal).ToString("0000000") + "N" + Distance(NearMm).ToString("0000000") +
                   "F" + Distance(FarMm).ToString("0000000") + "V" + (FieldOfView / 10.0).ToString("000.0", CultureInfo.InvariantCulture) +
                   "E" + (entrancePupil < 0 ? "-" + (-entrancePupil).ToString("000") : entrancePupil.ToString("0000")) +
                   "z0000" + record.Substring(0, 10);
        }

        // ---- Binary frames, coded the way CookeILens decodes them ----------------------------

        // A value in 6-bit groups, most significant first, each in the low bits of a printable byte.
        private static IEnumerable<byte> Six(int value, int groups) =>
            Enumerable.Range(0, groups).Select(i => (byte)(0x40 | ((value >> (6 * (groups - 1 - i))) & 0x3f)));

        private static IEnumerable<byte> TStopBytes() =>
            new[] { (byte)(tStopFull & 0x7f), (byte)(0x30 | ((tStopFull & 0x80) >> 1) | tStopTenths) };

        private static IEnumerable<byte> EntrancePupil() =>
            new[] { (byte)(0x40 | (entrancePupil < 0 ? 0x20 : 0) | ((Math.Abs(entrancePupil) >> 6) & 0x0f)), (byte)(0x40 | (Math.Abs(entrancePupil) & 0x3f)) };

        private static IEnumerable<byte> Words(IEnumerable<int> values) => values.SelectMany(v => new[] { (byte)(v >> 8), (byte)v });

        private static byte[] Frame(char first, params IEnumerable<byte>[] parts) =>
            new[] { (byte)first }.Concat(parts.SelectMany(p => p)).Concat(new byte[] { 10, 13 }).ToArray();

        private static byte[] KdFrame() =>
            Frame('d', Six(Distance(focusMm), 4), Six((int)Math.Round(TStop * 100), 2), TStopBytes(), Six(0, 2),
                  Six(Distance((int)Hyperfocal), 4), Six(Distance(NearMm), 4), Six(Distance(FarMm), 4), Six(FieldOfView, 2),
                  EntrancePupil(), Six(0, 2), Encoding.ASCII.GetBytes(record.Substring(0, 10)));

        private static byte[] ZdFrame() =>
            Frame('z', Six(Distance(focusMm), 4), TStopBytes(), Six(FieldOfView, 2), EntrancePupil(),
                  Words(ZdImageHeights.Select(Shading)), Words(ZdImageHeights.Select(Distortion)));

        private static byte[] Zd1Frame() =>
            Frame('Z', Six(focal, 2), new byte[] { 0 }, Six(Distance(focusMm), 4), TStopBytes(), Six(Distance((int)Hyperfocal), 4),
                  Six(Distance(NearMm), 4), Six(Distance(FarMm), 4), Six(FieldOfView, 2), EntrancePupil(),
                  ImageHeights.SelectMany(h => Six(h, 2)), Words(ImageHeights.Select(Shading)), Words(ImageHeights.Select(Distortion)));
    }
}
