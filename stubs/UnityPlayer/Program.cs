// The player program, the stand-in for the engine's player: reads one command a line from standard
// input and prints what the commands print.
using System;
using UnityEngine;

namespace UnityPlayer {
	public static class Program {
		public static void Main() {
			Host.Launch();
			Console.WriteLine("Commands: tap NAME, drag ID ID ..., wait SECONDS, show, quit");
			string line;
			while (!Engine.quit && (line = Console.ReadLine()) != null)
				Console.Write(Host.Command(line));
		}
	}
}
