// dotnet run --project example [-- SceneName]: opens the scene and reads commands from standard input.
using System;

Host.Open(args.Length > 0 ? args[0] : null);
string line;
while (Host.Running && (line = Console.ReadLine()) != null) Host.Run(line);
UnityEngine.Debug.Flush();
