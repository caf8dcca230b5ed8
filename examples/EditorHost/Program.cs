// Plays the editor's part: loads the console as Unity does, logs as a game script and as Unity's
// own code would, prints the history, then presses Play.
using System;
using System.Runtime.CompilerServices;
using UnityEditor;

foreach (var type in typeof(CL).Assembly.GetTypes()) {
    if (type.IsDefined(typeof(InitializeOnLoadAttribute), false)) {
        RuntimeHelpers.RunClassConstructor(type.TypeHandle);
    }
}

foreach (var argument in args) {
    CL.Log(argument);
}
UnityEngine.Debug.Log("A line from Unity's own log");

Console.WriteLine("History:");
foreach (var message in CL.GetStack()) {
    Console.WriteLine(message.GetClearMessage());
}

EditorApplication.EnterPlaymode();
Console.WriteLine("After Play the history holds " + CL.GetStack().Count + " messages");
