/*
 * Talks to a lens over one serial port using short text commands. Each SendCommand method appends
 * a carriage return, writes the command, waits, reads the reply and cuts fixed-position fields
 * into the matching member of LensDataSet, which it then returns. Text replies are read with
 * ReadExisting, ReadTo or ReadLine, checked by length and by marker letters at set positions, and
 * the result is stored in CompatibleWithCooke. Packed replies (Kd, Kc, Zd, Zc, Zd1, Zc1) are read
 * byte by byte until LF CR and decoded by the DatasetForResponse helpers into integers, raw byte
 * copies and substrings. Every exchange starts by discarding pending input on the shared port, so
 * calls must not overlap; port exceptions and most too-short replies raise serialConnectionLost
 * instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO.Ports;
using System.Threading;

namespace BeltaTix
{
    /// <summary>
    /// Holds the port, the loss event and the shared LensDataSet. Each command method writes its
    /// parsed result into one member of LensDataSet and returns that member, so the last result of
    /// each kind stays readable there after the call.
    /// </summary>
    public class CookeILens
    {
        /// <summary>
        /// Opened by the constructor at 9600 baud with a 500 ms read timeout. It is public, so
        /// outside code can read or write on it directly, and such traffic would mix with the
        /// replies these methods expect.
        /// </summary>
        public SerialPort comCooke;
        /// <summary>
        /// Raised through onSerialConnectionLost when a port exchange throws, or when a reply fails
        /// the length or format check of the method that read it.
        /// </summary>
        public event EventHandler serialConnectionLost;

        /// <summary>
        /// Container of per-command results such as NDataset, DDataset, CDataset and KdDataset.
        /// Methods update its members in place, so a reply that fails its length check leaves the
        /// earlier parsed values where they were.
        /// </summary>
        public LensData LensDataSet;    

        /// <summary>
        /// Opens the named port. If opening throws, the catch closes the port when it is open and
        /// disposes it, and bConnectionEstablished keeps its default of false.
        /// </summary>
        public CookeILens(string ComPortName)
        {
            try
            {
                comCooke = new SerialPort(ComPortName, 9600);
                // After 500 ms without data, ReadTo, ReadLine and ReadByte throw TimeoutException;
                // the command methods catch it and raise serialConnectionLost. ReadExisting never
                // waits, which is why the methods sleep before calling it.
                comCooke.ReadTimeout = 500;
                // Line errors such as framing or overrun are shown in a message box by
                // comCooke_ErrorReceived; they do not raise serialConnectionLost.
                comCooke.ErrorReceived += comCooke_ErrorReceived;
                comCooke.Open();
                // Taken from IsOpen after Open returns, so the flag reflects the port's actual
                // state.
                bConnectionEstablished = comCooke.IsOpen;
            }
            catch
            {
                if (comCooke.IsOpen)
                {
                    comCooke.Close();
                }
                comCooke.Dispose();
            }
        }
        /// <summary>
        /// Shows the error event's argument object as text. SerialPort raises this event on a
        /// thread of its own, not on the thread that sends commands.
        /// </summary>
        private void comCooke_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            MessageBox.Show("Serial port error: " + e.ToString());
        }
        /// <summary>
        /// Public, so callers can also raise the loss event themselves.
        /// </summary>
        public void onSerialConnectionLost()
        {
            // The handler is copied to a local first, so an unsubscribe on another thread between
            // the null check and the call cannot leave a null delegate to invoke.
            EventHandler handler = serialConnectionLost;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Runs when the object is collected. Close comes first, and the finally block makes
        /// Dispose run even if Close throws.
        /// </summary>
        ~CookeILens()
        {
            try 
            {
                comCooke.Close();
            }
            finally
            {
                comCooke.Dispose();
            }
        }

        /// <summary>
        /// True only when the constructor's Open left the port open; nothing in this class changes
        /// it later, not even when a read fails.
        /// </summary>
        public bool bConnectionEstablished { get; set; }

        /// <summary>
        /// Reads the identity record. A reply shorter than 65 characters, or a failed read, raises
        /// serialConnectionLost; the previous field values then stay in place.
        /// </summary>
        public LensData.LensIdentity SendCommand_N(string sCommandString)
        {
            // Starts empty, so after a caught exception the length check below sees zero
            // characters and raises serialConnectionLost.
            string ReadString = "";

            // Add the carriage return to the command.
            string WriteString = sCommandString + '\u000d';

            // Discarding first ensures the bytes read afterwards belong to this command's reply
            // rather than to an earlier one.
            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // Send command.
                comCooke.Write(WriteString);
                // The lens needs time to answer, because ReadExisting returns only bytes already
                // received; anything arriving after this 100 ms pause is missed and fails the
                // length check.
                Thread.Sleep(100);

                ReadString = comCooke.ReadExisting();
                // Spaces this exchange from whatever command the caller sends next.
                Thread.Sleep(200);
            }
            catch
            {
                // After a caught failure ReadString is still empty, so the length test below
                // raises the event a second time for the same exchange.
                onSerialConnectionLost();
            }

            // Update response
            LensDataSet.NDataset.CompleteCommand = ReadString.TrimEnd('\u000A', '\u000d', '\0');

            // Only update other status strings if formatting checks out.
            if (ReadString.Length >= 65)
            {
                // Fields are cut from the untrimmed reply at fixed offsets between single marker
                // letters: S at 1, O at 11, L at 43, N at 45, M at 49, U at 53, T at 55 and B at
                // 60. The last field is four characters from 61, so at least 65 characters are
                // needed.
                LensDataSet.NDataset.SerialNumber = ReadString.Substring(2, 9);
                // Owner data is the 31 characters from 12 through 42, between the 'O' and 'L'
                // markers.
                LensDataSet.NDataset.OwnerData = ReadString.Substring(12, 31);
                LensDataSet.NDataset.LensType = ReadString.Substring(44, 1);
                LensDataSet.NDataset.FocalLengthMin = ReadString.Substring(46, 3);
                LensDataSet.NDataset.FocalLengthMax = ReadString.Substring(50, 3);
                LensDataSet.NDataset.StartUpUnits = ReadString.Substring(54, 1);
                LensDataSet.NDataset.TransmissionFactor = ReadString.Substring(56, 2);
                // Firmware is read only when the 'B' marker sits at 60; the bytes at 58 and 59 are
                // not stored.
                LensDataSet.NDataset.FirmwareVersion = ReadString.Substring(61, 4);

                // Trimming removes only trailing characters, so indices in CompleteCommand line up
                // with ReadString. The fields above are already stored even when a marker fails to
                // match and the flag is set false.
                if (LensDataSet.NDataset.CompleteCommand[1] == 'S' && LensDataSet.NDataset.CompleteCommand[11] == 'O' &&
                    LensDataSet.NDataset.CompleteCommand[43] == 'L' && LensDataSet.NDataset.CompleteCommand[45] == 'N' &&
                    LensDataSet.NDataset.CompleteCommand[49] == 'M' && LensDataSet.NDataset.CompleteCommand[53] == 'U' &&
                    LensDataSet.NDataset.CompleteCommand[55] == 'T' && LensDataSet.NDataset.CompleteCommand[60] == 'B')
                {
                    LensDataSet.NDataset.CompatibleWithCooke = true;                
                }
                else
                {
                    LensDataSet.NDataset.CompatibleWithCooke = false;
                }
            }
            else
            {
                // A reply shorter than 65 characters leaves every parsed field unchanged; only
                // CompleteCommand has been updated.
                onSerialConnectionLost();
            } 

            return LensDataSet.NDataset;
        }

        /// <summary>
        /// ********* Standard Data Command Functions *********
        /// </summary>
        /// <param name="sCommandString"></param>
        /// <returns></returns>
        public LensData.LensStatus SendCommand_D(string sCommandString)
        {
            // Empty by default, so a caught failure hands an empty string to DatasetForResponse_D,
            // which then rejects it.
            string ReadString = "";

            // Add the carriage return to the command.
            string WriteString = sCommandString + '\u000d';

            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // Send command.
                comCooke.Write(WriteString);
                // Waits 200 ms, twice the pause most commands use, before taking whatever has
                // arrived so far.
                Thread.Sleep(200);

                ReadString = comCooke.ReadExisting();
                // A 300 ms pause after reading spaces this status query from the next command.
                Thread.Sleep(300);
            }
            catch
            {
                // ReadString stays empty after a failure, so the parse below fails and the event
                // is raised again.
                onSerialConnectionLost();
            }

            // Trim string           
            ReadString = ReadString.TrimEnd('\u000A', '\u000d', '\0');

            // Update response
            if (!DatasetForResponse_D(ReadString, ref LensDataSet.DDataset))
            {
                // DatasetForResponse_D returns false for a short or mis-marked reply. By then it
                // has stored the reply text and cleared CompatibleWithCooke, but it has left the
                // field values alone.
                onSerialConnectionLost();
            }

            return LensDataSet.DDataset;
        }
        /// <summary>
        /// Parses a trimmed status line into dataset. It stores CompleteCommand and clears
        /// CompatibleWithCooke before any check, so a rejected reply still shows its text while the
        /// fields keep their earlier values. It needs at least 74 characters, because the last
        /// field is nine characters starting at 65, and it needs the expected letter at eleven
        /// positions; the first mismatch returns false. The method is static and touches no port
        /// state.
        /// </summary>
        public static bool DatasetForResponse_D(string sReadString, ref LensData.LensStatus dataset)
        {
            dataset.CompleteCommand = sReadString;
            dataset.CompatibleWithCooke = false;

            // Check for correct formatting:
            if (sReadString.Length < 74)
            {
                return false;
            }
            // Each pair is a position and the letter expected there. The letters bound the
            // fixed-width fields cut out below; for example, 'T' at 8 ends the seven-character
            // focus field that runs from 1 to 7. The dictionary is built again on every call.
            foreach (KeyValuePair<int, char> kvp in new Dictionary<int, char>
                {
                    { 0 , 'D'},
                    { 8 , 'T'},
                    { 13 , 't'},
                    { 19 , 'Z'},
                    { 24 , 'H'},
                    { 32 , 'N'},
                    { 40 , 'F'},
                    { 48 , 'V'},
                    { 54 , 'E'},
                    { 59 , 'z'},
                    { 64 , 'S'}
                })
            {
                // Indexing is safe here only because the length check above guarantees position 64
                // exists.
                if (sReadString[kvp.Key] != kvp.Value)
                {
                    return false;
                }
            }

            // Set true only after every marker has matched, and before any field is filled.
            dataset.CompatibleWithCooke = true;

            // Offsets follow the markers: 1 to 7, 9 to 12, 14 to 18, 20 to 23, 25 to 31, 33 to 39,
            // 41 to 47, 49 to 53, 55 to 58, 60 to 63 and 65 to 73.
            dataset.ActualFocusDistance = sReadString.Substring(1, 7);
            dataset.ActualApertureSetting = sReadString.Substring(9, 4);
            dataset.ActualApertureSettingConventional = sReadString.Substring(14, 5);
            dataset.Zoom = sReadString.Substring(20, 4);
            dataset.HyperfocalSetting = sReadString.Substring(25, 7);
            dataset.NearFocusDistance = sReadString.Substring(33, 7);
            dataset.FarFocusDistance = sReadString.Substring(41, 7);
            dataset.HorizontalFieldOfView = sReadString.Substring(49, 5);
            dataset.EntrancePupilPosition = sReadString.Substring(55, 4);
            dataset.NormalizedZoomSetting = sReadString.Substring(60, 4);
            dataset.LensSerialNumber = sReadString.Substring(65, 9);

            return true;
        }

        /// <summary>
        /// ********* TDQ, Complete Set Track, Distance and Aperture Commands *********
        /// </summary>
        /// <param name="sCommandString"></param>
        /// <returns></returns>
        public LensData.LensStatusExtended SendCommand_C(string sCommandString)
        {
            // Empty by default, so a failed read produces an empty CompleteCommand and fails the
            // length check.
            string ReadString = "";

            // Add the carriage return to the command.
            string WriteString = sCommandString + '\u000d';

            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // Send command.
                comCooke.Write(WriteString);
                // Waits 200 ms so that both reply segments have a chance to arrive before the
                // blocking reads start.
                Thread.Sleep(200);

                // Reading two new lines is required, otherwise data is jumbled
                ReadString = comCooke.ReadTo("\n\r");
                // The first segment, up to and including the LF CR pair, is dropped. ReadLine then
                // stops at the default NewLine "\n", so the kept record's trailing CR stays in the
                // buffer until the next DiscardInBuffer.
                ReadString = comCooke.ReadLine();
                Thread.Sleep(200);
            }
            catch
            {
                // A timeout on either read leaves ReadString empty, or holding the dropped first
                // segment if only ReadLine failed.
                onSerialConnectionLost();
            }

            // Update response
            LensDataSet.CDataset.CompleteCommand = ReadString.TrimEnd('\u000A', '\u000d', '\0');

            // Only update other status strings if formatting checks out.
            if (ReadString.Length >= 74)
            {
                // Same layout as the D reply: fixed-width fields, the last being nine characters
                // from 65, so 74 characters are required. Unlike DatasetForResponse_D, the fields
                // here are filled before the markers are checked.
                LensDataSet.CDataset.ActualFocusDistance = ReadString.Substring(1, 7);
                LensDataSet.CDataset.ActualApertureSetting = ReadString.Substring(9, 4);
                LensDataSet.CDataset.ActualApertureSettingConventional = ReadString.Substring(14, 5);
                LensDataSet.CDataset.Zoom = ReadString.Substring(20, 4);
                LensDataSet.CDataset.HyperfocalSetting = ReadString.Substring(25, 7);
                LensDataSet.CDataset.NearFocusDistance = ReadString.Substring(33, 7);
                LensDataSet.CDataset.FarFocusDistance = ReadString.Substring(41, 7);
                LensDataSet.CDataset.HorizontalFieldOfView = ReadString.Substring(49, 5);
                LensDataSet.CDataset.EntrancePupilPosition = ReadString.Substring(55, 4);
                LensDataSet.CDataset.NormalizedZoomSetting = ReadString.Substring(60, 4);
                LensDataSet.CDataset.LensSerialNumber = ReadString.Substring(65, 9);

                // Same eleven marker positions as the D parser. When they do not match, the fields
                // above stay updated and only the flag reports the mismatch.
                if (LensDataSet.CDataset.CompleteCommand[0] == 'D' && LensDataSet.CDataset.CompleteCommand[8] == 'T' &&
                    LensDataSet.CDataset.CompleteCommand[13] == 't' && LensDataSet.CDataset.CompleteCommand[19] == 'Z' &&
                    LensDataSet.CDataset.CompleteCommand[24] == 'H' && LensDataSet.CDataset.CompleteCommand[32] == 'N' &&
                    LensDataSet.CDataset.CompleteCommand[40] == 'F' && LensDataSet.CDataset.CompleteCommand[48] == 'V' &&
                    LensDataSet.CDataset.CompleteCommand[54] == 'E' && LensDataSet.CDataset.CompleteCommand[64] == 'S' &&
                    LensDataSet.CDataset.CompleteCommand[59] == 'z')
                {
                    LensDataSet.CDataset.CompatibleWithCooke = true;
                }
                else
                {
                    LensDataSet.CDataset.CompatibleWithCooke = false;
                }

            }
            else
            {
                // Replies shorter than 74 characters leave the fields unchanged and raise the
                // event.
                onSerialConnectionLost();
            }          

            return LensDataSet.CDataset;
        }

        /// <summary>
        /// ********* TDQ, Read Any Lens Command Response *********
        /// </summary>
        /// <returns></returns>
        public LensData.LensStatusExtended ReadCommand_C()
        {
            // Nothing is written, so this returns data only if the lens is already transmitting
            // when the call starts.
            string ReadString = "";

            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // Simultaneous command sending and response reading can cause non-readable buffer
                Thread.Sleep(20);

                // Reading two new lines is required, otherwise data is jumbled
                ReadString = comCooke.ReadTo("\n\r");
                // Two LF CR terminated segments are read and only the second is kept. ReadTo drops
                // the terminator, so no trimming is needed before storing CompleteCommand.
                ReadString = comCooke.ReadTo("\n\r");

                // Ensure sufficient time for next query
                Thread.Sleep(200);
            }
            catch
            {
                // Any failure, including the 500 ms timeout when the lens sends nothing, lands
                // here.
                onSerialConnectionLost();
            }

            // Update response
            LensDataSet.CDataset.CompleteCommand = ReadString;

            // Only update other status strings if formatting checks out.
            if (ReadString.Length >= 74)
            {
                // Uses the same offsets as SendCommand_C but never sets CompatibleWithCooke, so
                // the flag keeps whatever the last C exchange set.
                LensDataSet.CDataset.ActualFocusDistance = ReadString.Substring(1, 7);
                LensDataSet.CDataset.ActualApertureSetting = ReadString.Substring(9, 4);
                LensDataSet.CDataset.ActualApertureSettingConventional = ReadString.Substring(14, 5);
                LensDataSet.CDataset.Zoom = ReadString.Substring(20, 4);
                LensDataSet.CDataset.HyperfocalSetting = ReadString.Substring(25, 7);
                LensDataSet.CDataset.NearFocusDistance = ReadString.Substring(33, 7);
                LensDataSet.CDataset.FarFocusDistance = ReadString.Substring(41, 7);
                LensDataSet.CDataset.HorizontalFieldOfView = ReadString.Substring(49, 5);
                LensDataSet.CDataset.EntrancePupilPosition = ReadString.Substring(55, 4);
                LensDataSet.CDataset.NormalizedZoomSetting = ReadString.Substring(60, 4);
                LensDataSet.CDataset.LensSerialNumber = ReadString.Substring(65, 9);
            }
            else
            {
                // Raised for any record shorter than 74 characters, including the empty string
                // left by a timeout.
                onSerialConnectionLost();
            
            }
           
            return LensDataSet.CDataset;
        }

        /// <summary>
        /// ********* Home Lens To The Infinity Focus And Wide Aperture Positions *********
        /// </summary>
        /// <returns></returns>
        public LensData.SimpleResponse SendCommand_H(string sCommandString)
        {
            // Empty by default; if the first ReadTo times out, the '!' check below fails on the
            // empty text.
            string ReadString = "";

            // Add the carriage return to the command.
            string WriteString = sCommandString + '\u000d';

            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // Send command.
                comCooke.Write(WriteString);                
                // Gives the lens 100 ms to start replying before the blocking read loop begins.
                Thread.Sleep(100);

                // Read responses as they come, FF and Aperture are returned separately.
                do
                {
                    // Each pass takes one LF CR terminated reply and overwrites the previous one,
                    // looping while bytes remain, so only the last reply read is kept. The loop
                    // stops as soon as the buffer is empty and does not wait for later replies.
                    ReadString = comCooke.ReadTo("\n\r");
                }while (comCooke.BytesToRead > 0);
                Thread.Sleep(100);
            }
            catch
            {
                // A failed read raises the event; unlike most commands here, no later length check
                // raises it again.
                onSerialConnectionLost();
            }

            // Update response
            LensDataSet.HDataset.CompleteCommand = ReadString.TrimEnd('\u000A', '\u000d', '\0');
            
            // Accept response
            if (LensDataSet.HDataset.CompleteCommand.Length > 0 && LensDataSet.HDataset.CompleteCommand[0] == '!')
            {
                // Accepted when the kept reply is non-empty and starts with '!'. The Length test
                // prevents indexing an empty string after a failed read.
                LensDataSet.HDataset.CompatibleWithCooke = true;
            }
            else
            {
                LensDataSet.HDataset.CompatibleWithCooke = false;
            }

            return LensDataSet.HDataset;
        }

        /// <summary>
        /// ********* K Window Opener, Command to Fill Encryption Data Box For Console *********
        /// </summary>
        /// <param name="sCommandString"></param>
        public LensData.RawLensStatus SendCommand_Kd(string sCommandString)
        {
            // Collected as raw bytes because this reply packs values into characters, and a LF
            // byte can occur inside the data.
            List<byte> byteResponse = new List<byte>();

            // Add the carriage return to the command.
            string sWriteString = sCommandString + '\u000d';

            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // Send command.
                comCooke.Write(sWriteString);
                // A 100 ms pause before the byte-by-byte read, which then blocks up to 500 ms per
                // byte.
                Thread.Sleep(100);

                // For this data stream, a character may be coded as a Carriage Return,"\u000A" = '\n'.
                // Therefor read data until the 2-byte terminator is found, instead of using readLine(). 
                do
                {
                    // Reads one byte at a time and stops only when the last two bytes are 10 then
                    // 13 (LF then CR). The Count < 2 test keeps the index checks in range, and a
                    // LF inside the data ends nothing unless a CR follows it.
                    byteResponse.Add((byte)comCooke.ReadByte());
                } while (byteResponse.Count < 2 || byteResponse[byteResponse.Count - 2] != 10 || byteResponse[byteResponse.Count - 1] != 13);

                Thread.Sleep(100);
            }
            catch
            {
                // On a timeout, byteResponse holds whatever arrived before it; those bytes are
                // still passed to the decoder.
                onSerialConnectionLost();
            }

            // The bytes read so far, possibly a partial record, are decoded into KdDataset. The
            // decoder raises the event itself when the record is too short, so its result needs no
            // check here.
            DatasetForResponse_Kd(byteResponse.ToArray(), ref LensDataSet.KdDataset);

            return LensDataSet.KdDataset;
        }

        /// <summary>
        /// ********* K Window Opener, Command to Fill Encryption Data Box For Console *********
        /// </summary>
        /// <param name="sCommandString"></param>
        public LensData.RawLensStatus SendCommand_Kc(string sCommandString)
        {
            // Raw bytes, for the same reason as in SendCommand_Kd.
            List<byte> byteResponse = new List<byte>();

            // Add the carriage return to the command.
            string sWriteString = sCommandString + '\u000d';

            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // Send command.
                comCooke.Write(sWriteString);

                Thread.Sleep(100);

                // The first LF CR terminated segment is read and dropped before the packed record
                // is collected.
                comCooke.ReadTo("\n\r");

                do
                {
                    // Same LF CR byte scan as SendCommand_Kd, applied to the second segment.
                    byteResponse.Add((byte)comCooke.ReadByte());
                } while (byteResponse.Count < 2 || byteResponse[byteResponse.Count - 2] != 10 || byteResponse[byteResponse.Count - 1] != 13);

                Thread.Sleep(100);
            }
            catch
            {
                onSerialConnectionLost();
            }

            // Decoded by the same routine as Kd but stored in KcDataset, so Kd and Kc results are
            // kept apart.
            DatasetForResponse_Kd(byteResponse.ToArray(), ref LensDataSet.KcDataset);
            
            return LensDataSet.KcDataset;
        }

        /// <summary>
        /// ******** K WIndow Opener, Command to Read Encryption Data Box For Console *********
        /// </summary>
        /// <returns></returns>
        public LensData.RawLensStatus ReadCommand_Kc()
        {
            // Reads the Kc record without sending anything: one LF CR terminated line is skipped,
            // then the packed record is collected. Unlike the Send methods, it uses no pauses.
            List<byte> byteResponse = new List<byte>();

            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // remove response << Kc!\r
                comCooke.ReadTo("\n\r");

                do
                {
                    // Blocks on each byte up to the 500 ms read timeout until LF CR closes the
                    // record.
                    byteResponse.Add((byte)comCooke.ReadByte());
                } while (byteResponse.Count < 2 || byteResponse[byteResponse.Count - 2] != 10 || byteResponse[byteResponse.Count - 1] != 13);
            }
            catch
            {
                // A timeout leaves a partial or empty byte list, which the decoder below rejects
                // with a second event.
                onSerialConnectionLost();
            }

            // Overwrites KcDataset, the same member SendCommand_Kc fills.
            DatasetForResponse_Kd(byteResponse.ToArray(), ref LensDataSet.KcDataset);

            return LensDataSet.KcDataset;
        }

        /// <summary>
        /// Decodes a packed record into dataset: integers rebuilt from bit groups, copies of the
        /// source bytes, and text substrings. It is an instance method because it raises
        /// serialConnectionLost when the record has fewer than 39 bytes or byte 37 is a LF; in that
        /// case only CompleteCommand changes. Byte 0 is the leading letter and data starts at byte
        /// 1.
        /// </summary>
        public void DatasetForResponse_Kd(byte[] bReadBytes, ref LensData.RawLensStatus dataset)
        {
            int i;  // Indexing variable
            // ASCII decoding yields one character per byte, so string offsets equal byte offsets.
            // Bytes above 127 become '?' in the text fields, but the numeric decoding reads the
            // bytes themselves.
            string sResponseString = Encoding.ASCII.GetString(bReadBytes);

            // Update response and string encoding
            dataset.CompleteCommand = sResponseString.TrimEnd('\u000A', '\u000d', '\0');

            // Thirty-nine bytes reach the end of the serial number, which is the nine characters
            // after the 'S' at 29 (positions 30 to 38).
            if (bReadBytes.Length >= 39 && bReadBytes[37] != 10)
            {

                // Initialize encoding variables
                dataset.iFocusDistance = 0;
                // Every integer is zeroed because it is built below with |=, which would otherwise
                // merge bits from the previous record.
                dataset.iApertureValue = 0;
                dataset.iApertureTStopInteger = 0;
                dataset.iApertureTStopIntegerFraction = 0;
                dataset.iZoom = 0;
                dataset.iHyperfocalDistance = 0;
                dataset.iNearFocusDistance = 0;
                dataset.iFarFocusDistance = 0;
                dataset.iHorizontalFieldOfView = 0;
                dataset.iEntrancePupilPosition = 0;
                dataset.iNormalizedZoomValue = 0;

                // New arrays on each call, so arrays handed out earlier are not overwritten by
                // this record.
                dataset.bFocusDistance = new byte[4];
                dataset.bApertureValue = new byte[2];
                dataset.bApertureTStopInteger = new byte[2];
                dataset.bZoom = new byte[2];
                dataset.bHyperfocalDistance = new byte[4];
                dataset.bNearFocusDistance = new byte[4];
                dataset.bFarFocusDistance = new byte[4];
                dataset.bHorizontalFieldOfView = new byte[2];
                dataset.bEntrancePupilPosition = new byte[2];
                dataset.bNormalizedZoomValue = new byte[2];

                // Decode data from ASCII encoding. 
                for (i = 0; i <= 3; i++)
                {
                    // Four bytes each give their low six bits, most significant first, shifted by
                    // 18, 12, 6 and 0. Example: low bits 1, 2, 3, 4 give 262144 + 8192 + 192 + 4 =
                    // 270532. The 0xffffff mask then keeps the 24 assembled bits.
                    dataset.iFocusDistance |= (bReadBytes[i + 1] & 0x3f) << (18 - 6 * i);
                }
                dataset.iFocusDistance &= 0xffffff;

                // Store original bitstream
                for (i = 0; i <= 3; i++)
                {
                    // The undecoded bytes are kept beside each value, so callers can inspect the
                    // exact wire characters.
                    dataset.bFocusDistance[i] = bReadBytes[i + 1];
                }

                // Decode IRIS, data 6-bits 0..63, C EF:63.0 to 2.8:1, HEX 6 to 77
                for (i = 0; i <= 1; i++)
                {
                    // Two six-bit groups, shifted by 6 and 0, make a 12-bit value: low bits 2 and
                    // 5 give 128 + 5 = 133.
                    dataset.iApertureValue |= (bReadBytes[i + 5] & 0x3f) << (6 - 6 * i);
                }
                dataset.iApertureValue &= 0xfff;

                // Store original bitstream
                for (i = 0; i <= 1; i++)
                {
                    dataset.bApertureValue[i] = bReadBytes[i + 5];
                }

                // Decode T_STOP, T0.0 to T51.9, HEX 3C to FB
                dataset.iApertureTStopInteger |= bReadBytes[7] & 0x7f;
                // The integer part is byte 7's low seven bits plus bit 6 of byte 8 moved up to bit
                // 7; the fraction is byte 8's low four bits. Example: bytes 0x45 and 0x43 give
                // 0x45 | 0x80 = 197, with fraction 3.
                dataset.iApertureTStopInteger |= (bReadBytes[8] & 0x40) << 1;
                dataset.iApertureTStopIntegerFraction |= bReadBytes[8] & 0x0f;
                dataset.iApertureTStopInteger &= 0xff;
                dataset.iApertureTStopIntegerFraction &= 0x0f;

                // Store original bitstream
                for (i = 0; i <= 1; i++)
                {
                    dataset.bApertureTStopInteger[i] = bReadBytes[i + 7];
                }

                // Decode ZOOM_POS, 0.4 to 99.9 mm
                dataset.iZoom |= (bReadBytes[9] & 0x0f) << 6;
                // Four bits of byte 9 sit above six bits of byte 10, giving 10 bits: 0x22 and 0x25
                // give (2 << 6) + 37 = 165.
                dataset.iZoom |= bReadBytes[10] & 0x3f;
                dataset.iZoom &= 0x3ff;

                // Store original bitstream
                for (i = 0; i <= 1; i++)
                {
                    dataset.bZoom[i] = bReadBytes[i + 9];
                }

                // Decode HYPERFOCAL_DIST, 0 to 999999 ft.
                for (i = 0; i <= 3; i++)
                {
                    // Same four-group, 24-bit assembly as focus distance, read from bytes 11 to
                    // 14.
                    dataset.iHyperfocalDistance |= (bReadBytes[i + 11] & 0x3f) << (18 - 6 * i);
                }
                dataset.iHyperfocalDistance &= 0xffffff;

                // Store original bitstream
                for (i = 0; i <= 3; i++)
                {
                    dataset.bHyperfocalDistance[i] = bReadBytes[i + 11];
                }

                // Decode NEAR_FOCUS, 0 to 999999 ft
                for (i = 0; i <= 3; i++)
                {
                    // Near focus uses bytes 15 to 18 in the same 24-bit form.
                    dataset.iNearFocusDistance |= (bReadBytes[i + 15] & 0x3f) << (18 - 6 * i);
                }
                dataset.iNearFocusDistance &= 0xffffff;

                // Store original bitstream
                for (i = 0; i <= 3; i++)
                {
                    dataset.bNearFocusDistance[i] = bReadBytes[i + 15];
                }

                // Decode FAR_FOCUS, 0 to 999999 ft
                for (i = 0; i <= 3; i++)
                {
                    // Far focus uses bytes 19 to 22 in the same 24-bit form.
                    dataset.iFarFocusDistance |= (bReadBytes[i + 19] & 0x3f) << (18 - 6 * i);
                }
                dataset.iFarFocusDistance &= 0xffffff;

                // Store original bitstream
                for (i = 0; i <= 3; i++)
                {
                    dataset.bFarFocusDistance[i] = bReadBytes[i + 19];
                }

                // Decode HFOV, bit 7 to bit 0
                dataset.iHorizontalFieldOfView |= (bReadBytes[23] & 0x1f) << 6;
                // Five bits of byte 23 sit above six of byte 24, giving 11 bits: 0x21 and 0x04
                // give (1 << 6) + 4 = 68.
                dataset.iHorizontalFieldOfView |= bReadBytes[24] & 0x3f;
                dataset.iHorizontalFieldOfView &= 0x7ff;

                // Store original bitstream
                for (i = 0; i <= 1; i++)
                {
                    dataset.bHorizontalFieldOfView[i] = bReadBytes[i + 23];
                }

                // Decode EP_POS, 10 to 1000, uses sign (Serious -+mm, other +mm)
                dataset.iEntrancePupilPosition |= (bReadBytes[25] & 0x2f) << 6;
                // The 0x2f mask keeps bit 5 and the low four bits of byte 25. After the shift, bit
                // 5 lands at bit 11 and the 0x3ff mask drops it, so it serves only as the sign
                // tested next. Example: 0x23 and 0x05 give (3 << 6) + 5 = 197, negated to -197
                // because 0x20 is set.
                dataset.iEntrancePupilPosition |= bReadBytes[26] & 0x3f;
                dataset.iEntrancePupilPosition &= 0x3ff;
                if ((bReadBytes[25] & 0x20) != 0)
                {
                    dataset.iEntrancePupilPosition = -dataset.iEntrancePupilPosition;
                }

                // Store original bitstream
                for (i = 0; i <= 1; i++)
                {
                    dataset.bEntrancePupilPosition[i] = bReadBytes[i + 25];
                }

                // Decode axis_src (S (servo) or V (voltage))
                // Decode NORM_ZOOM, 0 to 999
                if (sResponseString[29] == 'S')									// Servo
                {
                    // Used only when character 29 is 'S'; the value is four bits of byte 27 above
                    // six bits of byte 28, the same 10-bit form as zoom.
                    dataset.iNormalizedZoomValue |= (bReadBytes[27] & 0x0f) << 6;
                    dataset.iNormalizedZoomValue |= bReadBytes[28] & 0x3f;
                    dataset.iNormalizedZoomValue &= 0x3ff;

                    // Store original bitstream
                    for (i = 0; i <= 1; i++)
                    {
                        dataset.bNormalizedZoomValue[i] = bReadBytes[i + 27];
                    }
                }
                else															// Voltage
                {
                    // Indicate that no normalized zoom value is available from lens.
                    dataset.iNormalizedZoomValue = 0;

                    // Without an 'S' at 29, the value and its byte copy are zeroed rather than
                    // read from bytes 27 and 28.
                    for (i = 0; i <= 1; i++)
                    {
                        dataset.bNormalizedZoomValue[i] = 0;
                    }
                }

                // Set ascii strings
                dataset.sFocusDistance = sResponseString.Substring(1, 4);
                // The text fields hold the raw characters behind each numeric field, at the same
                // offsets; for example, aperture is the two characters from 5.
                dataset.sApertureValue = sResponseString.Substring(5, 2);
                dataset.sApertureTStopInteger = sResponseString.Substring(7, 2);
                dataset.sZoom = sResponseString.Substring(9, 2);
                dataset.sHyperfocalDistance = sResponseString.Substring(11, 4);
                dataset.sNearFocusDistance = sResponseString.Substring(15, 4);
                dataset.sFarFocusDistance = sResponseString.Substring(19, 4);
                dataset.sHorizontalFieldOfView = sResponseString.Substring(23, 2);
                dataset.sEntrancePupilPosition = sResponseString.Substring(25, 2);
                // The search covers positions 27 to 29 only. An 'S' at 27 or 28, or no 'S' at all
                // (-1), is treated as a record without the normalized zoom pair; only an 'S' at 29
                // keeps the two characters from 27.
                if (sResponseString.IndexOf('S', 27, 3) < 29)
                {
                    // Response was build with "V" (voltages), no normalized zoom data is available
                    dataset.sNormalizedZoomValue = "Not supported by lens firmware";
                }
                else
                {
                    dataset.sNormalizedZoomValue = sResponseString.Substring(27, 2);
                }
                // The serial number is the nine characters after the 'S' found in that window;
                // with the 'S' at 29 they are positions 30 to 38.
                dataset.sLensSerialNumberASCII = sResponseString.Substring(sResponseString.IndexOf('S', 27, 3) + 1, 9);

                // Accepted only when the text starts with 'd' and has 'S' at 29, the servo layout
                // decoded above. This holds for Kc replies too, since they share this routine.
                if (dataset.CompleteCommand[0] == 'd' && dataset.CompleteCommand[29] == 'S')
                {
                    dataset.CompatibleWithCooke = true;
                }
                else
                {
                    dataset.CompatibleWithCooke = false;
                }
            }
            else
            {
                // A short record, or a LF at byte 37, skips all decoding; every field except
                // CompleteCommand keeps its earlier value.
                onSerialConnectionLost();
            }
        }

        /// <summary>
        /// ********* K Window Opener, Command For Lens Data Used Primarily By The Servo Focus Hand Control *********
        /// </summary>
        /// <param name="sCommandString"></param>
        public LensData.ShadingDistortionData SendCommand_Zd(string sCommandString)
        {
            // Raw bytes, because this packed reply may contain a LF byte inside the data.
            List<byte> byteResponse = new List<byte>();

            // Add the carriage return to the command.
            string sWriteString = sCommandString + '\u000d';

            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // Send command.
                comCooke.Write(sWriteString);
                Thread.Sleep(100);

                // For this data stream, a character may be coded as a Carriage Return,"\u000A" = '\n'.
                // Therefor read data until the 2-byte terminator is found, instead of using readLine(). 
                do
                {
                    // Collects bytes until the last two are LF then CR, as in SendCommand_Kd.
                    byteResponse.Add((byte)comCooke.ReadByte());
                } while (byteResponse.Count < 2 || byteResponse[byteResponse.Count - 2] != 10 || byteResponse[byteResponse.Count - 1] != 13);

                Thread.Sleep(100);
            }
            catch
            {
                onSerialConnectionLost();
            }

            // Unlike the Kd path, this parser reports failure by returning false, and the caller
            // raises the event.
            if (!DatasetForResponse_Zd(byteResponse.ToArray(), ref LensDataSet.ZdDataset))
            {
                onSerialConnectionLost();
            }

            return LensDataSet.ZdDataset;
        }

        /// <summary>
        /// ********* K Window Opener, Command For Lens Data Used Primarily By The Servo Focus Hand Control *********
        /// </summary>
        /// <param name="sCommandString"></param>
        public LensData.ShadingDistortionData SendCommand_Zc(string sCommandString)
        {
            List<byte> byteResponse = new List<byte>();

            // Add the carriage return to the command.
            string sWriteString = sCommandString + '\u000d';

            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // Send command.
                comCooke.Write(sWriteString);
                Thread.Sleep(100);

                // Drops the first LF CR terminated segment, then reads the packed record.
                comCooke.ReadTo("\n\r");

                do
                {
                    byteResponse.Add((byte)comCooke.ReadByte());
                } while (byteResponse.Count < 2 || byteResponse[byteResponse.Count - 2] != 10 || byteResponse[byteResponse.Count - 1] != 13);

                Thread.Sleep(100);
            }
            catch
            {
                onSerialConnectionLost();
            }

            // Zc results share the Zd parser but are stored in ZcDataset.
            if (!DatasetForResponse_Zd(byteResponse.ToArray(), ref LensDataSet.ZcDataset))
            {
                onSerialConnectionLost();
            }
                    
            return LensDataSet.ZcDataset;
        }

        /// <summary>
        /// ******** K Window Opener, Command to Read Encryption Data Box For Console *********
        /// </summary>
        /// <returns></returns>
        public LensData.ShadingDistortionData ReadCommand_Zc()
        {
            // Reads a Zc record without sending a command, after skipping one LF CR terminated
            // line.
            List<byte> byteResponse = new List<byte>();
          
            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // remove response: Zc!<cr> 
                comCooke.ReadTo("\n\r");

                do
                {
                    byteResponse.Add((byte)comCooke.ReadByte());
                } while (byteResponse.Count < 2 || byteResponse[byteResponse.Count - 2] != 10 || byteResponse[byteResponse.Count - 1] != 13);
            }
            catch
            {
                // A timeout leaves a partial or empty byte list for the parser.
                onSerialConnectionLost();
            }

            // The parser's result is ignored here, so a rejected record changes only
            // CompleteCommand and the flag, and no event is raised for it.
            DatasetForResponse_Zd(byteResponse.ToArray(), ref LensDataSet.ZcDataset);
            return LensDataSet.ZcDataset;
        }
       
        /// <summary>
        /// Decodes the shorter packed record: focus distance, T-stop, HFOV and entrance pupil, then
        /// six shading pairs and six distortion pairs. It needs 35 bytes, where the distortion
        /// block ends (23 + 12), and a 'z' at position 0. It is static and returns false instead of
        /// raising the event.
        /// </summary>
        public static bool DatasetForResponse_Zd(byte[] bReadBytes, ref LensData.ShadingDistortionData dataset)
        {
            int i;  // Indexing variable

            string sResponse = Encoding.ASCII.GetString(bReadBytes);

            // Update status strings
            dataset.CompleteCommand = sResponse;
            
            // Cleared before the checks, so a rejected record is flagged false while its earlier
            // numeric fields remain.
            dataset.CompatibleWithCooke = false;

            // Check formatting:
            if (bReadBytes.Length < 35)
            {
                return false;
            }
            // A one-entry position and letter list, checked the same way as the D parser's
            // markers.
            foreach (KeyValuePair<int, char> kvp in new Dictionary<int, char>
                {                    
                    { 0 , 'z'}
                })
            {
                if (sResponse[kvp.Key] != kvp.Value)
                {
                    return false;
                }
            }

            // Set only after the length and the leading 'z' both pass.
            dataset.CompatibleWithCooke = true;

            // Update data
            // Initialize encoding variables
            int iIndex;
            // Zeroed because each value is assembled with |= below.
            dataset.iFocusDistance = 0;
            dataset.iApertureTStopInteger = 0;
            dataset.iApertureTStopIntegerFraction = 0;
            dataset.iHorizontalFieldOfView = 0;
            dataset.iEntrancePupilPosition = 0;
            dataset.iShadingData = new int[6];
            dataset.iDistortionData = new int[6];

            dataset.bFocusDistance = new byte[4];
            dataset.bApertureTStopInteger = new byte[2];
            dataset.bHorizontalFieldOfView = new byte[2];
            dataset.bEntrancePupilPosition = new byte[2];
            dataset.bShadingData = new byte[12];
            dataset.bDistortionData = new byte[12];

            // Decode data from AscII encoding.
            // Decode FOCUS_DIST, 0 to 999999 ft.
            for (i = 0; i <= 3; i++)
            {
                // Same 24-bit, four-group assembly as the Kd decoder, here from bytes 1 to 4.
                dataset.iFocusDistance |= (bReadBytes[i + 1] & 0x3f) << (18 - 6 * i);
            }
            dataset.iFocusDistance &= 0xffffff;

            // Store original bitstream
            for (i = 0; i <= 3; i++)
            {
                dataset.bFocusDistance[i] = bReadBytes[i + 1];
            }

            // Decode T_STOP, T0.0 to T51.9.
            dataset.iApertureTStopInteger |= bReadBytes[5] & 0x7f;
            // T-stop from bytes 5 and 6: seven bits of the first, bit 6 of the second moved to bit
            // 7, and the second's low four bits as the fraction.
            dataset.iApertureTStopInteger |= (bReadBytes[6] & 0x40) << 1;
            dataset.iApertureTStopIntegerFraction |= bReadBytes[6] & 0x0f;
            dataset.iApertureTStopInteger &= 0xff;
            dataset.iApertureTStopIntegerFraction &= 0x0f;

            // Store original bitstream
            for (i = 0; i <= 1; i++)
            {
                dataset.bApertureTStopInteger[i] = bReadBytes[i + 5];
            }

            // Decode HFOV, bit 7 to bit 0
            dataset.iHorizontalFieldOfView |= (bReadBytes[7] & 0x1f) << 6;
            // HFOV from bytes 7 and 8, with five plus six bits as in the Kd decoder.
            dataset.iHorizontalFieldOfView |= bReadBytes[8] & 0x3f;
            dataset.iHorizontalFieldOfView &= 0x7ff;

            // Store original bitstream
            for (i = 0; i <= 1; i++)
            {
                dataset.bHorizontalFieldOfView[i] = bReadBytes[i + 7];
            }

            // Decode EP_POS, 10 to 1000.
            dataset.iEntrancePupilPosition |= (bReadBytes[9] & 0x2f) << 6;
            // Entrance pupil from bytes 9 and 10; bit 5 of byte 9 is the sign and is removed by
            // the 0x3ff mask.
            dataset.iEntrancePupilPosition |= bReadBytes[10] & 0x3f;
            dataset.iEntrancePupilPosition &= 0x3ff;
            if ((bReadBytes[9] & 0x20) != 0)
            {
                dataset.iEntrancePupilPosition = -dataset.iEntrancePupilPosition;
            }

            // Store original bitstream
            for (i = 0; i <= 1; i++)
            {
                dataset.bEntrancePupilPosition[i] = bReadBytes[i + 9];
            }

            // Decode SHADING_DATA[], 0 to 65535
            for (iIndex = 0; iIndex < 6; iIndex++)
            {
                for (i = 0; i <= 1; i++)
                {
                    // Each value is two full bytes, high byte first, at 11 + 2 * index. Bytes 0x12
                    // and 0x34 give 0x1234 = 4660. These pairs use all eight bits, unlike the
                    // six-bit fields above.
                    dataset.iShadingData[iIndex] |= (bReadBytes[i + 11 + 2 * iIndex] & 0xff) << (8 - 8 * i);
                }
                dataset.iShadingData[iIndex] &= 0xffff;
            }

            // Store original bitstream
            for (i = 0; i <= 11; i++)
            {
                dataset.bShadingData[i] = bReadBytes[i + 11];
            }

            // Decode DISTORTION_DATA[], -32768 to 32767
            for (iIndex = 0; iIndex < 6; iIndex++)
            {
                for (i = 0; i <= 1; i++)
                {
                    dataset.iDistortionData[iIndex] |= (bReadBytes[i + 23 + 2 * iIndex] & 0xff) << (8 - 8 * i);
                }
                // Casting to short reads the 16 bits as signed: bytes 0xFF 0xFE give 65534, which
                // becomes -2.
                dataset.iDistortionData[iIndex] = (short)dataset.iDistortionData[iIndex];
            }

            // Store original bitstream
            for (i = 0; i <= 11; i++)
            {
                // The raw distortion block is bytes 23 to 34, the last bytes the length check
                // guarantees.
                dataset.bDistortionData[i] = bReadBytes[i + 23];
            }

            // Set ascii strings
            dataset.sFocusDistance = sResponse.Substring(1, 4);
            // Text copies at the same offsets; the shading and distortion strings hold all 12
            // characters of their blocks.
            dataset.sApertureTStopInteger = sResponse.Substring(5, 2);            
            dataset.sHorizontalFieldOfView = sResponse.Substring(7, 2);
            dataset.sEntrancePupilPosition = sResponse.Substring(9, 2);
            dataset.sShadingData = sResponse.Substring(11, 12);
            dataset.sDistortionData = sResponse.Substring(23, 12);

            return true;
        }
        /// <summary>
        /// ********* K Window Opener, Command For Lens Data Used Primarily By The Calibration Control Ring *********
        /// </summary>
        /// <param name="sCommandString"></param>
        public LensData.FocalShadingDistortionData SendCommand_Zd1(string sCommandString)
        {
            // Raw bytes, because this long packed reply may contain a LF byte inside the data.
            List<byte> byteResponse = new List<byte>();

            // Add the carriage return to the command.
            string sWriteString = sCommandString + '\u000d';

            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // Send command.
                comCooke.Write(sWriteString);
                Thread.Sleep(100);

                // For this data stream, a character may be coded as a Carriage Return,"\u000A" = '\n'.
                // Therefor read data until the 2-byte terminator is found, instead of using readLine(). 
                do
                {
                    // Same LF CR byte scan as the other packed commands.
                    byteResponse.Add((byte)comCooke.ReadByte());
                } while (byteResponse.Count < 2 || byteResponse[byteResponse.Count - 2] != 10 || byteResponse[byteResponse.Count - 1] != 13);

                Thread.Sleep(100);
            }
            catch
            {
                onSerialConnectionLost();
            }

            // A false result from the parser, meaning too short or no leading 'Z', raises the
            // event.
            if (!DatasetForResponse_Zd1(byteResponse.ToArray(), ref LensDataSet.Zd1Dataset))
            {
                onSerialConnectionLost();
            }

            return LensDataSet.Zd1Dataset;
        }

        /// <summary>
        /// ********* K Window Opener, Command For Lens Data Used Primarily By The Calibration Control Ring *********
        /// </summary>
        /// <param name="sCommandString"></param>
        public LensData.FocalShadingDistortionData SendCommand_Zc1(string sCommandString)
        {
            List<byte> byteResponse = new List<byte>();

            // Add the carriage return to the command.
            string sWriteString = sCommandString + '\u000d';

            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // Send command.
                comCooke.Write(sWriteString);
                Thread.Sleep(100);

                // Drops the first LF CR terminated segment before collecting the packed record.
                comCooke.ReadTo("\n\r");

                // For this data stream, a character may be coded as a Carriage Return,"\u000A" = '\n'.
                // Therefor read data until the 2-byte terminator is found, instead of using readLine(). 
                do
                {
                    byteResponse.Add((byte)comCooke.ReadByte());
                } while (byteResponse.Count < 2 || byteResponse[byteResponse.Count - 2] != 10 || byteResponse[byteResponse.Count - 1] != 13);

                Thread.Sleep(100);
            }
            catch
            {
                onSerialConnectionLost();
            }

            // Zc1 results share the Zd1 parser and are stored in Zc1Dataset.
            if (!DatasetForResponse_Zd1(byteResponse.ToArray(), ref LensDataSet.Zc1Dataset))
            {
                onSerialConnectionLost();
            }

            return LensDataSet.Zc1Dataset;
        }

        /// <summary>
        /// ******** K Window Opener, Command to Read Encryption Data Box For Console *********
        /// </summary>
        /// <returns></returns>
        public LensData.FocalShadingDistortionData ReadCommand_Zc1()
        {
            // Reads a Zc1 record without sending, after skipping one LF CR terminated line.
            List<byte> byteResponse = new List<byte>();

            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // remove response: Zc1!<cr> 
                comCooke.ReadTo("\n\r");

                do
                {
                    byteResponse.Add((byte)comCooke.ReadByte());
                } while (byteResponse.Count < 2 || byteResponse[byteResponse.Count - 2] != 10 || byteResponse[byteResponse.Count - 1] != 13);
            }
            catch
            {
                onSerialConnectionLost();
            }

            // The parser's result is ignored, so a rejected record raises no event here.
            DatasetForResponse_Zd1(byteResponse.ToArray(), ref LensDataSet.Zc1Dataset);

            return LensDataSet.Zc1Dataset;
        }
        /// <summary>
        /// Decodes the long record: focal length with its fraction, focus, T-stop, hyperfocal, near
        /// and far focus, HFOV and entrance pupil, then seven image heights, seven shading values
        /// and seven distortion values. It needs 68 bytes, where distortion ends (54 + 14), and a
        /// 'Z' at position 0. On failure it returns false with only CompleteCommand and the flag
        /// changed.
        /// </summary>
        public static bool DatasetForResponse_Zd1(byte[] bReadBytes, ref LensData.FocalShadingDistortionData dataset)
        {
            int i;  // Indexing variable

            string sResponse = Encoding.ASCII.GetString(bReadBytes);

            // Update status strings
            dataset.CompleteCommand = sResponse;
            // Cleared first, so the flag is false for every rejected record.
            dataset.CompatibleWithCooke = false;

            // Check formatting:
            if (bReadBytes.Length < 68)
            {
                return false;
            }
            foreach (KeyValuePair<int, char> kvp in new Dictionary<int, char>
                {
                    { 0 , 'Z'}
                })
            {
                if (sResponse[kvp.Key] != kvp.Value)
                {
                    return false;
                }
            }

            dataset.CompatibleWithCooke = true;

            // Update data
            // Initialize encoding variables
            int iIndex;
            // All integers are zeroed before their |= assembly below.
            dataset.iFocalLength = 0;
            dataset.iFocalLengthFraction = 0;
            dataset.iFocusDistance = 0;
            dataset.iApertureTStopInteger = 0;
            dataset.iApertureTStopIntegerFraction = 0;
            dataset.iHyperfocalSetting = 0;
            dataset.iNearFocusDistance = 0;
            dataset.iFarFocusDistance = 0;
            dataset.iHorizontalFieldOfView = 0;
            dataset.iEntrancePupilPosition = 0;
            dataset.iImageHeights = new int[7];
            dataset.iShadingData = new int[7];
            dataset.iDistortionData = new int[7];

            dataset.fImageHeights = new float[7];

            dataset.bFocalLength = new byte[3];
            dataset.bFocusDistance = new byte[4];
            dataset.bApertureTStopInteger = new byte[2];
            dataset.bHyperfocalSetting = new byte[4];
            dataset.bNearFocusDistance = new byte[4];
            dataset.bFarFocusDistance = new byte[4];
            dataset.bHorizontalFieldOfView = new byte[2];
            dataset.bEntrancePupilPosition = new byte[2];
            dataset.bImageHeights = new byte[14];
            dataset.bShadingData = new byte[14];
            dataset.bDistortionData = new byte[14];

            // Decode data from AscII encoding.
            // Decode FOCAL_LENGTH, HEX 1F to FFF
            for (i = 0; i <= 1; i++)
            {
                // Two six-bit groups form the whole part, and byte 3's low seven bits are
                // hundredths. Example: low bits 1 and 10 give 74, and a fraction byte of 0x19 (25)
                // adds 0.25, giving 74.25.
                dataset.iFocalLength |= (bReadBytes[i + 1] & 0x3f) << (6 - 6 * i);
            }
            dataset.iFocalLength &= 0xfff;
            dataset.iFocalLengthFraction = bReadBytes[3] & 0x7f;
            dataset.fFocalLength = dataset.iFocalLength + dataset.iFocalLengthFraction / 100.0f;

            // Store original bitstream
            for (i = 0; i <= 2; i++)
            {
                dataset.bFocalLength[i] = bReadBytes[i + 1];
            }

            // Decode FOCUS_DIST, 0 to 999999 ft.
            for (i = 0; i <= 3; i++)
            {
                // Every field after focal length starts three bytes later than in the Kd layout's
                // sequence; here focus distance uses bytes 4 to 7.
                dataset.iFocusDistance |= (bReadBytes[i + 4] & 0x3f) << (18 - 6 * i);
            }
            dataset.iFocusDistance &= 0xffffff;

            // Store original bitstream
            for (i = 0; i <= 3; i++)
            {
                dataset.bFocusDistance[i] = bReadBytes[i + 4];
            }

            // Decode T_STOP, T0.0 to T51.9.
            dataset.iApertureTStopInteger |= bReadBytes[8] & 0x7f;
            // T-stop from bytes 8 and 9, split into an integer and a four-bit fraction as in the
            // other decoders.
            dataset.iApertureTStopInteger |= (bReadBytes[9] & 0x40) << 1;
            dataset.iApertureTStopIntegerFraction |= bReadBytes[9] & 0x0f;
            dataset.iApertureTStopInteger &= 0xff;
            dataset.iApertureTStopIntegerFraction &= 0x0f;

            // Store original bitstream
            for (i = 0; i <= 1; i++)
            {
                dataset.bApertureTStopInteger[i] = bReadBytes[i + 8];
            }

            // Decode HYP_SET, 0 to 999999 ft.
            for (i = 0; i <= 3; i++)
            {
                // Hyperfocal setting from bytes 10 to 13, assembled as 24 bits.
                dataset.iHyperfocalSetting |= (bReadBytes[i + 10] & 0x3f) << (18 - 6 * i);
            }
            dataset.iHyperfocalSetting &= 0xffffff;

            // Store original bitstream
            for (i = 0; i <= 3; i++)
            {
                dataset.bHyperfocalSetting[i] = bReadBytes[i + 10];
            }

            // Decode NEAR_FOCUS, 0 to 999999 ft.
            for (i = 0; i <= 3; i++)
            {
                // Near focus from bytes 14 to 17.
                dataset.iNearFocusDistance |= (bReadBytes[i + 14] & 0x3f) << (18 - 6 * i);
            }
            dataset.iNearFocusDistance &= 0xffffff;

            // Store original bitstream
            for (i = 0; i <= 3; i++)
            {
                dataset.bNearFocusDistance[i] = bReadBytes[i + 14];
            }

            // Decode FAR_FOCUS, 0 to 999999 ft.
            for (i = 0; i <= 3; i++)
            {
                // Far focus from bytes 18 to 21.
                dataset.iFarFocusDistance |= (bReadBytes[i + 18] & 0x3f) << (18 - 6 * i);
            }
            dataset.iFarFocusDistance &= 0xffffff;

            // Store original bitstream
            for (i = 0; i <= 3; i++)
            {
                dataset.bFarFocusDistance[i] = bReadBytes[i + 18];
            }

            // Decode HFOV, bit 7 to bit 0
            dataset.iHorizontalFieldOfView |= (bReadBytes[22] & 0x1f) << 6;
            // HFOV from bytes 22 and 23, giving 11 bits.
            dataset.iHorizontalFieldOfView |= bReadBytes[23] & 0x3f;
            dataset.iHorizontalFieldOfView &= 0x7ff;

            // Store original bitstream
            for (i = 0; i <= 1; i++)
            {
                dataset.bHorizontalFieldOfView[i] = bReadBytes[i + 22];
            }

            // Decode EP_POS, 10 to 1000.
            dataset.iEntrancePupilPosition |= (bReadBytes[24] & 0x2f) << 6;
            // Entrance pupil from bytes 24 and 25; the 0x20 bit of byte 24 sets the sign.
            dataset.iEntrancePupilPosition |= bReadBytes[25] & 0x3f;
            dataset.iEntrancePupilPosition &= 0x3ff;
            if ((bReadBytes[24] & 0x20) != 0)
            {
                dataset.iEntrancePupilPosition = -dataset.iEntrancePupilPosition;
            }

            // Store original bitstream
            for (i = 0; i <= 1; i++)
            {
                dataset.bEntrancePupilPosition[i] = bReadBytes[i + 24];
            }

            // Decode IMAGE_HEIGHTS[], 0.0 to 102.2
            for (iIndex = 0; iIndex < 7; iIndex++)
            {
                for (i = 0; i <= 1; i++)
                {
                    // Each height is two six-bit groups at 26 + 2 * index, masked to 10 bits so
                    // that only four bits of the first byte count, then divided by 10. Low bits 1
                    // and 5 give 69, stored as 6.9.
                    dataset.iImageHeights[iIndex] |= (bReadBytes[i + 26 + 2 * iIndex] & 0x3f) << (6 - 6 * i);
                }
                dataset.iImageHeights[iIndex] &= 0x3ff;
                dataset.fImageHeights[iIndex] = dataset.iImageHeights[iIndex] / 10.0f;
            }

            // Store original bitstream
            for (i = 0; i <= 13; i++)
            {
                dataset.bImageHeights[i] = bReadBytes[i + 26];
            }

            // Decode SHADING_DATA[], 0 to 65535
            for (iIndex = 0; iIndex < 7; iIndex++)
            {
                for (i = 0; i <= 1; i++)
                {
                    // Shading pairs use full bytes, high byte first, from 40: bytes 0x01 0x00 give
                    // 256.
                    dataset.iShadingData[iIndex] |= (bReadBytes[i + 40 + 2 * iIndex] & 0xff) << (8 - 8 * i);
                }
                dataset.iShadingData[iIndex] &= 0xffff;
            }

            // Store original bitstream
            for (i = 0; i <= 13; i++)
            {
                dataset.bShadingData[i] = bReadBytes[i + 40];
            }

            // Decode DISTORTION_DATA[], -32768 to 32767
            for (iIndex = 0; iIndex < 7; iIndex++)
            {
                for (i = 0; i <= 1; i++)
                {
                    // Distortion pairs start at 54 and are made signed by the short cast, as in
                    // the Zd parser.
                    dataset.iDistortionData[iIndex] |= (bReadBytes[i + 54 + 2 * iIndex] & 0xff) << (8 - 8 * i);
                }
                dataset.iDistortionData[iIndex] = (short)dataset.iDistortionData[iIndex];
            }

            // Store original bitstream
            for (i = 0; i <= 13; i++)
            {
                dataset.bDistortionData[i] = bReadBytes[i + 54];
            }

            // Set ascii strings
            dataset.sFocalLength = sResponse.Substring(1, 3);
            // Text copies of each block. sFocalLength spans bytes 1 to 3, fraction byte included.
            dataset.sFocusDistance = sResponse.Substring(4, 4);
            dataset.sApertureTStopInteger = sResponse.Substring(8, 2);
            dataset.sHyperfocalSetting = sResponse.Substring(10, 4);
            dataset.sNearFocusDistance = sResponse.Substring(14, 4);
            dataset.sFarFocusDistance = sResponse.Substring(18, 4);
            dataset.sHorizontalFieldOfView = sResponse.Substring(22, 2);
            dataset.sEntrancePupilPosition = sResponse.Substring(24, 2);
            dataset.sImageHeights = sResponse.Substring(26, 14);
            dataset.sShadingData = sResponse.Substring(40, 14);
            dataset.sDistortionData = sResponse.Substring(54, 14);

            return true;
        }

        /// <summary>
        /// ******** Optional Commands *********
        /// </summary>
        public LensData.LensTypeName SendCommand_K4(string sCommandString)
        {
            // Empty by default, so a failed read falls through to the final else and raises the
            // event.
            string ReadString = "";

            // Add the carriage return to the command.
            string WriteString = sCommandString + '\u000d';

            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // Send command.
                comCooke.Write(WriteString);
                // After 100 ms, ReadExisting takes only what has arrived; a longer lens-type name
                // may be cut short.
                Thread.Sleep(100);

                // Lens' response, if supported, is "K4" followed by name of lens type.
                ReadString = comCooke.ReadExisting();
                Thread.Sleep(100);

            }
            catch
            {
                onSerialConnectionLost();
            }

            // Set response
            if (ReadString.Length >= 32)
            {
                // Replies of 32 characters or more are taken as a lens-type name. CompleteCommand
                // is updated only in this branch.
                LensDataSet.K4Dataset.CompleteCommand = ReadString.TrimEnd('\u000A', '\u000d', '\0');
                // TrimStart removes every leading 'K' or '4' character, not just the two-character
                // prefix, so the name is whatever follows that run.
                LensDataSet.K4Dataset.NameOfLensType = LensDataSet.K4Dataset.CompleteCommand.TrimStart('K', '4');
                if (LensDataSet.K4Dataset.CompleteCommand[0] == 'K' && LensDataSet.K4Dataset.CompleteCommand[1] == '4')
                {
                    LensDataSet.K4Dataset.CompatibleWithCooke = true;
                }
                else
                {
                    LensDataSet.K4Dataset.CompatibleWithCooke = false;
                }
            }
            else if (ReadString.Length > 2 && ReadString[ReadString.Length - 2] == '?')
            {
                // A shorter reply whose second-to-last character is '?' is taken as the command
                // being refused. The name is replaced by a message, CompleteCommand and the flag
                // are left as they were, and no event is raised.
                LensDataSet.K4Dataset.NameOfLensType = "K4 command not supported by lens firmware.";
            }
            else
            {
                onSerialConnectionLost();
            }

            return LensDataSet.K4Dataset;
        }

        ///  <summary>
        ///  ******** Optional Commands *********
        ///  </summary>
       
         public LensData.ManufacturerName SendCommand_K3(string sCommandString)
        {
            // Empty by default; a failed read leaves CompleteCommand empty and raises the event
            // twice.
            string ReadString = "";

            // Add the carriage return to the command.
            string WriteString = sCommandString + '\u000d';

            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // Send command.
                comCooke.Write(WriteString);
                Thread.Sleep(100);

                // Lens' response, if supported, is "K3" followed by lens manufacturer, 16 characters.
                // Example is "K3[Cooke Optics    ]" where [] brakets are CR and LF ascii chars.
                ReadString = comCooke.ReadExisting();
                Thread.Sleep(100);

            }
            catch
            {
                onSerialConnectionLost();
            }            

            // Set response
            LensDataSet.K3Dataset.CompleteCommand = ReadString.TrimEnd('\u000A', '\u000d', '\0');
            if (ReadString.Length >= 19)
            {

                // Sixteen characters after the two-letter prefix; a length of 19 covers them plus
                // at least one terminator.
                LensDataSet.K3Dataset.sNameOfManufacturer = ReadString.Substring(2, 16);
                // Checked on the trimmed text, whose first two characters match those of the
                // untrimmed reply.
                if (LensDataSet.K3Dataset.CompleteCommand[0] == 'K' && LensDataSet.K3Dataset.CompleteCommand[1] == '3')
                {
                    LensDataSet.K3Dataset.CompatibleWithCooke = true;
                }
                else
                {
                    LensDataSet.K3Dataset.CompatibleWithCooke = false;
                }
            }
            else
            {
                onSerialConnectionLost();
            }    

            return LensDataSet.K3Dataset;
        }
                
        ///  <summary>
        ///  ******** Optional Commands *********
        ///  </summary>

        public LensData.Temperature SendCommand_P(string sCommandString)
        {
            string ReadString = "";

            // Add the carriage return to the command.
            string WriteString = sCommandString + '\u000d';

            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // Send command.
                comCooke.Write(WriteString);
                Thread.Sleep(100);

                // Lens' response, if supported, is "P" followed by current lens temperature
                ReadString = comCooke.ReadExisting();
                Thread.Sleep(100);

            }
            catch
            {
                onSerialConnectionLost();
            }            

            // Set response
            LensDataSet.PDataset.CompleteCommand = ReadString.TrimEnd('\u000A', '\u000d', '\0');
            if (ReadString.Length >= 5)
            {
                // Two characters after the leading 'P'. The 5-character minimum is counted on the
                // untrimmed reply, terminators included.
                LensDataSet.PDataset.sCurrentTemperature = ReadString.Substring(1, 2);
                // The temperature field above is stored even when this check fails.
                if (LensDataSet.PDataset.CompleteCommand[0] == 'P')
                {
                    LensDataSet.PDataset.CompatibleWithCooke = true;
                }
                else
                {
                    LensDataSet.PDataset.CompatibleWithCooke = false;
                }
            }
            else
            {
                onSerialConnectionLost();
            }    

            return LensDataSet.PDataset;
        }
                
        ///  <summary>
        ///  ******** Optional Commands *********
        ///  </summary>

        public LensData.FirmwareVersion2 SendCommand_B(string sCommandString)
        {
            string ReadString = "";

            // Add the carriage return to the command.
            string WriteString = sCommandString + '\u000d';

            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // Send command.
                comCooke.Write(WriteString);
                Thread.Sleep(100);

                // Lens' response, if supported, is "B" followed by lens firmware version.
                ReadString = comCooke.ReadExisting();
                Thread.Sleep(100);

            }
            catch
            {
                onSerialConnectionLost();
            }          

            // Set response
            LensDataSet.BDataset.CompleteCommand = ReadString.TrimEnd('\u000A', '\u000d', '\0');
            if (ReadString.Length >= 8)
            {
                // Five characters from index 2, skipping the 'B' and the character after it; 8
                // characters are required with terminators.
                LensDataSet.BDataset.sFirmwareVersionNumber = ReadString.Substring(2, 5);
                if (LensDataSet.BDataset.CompleteCommand[0] == 'B')
                {
                    LensDataSet.BDataset.CompatibleWithCooke = true;
                }
                else
                {
                    LensDataSet.BDataset.CompatibleWithCooke = false;
                }
            }
            else
            {
                onSerialConnectionLost();
            }    

            return LensDataSet.BDataset;
        }
                
        ///  <summary>
        ///  ******** Optional Commands *********
        ///  </summary>

        public LensData.DisplaySettings SendCommand_OS(string sCommandString)
        {
            string ReadString = "";

            // Add the carriage return to the command.
            string WriteString = sCommandString + '\u000d';

            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // Send command.
                comCooke.Write(WriteString);
                Thread.Sleep(100);

                // Lens' response, if supported, is "Or" followed by settings data.
                ReadString = comCooke.ReadExisting();
                Thread.Sleep(100);

            }
            catch
            {
                onSerialConnectionLost();
            }

            // Set response
            LensDataSet.OSDataset.CompleteCommand = ReadString.TrimEnd('\u000A', '\u000d', '\0');
            if (ReadString.Length >= 35)
            {
                // Set displayed data.
                LensDataSet.OSDataset.sFocusScaleRingType = ReadString.Substring(2, 1);
                // Values sit between marker letters: r at 1, d at 3, C at 5, W at 12, i at 15, S
                // at 18 and B at 28. The firmware field at 29 to 32 needs 33 characters, and 35
                // are required counting terminators.
                LensDataSet.OSDataset.sDisplayUnits = ReadString.Substring(4, 1);
                LensDataSet.OSDataset.sFilmSizeCircleOfConfusion = ReadString.Substring(6, 6);
                LensDataSet.OSDataset.sNumberAssociatedWithFilmSize = ReadString.Substring(13, 2);
                LensDataSet.OSDataset.sIlluminationLevel = ReadString.Substring(16, 2);
                LensDataSet.OSDataset.sLensSerialNumber = ReadString.Substring(19, 9);
                LensDataSet.OSDataset.sFirmwareVersionNumber = ReadString.Substring(29, 4);

                // The display fields above are stored even when a marker check fails.
                if (LensDataSet.OSDataset.CompleteCommand[0] == 'O' && LensDataSet.OSDataset.CompleteCommand[1] == 'r' &&
                    LensDataSet.OSDataset.CompleteCommand[3] == 'd' && LensDataSet.OSDataset.CompleteCommand[5] == 'C' &&
                    LensDataSet.OSDataset.CompleteCommand[12] == 'W' && LensDataSet.OSDataset.CompleteCommand[15] == 'i' &&
                    LensDataSet.OSDataset.CompleteCommand[18] == 'S' && LensDataSet.OSDataset.CompleteCommand[28] == 'B')
                {
                    LensDataSet.OSDataset.CompatibleWithCooke = true;
                }
                else
                {
                    LensDataSet.OSDataset.CompatibleWithCooke = false;
                }


            }
            else
            {
                onSerialConnectionLost();
            }

            return LensDataSet.OSDataset;
        }

        ///  <summary>
        ///  ******** Optional Commands *********
        ///  </summary>

        public LensData.SerialSettings SendCommand_OT(string sCommandString)
        {
            string ReadString = "";

            // Add the carriage return to the command.
            string WriteString = sCommandString + '\u000d';

            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // Send command.
                comCooke.Write(WriteString);
                Thread.Sleep(100);

                // Lens' response, if supported, is "Ot" followed by settings data.
                ReadString = comCooke.ReadExisting();
                Thread.Sleep(100);

            }
            catch
            {
                onSerialConnectionLost();
            }

            // Set response
            LensDataSet.OTDataset.CompleteCommand = ReadString.TrimEnd('\u000A', '\u000d', '\0');
            if (ReadString.Length >= 10)
            {
                // Set displayed data.
                LensDataSet.OTDataset.sBaudRate = ReadString.Substring(3, 1);
                // Each setting is one character after its marker: 'B' at 2 precedes the baud code
                // at 3, 'F' at 4 precedes the data type at 5, and 'U' at 6 precedes the units at
                // 7.
                LensDataSet.OTDataset.sDataType = ReadString.Substring(5, 1);
                LensDataSet.OTDataset.sDisplayUnits = ReadString.Substring(7, 1);

                // The untrimmed length of 10 or more covers all markers checked here.
                if (LensDataSet.OTDataset.CompleteCommand[0] == 'O' && LensDataSet.OTDataset.CompleteCommand[1] == 't' &&
                   LensDataSet.OTDataset.CompleteCommand[2] == 'B' && LensDataSet.OTDataset.CompleteCommand[4] == 'F' && 
                   LensDataSet.OTDataset.CompleteCommand[6] == 'U')
                {
                    LensDataSet.OTDataset.CompatibleWithCooke = true;
                }
                else
                {
                    LensDataSet.OTDataset.CompatibleWithCooke = false;
                }


            }
            else
            {
                onSerialConnectionLost();
            }

            return LensDataSet.OTDataset;
        }

        ///  <summary>
        ///  ******** Optional Commands *********
        ///  </summary>

        public LensData.AckResponse SendCommand_Uf(string sCommandString)
        {
            // Empty by default, so a failed read fails the three-character check below.
            string ReadString = "";

            // Add the carriage return to the command.
            string WriteString = sCommandString + '\u000d';

            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // Send command.
                comCooke.Write(WriteString);
                Thread.Sleep(100);

                // Lens' response is "!".
                ReadString = comCooke.ReadExisting();
                Thread.Sleep(100);

            }
            catch
            {
                onSerialConnectionLost();
            }

            // Set response
            LensDataSet.UfDataset.CompleteCommand = ReadString.TrimEnd('\u000A', '\u000d', '\0');
            // Acknowledgement-only replies need three characters, typically '!' plus a terminator
            // pair, and have no fields to parse.
            if (ReadString.Length >= 3)
            {
                // The flag is the only result: true when the trimmed reply starts with '!'.
                if (LensDataSet.UfDataset.CompleteCommand[0] == '!')
                {
                    LensDataSet.UfDataset.CompatibleWithCooke = true;
                }
                else
                {
                    LensDataSet.UfDataset.CompatibleWithCooke = false;
                }
            }
            else
            {
                onSerialConnectionLost();
            }    

            return LensDataSet.UfDataset;
        }

        /// <summary>
        /// Writes identity data back. The command text is followed by each LensIdentity field
        /// behind the marker letter the N reply uses, then two spaces, 'B' and a carriage return,
        /// reproducing the layout SendCommand_N parses. The lens echoes the line, and the echo is
        /// parsed like an N reply.
        /// </summary>
        public LensData.LensInfoShort SendCommand_F(string sCommandString, LensData.LensIdentity dataset)
        {
            string ReadString = "";
            // With the field widths an N reply produces (9, 31, 1, 3, 3, 1 and 2) and a
            // one-character command, the markers fall at 1, 11, 43, 45, 49, 53, 55 and 60, the
            // positions checked below. Fields of other widths shift every later marker.
            string WriteString = sCommandString + 
                "S" + dataset.SerialNumber +
                "O" + dataset.OwnerData +
                "L" + dataset.LensType +
                "N" + dataset.FocalLengthMin +
                "M" + dataset.FocalLengthMax +
                "U" + dataset.StartUpUnits +
                "T" + dataset.TransmissionFactor +
                "  " + 'B' + '\u000d';

            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // Send command.
                comCooke.Write(WriteString);
                // Waits 250 ms, longer than most commands, because the echo is a full-length line.
                Thread.Sleep(250);

                // Lens' response is copy of command
                ReadString = comCooke.ReadTo("\r");
                // ReadTo has already returned the echo without its CR; if no CR arrives within 500
                // ms, the read throws and ReadString stays empty.
                Thread.Sleep(100);
            }
            catch
            {
                onSerialConnectionLost();
            }

            // Set response
            LensDataSet.FDataset.CompleteCommand = ReadString.TrimEnd('\u000A', '\u000d', '\0');
            // Sixty-one characters reach the 'B' at 60. Firmware is not read back, because the
            // written line carries none.
            if (LensDataSet.FDataset.CompleteCommand.Length >= 61)
            {
                LensDataSet.FDataset.SerialNumber = ReadString.Substring(2, 9);
                LensDataSet.FDataset.OwnerData = ReadString.Substring(12, 31);
                LensDataSet.FDataset.LensType = ReadString.Substring(44, 1);
                LensDataSet.FDataset.FocalLengthMin = ReadString.Substring(46, 3);
                LensDataSet.FDataset.FocalLengthMax = ReadString.Substring(50, 3);
                LensDataSet.FDataset.StartUpUnits = ReadString.Substring(54, 1);
                LensDataSet.FDataset.TransmissionFactor = ReadString.Substring(56, 2);

                // Adds a check for the 'F' command letter at 0 to the N reply's markers.
                if (LensDataSet.FDataset.CompleteCommand[0] == 'F' && LensDataSet.FDataset.CompleteCommand[1] == 'S' &&
                    LensDataSet.FDataset.CompleteCommand[11] == 'O' && LensDataSet.FDataset.CompleteCommand[43] == 'L' &&
                    LensDataSet.FDataset.CompleteCommand[45] == 'N' && LensDataSet.FDataset.CompleteCommand[49] == 'M' &&
                    LensDataSet.FDataset.CompleteCommand[53] == 'U' && LensDataSet.FDataset.CompleteCommand[55] == 'T' && LensDataSet.FDataset.CompleteCommand[60] == 'B')
                {
                    LensDataSet.FDataset.CompatibleWithCooke = true;
                }
                else
                {
                    LensDataSet.FDataset.CompatibleWithCooke = false;
                }
            }
            else
            {
                onSerialConnectionLost();
            }
            // Returns FDataset, separate from NDataset, so the values read before writing are
            // kept.
            return LensDataSet.FDataset;
        }

        ///  <summary>
        ///  ******** Optional Commands *********
        ///  </summary>

        public LensData.StatusAck SendCommand_UX(string sCommandString)
        {
            // Empty by default; a failed read fails the three-character check.
            string ReadString = "";

            // Add the carriage return to the command.
            string WriteString = sCommandString + '\u000d';

            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // Send command.
                comCooke.Write(WriteString);
                Thread.Sleep(100);

                // Lens' response is "!".
                ReadString = comCooke.ReadExisting();
                Thread.Sleep(100);

            }
            catch
            {
                onSerialConnectionLost();
            }

            // Set response
            LensDataSet.UXDataset.CompleteCommand = ReadString.TrimEnd('\u000A', '\u000d', '\0');
            if (ReadString.Length >= 3)
            {
                // Set true when the trimmed reply starts with '!'.
                if (LensDataSet.UXDataset.CompleteCommand[0] == '!')
                {
                    LensDataSet.UXDataset.CompatibleWithCooke = true;
                }
                else
                {
                    LensDataSet.UXDataset.CompatibleWithCooke = false;
                }
            }
            else
            {
                onSerialConnectionLost();
            }    

            return LensDataSet.UXDataset;
        }

        ///  <summary>
        ///  ******** Optional Commands *********
        ///  </summary>

        public LensData.ReadAck SendCommand_X(string sCommandString)
        {
            // Empty by default; a failed read fails the length check and raises the event.
            string ReadString = "";

            // Add the carriage return to the command.
            string WriteString = sCommandString + '\u000d';

            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // Send command.
                comCooke.Write(WriteString);
                Thread.Sleep(100);

                // Lens' response is "X" or "! -".
                ReadString = comCooke.ReadExisting();
                Thread.Sleep(100);

            }
            catch
            {
                onSerialConnectionLost();
            }

            // Set response
            LensDataSet.XDataset.CompleteCommand = ReadString.TrimEnd('\u000A', '\u000d', '\0');
            if (ReadString.Length >= 3)
            {
                // Accepted when the reply starts with 'X'. A reply starting with '!' passes the
                // length test but is flagged false.
                if (LensDataSet.XDataset.CompleteCommand[0] == 'X')
                {
                    LensDataSet.XDataset.CompatibleWithCooke = true;
                }
                else
                {
                    LensDataSet.XDataset.CompatibleWithCooke = false;
                }
            }
            else
            {
                onSerialConnectionLost();
            }    

            return LensDataSet.XDataset;
        }

        ///  <summary>
        ///  ******** Optional Commands *********
        ///  </summary>

        public LensData.WriteAck SendCommand_Y(string sCommandString)
        {
            string ReadString = "";

            // Add the carriage return to the command.
            string WriteString = sCommandString + '\u000d';

            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // Send command.
                comCooke.Write(WriteString);
                Thread.Sleep(100);

                // Lens' response is "Y" or "! -".
                ReadString = comCooke.ReadExisting();
                Thread.Sleep(100);

            }
            catch
            {
                onSerialConnectionLost();
            }

            // Set response
            LensDataSet.YDataset.CompleteCommand = ReadString.TrimEnd('\u000A', '\u000d', '\0');
            if (ReadString.Length >= 3)
            {
                // Accepted when the reply starts with 'Y'. A '!' reply passes the length test but
                // is flagged false.
                if (LensDataSet.YDataset.CompleteCommand[0] == 'Y')
                {
                    LensDataSet.YDataset.CompatibleWithCooke = true;
                }
                else
                {
                    LensDataSet.YDataset.CompatibleWithCooke = false;
                }
            }
            else
            {
                onSerialConnectionLost();
            }    

            return LensDataSet.YDataset;
        }

        ///  <summary>
        ///  ******** Optional Commands *********
        ///  </summary>

        public LensData.CircleOfConfusionInfo SendCommand_V(string sCommandString)
        {
            string ReadString = "";

            // Add the carriage return to the command.
            string WriteString = sCommandString + '\u000d';

            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // Send command.
                comCooke.Write(WriteString);
                Thread.Sleep(100);

                // Lens' response is "V" followed by data.
                ReadString = comCooke.ReadExisting();
                Thread.Sleep(100);

            }
            catch
            {
                onSerialConnectionLost();
            }

            // Set response
            LensDataSet.VDataset.CompleteCommand = ReadString.TrimEnd('\u000A', '\u000d', '\0');
            if (ReadString.Length >= 9)
            {
                // Six characters after the leading 'V'; nine characters are required counting
                // terminators.
                LensDataSet.VDataset.sCircleOfConfusion = ReadString.Substring(1, 6);
                if (LensDataSet.VDataset.CompleteCommand[0] == 'V')
                {
                    LensDataSet.VDataset.CompatibleWithCooke = true;
                }
                else
                {
                    LensDataSet.VDataset.CompatibleWithCooke = false;
                }
            }
            else
            {
                onSerialConnectionLost();
            }    

            return LensDataSet.VDataset;
        }

        ///  <summary>
        ///  ******** Optional Commands *********
        ///  </summary>

        public LensData.CircleOfConfusionState SendCommand_W(string sCommandString)
        {
            string ReadString = "";

            // Add the carriage return to the command.
            string WriteString = sCommandString + '\u000d';

            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // Send command.
                comCooke.Write(WriteString);
                Thread.Sleep(100);

                // Lens' response is "W" followed by data.
                ReadString = comCooke.ReadExisting();
                Thread.Sleep(100);

            }
            catch
            {
                onSerialConnectionLost();
            }

            // Set response
            LensDataSet.WDataset.CompleteCommand = ReadString.TrimEnd('\u000A', '\u000d', '\0');
            if (ReadString.Length >= 9)
            {
                // Same six-character layout as the V reply, behind a leading 'W'.
                LensDataSet.WDataset.sCircleOfConfusion = ReadString.Substring(1, 6);
                if (LensDataSet.WDataset.CompleteCommand[0] == 'W')
                {
                    LensDataSet.WDataset.CompatibleWithCooke = true;
                }
                else
                {
                    LensDataSet.WDataset.CompatibleWithCooke = false;
                }
            }
            else
            {
                onSerialConnectionLost();
            }      

            return LensDataSet.WDataset;
        }

        ///  <summary>
        ///  ******** Optional Commands *********
        ///  </summary>

        public LensData.ResetAck SendCommand_OX(string sCommandString)
        {
            string ReadString = "";

            // Add the carriage return to the command.
            string WriteString = sCommandString + '\u000d';

            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // Send command.
                comCooke.Write(WriteString);
                Thread.Sleep(100);

                // Lens' response is "!".
                ReadString = comCooke.ReadExisting();
                Thread.Sleep(100);

            }
            catch
            {
                onSerialConnectionLost();
            }

            // Set response
            LensDataSet.OXDataset.CompleteCommand = ReadString.TrimEnd('\u000A', '\u000d', '\0');
            if (ReadString.Length >= 3)
            {
                // Set true when the trimmed reply starts with '!'.
                if (LensDataSet.OXDataset.CompleteCommand[0] == '!')
                {
                    LensDataSet.OXDataset.CompatibleWithCooke = true;
                }
                else
                {
                    LensDataSet.OXDataset.CompatibleWithCooke = false;
                }
            }
            else
            {
                onSerialConnectionLost();
            }

            return LensDataSet.OXDataset;
        }

        ///  <summary>
        ///  ******** Optional Commands *********
        ///  </summary>

        public LensData.ToggleAck SendCommand_OY(string sCommandString)
        {
            string ReadString = "";

            // Add the carriage return to the command.
            string WriteString = sCommandString + '\u000d';

            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // Send command.
                comCooke.Write(WriteString);
                Thread.Sleep(100);

                // Lens' response is "!".
                ReadString = comCooke.ReadExisting();
                Thread.Sleep(100);
            }
            catch
            {
                onSerialConnectionLost();
            }

            // Set response
            LensDataSet.OYDataset.CompleteCommand = ReadString.TrimEnd('\u000A', '\u000d', '\0');
            if (ReadString.Length >= 3)
            {
                // Set true when the trimmed reply starts with '!'.
                if (LensDataSet.OYDataset.CompleteCommand[0] == '!')
                {
                    LensDataSet.OYDataset.CompatibleWithCooke = true;
                }
                else
                {
                    LensDataSet.OYDataset.CompatibleWithCooke = false;
                }
            }
            else
            {
                onSerialConnectionLost();
            }    

            return LensDataSet.OYDataset;
        }

        ///  <summary>
        ///  ******** Optional Commands *********
        ///  </summary>

        public LensData.QueryAck SendCommand_Ka(string sCommandString)
        {
            string ReadString = "";

            // Add the carriage return to the command.
            string WriteString = sCommandString + '\u000d';

            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // Send command.
                comCooke.Write(WriteString);
                Thread.Sleep(100);

                // Lens' response is "!".
                ReadString = comCooke.ReadExisting();
                Thread.Sleep(100);

            }
            catch
            {
                onSerialConnectionLost();
            }

            // Set response
            LensDataSet.KaDataset.CompleteCommand = ReadString.TrimEnd('\u000A', '\u000d', '\0');
            if (ReadString.Length >= 3)
            {
                // Set true when the trimmed reply starts with '!'.
                if (LensDataSet.KaDataset.CompleteCommand[0] == '!')
                {
                    LensDataSet.KaDataset.CompatibleWithCooke = true;
                }
                else
                {
                    LensDataSet.KaDataset.CompatibleWithCooke = false;
                }
            }
            else
            {
                onSerialConnectionLost();
            }    

            return LensDataSet.KaDataset;
        }

        ///  <summary>
        ///  ******** Optional Commands *********
        ///  </summary>

        public LensData.SetAck SendCommand_Kbn(string sCommandString)
        {
            string ReadString = "";

            // Add the carriage return to the command.
            string WriteString = sCommandString + '\u000d';

            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // Send command.
                comCooke.Write(WriteString);
                Thread.Sleep(100);

                // Lens' response is "!".
                ReadString = comCooke.ReadExisting();
                Thread.Sleep(100);

            }
            catch
            {
                onSerialConnectionLost();
            }

            // Set response

            LensDataSet.KbnDataset.CompleteCommand = ReadString.TrimEnd('\u000A', '\u000d', '\0');
            // Six characters cover the three echoed command characters, the '!' and a terminator
            // pair.
            if (ReadString.Length >= 6)
            {
                // The reply must repeat the first three characters of the command and then put '!'
                // at index 3. sCommandString needs at least three characters, or indexing it
                // throws outside the try block.
                if (LensDataSet.KbnDataset.CompleteCommand[0] == sCommandString[0] && LensDataSet.KbnDataset.CompleteCommand[1] == sCommandString[1] && 
                    LensDataSet.KbnDataset.CompleteCommand[2] == sCommandString[2] && LensDataSet.KbnDataset.CompleteCommand[3] == '!')
                {
                    LensDataSet.KbnDataset.CompatibleWithCooke = true;
                }
                else
                {
                    LensDataSet.KbnDataset.CompatibleWithCooke = false;
                }
            }
            else
            {
                onSerialConnectionLost();
            }   

            return LensDataSet.KbnDataset;
        }

        ///  <summary>
        ///  ******** Optional Commands *********
        ///  </summary>

        public LensData.CircleOfConfusionDetail SendCommand_Wnn(string sCommandString)
        {
            string ReadString = "";

            // Add the carriage return to the command.
            string WriteString = sCommandString + '\u000d';

            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // Send command.
                comCooke.Write(WriteString);
                Thread.Sleep(100);

                // Lens' response is "W" followed by data.
                ReadString = comCooke.ReadExisting();
                Thread.Sleep(100);

            }
            catch
            {
                onSerialConnectionLost();
            }

            // Set response
            LensDataSet.WnnDataset.CompleteCommand = ReadString.TrimEnd('\u000A', '\u000d', '\0');
            if (ReadString.Length >= 9)
            {
                // Six characters after the leading 'W', parsed like the W and V replies but stored
                // in WnnDataset.
                LensDataSet.WnnDataset.sCircleOfConfusion = ReadString.Substring(1, 6);
                if (LensDataSet.WnnDataset.CompleteCommand[0] == 'W')
                {
                    LensDataSet.WnnDataset.CompatibleWithCooke = true;
                }
                else
                {
                    LensDataSet.WnnDataset.CompatibleWithCooke = false;
                }
            }
            else
            {
                onSerialConnectionLost();
            }    

            return LensDataSet.WnnDataset;
        }

        ///  <summary>
        ///  ******** Optional Commands *********
        ///  </summary>

        public LensData.ClearAck SendCommand_G(string sCommandString)
        {
            string ReadString = "";

            // Add the carriage return to the command.
            string WriteString = sCommandString + '\u000d';

            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // Send command.
                comCooke.Write(WriteString);
                Thread.Sleep(100);

                // Lens' response is "!".
                ReadString = comCooke.ReadExisting();
                Thread.Sleep(100);

            }
            catch
            {
                onSerialConnectionLost();
            }

            // Set response
            LensDataSet.GDataset.CompleteCommand = ReadString.TrimEnd('\u000A', '\u000d', '\0');
            if (ReadString.Length >= 3)
            {
                // Set true when the trimmed reply starts with '!'.
                if (LensDataSet.GDataset.CompleteCommand[0] == '!')
                {
                    LensDataSet.GDataset.CompatibleWithCooke = true;
                }
                else
                {
                    LensDataSet.GDataset.CompatibleWithCooke = false;
                }
            }
            else
            {
                onSerialConnectionLost();
            }    

            return LensDataSet.GDataset;
        }

        ///  <summary>
        ///  ******** Optional Commands *********
        ///  </summary>

        public LensData.ConfirmAck SendCommand_OC(string sCommandString)
        {
            string ReadString = "";

            // Add the carriage return to the command.
            string WriteString = sCommandString + '\u000d';

            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // Send command.
                comCooke.Write(WriteString);
                Thread.Sleep(100);

                // Lens' response is "!".
                ReadString = comCooke.ReadExisting();
                Thread.Sleep(100);

            }
            catch
            {
                onSerialConnectionLost();
            }

            // Set response
            LensDataSet.OCDataset.CompleteCommand = ReadString.TrimEnd('\u000A', '\u000d', '\0');
            if (ReadString.Length >= 3)
            {
                // Set true when the trimmed reply starts with '!'.
                if (LensDataSet.OCDataset.CompleteCommand[0] == '!')
                {
                    LensDataSet.OCDataset.CompatibleWithCooke = true;
                }
                else
                {
                    LensDataSet.OCDataset.CompatibleWithCooke = false;
                }
            }
            else
            {
                onSerialConnectionLost();
            }    

            return LensDataSet.OCDataset;
        }

        ///  <summary>
        ///  ******** Optional Commands *********
        ///  </summary>

        public LensData.NotifyAck SendCommand_OD(string sCommandString)
        {
            string ReadString = "";

            // Add the carriage return to the command.
            string WriteString = sCommandString + '\u000d';

            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // Send command.
                comCooke.Write(WriteString);
                Thread.Sleep(100);

                // Lens' response is "!".
                ReadString = comCooke.ReadExisting();
                Thread.Sleep(100);

            }
            catch
            {
                onSerialConnectionLost();
            }

            // Set response
            LensDataSet.ODDataset.CompleteCommand = ReadString.TrimEnd('\u000A', '\u000d', '\0');
            if (ReadString.Length >= 3)
            {
                // Set true when the trimmed reply starts with '!'.
                if (LensDataSet.ODDataset.CompleteCommand[0] == '!')
                {
                    LensDataSet.ODDataset.CompatibleWithCooke = true;
                }
                else
                {
                    LensDataSet.ODDataset.CompatibleWithCooke = false;
                }
            }
            else
            {
                onSerialConnectionLost();
            }    

            return LensDataSet.ODDataset;
        }

        ///  <summary>
        ///  ******** Optional Commands *********
        ///  </summary>

        public LensData.PingAck SendCommand_OH(string sCommandString)
        {
            string ReadString = "";

            // Add the carriage return to the command.
            string WriteString = sCommandString + '\u000d';

            try
            {
                // Discard old input.
                comCooke.DiscardInBuffer();

                // Send command.
                comCooke.Write(WriteString);
                Thread.Sleep(100);

                // Lens' response is "!".
                ReadString = comCooke.ReadExisting();
                Thread.Sleep(100);

            }
            catch
            {
                onSerialConnectionLost();
            }

            // Set response
            LensDataSet.OHDataset.CompleteCommand = ReadString.TrimEnd('\u000A', '\u000d', '\0');
            if (ReadString.Length >= 3)
            {
                // Set true when the trimmed reply starts with '!'; a shorter reply raises the
                // event instead.
                if (LensDataSet.OHDataset.CompleteCommand[0] == '!')
                {
                    LensDataSet.OHDataset.CompatibleWithCooke = true;
                }
                else
                {
                    LensDataSet.OHDataset.CompatibleWithCooke = false;
                }
            }
            else
            {
                onSerialConnectionLost();
            }    

            return LensDataSet.OHDataset;
        }
    }
}
