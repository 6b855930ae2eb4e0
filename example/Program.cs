using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

/* Starts the game as the engine would: loads the scene, then runs the frame loop at about 60 frames a second. */
public static class Program
{
    public static void Main()
    {
        ConcurrentQueue<int> keys = new ConcurrentQueue<int>();
        Thread reader = new Thread(() =>
        {
            int key;
            do
            {
                key = Console.IsInputRedirected ? Console.In.Read() : Console.ReadKey(true).KeyChar;
                keys.Enqueue(key);
            } while (key >= 0);
        });
        reader.IsBackground = true;
        reader.Start();

        Scene.Load();
        while (true)
        {
            int key;
            while (keys.TryDequeue(out key))
            {
                /* Escape, or the end of the input, ends the game */
                if (key < 0 || key == 27)
                {
                    return;
                }
                Input.PressKey((char)key);
            }
            PlayerLoop.Frame();
            Thread.Sleep(16);
        }
    }
}
