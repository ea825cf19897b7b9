/*
 * Locks the battle cursor unless one of a fixed set of panels, listed by type name, is open;
 * unlocking is always applied.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelBattleCursorManager
{
    private static List<string> limitPanelName;

	static PanelBattleCursorManager()
	{
		List<string> list = new List<string>();
		list.Add(typeof(PanelBattleShop).Name);
		list.Add(typeof(PanelBuy).Name);
		list.Add(typeof(PanelTip).Name);
		list.Add(typeof(PanelBuyBuff).Name);
		list.Add(typeof(PanelBuyDotaPlayerBuff).Name);
		list.Add(typeof(PanelBuyDotaBossBuff).Name);
		list.Add(typeof(PanelBattleKickReason).Name);
		list.Add(typeof(PanelBattleRecord).Name);
		list.Add(typeof(PanelSetting).Name);
		list.Add(typeof(PanelZombieSelect).Name);
		list.Add(typeof(PanelFlopReward).Name);
        list.Add(typeof(PanelSuperOw).Name);
		PanelBattleCursorManager.limitPanelName = list;
	}

	public PanelBattleCursorManager()
	{
	}

	/// <summary>
	/// Returns at once when the state already matches. Unlocking is applied directly. Locking is
	/// refused while checkPanelLimit finds a listed panel open; otherwise it locks and also
	/// switches UIManager.fullScreen on if it is off.
	/// </summary>
	public static void lockCursor(bool isLock)
	{
		if (Screen.lockCursor == isLock)
		{
			return;
		}
		if (!isLock)
		{
			Screen.lockCursor = isLock;
		}
		else if (PanelBattleCursorManager.checkPanelLimit())
		{
			return;
		}
		else
		{
			Screen.lockCursor = true;
			if (UIManager.fullScreen)
			{
				return;
			}
			else
			{
				UIManager.fullScreen = true;
			}
		}
	}

	/// <summary>
	/// True as soon as any listed panel name is open in UIManager, false when none is.
	/// </summary>
	public static bool checkPanelLimit()
	{
		using (List<string>.Enumerator enumerator = PanelBattleCursorManager.limitPanelName.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				if (UIManager.IsOpen(enumerator.Current))
				{
					return true;
				}
			}
		}
		return false;
	}
}
