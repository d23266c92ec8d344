/*
 * Line-based ASCII exchange over one shared static SerialPort, which must be assigned and opened
 * before any call. write clears pending input and sends the command with a carriage return;
 * readBytes collects bytes until the reply ends in line feed then carriage return and strips that
 * pair, so bytes OK\n\r yield OK.
 */
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;

namespace BeltaTix.Logic
{
    class SerialCommunication
    {
        static public string writeEOM = "\r";
        static public string readEOM = "\n\r";
        public static SerialPort port;

        public static void write(string dataString)
        {
            // Dropping stale input keeps an earlier unread reply from being read as the answer to
            // this command.
            port.DiscardInBuffer();
            port.Write(dataString + writeEOM);
        }
        

        public static string read()
        {
            return Encoding.ASCII.GetString(readBytes());
        }

        public static byte[] readBytes()
        {
            List<byte> buffer = new List<byte>();
            

            do
            {
                buffer.Add((byte)port.ReadByte());
                if (buffer.Count >= readEOM.Length)
                {
                    var i = buffer.Count - (readEOM.Length);
                    var endOfString = Encoding.ASCII.GetString(buffer.Skip(i).ToArray());
                    if (endOfString == readEOM)
                    {
                        break;                        
                    }
                }
            } while (true);

            buffer.RemoveRange(buffer.Count - readEOM.Length, readEOM.Length);

           return buffer.ToArray();
        }
    }
}
