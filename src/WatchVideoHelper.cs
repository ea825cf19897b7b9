using System;

/// <summary>
/// While a fight video plays, only the panels the battle panel named may be opened.
/// </summary>
public static class WatchVideoHelper
{
    private static PanelType[] s_safePanels = new PanelType[0];

    public static void SafeOpenPanel(PanelType[] panels)
    {
        s_safePanels = panels ?? new PanelType[0];
    }

    public static bool CanOpenPanel(PanelType panel)
    {
        return !FightVideoManager.isPlayFight || Array.IndexOf(s_safePanels, panel) >= 0;
    }
}
