/*
 * Manages an eight-byte marker file in the temp folder, named after the session id. The
 * constructor creates it zero-filled, Write sets its first byte to 1 to signal shutdown, and
 * DeleteLater removes it in the background. File errors are printed to the console rather than
 * thrown.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System;

namespace ModelBridgeDriver
{
    public class ShutdownFile
    {
        static byte[] BLANK = new byte[8];
        /// <summary>
        /// After Write, byte 0 is 1 and bytes 1 to 7 stay zero.
        /// </summary>
        static byte[] SHUTDOWN = new byte[8] {1,0,0,0,0,0,0,0};

        private string path;

        public ShutdownFile(BrivovexSession session)
        {
            /*
             * Create an 8 byte shutdown file filled with zeros.
             * Writing the shutdown marker into it later signals a shutdown request.
             */
            path = Path.GetTempPath() + session.Id + ".pid";
            // If creation fails, path is still set, but Write will then fail to open the file.
            try
            {
                using (FileStream fs = File.Create(path))
                {
                    fs.Write(BLANK, 0, 8);
                    fs.Flush();
                    fs.Close();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Cannot write shutdown file: {0}", e.ToString());
            }
        }

        public string GetPath()
        {
            return path;
        }

        public void Write()
        {
            try
            {
                // FileMode.Open needs the file the constructor made; the eight bytes are
                // overwritten in place without truncating.
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Write))
                {
                    fs.Write(SHUTDOWN, 0, 8);
                    fs.Flush();
                    fs.Close();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Cannot write shutdown file: {0}", e.ToString());
            }
        }

        public void DeleteLater()
        {
            // Returns at once; the deletion runs on a thread-pool task that nothing awaits.
            Task.Run(() =>
            {
                Delete();
            });
        }

        private void Delete()
        {
            //five second delay and then try to delete the file.
            Thread.Sleep(new TimeSpan(0, 0, 0, 5));

            if (File.Exists(path))
            {
                // Calls File.Delete five times, pausing half a second after each call that does
                // not throw; failures are printed and the loop continues.
                for (int i = 0; i < 5; i++)
                {
                    try
                    {
                        File.Delete(path);
                        Thread.Sleep(new TimeSpan(0, 0, 0, 0, 500));
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("Cannot delete shutdown file: {0}", e.ToString());
                    }
                }
            }
        }
    }
}
