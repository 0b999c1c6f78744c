using System;
using BELNEZA.Events;
using Hail;
using UnityEngine;

// Unity's part: the first scene holds the game's GameModeManager, and frames run until the menu
// has faded in. The scene is then printed as text.
bool menuUp = false;
GameEventsManager.Instance.RegisterListener(GameEvents.ON_HAIL_MENU_FADE_IN_COMPLETE, () => menuUp = true);
new GameObject("GameModeManager").AddComponent<GameModeManager>();
for (int frame = 0; frame < 300 && !menuUp; frame++)
{
    EngineHost.RunFrame();
}
Console.Write(EngineHost.DescribeScene());
