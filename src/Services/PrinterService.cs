/*
 * Turns a print job into receipt lines and sends them over TCP to an ESC/POS printer. Print asks
 * the printer for its four status bytes first and writes the job only when the printer reports
 * itself online. ToBytes turns each line into size and bold commands followed by ks_c_5601-1987
 * text, which needs the code-page provider registered at app start.
 */
using IxdaVik.lanbeZa.Printer.Models;
using IxdaVik.lanbeZa.Printer.Receipt;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace IxdaVik.lanbeZa.Printer.Services
{
    /// <summary>
    /// Prints receipt lines on a network printer in ESC/POS.
    /// </summary>
    public static class PrinterService
    {
        const int LineChars = 42;

        public static IList<Line> ToLines(Contents contents)
        {
            var lines = new List<Line> { Line.CreateTextSingleLine(contents.Header, ContentAlignment.Center, StringFormat.DoubleWideAndHeight) };
            // A null body gives one blank line; trimming '\r' after splitting on '\n' handles
            // CRLF, so "A\r\nB" gives "A" and "B".
            foreach (var text in (contents.Body ?? string.Empty).Split('\n'))
                lines.Add(Line.CreateTextSingleLine(text.TrimEnd('\r'), ContentAlignment.Left));
            lines.Add(Line.CreateTextSingleLine(contents.Footer, ContentAlignment.Center));
            lines.Add(Line.Cut());
            return lines;
        }

        /// <summary>
        /// Reads the printer's status, then prints the lines if it is online.
        /// </summary>
        public static Task<(PrintState State, PrinterStatus Status)> Print(string ip, int port, IEnumerable<Line> lines)
        {
            return Task.Run(() =>
            {
                // An empty IP gives EmptyField with no connection and no status.
                if (string.IsNullOrEmpty(ip))
                    return (PrintState.EmptyField, null);

                try
                {
                    using (var client = new TcpClient(ip, port))
                    {
                        var stream = client.GetStream();
                        var status = ReadStatus(stream);
                        if (!status.IsOnline)
                            return (PrintState.PrintFail, status);

                        // ESC @ resets the printer first, so no setting survives from an earlier
                        // job; Running means only that the bytes were written.
                        var bytes = new byte[] { 0x1B, 0x40 }.Concat(lines.SelectMany(ToBytes)).ToArray();
                        stream.Write(bytes, 0, bytes.Length);
                        return (PrintState.Running, status);
                    }
                }
                catch (Exception e) when (e is SocketException || e is IOException)
                {
                    // A refused connection or a broken stream gives ConnectionFail with no status;
                    // other exceptions reach whoever awaits the task.
                    return (PrintState.ConnectionFail, (PrinterStatus)null);
                }
            });
        }

        static PrinterStatus ReadStatus(Stream stream)
        {
            // DLE EOT n answers one status byte for each n from 1 to 4.
            var n = new int[5];
            for (byte i = 1; i <= 4; i++)
            {
                stream.Write(new byte[] { 0x10, 0x04, i }, 0, 3);
                // ReadByte gives -1 at end of stream, and -1 has every bit set, so a printer that
                // closes early reads as offline with every flag false.
                n[i] = stream.ReadByte();
            }

            // A set bit means a fault: for example n[1] = 0x1A has bit 0x08 set, so IsOnline is
            // false.
            return new PrinterStatus
            {
                IsOnline = (n[1] & 0x08) == 0,
                IsCoverClosed = (n[2] & 0x04) == 0,
                IsNormalFeed = (n[2] & 0x08) == 0,
                HasNoError = (n[2] & 0x40) == 0,
                IsCutterOkay = (n[3] & 0x08) == 0,
                HasNoFatalError = (n[3] & 0x20) == 0,
                HasNoRecoverableError = (n[3] & 0x40) == 0,
                IsPaperLevelOkay = (n[4] & 0x0C) == 0,
                IsPaperPresent = (n[4] & 0x60) == 0
            };
        }

        static IEnumerable<byte> ToBytes(Line line)
        {
            if (line.LineFormat == LineFormat.Cut)
                return new byte[] { 0x1D, 0x56, 66, 0 };
            if (line.LineFormat == LineFormat.CashDraw)
                return new byte[] { 0x1B, 0x70, 0, 25, 250 };

            // GS ! n sets the character size and ESC E n bold; formats without a command print as Normal.
            var size = line.StringFormat == StringFormat.DoubleWide ? 0x10
                : line.StringFormat == StringFormat.DoubleHeight ? 0x01
                : line.StringFormat == StringFormat.DoubleWideAndHeight ? 0x11 : 0x00;
            var bold = line.StringFormat == StringFormat.Bold ? 1 : 0;

            // Every text line sends both commands, so a size or bold from the previous line never
            // carries over.
            return new byte[] { 0x1D, 0x21, (byte)size, 0x1B, 0x45, (byte)bold }
                .Concat(Encoding.GetEncoding("ks_c_5601-1987").GetBytes(line.ToPrint(LineChars)));
        }
    }
}
