using System;
using System.Threading;

// Runs the pipeline server stand-in until the process is stopped.
var server = new PipelineServer();
server.Start();
Console.WriteLine("Pipeline server stand-in on http://localhost:5057/; stop it with Ctrl+C.");
Thread.Sleep(Timeout.Infinite);
