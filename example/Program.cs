// dotnet run --project example [-- SceneName]: opens the scene with the PlayerPrefs kept in PlayerPrefs.txt
// (none there: a fresh install), reads commands from standard input, and writes the PlayerPrefs back at the end.
using System;

const string saved = "PlayerPrefs.txt";
Host.Open(args.Length > 0 ? args[0] : null, saved);
string line;
while (Host.Running && (line = Console.ReadLine()) != null) Host.Run(line);
UnityEngine.Debug.Flush();
Host.Save(saved);
