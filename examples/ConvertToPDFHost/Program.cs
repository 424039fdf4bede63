using System;
using System.Threading;
using System.Xml.Linq;

namespace ConvertToPDFHost
{
    // the host's part for the ConvertToPDF job item, as the OCR server does it: create the item, hand it the
    // job item's XML, run it, wait for Done, read the result
    class Program
    {
        static void Main(string[] args)
        {
            ConvertToPDF.ConvertToPDF item = new ConvertToPDF.ConvertToPDF() { XElement = XElement.Load(args[0]) };
            ManualResetEvent done = new ManualResetEvent(false);
            item.Done += () => done.Set();
            new Thread(item.Run).Start();
            done.WaitOne();

            item.GetResult(out int error, out int[] hresults, out string[,] errors, out string responseFile);
            Console.WriteLine("Error: 0x{0:X8}", error);
            for (int i = 0; hresults != null && i < hresults.Length; i++)
            {
                Console.WriteLine("RuntimeError: 0x{0:X8} {1} {2}: {3}", hresults[i], errors[1, i], errors[2, i], errors[0, i]);
            }
            Console.WriteLine("ResponseFile: {0}", responseFile);
        }
    }
}
