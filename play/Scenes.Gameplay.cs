// Scene builders for the single game: GameplayIntro, Gameplay and GameplayVR.
using UnityEngine;

public static partial class Scenes
{
    public static void GameplayIntro() { }

    public static void Gameplay(bool vr) { }
}
