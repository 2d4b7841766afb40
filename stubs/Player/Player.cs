// Stand-in for the Unity player: builds the title scene, runs the frame loop and feeds it typed commands.
using System;
using UnityEngine;

public static class Player
{
    public static void Main(string[] args)
    {
        Engine.Clear();
        Engine.Frame();
    }
}
