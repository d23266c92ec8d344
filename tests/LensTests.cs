/*
 * Runs CookeILens's command methods against the lens program on the shared line, one reply layout
 * per test. The WithLens tests demand an established connection and no serialConnectionLost event,
 * and they close the port even when an assertion fails. Expected values are the lens program's
 * defaults, such as serial BT0012345 and focal length 50. The streaming tests start a stream, read
 * a further frame and stop it with H. The last two tests use a private line whose far end the test
 * scripts to send short replies, and the static SerialCommunication helper.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;
using BeltaTix.Logic;
using Xunit;

namespace BeltaTix.Tests
{
    /// <summary>The lens commands against the stand-in on the shared line, one test per reply layout.</summary>
    public class LensTests
    {
        private static void WithLens(Action<CookeILens> test)
        {
            var lens = new CookeILens(Line.SharedPort);
            int lost = 0;
            lens.serialConnectionLost += (s, e) => lost++;
            try
            {
                Assert.True(lens.bConnectionEstablished);
                test(lens);
                Assert.Equal(0, lost);
            }
            finally
            {
                lens.comCooke.Close();
            }
        }

        [Fact]
        public void FWritesTheIdentityRecordThatNReadsBack()
        {
            WithLens(lens =>
            {
                LensData.LensIdentity n = lens.SendCommand_N("N");
                Assert.True(n.CompatibleWithCooke);
                Assert.Equal("BT0012345", n.SerialNumber);
                Assert.Equal("050", n.FocalLengthMin);

                // Padded to 31, the width of the record's owner field, so the F record keeps its
                // length.
                n.OwnerData = "Rental house 7".PadRight(31);
                // The lens program answers F only while unlocked and otherwise replies ?, hence Uf
                // before and UX after.
                Assert.True(lens.SendCommand_Uf("Uf").CompatibleWithCooke);
                LensData.LensInfoShort f = lens.SendCommand_F("F", n);
                Assert.True(lens.SendCommand_UX("UX").CompatibleWithCooke);

                Assert.True(f.CompatibleWithCooke);
                Assert.Equal("Rental house 7".PadRight(31), f.OwnerData);
                // N reads back the record that F wrote.
                Assert.Equal("Rental house 7".PadRight(31), lens.SendCommand_N("N").OwnerData);
            });
        }

        [Fact]
        public void StatusRecordComesOnceWithDAndAsAStreamWithCUntilH()
        {
            WithLens(lens =>
            {
                LensData.LensStatus d = lens.SendCommand_D("D");
                Assert.True(d.CompatibleWithCooke);
                Assert.Equal("BT0012345", d.LensSerialNumber);

                LensData.LensStatusExtended c = lens.SendCommand_C("C");
                Assert.True(c.CompatibleWithCooke);
                Assert.Equal(d.ActualFocusDistance, c.ActualFocusDistance);
                // Blanking the cached value means the next assertion only passes if ReadCommand_C
                // fills the field from a new frame.
                lens.LensDataSet.CDataset.ActualFocusDistance = "";
                Assert.Equal(d.ActualFocusDistance, lens.ReadCommand_C().ActualFocusDistance);

                Assert.True(lens.SendCommand_H("H").CompatibleWithCooke);
                // The lens program clears the stream under the same lock that guards each frame
                // write, so no frame follows the ! reply to H.
                Assert.Equal(0, lens.comCooke.BytesToRead);
            });
        }

        [Fact]
        public void KFrameComesWithKdAndAsAStreamWithKc()
        {
            WithLens(lens =>
            {
                // 28 and 5 are the default full stop x 10 and tenths. As a T-stop: 2 x log2(2.8)
                // rounds to 3, plus 0.5 and halved gives 1.75, and 2 to the 1.75 is 3.364, sent as
                // 336.
                LensData.RawLensStatus kd = lens.SendCommand_Kd("Kd");
                Assert.True(kd.CompatibleWithCooke);
                Assert.Equal(28, kd.iApertureTStopInteger);
                Assert.Equal(5, kd.iApertureTStopIntegerFraction);
                Assert.Equal("BT0012345", kd.sLensSerialNumberASCII);

                Assert.Equal(kd.iFocusDistance, lens.SendCommand_Kc("Kc").iFocusDistance);
                Assert.True(lens.ReadCommand_Kc().CompatibleWithCooke);
                Assert.True(lens.SendCommand_H("H").CompatibleWithCooke);
            });
        }

        [Fact]
        public void ShadingFramesComeWithZdAndZd1AndAsStreamsWithZcAndZc1()
        {
            WithLens(lens =>
            {
                LensData.ShadingDistortionData zd = lens.SendCommand_Zd("Zd");
                Assert.True(zd.CompatibleWithCooke);
                // Shading is 1000 x (1 - min(0.6, 1.07 / T) x (h / 214)^2), so the centre is
                // exactly 1000, and at height 214 with T 3.364 it is about 682. Distortion there
                // is -(150 + 100000 / 3000) = -183 at the default 3000 mm focus.
                Assert.Equal(1000, zd.iShadingData[0]);
                Assert.True(zd.iShadingData[5] < zd.iShadingData[0]);
                Assert.True(zd.iDistortionData[5] < 0);

                LensData.FocalShadingDistortionData zd1 = lens.SendCommand_Zd1("Zd1");
                Assert.True(zd1.CompatibleWithCooke);
                // Exactly 50, because the lens program sends 0 in the hundredths byte.
                Assert.Equal(50f, zd1.fFocalLength);
                Assert.Equal(21.4f, zd1.fImageHeights[5]);
                // Both frames compute shading with the same function at height 214, so index 5
                // agrees.
                Assert.Equal(zd.iShadingData[5], zd1.iShadingData[5]);

                Assert.Equal(zd.iShadingData, lens.SendCommand_Zc("Zc").iShadingData);
                Assert.Equal(zd.iDistortionData, lens.ReadCommand_Zc().iDistortionData);
                // Each stream is stopped with H before the next one starts.
                Assert.True(lens.SendCommand_H("H").CompatibleWithCooke);
                Assert.Equal(zd1.iImageHeights, lens.SendCommand_Zc1("Zc1").iImageHeights);
                Assert.True(lens.ReadCommand_Zc1().CompatibleWithCooke);
                Assert.True(lens.SendCommand_H("H").CompatibleWithCooke);
            });
        }

        [Fact]
        public void NamedValuesFollowTheirCommandLetters()
        {
            WithLens(lens =>
            {
                // K4 pads the type name to 30 characters and K3 fits the manufacturer to 16, hence
                // Trim here and the five trailing spaces on the next line.
                Assert.Equal("DemoPrime50", lens.SendCommand_K4("K4").NameOfLensType.Trim());
                Assert.Equal("Demo Optics     ", lens.SendCommand_K3("K3").sNameOfManufacturer);
                Assert.Equal("23", lens.SendCommand_P("P").sCurrentTemperature);
                Assert.Equal("V1.05", lens.SendCommand_B("B").sFirmwareVersionNumber);
                // V always reports the first circle of confusion in the table, whatever W
                // selected.
                Assert.Equal("0.0250", lens.SendCommand_V("V").sCircleOfConfusion);
                Assert.True(lens.LensDataSet.K4Dataset.CompatibleWithCooke && lens.LensDataSet.VDataset.CompatibleWithCooke);
            });
        }

        [Fact]
        public void SettingsFollowWnnKbnAndTheUnitCommands()
        {
            WithLens(lens =>
            {
                // Index 05 of the table is 0.0300; Kb6 is echoed back and later shows as 6 in the
                // OT reply.
                Assert.Equal("0.0300", lens.SendCommand_Wnn("W05").sCircleOfConfusion);
                Assert.True(lens.SendCommand_Kbn("Kb6").CompatibleWithCooke);
                Assert.True(lens.SendCommand_X("X").CompatibleWithCooke);
                // OX sets the record's start-up unit to I, since the default M is neither B nor b;
                // N reports it below.
                Assert.True(lens.SendCommand_OX("OX").CompatibleWithCooke);

                Assert.Equal("0.0300", lens.SendCommand_W("W").sCircleOfConfusion);
                LensData.DisplaySettings os = lens.SendCommand_OS("OS");
                Assert.True(os.CompatibleWithCooke);
                // OS carries the circle index as two digits.
                Assert.Equal("05", os.sNumberAssociatedWithFilmSize);
                Assert.Equal("I", os.sDisplayUnits);
                LensData.SerialSettings ot = lens.SendCommand_OT("OT");
                Assert.True(ot.CompatibleWithCooke);
                Assert.Equal("6", ot.sBaudRate);
                Assert.Equal("I", lens.SendCommand_N("N").StartUpUnits);

                // Y, OY and W02 restore the lens program's default display unit, start-up unit and
                // circle of confusion for other tests on the shared line.
                Assert.True(lens.SendCommand_Y("Y").CompatibleWithCooke);
                Assert.True(lens.SendCommand_OY("OY").CompatibleWithCooke);
                Assert.True(lens.SendCommand_Wnn("W02").CompatibleWithCooke);
                Assert.Equal("M", lens.SendCommand_OS("OS").sDisplayUnits);
                Assert.Equal("M", lens.SendCommand_N("N").StartUpUnits);
                // Ka, G and OH only get a ! back.
                Assert.True(lens.SendCommand_Ka("Ka").CompatibleWithCooke && lens.SendCommand_G("G").CompatibleWithCooke && lens.SendCommand_OH("OH").CompatibleWithCooke);
            });
        }

        [Fact]
        public void RepliesOneCharacterShortOfTheirLayoutAreALostLink()
        {
            using (var line = new Line("/dev/ttyUSB94"))
            using (var fromViewer = new FileStream(line.End, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1))
            using (var toViewer = new FileStream(line.End, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1))
            {
                // Cleared in the finally block so that the far end's stream loop ends and Join can
                // return.
                bool streaming = true;
                // The 59-character identity record, with a 31-space owner and start-up unit M at
                // index 53.
                string record = "SBT0012345O" + new string(' ', 31) + "LPN050M000UMT95  ";
                // Skips one command up to its carriage return, so each reply goes out only after
                // the client has sent its command.
                void Command() { while (fromViewer.ReadByte() != '\r') { } }
                void Send(string text) { toViewer.Write(Encoding.ASCII.GetBytes(text), 0, text.Length); toViewer.Flush(); }
                // A lens whose N reply stops before the firmware's last digit, whose F echo lacks
                // the final 'B' and whose status frames lack the serial number's last character.
                var far = new Thread(() =>
                {
                    Command();
                    // A full N reply is 65 characters; this one stops at 64 and has no \n\r.
                    Send("N" + record + "B1.0");
                    Command();
                    // 60 characters before the terminator, where F plus record plus B would be 61.
                    Send("F" + record + "\n\r");
                    Command();
                    Send("C!\n\r");
                    // D records of 73 characters, one short of 74, every 100 ms.
                    while (streaming) { Send(DecoderTests.DRecord().Substring(0, 73) + "\n\r"); Thread.Sleep(100); }
                }) { IsBackground = true };
                far.Start();

                var lens = new CookeILens(line.Port);
                int lost = 0;
                lens.serialConnectionLost += (s, e) => lost++;
                try
                {
                    lens.SendCommand_N("N");
                    lens.SendCommand_F("F", lens.LensDataSet.NDataset);
                    lens.SendCommand_C("C");
                    lens.ReadCommand_C();
                    // One event for each of the four calls, as each meets a short reply.
                    Assert.Equal(4, lost);
                }
                finally
                {
                    streaming = false;
                    // Join waits at most a second for the far end to finish.
                    far.Join(1000);
                    lens.comCooke.Close();
                }
            }
        }

        [Fact]
        public void SerialCommunicationWritesACommandAndReadsItsReply()
        {
            // The static helper gets its own port on the shared line; ReadTimeout bounds each read
            // to 2000 ms.
            SerialCommunication.port = new SerialPort(Line.SharedPort, 9600) { ReadTimeout = 2000 };
            SerialCommunication.port.Open();
            try
            {
                SerialCommunication.write("P");
                // The lens program replies P, the default temperature 23 and \n\r, so read()
                // returns the reply without its terminator.
                Assert.Equal("P23", SerialCommunication.read());
            }
            finally
            {
                SerialCommunication.port.Close();
            }
        }
    }
}
