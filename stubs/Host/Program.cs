// Starts the app on the platform stand-in and passes typed lines to it until stopped.
using System;
using System.Threading;
using IxdaVik.lanbeZa.Printer;

Host.Platform.Init();
Host.Platform.Start(new App());

string line;
while ((line = Console.ReadLine()) != null)
    Host.Platform.Input(line);
Thread.Sleep(Timeout.Infinite);
