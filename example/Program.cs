// The host's part: starts the game through GameLauncher, then feeds typed commands to the engine
// stand-in's player, one a line. `units` lists each tagged unit with its position, HP and status.
using System;
using System.Linq;
using UnityEngine;

Console.OutputEncoding = System.Text.Encoding.UTF8;
GameLauncher.Launch();
Player.Wait(0.5f);
Console.WriteLine("commands: click NAME, tap X Y, key NAME, slide NAME VALUE, wait SECONDS, show, units, quit");
string line;
while (Player.running && (line = Console.ReadLine()) != null)
{
    try
    {
        if (line.Trim() == "units")
        {
            foreach (var unit in UnityEngine.Object.FindObjectsOfType<UnitBase>().Where(u => !u.CompareTag("Untagged")))
            {
                var p = unit.transform.position;
                Console.WriteLine($"{unit.name} {unit.tag} ({p.x:0.#}, {p.y:0.#}, {p.z:0.#}) HP {unit.HP}/{unit.MaxHP} {unit.uStatus}");
            }
        }
        else
        {
            Console.Write(Player.Run(line));
        }
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + (e.InnerException ?? e).Message);
    }
}
