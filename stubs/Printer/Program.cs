// Stand-in for a network receipt printer (ESC/POS over TCP): listens on 127.0.0.1 at the port on
// its command line, answers DLE EOT 1 to 4 from its state, and writes what it is sent as text
// decoded from ks_c_5601-1987, leaving the commands out and showing each cut as a line of its own.
// Online by default; --cover-open and --paper-end each also take it offline.
using System.Net;
using System.Net.Sockets;
using System.Text;

Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
var encoding = Encoding.GetEncoding("ks_c_5601-1987");
var port = int.Parse(args[0]);
var coverOpen = args.Contains("--cover-open");
var paperEnd = args.Contains("--paper-end");

// Status bytes for n = 1..4; bits 1 and 4 are always set.
var status = new byte[]
{
    0,
    (byte)(0x12 | (coverOpen || paperEnd ? 0x08 : 0)),
    (byte)(0x12 | (coverOpen ? 0x04 : 0)),
    0x12,
    (byte)(0x12 | (paperEnd ? 0x6C : 0))
};

var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"Printer stand-in on 127.0.0.1:{port}{(coverOpen ? ", cover open" : "")}{(paperEnd ? ", paper end" : "")}");

while (true)
{
    using var client = listener.AcceptTcpClient();
    var stream = client.GetStream();
    var text = new List<byte>();
    int b;
    while ((b = stream.ReadByte()) >= 0)
    {
        if (b == 0x10 && stream.ReadByte() == 0x04)
            stream.WriteByte(status[stream.ReadByte()]);
        else if (b == 0x1B)
        {
            // ESC @ starts a job, ESC E n sets bold, ESC p m t1 t2 opens the cash drawer.
            var command = stream.ReadByte();
            for (var i = command == 'E' ? 1 : command == 'p' ? 3 : 0; i > 0; i--)
                stream.ReadByte();
        }
        else if (b == 0x1D)
        {
            // GS ! n sets the character size, GS V m n cuts.
            var command = stream.ReadByte();
            for (var i = command == '!' ? 1 : command == 'V' ? 2 : 0; i > 0; i--)
                stream.ReadByte();
            if (command == 'V')
                Console.WriteLine("-------- cut --------");
        }
        else if (b == '\n')
        {
            Console.WriteLine(encoding.GetString(text.ToArray()));
            text.Clear();
        }
        else if (b != '\r')
            text.Add((byte)b);
    }
}
